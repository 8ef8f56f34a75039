/*
 * Each fact opens its own session, mostly through Open, drives one sequence of CSCLDevNET calls,
 * and asserts the return codes, error codes and sizes the device reports before ending with
 * SD_Uninit. Param builds the scan parameters that the scanning tests share, and ReadPage drains
 * one loaded page block by block. Expected pixel counts are millimetres divided by 25.4 times dpi,
 * truncated. The row byte counts asserted here are rounded up to a multiple of four. mallinfo2
 * supplies glibc's heap counter for a leak check in Job4.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using SCLDevNET;
using SCLDevNET.OpenApiSDK.EnumConverter;
using Xunit;

// One test a job of ../shared/JOBS.md, through CSCLDevNET against stubs/SCLDev.c.
public class JobTests
{
    /// <summary>
    /// Connects to localhost with empty user and password fields and fails the test if the connect
    /// is refused. The caller owns the handle and must pass it to SD_Uninit.
    /// </summary>
    static IntPtr Open()
    {
        uint err = 0;
        IntPtr h = CSCLDevNET.SD_Init(1, 5, 0, 1, 0, 0);
        Assert.True(CSCLDevNET.SD_ConnectDevice(h, "localhost", "", "", "", "", ref err));
        return h;
    }

    /// <summary>
    /// The feed direction is ORed into the paper size code, both axes get one resolution, and the
    /// mode is always Text. Tests patch any other field afterwards.
    /// </summary>
    static SCANPARAM_1 Param(eComSizeCode size, eComFeedDirection feed, eComResolutionType res, ENUM_TWPT type)
    {
        return new SCANPARAM_1 {
            wPaperSizeCode = (int)size | (int)feed,
            dwXResolution = (uint)res,
            dwYResolution = (uint)res,
            sScanMode = (short)eOriginalImageType.Text,
            dwPixelType = (int)type,
        };
    }

    // glibc's malloc counts; uordblks is the bytes handed out and not freed
    [StructLayout(LayoutKind.Sequential)]
    struct MallInfo2 { public nuint arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }

    [DllImport("libc")]
    static extern MallInfo2 mallinfo2();

    // reads the loaded page with SD_ReadDataBlock; returns its bytes
    static long ReadPage(IntPtr h)
    {
        // Each SD_ReadDataBlock call fills at most the 64 KiB buffer and reports its byte count in
        // n. The loop sums these until last is set, so the total is the page's full size however
        // many blocks it took.
        IntPtr buf = Marshal.AllocHGlobal(65536);
        uint n = 0, err = 0;
        bool last = false;
        long total = 0;
        while (!last) {
            Assert.Equal(0, CSCLDevNET.SD_ReadDataBlock(h, buf, 65536, ref n, ref last, ref err));
            total += n;
        }
        Marshal.FreeHGlobal(buf);
        return total;
    }

    [Fact]
    public void Job1_LogsInAndOut()
    {
        uint err = 0;
        IntPtr h = CSCLDevNET.SD_Init(1, 5, 0, 1, 0, 0);
        CSCLDevNET.SD_SetAppID(h, "tests");
        CSCLDevNET.SD_SetUsingSSL(h, false);
        Assert.Equal(IntPtr.Zero, CSCLDevNET.SD_GetNetDevData(h));
        Assert.True(CSCLDevNET.SD_ConnectDevice(h, "localhost", "sales", "1234", "", "", ref err));
        Assert.Equal("localhost", Marshal.PtrToStringAnsi(CSCLDevNET.SD_GetNetDevData(h)));
        Assert.Equal(0, CSCLDevNET.SD_DisconnectDevice(h));
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job1_RefusesAnEmptyAddressAndAWrongPassword()
    {
        uint err = 0;
        IntPtr h = CSCLDevNET.SD_Init(1, 5, 0, 1, 0, 0);
        // An empty address is reported as a connect timeout rather than a parameter error, and a
        // wrong password for a known user as access denied. Neither failure leaves an address
        // behind.
        Assert.False(CSCLDevNET.SD_ConnectDevice(h, "", "", "", "", "", ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_CONNECTTIMEOUT, (ENUM_KMRSIFERROR)err);
        Assert.False(CSCLDevNET.SD_ConnectDevice(h, "localhost", "sales", "4321", "", "", ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_ACCESSDENIED, (ENUM_KMRSIFERROR)err);
        Assert.Equal(IntPtr.Zero, CSCLDevNET.SD_GetNetDevData(h));
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job2_PullScansTheAdfPagesAtTheSizeTheParametersGive()
    {
        uint err = 0;
        IntPtr h = Open();
        var p = Param(eComSizeCode.A4, eComFeedDirection.Sef, eComResolutionType.Dpi300x300, ENUM_TWPT.KM_TWPT_GRAY);
        Assert.Equal(0, CSCLDevNET.SD_SetScanParameters(h, p, ref err));
        // Raw compression and the TIFF format are accepted, yet the byte count read below still
        // equals bytes per line times lines.
        Assert.Equal(0, CSCLDevNET.SD_SetCompression(h, (int)ENUM_COMPRESSIONMODE.KM_COMPRESSIONMODE_RAW, ref err));
        Assert.Equal(0, CSCLDevNET.SD_SetFileFormat(h, (int)ENUM_FILEFORMAT.KM_FILEFORMAT_TIFF, ref err));
        var p2 = new SCANPARAM_2();
        Assert.Equal(0, CSCLDevNET.SD_UpdateAreaParameters2(h, ref p2));
        // 210 / 25.4 × 300 = 2480.3, truncated to 2480, and 297 mm gives 3507.9, truncated to
        // 3507, so partial pixels are dropped rather than rounded.
        Assert.Equal(2480u, p2.dwPixelsPerLine);        // 210 mm across at 300 dpi
        Assert.Equal(3507u, p2.dwLinesPerPage);         // 297 mm along
        Assert.Equal(2480u, p2.dwBytesPerLine);         // 8 bits a pixel
        Assert.Equal(0, CSCLDevNET.SD_RegisterScanJob(h, ref err));

        int page = 0, pages = 0, more = 1;
        uint left = 0;
        // SD_StartScan sets page to the one-based number of the page just loaded, so it must track
        // the local count. SD_IsEndOfImageData then reports the pages still to come: 2, 1 and 0
        // for three sheets.
        for (bool first = true; more == 1; first = false) {
            Assert.Equal(0, CSCLDevNET.SD_StartScan(h, first, ref page, ref err));
            Assert.Equal(++pages, page);
            Assert.Equal(2480L * 3507, ReadPage(h));
            Assert.True(CSCLDevNET.SD_IsEndOfImageData(h, ref left));
            Assert.Equal((uint)(3 - pages), left);
            CSCLDevNET.SD_ExistNextPage(h, ref more);
        }
        Assert.Equal(3, pages);
        Assert.Equal(3, CSCLDevNET.SD_GetPageNum(h));
        Assert.NotEqual(0, CSCLDevNET.SD_StartScan(h, false, ref page, ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_PAPER_NOTLOADED, (ENUM_KMRSIFERROR)err);
        Assert.Equal(0, CSCLDevNET.SD_EndScan(h));
        Assert.Equal(0, CSCLDevNET.SD_UnregisterScanJob(h, ref err));
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job2_DuplexGivesTwoPagesASheetAndTurnsTheBackSides()
    {
        uint err = 0, got = 0;
        IntPtr h = Open();
        var p = Param(eComSizeCode.A5, eComFeedDirection.Lef, eComResolutionType.Dpi200x200, ENUM_TWPT.KM_TWPT_BW);
        p.fDuplex = true;
        p.sBinding = (short)ENUM_BINDING.KM_BINDING_TOP;
        Assert.Equal(0, CSCLDevNET.SD_SetScanParameters(h, p, ref err));
        short pixels = 0, bpl = 0, lines = 0, angle = 0;
        // At 200 dpi black and white, 210 / 25.4 × 200 = 1653.5 gives 1653 pixels. These take
        // 206.6 bytes, rounded up to 207 and then to 208, a multiple of four.
        Assert.Equal(0, CSCLDevNET.SD_GetScanImageInfo(h, ref pixels, ref bpl, ref lines, ref angle, ref err));
        Assert.Equal(1653, pixels);                     // A5 long-edge feed: 210 mm across
        Assert.Equal(1165, lines);                      // 148 mm along
        Assert.Equal(208, bpl);

        int page = 0, rotation = -1, pages = 0;
        // Unlike Job2, this loop stops on the first failing SD_StartScan rather than on
        // SD_ExistNextPage. Six pages from the three-sheet feeder give both sides of each sheet.
        // With top binding, every even-numbered page, a back side, reports a 180 degree turn.
        for (bool first = true; CSCLDevNET.SD_StartScan(h, first, ref page, ref err) == 0; first = false) {
            pages++;
            CSCLDevNET.SD_GetRotateAngle(h, ref rotation);
            Assert.Equal(page % 2 == 0 ? ENUM_ANGLE.KM_ANGLE_ROT180 : ENUM_ANGLE.KM_ANGLE_NOROTATE, (ENUM_ANGLE)rotation);
            // a page read through SD_Read2 and SD_GetScanData
            Assert.Equal(0, CSCLDevNET.SD_Read2(h, 300000, ref got));
            Assert.Equal(208u * 1165, got);
            Assert.Equal(0xFF, Marshal.ReadByte((IntPtr)CSCLDevNET.SD_GetScanData(h), (int)got - 1));
        }
        Assert.Equal(6, pages);
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job2_RefusesParametersOutOfRangeAndKeepsTheOldOnes()
    {
        uint err = 0;
        int code = 0;
        IntPtr h = Open();
        // Long-edge feed puts A4's 297 mm side across, so 2338.6 is truncated to 2338 pixels. At
        // three bytes a pixel that is 7014 bytes, rounded up to 7016.
        Assert.Equal(0, CSCLDevNET.SD_SetScanParameters(h, Param(eComSizeCode.A4, eComFeedDirection.Lef, eComResolutionType.Dpi200x200, ENUM_TWPT.KM_TWPT_RGB), ref err));
        Assert.Equal(2338, CSCLDevNET.SD_GetPixelsPerLine(h));     // 297 mm across
        Assert.Equal(7016, CSCLDevNET.SD_GetBytesPerLine(h));       // 2338 x 24 bits, to a multiple of 4

        var bad = Param(eComSizeCode.A4, eComFeedDirection.Sef, eComResolutionType.Dpi600x600, ENUM_TWPT.KM_TWPT_BW);
        bad.dwXResolution = 1200;
        // 1200 dpi in X alone is refused with E_FAIL, and err names the X resolution as the
        // failing field.
        Assert.Equal((long)ENUM_WINERROR.E_FAIL, CSCLDevNET.SD_SetScanParameters(h, bad, ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KMRSIF_ERROR_PARAMETER_XResolution, (ENUM_KMRSIFERROR)err);
        bad = Param(eComSizeCode.B4Wide, eComFeedDirection.Sef, eComResolutionType.Dpi200x200, ENUM_TWPT.KM_TWPT_BW);
        Assert.NotEqual(0, CSCLDevNET.SD_SetScanParameters(h, bad, ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KMRSIF_ERROR_PARAMETER_SCANPAPERSIZE, (ENUM_KMRSIFERROR)err);

        // SD_ReadCurrentErrorNumber pops the newest code on each call. The paper size error comes
        // first, then the X resolution error pushed before it.
        CSCLDevNET.SD_ReadCurrentErrorNumber(h, ref code);
        Assert.Equal(ENUM_KMRSIFERROR.KMRSIF_ERROR_PARAMETER_SCANPAPERSIZE, (ENUM_KMRSIFERROR)code);
        CSCLDevNET.SD_ReadCurrentErrorNumber(h, ref code);
        Assert.Equal(ENUM_KMRSIFERROR.KMRSIF_ERROR_PARAMETER_XResolution, (ENUM_KMRSIFERROR)code);
        // Neither refused call replaced the stored parameters, so the A4 long-edge 24-bit values
        // set first still come back.
        Assert.Equal(0, CSCLDevNET.SD_UpdateAreaParameters(h));
        Assert.Equal(2338, CSCLDevNET.SD_GetPixelsPerLine(h));
        Assert.Equal(24, CSCLDevNET.SD_GetBitsPerPixel(h));
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job3_SavesAPageAsABitmap()
    {
        uint err = 0, biSize = 0, bfSize = 0, palSize = 0;
        int page = 0;
        IntPtr h = Open();
        Assert.Equal(0, CSCLDevNET.SD_SetScanParameters(h, Param(eComSizeCode.A6, eComFeedDirection.Sef, eComResolutionType.Dpi200x200, ENUM_TWPT.KM_TWPT_BW), ref err));
        IntPtr bi = Marshal.AllocHGlobal(40), bf = Marshal.AllocHGlobal(16), pal = Marshal.AllocHGlobal(8);
        // With palSize at 0, the first call fails and reports the palette room a one-bit image
        // needs. The second call, given that size, succeeds.
        Assert.NotEqual(0, CSCLDevNET.SD_BuildBitmapHeader(h, bi, ref biSize, bf, ref bfSize, pal, ref palSize));
        Assert.Equal(8u, palSize);                      // room for black and white
        Assert.Equal(0, CSCLDevNET.SD_BuildBitmapHeader(h, bi, ref biSize, bf, ref bfSize, pal, ref palSize));
        CSCLDevNET.SD_SetImageSizeInBitmapHeader(bi, bf, pal, ref palSize);
        var info = Marshal.PtrToStructure<BITMAPINFOHEADER>(bi);
        var file = Marshal.PtrToStructure<BITMAPFILEHEADER>(bf);
        var white = Marshal.PtrToStructure<RGBQUAD>(pal + 4);
        Assert.Equal((40u, 14u), (biSize, bfSize));
        Assert.Equal(826, info.biWidth);                // A6 short edge: 105 mm at 200 dpi
        Assert.Equal(-1165, info.biHeight);             // 148 mm, rows top first
        Assert.Equal(1, info.biBitCount);
        // 7874 = 200 / 0.0254 pixels a metre. The image size is 104 × 1165 = 121160 bytes, from
        // ceil(826 / 8) = 104 bytes a row. The file size adds the 62-byte offset, giving 121222.
        Assert.Equal(7874, info.biXPelsPerMeter);
        Assert.Equal(0x4d42, file.bfType);
        Assert.Equal(14u + 40 + 8, file.bfOffBits);
        Assert.Equal(104u * 1165, info.biSizeImage);
        Assert.Equal(file.bfOffBits + info.biSizeImage, file.bfSize);
        Assert.Equal(-1, white.rgbRed);

        string bmp = Path.GetTempFileName(), raw = Path.GetTempFileName();
        // Mode 0 writes the whole bitmap, headers included, so its length matches bfSize. Mode 1
        // writes only the pixel rows, matching biSizeImage. Only the first call passes first as
        // true.
        Assert.Equal(0, CSCLDevNET.SD_ScanToFile(h, bmp, 0, true, ref page, ref err));
        Assert.Equal(0, CSCLDevNET.SD_ScanToFile(h, raw, 1, false, ref page, ref err));
        byte[] bytes = File.ReadAllBytes(bmp);
        Assert.Equal(file.bfSize, (uint)bytes.Length);
        Assert.Equal((byte)'B', bytes[0]);
        Assert.Equal(info.biSizeImage, (uint)new FileInfo(raw).Length);
        File.Delete(bmp);
        File.Delete(raw);
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job4_FetchesTheDocumentsOfABox()
    {
        uint err = 0;
        int size = 0, num = 0;
        byte type = 0;
        IntPtr h = Open();
        // A null buffer makes the call fail with memory overflow while setting size to the room
        // needed, which is then allocated for the real call. Records are HDDTWAINBOXINFOEX-sized,
        // so the second record starts one struct size in.
        Assert.NotEqual(0, CSCLDevNET.SD_GetBoxInfo2(h, IntPtr.Zero, ref size, ref num, ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_MEMORYOVERFLOW, (ENUM_KMRSIFERROR)err);
        IntPtr boxes = Marshal.AllocHGlobal(size);
        Assert.Equal(0, CSCLDevNET.SD_GetBoxInfo2(h, boxes, ref size, ref num, ref err));
        Assert.Equal(3, num);
        Assert.Equal("Sales", Marshal.PtrToStructure<HDDTWAINBOXINFOEX>(boxes + Marshal.SizeOf<HDDTWAINBOXINFOEX>()).stBoxName);
        Marshal.FreeHGlobal(boxes);
        Assert.Equal(0, CSCLDevNET.SD_GetBoxType(h, 2, ref type, ref err));
        Assert.Equal(1, type);

        Assert.Equal(0, CSCLDevNET.SD_SetBoxNumber2(h, 1, ref err, "", 0));
        Assert.Equal(3, CSCLDevNET.SD_GetPageNum(h, 101));
        Assert.Equal(1, CSCLDevNET.SD_GetPageNum(h, 102));
        // Allocations elsewhere in the process can move the counter, so the check allows up to 1
        // MiB (1 << 20) of growth over 10000 calls rather than exactly none.
        long before = (long)mallinfo2().uordblks;        // the records it is handed are freed
        for (int i = 0; i < 10000; i++)
            CSCLDevNET.SD_GetPageNum(h, 102);
        Assert.True((long)mallinfo2().uordblks - before < 1 << 20);
        var data = new SCANDOCDATA { wDocNo = 101, wStartPage = 2, wEndPage = 3 };
        Assert.Equal(0, CSCLDevNET.SD_SetScanDocData(h, Marshal.SizeOf<SCANDOCDATA>(), ref data, ref err));
        IntPtr doc = Marshal.AllocHGlobal(335);
        size = 335;
        Assert.Equal(0, CSCLDevNET.SD_GetDocumentInformation(h, doc, ref size, ref err));
        Assert.Equal("Minutes", Marshal.PtrToStringAnsi(doc + (int)Marshal.OffsetOf<HDDTWAINDOCINFO>("stFileName")));
        Marshal.FreeHGlobal(doc);

        int page = 0;
        string bmp = Path.GetTempFileName();
        Assert.Equal(0, CSCLDevNET.SD_StartScanAll(h, ref err));
        Assert.Equal(0, CSCLDevNET.SD_GetScanDataToFile(h, bmp, ref err));
        // 62 header and palette bytes plus 2338 rows of 208 bytes, the rows holding 1653 one-bit
        // pixels each.
        Assert.Equal(62 + 208 * 2338, new FileInfo(bmp).Length);   // A4 SEF, 200 dpi, black and white
        File.Delete(bmp);
        // The page range set above is 2 to 3, so after SD_StartScanAll this start loads page 3 and
        // the next one fails. The scanned page count is then 2.
        Assert.Equal(0, CSCLDevNET.SD_StartScan(h, false, ref page, ref err));
        Assert.Equal(3, page);
        Assert.NotEqual(0, CSCLDevNET.SD_StartScan(h, false, ref page, ref err));
        Assert.Equal(2, CSCLDevNET.SD_GetPageNum(h));
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job4_RefusesAWrongBoxPasswordAndUnknownDocuments()
    {
        uint err = 0;
        IntPtr h = Open();
        // Box 2 refuses the password 4321, and box 9, beyond the three boxes listed, is reported
        // as not specified.
        Assert.NotEqual(0, CSCLDevNET.SD_SetBoxNumber2(h, 2, ref err, "4321", 4));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_ACCESSDENIED, (ENUM_KMRSIFERROR)err);
        Assert.NotEqual(0, CSCLDevNET.SD_SetBoxNumber2(h, 9, ref err, "", 0));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_USERBOXNOTSPECIFIED, (ENUM_KMRSIFERROR)err);
        IntPtr password = Marshal.StringToHGlobalAnsi("1234");
        Assert.Equal(0, CSCLDevNET.SD_SetBoxNumber(h, 2, ref err, password, 4));
        Marshal.FreeHGlobal(password);
        Assert.Equal(2, CSCLDevNET.SD_GetPageNum(h, 201));
        Assert.Equal(0, CSCLDevNET.SD_GetPageNum(h, 101));         // not in this box

        // Document numbers are checked against the open box. Page 3 is beyond document 201's two
        // pages, while the range 2 to 2 fits.
        Assert.NotEqual(0, CSCLDevNET.SD_SetDocumentID(h, 999, ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_DOCNOTSPECIFIED, (ENUM_KMRSIFERROR)err);
        Assert.Equal(0, CSCLDevNET.SD_SetDocumentID(h, 201, ref err));
        Assert.NotEqual(0, CSCLDevNET.SD_SetPageNumber(h, 3, ref err));
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_SCANPAGENOTSPECIFIED, (ENUM_KMRSIFERROR)err);
        Assert.Equal(0, CSCLDevNET.SD_SetPageRange(h, 2, 2, ref err));

        Assert.Equal(0, CSCLDevNET.SD_SetBoxNumber2(h, 3, ref err, "", 0));
        Assert.Equal(0, CSCLDevNET.SD_GetPageNum(h, 101));         // an empty box
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job5_WatchesAScanJobByTransport()
    {
        uint err = 0;
        int status = 0, page = 0;
        IntPtr h = Open();
        long id = CSCLDevNET.SD_GetJobID();
        Assert.Equal(0, CSCLDevNET.SD_StartPushScan(h, ref err));
        Assert.Equal(id + 1, CSCLDevNET.SD_GetJobID());
        Assert.Equal(0, CSCLDevNET.SD_GetActiveJobStatus(h, 0, 1, ref status));
        Assert.Equal(0, status);                        // waiting
        Assert.Equal(0, CSCLDevNET.SD_GetActiveJobStatus(h, 0, 0, ref status));
        Assert.Equal(-1, status);                       // no job by this transport
        Assert.Equal(0, CSCLDevNET.SD_StartScan(h, true, ref page, ref err));
        CSCLDevNET.SD_GetActiveJobStatus(h, 0, 1, ref status);
        Assert.Equal(1, status);                        // scanning
        Assert.Equal(0, CSCLDevNET.SD_EndScan(h));
        CSCLDevNET.SD_GetActiveJobStatus(h, 0, 1, ref status);
        Assert.Equal(2, status);                        // finished
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job6_AsksWhatTheDeviceSupports()
    {
        int size = 0, has = 0;
        short min = 0, max = 0;
        IntPtr h = Open();
        // The returned array may be longer than the count written to size, so only the first size
        // values are compared. An unknown capability gives null and a size of 0.
        short[] values = CSCLDevNET.SD_GetSupportValue(h, "Resolution", ref size);
        Assert.Equal(new short[] { 100, 200, 300, 400, 600 }, values[..size]);
        Assert.Null(CSCLDevNET.SD_GetSupportValue(h, "Staple", ref size));
        Assert.Equal(0, size);
        Assert.True(CSCLDevNET.SD_IsDuplexSupported(h));
        Assert.True(CSCLDevNET.SD_EnableADF(h));
        CSCLDevNET.SD_HasADFPaper(h, ref has);
        Assert.Equal(1, has);
        Assert.True(CSCLDevNET.SD_GetXResolutionRange(h, ref min, ref max));
        Assert.Equal((100, 600), (min, max));
        Assert.True(CSCLDevNET.SD_GetYResolutionRange(h, ref min, ref max));
        Assert.Equal((100, 600), (min, max));
        Assert.True(CSCLDevNET.SD_GetLDARange(h, ref min, ref max));
        Assert.Equal((1, 9), (min, max));
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job7_ReadsAndClearsTheErrors()
    {
        uint err = 0;
        int depth = 0, code = 0, status = 0, page = 0;
        IntPtr h = Open();
        // Compression 5 and file format 7 are both refused, each pushing one code, so the depth is
        // 2. The newest code, from the file format call, is read first, and after SD_ClearErrors
        // an empty stack reads as 0.
        Assert.NotEqual(0, CSCLDevNET.SD_SetCompression(h, 5, ref err));
        Assert.NotEqual(0, CSCLDevNET.SD_SetFileFormat(h, 7, ref err));
        CSCLDevNET.SD_InquireCurrentErrorStackDepth(h, ref depth);
        Assert.Equal(2, depth);
        CSCLDevNET.SD_ReadCurrentErrorNumber(h, ref code);
        Assert.Equal(ENUM_KMRSIFERROR.KM_RSIFERROR_FILEFORMATNOTSPECIFIED, (ENUM_KMRSIFERROR)code);
        Assert.Equal(0, CSCLDevNET.SD_ClearErrors(h));
        CSCLDevNET.SD_InquireCurrentErrorStackDepth(h, ref depth);
        Assert.Equal(0, depth);
        CSCLDevNET.SD_ReadCurrentErrorNumber(h, ref code);
        Assert.Equal(0, code);

        // The start's result is not checked; only the scanner status it leaves matters. Aborting
        // the transfer drops the waiting page, so the status goes back to 0.
        CSCLDevNET.SD_StartScan(h, true, ref page, ref err);
        CSCLDevNET.SD_GetScannerStatus(h, ref status);
        Assert.Equal(1, status);                        // a page is waiting to be read
        Assert.Equal(0, CSCLDevNET.SD_AbortTransfer(h, ref err));
        CSCLDevNET.SD_GetScannerStatus(h, ref status);
        Assert.Equal(0, status);
        CSCLDevNET.SD_Uninit(h);
    }

    [Fact]
    public void Job8_EncryptsDataForADevice()
    {
        // 13 plaintext bytes sit in a 16-byte buffer, because DES works on 8-byte blocks and the
        // output needs 16 bytes.
        byte[] plain = System.Text.Encoding.ASCII.GetBytes("sales:1234:01");
        IntPtr data = Marshal.AllocHGlobal(16);
        Marshal.Copy(plain, 0, data, plain.Length);
        int room = 8;
        IntPtr h = Open();
        // With room at 8 the call fails and reports the 16 bytes it needs. The second call, with
        // room 16, encrypts in place, so the result is read from data.
        Assert.False(CSCLDevNET.SD_DesEncryptDev(h, 0x12345678, data, plain.Length, ref room));
        Assert.Equal(16, room);
        Assert.True(CSCLDevNET.SD_DesEncryptDev(h, 0x12345678, data, plain.Length, ref room));
        Assert.Equal(16, room);
        byte[] got = new byte[16];
        Marshal.Copy(data, got, 0, 16);

        var des = DES.Create();
        // The expected key is the 32-bit value's bytes in little-endian order, repeated to fill
        // DES's 8 bytes. The plaintext is zero-filled to 16 bytes and encrypted in ECB mode
        // without padding.
        des.Key = new byte[] { 0x78, 0x56, 0x34, 0x12, 0x78, 0x56, 0x34, 0x12 };
        byte[] padded = new byte[16];
        plain.CopyTo(padded, 0);
        Assert.Equal(des.EncryptEcb(padded, PaddingMode.None), got);
        Marshal.FreeHGlobal(data);
        CSCLDevNET.SD_Uninit(h);
    }
}
