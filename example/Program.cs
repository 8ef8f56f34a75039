// Scans the ADF's pages to bitmaps and lists box 1's documents on the device
// at the address given: dotnet run --project example -- ADDRESS
using System;
using System.Runtime.InteropServices;
using SCLDevNET;
using SCLDevNET.OpenApiSDK.EnumConverter;

class Program
{
    /// <summary>
    /// Shared with Check so that a failed step can release the session before the process exits. It
    /// is set once, by SD_Init in Main.
    /// </summary>
    static IntPtr handle;

    /// <summary>
    /// Prints the step name on success. On failure it prints the native code cast to
    /// ENUM_KMRSIFERROR, uninitializes the handle and exits with code 1, so later steps run only
    /// after earlier ones succeeded.
    /// </summary>
    static void Check(string step, bool ok, uint err)
    {
        if (!ok) {
            Console.WriteLine("{0} failed: {1}", step, (ENUM_KMRSIFERROR)err);
            CSCLDevNET.SD_Uninit(handle);
            Environment.Exit(1);
        }
        Console.WriteLine(step);
    }

    static int Main(string[] args)
    {
        uint err = 0;
        // Exit code 2 marks a wrong argument count, apart from the 1 that Check uses for a failed
        // device step.
        if (args.Length != 1) {
            Console.WriteLine("usage: example ADDRESS");
            return 2;
        }
        handle = CSCLDevNET.SD_Init(1, 5, 0, 1, 0, 0);
        CSCLDevNET.SD_SetAppID(handle, "SCLDevNET example");
        Check("log in to " + args[0], CSCLDevNET.SD_ConnectDevice(handle, args[0], "", "", "", "", ref err), err);

        var param = new SCANPARAM_1 {
            wPaperSizeCode = (int)eComSizeCode.A4 | (int)eComFeedDirection.Sef,
            dwXResolution = (uint)eComResolutionType.Dpi300x300,
            dwYResolution = (uint)eComResolutionType.Dpi300x300,
            sScanMode = (short)eOriginalImageType.Text,
            dwPixelType = (int)ENUM_TWPT.KM_TWPT_GRAY,
        };
        Check("set scan parameters: A4 SEF, 300 x 300 dpi, text, grey",
            CSCLDevNET.SD_SetScanParameters(handle, param, ref err) == 0, err);
        Check("register a pull scan job", CSCLDevNET.SD_RegisterScanJob(handle, ref err) == 0, err);
        int page = 0, more = 1;
        // first is true only on the first pass, and SD_ExistNextPage sets more, with any value
        // other than 1 ending the loop. Names follow the pages already scanned, so with none
        // scanned the first file is page1.bmp.
        for (bool first = true; more == 1; first = false) {
            string name = "page" + (CSCLDevNET.SD_GetPageNum(handle) + 1) + ".bmp";
            Check("scan to " + name, CSCLDevNET.SD_ScanToFile(handle, name, 0, first, ref page, ref err) == 0, err);
            CSCLDevNET.SD_ExistNextPage(handle, ref more);
        }
        CSCLDevNET.SD_EndScan(handle);
        int status = 0;
        CSCLDevNET.SD_GetActiveJobStatus(handle, 0, 0, ref status);
        Console.WriteLine("job {0}: status {1}", CSCLDevNET.SD_GetJobID(), status);
        CSCLDevNET.SD_UnregisterScanJob(handle, ref err);

        Check("open box 1", CSCLDevNET.SD_SetBoxNumber2(handle, 1, ref err, "", 0) == 0, err);
        IntPtr docs = IntPtr.Zero;
        int size = 0, num = 0;
        Check("read box 1's documents", CSCLDevNET.SD_GetDocumentInformation2(handle, 0x106, ref docs, ref size, ref num, ref err) == 0, err);
        int name_offset = (int)Marshal.OffsetOf<HDDTWAINDOCINFO>("stFileName");
        for (int i = 0; i < num; i++) {
            // Records are taken to be equal in size, so the stride is size / num. With num at 0
            // the loop body never runs and the division is not reached. The document number is
            // read from each record's last four bytes.
            IntPtr record = docs + i * (size / num);
            uint docno = (uint)Marshal.ReadInt32(record + size / num - 4);
            Console.WriteLine("  document {0} {1}: {2} pages", docno, Marshal.PtrToStringAnsi(record + name_offset),
                CSCLDevNET.SD_GetPageNum(handle, docno));
        }
        // With IntPtr.Zero, as when no record buffer was returned, FreeHGlobal does nothing.
        Marshal.FreeHGlobal(docs);

        CSCLDevNET.SD_DisconnectDevice(handle);
        CSCLDevNET.SD_Uninit(handle);
        Console.WriteLine("logged out");
        return 0;
    }
}
