/*
 * Wraps the native SCLDev.dll for .NET. CSCLDevNET declares the library's exports as static
 * P/Invoke methods and adds a few managed helpers, and REGKEY holds string constants for registry
 * value names. SD_Init returns an IntPtr, and almost every other entry point takes an IntPtr as
 * its first argument, pStruct; the managed helpers pass their pStruct straight through to the
 * native calls. The helpers treat a non-zero native return as failure, and many entry points also
 * hand back a detail code through a ref uint. SD_GetActiveJobStatus, SD_GetPageNum and
 * SD_GetSupportValue copy records out of unmanaged buffers into managed values with Marshal, and
 * the private string helpers map between file names, extensions and compression modes.
 */
namespace SCLDevNET
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Every member is static, so the class serves only as a holder for entry points and is never
    /// instantiated for use. The declarations keep the DllImport defaults: string arguments are
    /// marshaled with CharSet.Ansi as null-terminated copies, and bool results are read as 4-byte
    /// Win32 BOOL values.
    /// </summary>
    public class CSCLDevNET
    {
        //----- SCLDEV FUNCTIONS ---------------------------------------//
        [DllImport("SCLDev.dll", EntryPoint="SD_Init")]
        public static extern IntPtr SD_Init(ushort sdkMajorVer, ushort sdkMinorVer, ushort sdkRev, ushort connMajorVer, ushort connMinorVer, ushort connRev);

        [DllImport("SCLDev.dll", EntryPoint="SD_Uninit")]
        public static extern void SD_Uninit(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetUsingSSL")]
        public static extern void SD_SetUsingSSL(IntPtr pStruct,bool useSSL);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetAppID")]
        public static extern void SD_SetAppID(IntPtr pStruct, string appSigniture);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetSocket")]
        public static extern IntPtr SD_GetSocket(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetSocket")]
        public static extern void SD_SetSocket(IntPtr pStruct,IntPtr sock);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetNetDevData")]
        public static extern IntPtr SD_GetNetDevData(IntPtr pStruct);

        /// <summary>
        /// The outcome is the bool result, and a detail code is written into dwError. Each
        /// credential string is copied for the duration of the call only.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_ConnectDevice")]
        public static extern bool SD_ConnectDevice(IntPtr pStruct, string m_strIPAdress, string m_UserName, string m_UserPassword, string m_AccountName, string m_AccountPassword, ref uint dwError);

        [DllImport("SCLDev.dll", EntryPoint="SD_DisconnectDevice")]
        public static extern long SD_DisconnectDevice(IntPtr pStruct);

        /// <summary>
        /// The box password is passed as a raw unmanaged pointer plus pwdlength, so the caller
        /// allocates and frees that memory. SD_SetBoxNumber2 below takes the same password as a
        /// managed string instead.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_SetBoxNumber")]
        public static extern long SD_SetBoxNumber(IntPtr pStruct, int box, ref uint pError, IntPtr password, int pwdlength);

        /// <summary>
        /// The string is copied to a null-terminated ANSI buffer, but pwdlength is still passed
        /// separately, so it should agree with the password's byte length.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_SetBoxNumber2")]
        public static extern long SD_SetBoxNumber2(IntPtr pStruct, int box, ref uint pError, string password, int pwdlength);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetScanDocData")]
        public static extern long SD_SetScanDocData(IntPtr pStruct, int datalength, ref SCANDOCDATA pScanDocData, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetScanDocData2")]
        public static extern long SD_SetScanDocData2(IntPtr pStruct, int datalength, ref SCANDOCDATA2 pScanDocData, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_ScanToFile")]
        public static extern long SD_ScanToFile(IntPtr pStruct, string lpszFileName, int iFileType, bool bFirstPage, ref int pValue, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetScanParameters")]
        public static extern long SD_SetScanParameters(IntPtr pStruct, SCANPARAM_1 scanParam, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetScanParameters2")]
        public static extern long SD_SetScanParameters2(IntPtr pStruct, SCANPARAM_1 scanParam, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetScanStarted")]
        public static extern void SD_SetScanStarted(IntPtr pStruct, bool bScanStarted);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetCompression")]
        public static extern long SD_SetCompression(IntPtr pStruct, int compress, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetFileFormat")]
        public static extern long SD_SetFileFormat(IntPtr pStruct, int filetype, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetPageRange")]
        public static extern long SD_SetPageRange(IntPtr pStruct, int StartPage, int EndPage, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetPageNumber")]
        public static extern long SD_SetPageNumber(IntPtr pStruct, int page, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetBytesTotal")]
        public static extern void SD_SetBytesTotal(IntPtr pStruct, int bytesTotal);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetCompressionMode")]
        public static extern long SD_SetCompressionMode(IntPtr pStruct, short sMode, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetDocumentID")]
        public static extern long SD_SetDocumentID(IntPtr pStruct, int id, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_StartScanAll")]
        public static extern long SD_StartScanAll(IntPtr pStruct, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_StartScan")]
        public static extern long SD_StartScan(IntPtr pStruct, bool bFirstPage, ref int pValue, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_StartPushScan")]
        public static extern long SD_StartPushScan(IntPtr pStruct, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_EndScan")]
        public static extern long SD_EndScan(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_AbortTransfer")]
        public static extern long SD_AbortTransfer(IntPtr pStruct, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetScannerStatus")]
        public static extern long SD_GetScannerStatus(IntPtr pStruct, ref int pStatus);

        [DllImport("SCLDev.dll", EntryPoint="SD_ClearErrors")]
        public static extern long SD_ClearErrors(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_InquireCurrentErrorStackDepth")]
        public static extern long SD_InquireCurrentErrorStackDepth(IntPtr pStruct, ref int Depth);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetBytesPerLine")]
        public static extern int SD_GetBytesPerLine(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetPixelsPerLine")]
        public static extern int SD_GetPixelsPerLine(IntPtr pStruct);	

        [DllImport("SCLDev.dll", EntryPoint="SD_GetBitsPerPixel")]
        public static extern int SD_GetBitsPerPixel(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetLinesPerScan")]
        public static extern int SD_GetLinesPerScan(IntPtr pStruct);	

        [DllImport("SCLDev.dll", EntryPoint="SD_GetBytesTotal")]
        public static extern int SD_GetBytesTotal(IntPtr pStruct);	

        [DllImport("SCLDev.dll", EntryPoint="SD_GetScanStarted")]
        public static extern bool SD_GetScanStarted(IntPtr pStruct);	

        [DllImport("SCLDev.dll", EntryPoint="SD_GetScanData")]
        public static extern long SD_GetScanData(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetScanDataToFile")]
        public static extern long SD_GetScanDataToFile(IntPtr pStruct, string lpszFileName, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetRotateAngle")]
        public static extern long SD_GetRotateAngle(IntPtr pStruct, ref int rotation);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetDocumentInformation")]
        public static extern long SD_GetDocumentInformation(IntPtr pStruct, IntPtr pDocInfo, ref int pSize,ref uint pError);

        /// <summary>
        /// Unlike SD_GetDocumentInformation, pDocInfo is passed by ref, so the native side supplies
        /// the buffer address. SD_GetPageNum(IntPtr, uint) treats pSize as the total bytes and pNum
        /// as the record count, and frees the buffer itself.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_GetDocumentInformation2")]
        public static extern long SD_GetDocumentInformation2(IntPtr pStruct,int kind, ref IntPtr pDocInfo, ref int pSize,ref int pNum, ref uint pError);
	
        [DllImport("SCLDev.dll", EntryPoint="SD_GetJobID")]
        public static extern long SD_GetJobID();

        /// <summary>
        /// SD_GetActiveJobStatus passes its buffer capacity in num and then uses the value left in
        /// num as the number of records to copy out of pBuffer.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_GetActiveJob")]
        public static extern int SD_GetActiveJob(IntPtr pStruct, int function ,  ref int num , IntPtr pBuffer );

        [DllImport("SCLDev.dll", EntryPoint="SD_GetPageDataSize")]
        public static extern long SD_GetPageDataSize(IntPtr pStruct, ref int datasize);

        [DllImport("SCLDev.dll", EntryPoint="SD_ExistNextPage")]
        public static extern long SD_ExistNextPage(IntPtr pStruct, ref int existNextPage);

        [DllImport("SCLDev.dll", EntryPoint="SD_ReadCurrentErrorNumber")]
        public static extern long SD_ReadCurrentErrorNumber(IntPtr pStruct, ref int err);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetBoxInfo2")]
        public static extern long SD_GetBoxInfo2(IntPtr pStruct, IntPtr pBoxInfo, ref int pSize, ref int pNum, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetBoxType")]
        public static extern long SD_GetBoxType(IntPtr pStruct, uint dwBoxID, ref byte pBoxInfo, ref uint pError);

        /// <summary>
        /// This is the native overload taking only the handle. The managed SD_GetPageNum(IntPtr,
        /// uint) below shares the name but reads the page count from document information rather
        /// than calling this.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_GetPageNum")]
        public static extern int SD_GetPageNum(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_EnableADF")]
        public static extern bool SD_EnableADF(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_HasADFPaper")]
        public static extern long SD_HasADFPaper(IntPtr pStruct, ref int has);

        [DllImport("SCLDev.dll", EntryPoint="SD_IsDuplexSupported")]
        public static extern bool SD_IsDuplexSupported(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetXResolutionRange")]
        public static extern bool SD_GetXResolutionRange(IntPtr pStruct, ref short minRes, ref short maxRes);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetYResolutionRange")]
        public static extern bool SD_GetYResolutionRange(IntPtr pStruct, ref short minRes, ref short maxRes);

        [DllImport("SCLDev.dll", EntryPoint="SD_GetLDARange")]
        public static extern bool SD_GetLDARange(IntPtr pStruct, ref short minLDA, ref short maxLDA);

        /// <summary>
        /// support is a caller-allocated buffer and size is passed by ref. The managed overload
        /// below wraps this with a fixed 30-entry buffer of shorts.
        /// </summary>
        [DllImport("SCLDev.dll", EntryPoint="SD_GetSupportValue")]
        public static extern bool SD_GetSupportValue(IntPtr pStruct, string specifiedStr, IntPtr support, ref int size);
        /// <summary>
        /// Returns 0 once the job list has been read, even if no job matched, and -1 when
        /// allocation, the native call or marshaling fails; the state itself comes back through
        /// status. For example, with records {transport 2, mode 1} and {transport 2, mode 3, status
        /// 5}, calling with transport 2 sets status to 5.
        /// </summary>
        public static int SD_GetActiveJobStatus(IntPtr pStruct , int function, int transport,ref int status )
        {

            int returncode=0;
            // This is the capacity in records. It is passed by ref, and the value left after the
            // call becomes the loop bound for copying.
            int arraysize=256;
            IntPtr data = IntPtr.Zero;
			
            try{
                // The size uses the marshaled size of ACTIVEJOBINFO, which counts each ByValTStr
                // field at its SizeConst. AllocHGlobal throws on failure rather than returning
                // zero, so that case ends in the catch below.
                data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ACTIVEJOBINFO)) * arraysize);

                if (data == IntPtr.Zero )
                {
                    return -1;
                }

                returncode = SD_GetActiveJob(pStruct,function,ref arraysize,data);
      				
                if (returncode != 0)
                {					
                    return -1;
                }			
				
                if (data == IntPtr.Zero)
                {
                    return -1;
                }

                ACTIVEJOBINFO[] info = new ACTIVEJOBINFO[arraysize];  

                IntPtr pSts = data;
                int i;
                // The loop steps through the buffer one marshaled record at a time. The stride
                // must equal the native record size, or every record after the first is read from
                // the wrong offset.
                for (i = 0; i < arraysize; i++)
                {
                    info[i] = (ACTIVEJOBINFO)Marshal.PtrToStructure(pSts,typeof(ACTIVEJOBINFO));
                    pSts = (IntPtr)((long)pSts + Marshal.SizeOf(typeof(ACTIVEJOBINFO)));
                }

                // The -1 default is set before the search so a caller can tell "list read but no
                // matching job" from a found status. On the early -1 returns, status is left as
                // the caller passed it.
                status = -1;
                // data from the specified transport and scanning information only are acuired.
                int j;
                for (j = 0; j<arraysize ; j++ )
                {
                    // Only the first record with the requested transport and job mode 3 counts.
                    // The byte fields widen to int for both the comparison and the assignment.
                    if ( info[j].transportmethod == transport && info[j].mode == 3 ) {
                        status = info[j].status;
                        break;
                    }			
                }			

                if ( data != IntPtr.Zero )
                {
                    Marshal.FreeHGlobal(data);
                }
            }
            catch(Exception){
                // Any exception from allocation or marshaling is turned into the -1 failure code.
                return -1;
            }
			
            return 0;
        }

        [DllImport("SCLDev.dll", EntryPoint="SD_GetScanImageInfo")]
        public static extern long SD_GetScanImageInfo(IntPtr pStruct, ref short PixelsPerScan, ref short BytesPerScanLine, ref short NumberOfScanLines, ref short RotateAngle, ref uint dwError);

        [DllImport("SCLDev.dll", EntryPoint="SD_UpdateAreaParameters")]
        public static extern long SD_UpdateAreaParameters(IntPtr pStruct);

        [DllImport("SCLDev.dll", EntryPoint="SD_UpdateAreaParameters2")]
        public static extern long SD_UpdateAreaParameters2(IntPtr pStruct, ref SCANPARAM_2 pScanParam2);

        [DllImport("SCLDev.dll", EntryPoint="SD_BuildBitmapHeader")]
        public static extern long SD_BuildBitmapHeader(IntPtr pStruct, IntPtr pBI, ref uint pBISize, IntPtr pBF, ref uint pBFSize, IntPtr pPal, ref uint pcbPalSize);

        [DllImport("SCLDev.dll", EntryPoint="SD_SetImageSizeInBitmapHeader")]
        public static extern void SD_SetImageSizeInBitmapHeader(IntPtr pBI, IntPtr pBF, IntPtr pPal, ref uint pcbPalSize);
	
        [DllImport("SCLDev.dll", EntryPoint="SD_GetPaperSizeType")]
        public static extern short SD_GetPaperSizeType(IntPtr pStruct);
	
        [DllImport("SCLDev.dll", EntryPoint="SD_Read")]
        public static extern long SD_Read(IntPtr pStruct, IntPtr lpBuffer, ref uint lpdwNumberOfBytes, IntPtr lpOverlapped);

        [DllImport("SCLDev.dll", EntryPoint="SD_Read2")]
        public static extern long SD_Read2(IntPtr pStruct, uint dwRequestSize, ref uint dwRcvSize);

        [DllImport("SCLDev.dll", EntryPoint="SD_ReadDataBlock")]
        public static extern long SD_ReadDataBlock(IntPtr pStruct, IntPtr pBuffer, uint dwMaxSize, ref uint pdwBytesWritten, ref bool pbLastBuffer, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_IsEndOfImageData")]
        public static extern bool SD_IsEndOfImageData(IntPtr pStruct, ref uint detail);

        [DllImport("SCLDev.dll", EntryPoint="SD_RegisterScanJob")]
        public static extern long SD_RegisterScanJob(IntPtr pStruct, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_UnregisterScanJob")]
        public static extern long SD_UnregisterScanJob(IntPtr pStruct, ref uint pError);

        [DllImport("SCLDev.dll", EntryPoint="SD_DesEncryptDev")]
        public static extern bool SD_DesEncryptDev(IntPtr pStruct, uint targetDeviceID, IntPtr data, int datalength, ref int pBufsize);
		
        /// <summary>
        /// Finds the record whose document number equals docno in the document information list and
        /// returns the 16-bit page count read at byte 289 of that record. It returns 0 when the
        /// call fails, when there are no documents or when none matches. Records are treated as
        /// equal-sized, with the document number in each record's last 4 bytes.
        /// </summary>
        public static int SD_GetPageNum(IntPtr pStruct, uint docno)
        {
            int szInfo = 0;		
            int DocNum = 0;
            uint pError =0;
            IntPtr pDocInfo = IntPtr.Zero;
            long rt = CSCLDevNET.SD_GetDocumentInformation2(pStruct, 
                0x106,  					// KM_DALDOCINFO_KIND_BASIC
                ref pDocInfo, 
                ref szInfo,
                ref DocNum, 
                ref pError);
            // Only the low 32 bits of the 64-bit return are kept before testing for success, so
            // 0x100000000 would count as 0.
            rt &= 0xffffffff;
            if (rt != 0) {
                // Any buffer returned through pDocInfo is released with FreeHGlobal on this path,
                // as it is on both other return paths.
                if (pDocInfo != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pDocInfo);		
                    pDocInfo = IntPtr.Zero;
                }
                return 0;
            }
            // This guard also protects the division below, since a DocNum of 0 would make the
            // record-size calculation divide by zero.
            if (DocNum <= 0) {
                if (pDocInfo != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pDocInfo);
                }
                return 0;
            }
			
            ushort PageNum = 0;
            int i;
            IntPtr data;
            data = pDocInfo;
            IntPtr p;
            int[] DocNo = new int[DocNum];
            // This is the per-record stride. For example, szInfo 900 with DocNum 3 gives sz 300,
            // so document numbers are read at offsets 296, 596 and 896.
            int sz = szInfo / DocNum;
            p = (IntPtr)((long)data + sz - 4);
            for (i=0; i<DocNum;i++) {
                DocNo[i] = Marshal.ReadInt32(p);
                // Comparing int with uint widens both to long, so a negative stored number never
                // equals docno. On a match, data still points at the record start, so record 1 of
                // 300-byte records yields a page count read at offset 300 + 289 = 589.
                if (DocNo[i] == docno) {
                    data = (IntPtr)((long)data + 289);
                    PageNum = (ushort)Marshal.ReadInt16(data);
                    break;
                }
                // p and data advance by the same stride, so data always stays at the start of the
                // record whose number p is reading.
                p = (IntPtr)((long)p + sz);
                data = (IntPtr)((long)data + sz);
            }
            Marshal.FreeHGlobal(pDocInfo);
			
            // PageNum stays 0 when no record matches. The cast from the Int16 read to ushort keeps
            // its bit pattern, so counts above 32767 come back positive.
            return PageNum;
        }

        /// <summary>
        /// Returns a 30-entry array for specifiedStr, or null with size 0 when the native call
        /// reports false. size receives the count left in arraysize, and only that many leading
        /// entries are meaningful; AllocHGlobal does not zero memory, so the rest hold whatever the
        /// buffer contained.
        /// </summary>
        public static short[] SD_GetSupportValue(IntPtr pStruct, string specifiedStr, ref int size)
        {
            short[] support = new short[30];
            int arraysize = support.Length;
            IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(short)) * arraysize );

            // arraysize goes in as the buffer capacity of 30 shorts and comes back as the count
            // reported by the native side.
            bool rt = SD_GetSupportValue(pStruct,specifiedStr,data,ref arraysize);
						
            if (rt == false)
            {
                if ( data != IntPtr.Zero )
                {
                    Marshal.FreeHGlobal(data);
                }
                size = 0;
                return null;
            }

            IntPtr pSts = data;

            for (int i = 0; i<support.Length ; i++ )
            {
                support[i]=(short)Marshal.PtrToStructure(pSts,typeof(short));
                pSts = (IntPtr)((long)pSts + Marshal.SizeOf(typeof(short)));
            }
			
            if ( data != IntPtr.Zero )
            {
                Marshal.FreeHGlobal(data);
            }
            size = arraysize;
            return support;
        }

        /// <summary>
        /// The directory is a fixed path at the root of drive C and is created only when missing.
        /// An existing directory is reused as is, and the returned value is its full path.
        /// </summary>
        private static string CreateTempDirectory() {
            DirectoryInfo di = new DirectoryInfo(@"C:\SCLDevNET_Temp"); 
            if(!di.Exists) {
                di.Create(); 
            } 

            return di.FullName;	
        }
	
        /// <summary>
        /// Deletes the fixed temp directory recursively, including every file and subfolder in it.
        /// A missing directory is ignored.
        /// </summary>
        private static void DeleteTempDirectory() {
            DirectoryInfo di = new DirectoryInfo(@"C:\SCLDevNET_Temp");
            if(di.Exists) {
                di.Delete(true);
            }
        }

        /// <summary>
        /// Returns 0 when the text after the last '.' contains "bmp" in any case, and 1 otherwise:
        /// "scan.BMP" gives 0 and "scan.tif" gives 1. A name with no dot is tested whole, so
        /// "bmpdata" gives 0, and a null name throws inside the try, is logged and yields 1.
        /// </summary>
        private static int GetFileType(string filename) {
            int filetype = 0;
            try {
                string [] items = filename.Split('.');
                if (items[items.Length-1].ToLower().IndexOf("bmp") >= 0) {
                    filetype = 0;		// bmp,bitmap
                } else {
                    filetype = 1;
                }
            } catch (Exception e) {
                Debugger.Log( 0, "ERROR", "CSCLDevNET.GetFileType()" + e.Message + "\n" );
                return 1;
            }
            return filetype;
        }

        /// <summary>
        /// Strips the last dot-separated segment when it contains one of the listed extensions, so
        /// "a.b.tif" becomes "a.b". A name with no dot comes back unchanged, and any other
        /// extension, such as "notes.txt", yields null.
        /// </summary>
        private static string TrimImageExtension(string filename) {
            string header = null;
            string [] items = filename.Split('.');
            if (items.Length <= 1) {
                return filename;
            }
            if ( items[items.Length-1].ToLower().IndexOf("jpg") >= 0 || 
                items[items.Length-1].ToLower().IndexOf("jpeg") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("bmp") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("tif") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("tiff") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("pdf") >= 0 ) {
                for (int i=0; i<items.Length-1; i++) {
                    header= header + items[i] + ".";
                }
                // This removes the dot added after the last kept segment, plus any empty segments
                // just before it: "a..tif" builds "a.." and ends as "a".
                header = header.TrimEnd('.');
            }
            return header;
        }

        /// <summary>
        /// Returns "" when the name has no dot, and null for an unlisted extension. For a listed
        /// extension it returns the last segment in its original case with a leading dot, so
        /// "Scan.JPG" gives ".JPG"; IndexOf matches substrings, so "x.jpgx" gives ".jpgx" too.
        /// </summary>
        private static string GetImageExtension(string filename) {
            string [] items = filename.Split('.');
            if ( items.Length <= 1 ) {
                return "";
            }
            if ( items[items.Length-1].ToLower().IndexOf("jpg") >= 0 || 
                items[items.Length-1].ToLower().IndexOf("jpeg") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("bmp") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("tif") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("tiff") >= 0 ||
                items[items.Length-1].ToLower().IndexOf("pdf") >= 0 ) {
                return "." + items[items.Length-1];
            }
            return null;
        }
	
        /// <summary>
        /// Maps an ENUM_COMPRESSIONMODE value to a file extension: 129 gives ".jpg", 131 gives
        /// ".pdf" and 130 gives ".tif". Any other value, including RAW (0), gives ".raw".
        /// </summary>
        private static string GetImageExtension(uint fileformat) {
            string imgExt = null;
            if (fileformat == (uint)ENUM_COMPRESSIONMODE.KM_COMPRESSIONMODE_JPEG) {
                imgExt = ".jpg";
            } else if (fileformat == (uint)ENUM_COMPRESSIONMODE.KM_COMPRESSIONMODE_PDF) {
                imgExt = ".pdf";
            } else if (fileformat == (uint)ENUM_COMPRESSIONMODE.KM_COMPRESSIONMODE_TIFF) {
                imgExt = ".tif";
            } else {
                imgExt = ".raw";
            }
            return imgExt;
        }

    }

    // REGISTORY KEY FOR EXCHANGING VALUES
    public class REGKEY
    {
        // REG_MULTI_SZ
        public static string KM_REGKEY_ADDRESS	             = "Address%d";			// Device IP Address
        /// <summary>
        /// These names are public static fields, not const or readonly, so any code in the process
        /// can reassign them at runtime.
        /// </summary>
        public static string KM_REGKEY_NAME	                 = "Name%d";				// Device Name
        public static string KM_REGKEY_BOXNO	                 = "BoxNo%d";			// Box Number
        public static string KM_REGKEY_BOXNAME	             = "BoxName%d";			// Box Name
        public static string KM_REGKEY_BOXPWD	             = "BoxSub%d";			// Box Password
        public static string KM_REGKEY_SAVEBOXPWD	         = "SaveBoxSub%d";		// Save Box Password
        public static string KM_REGKEY_USERNAME	             = "UserName%d";			// User Name
        public static string KM_REGKEY_USERPWD	             = "UserSub%d";			// User Password
        public static string KM_REGKEY_SAVEUSERPWD	         = "SaveUserSub%d";		// Save User Password
        public static string KM_REGKEY_ACCOUNTNAME	         = "AccountName%d";		// Account Name
        public static string KM_REGKEY_ACCOUNTPWD	         = "AccountSub%d";		// Account Password
        public static string KM_REGKEY_SAVEACCOUNTPWD	     = "SaveAccountSub%d";	// Save Account Password

        // REG_SZ
        public static string KM_REGKEY_DEFAULT_ADDRESS	     = "DefaultIP";			// Default Device(IP Address)
        public static string KM_REGKEY_DEFAULT_NAME			 = "DefaultName";		// Default Device(Name)
        public static string KM_REGKEY_DEFAULT_BOXNO	     = "DefaultBoxNo";		// Default Device Box Number
        public static string KM_REGKEY_DEFAULT_BOXPWD	     = "DefaultBoxSub";		// Default Device Box Password
        public static string KM_REGKEY_DEFAULT_SAVEBOXPWD	 = "DefaultSaveBoxSub";	// Save Default Device Box Password
        public static string KM_REGKEY_DEFAULT_USERNAME	     = "DefaultUserName";	// Default Device User Name
        public static string KM_REGKEY_DEFAULT_USERPWD	     = "DefaultUserSub";		// Default Device User Password
        public static string KM_REGKEY_DEFAULT_SAVEUSERPWD   = "DefaultSaveUserSub";	// Save Default Device User Password
        public static string KM_REGKEY_DEFAULT_ACCOUNTNAME   = "DefaultAccountName";	// Default Device Account Name
        public static string KM_REGKEY_DEFAULT_ACCOUNTPWD    = "DefaultAccountSub";		// Default Device Account Password
        public static string KM_REGKEY_DEFAULT_SAVEACCOUNTPWD= "DefaultSaveAccountSub";	// Save Default Device Account Password

        // REG_DWORD
        public static string KM_REGKEY_SELECTDEVICELIST		 = "SelDeviceList";		// Device Selected Ord
        public static string KM_REGKEY_LOGSETTING			 = "TwainSettings";		// Log Setting
    }
}
