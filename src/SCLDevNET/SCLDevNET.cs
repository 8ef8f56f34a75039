/*
 * Interop structures whose field order and types fix the marshalled layout, so reordering or
 * resizing a field shifts every later offset. Widths line up with the enum backings: short for
 * file format, feed direction, scan mode and binding, int for pixel type, uint for resolution, and
 * int for the short size codes.
 */
using System.Runtime.InteropServices;

namespace SCLDevNET
{
    /// <summary>
    /// Explicit one-byte offsets pack the four channels into four bytes with no padding. Because
    /// the channels are sbyte, values above 127 read back negative.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct RGBQUAD
    {
      [FieldOffset(0)]
      public sbyte rgbBlue;
      [FieldOffset(1)]
      public sbyte rgbGreen;
      [FieldOffset(2)]     
      public sbyte rgbRed;
      [FieldOffset(3)]
      public sbyte rgbReserved;                  
    }

    public struct SCANDOCDATA
    {
        public uint wDocNo;
        public ushort wStartPage;
        public ushort wEndPage;
        public short wFileFormat;                           
    }

    public struct SCANPACKETHEADER
    {
        public uint dwSignature;
        public uint cbSize;
        public uint nId;
    }

    public struct SCANPARAM_1
    {
        public short sScanType;
        /// <summary>
        /// Without MarshalAs, each bool here marshals as a four-byte Win32 BOOL, not as one byte.
        /// </summary>
        public bool fDuplex;
        public bool fAutoLDA;
        public short sLDA;
        public short sContrast;
        public short sIntensity;
        public short sCompressionMode;
        public short sFeedDirection;
        public short sScanMode;
        public int dwPixelType;
        public uint dwXResolution;
        public uint dwYResolution;
        public bool fAutoPaperSizeCode;
        public int wPaperSizeCode;
        public bool fAutoBinding;
        public short sBinding;
        public bool fADFMode;
        public bool fAPSMode;
    }
    public struct SCANPARAM_2
    {
        public uint dwPixelsPerLine;
	    public uint dwBytesPerLine;
	    public uint dwLinesPerPage;
    }

    public struct HDDTWAINDOCINFO
    {
        public uint sDocID;		
	    /// <summary>
	    /// ByValTStr embeds a fixed 193-character buffer inline. With the default Ansi charset that
	    /// is 193 bytes, which holds at most 192 characters plus the terminator.
	    /// </summary>
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 193)]
	    public string stUserName;
	    public byte mode;		
	    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=91)]
	    public string stFileName;     	
	    public ushort sPageNum;		
	    public ushort sCopyNum;		             
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	    public string stDateTime;	
	    public ushort sResolutionX;		
	    public ushort sResolutionY;		
	    public ushort sColorType;		
	    public ushort sBitsPerPixel;		
	    /// <summary>
	    /// Under default packing, this byte ends at an odd offset, so one padding byte follows and
	    /// the next ushort starts on an even offset.
	    /// </summary>
	    public byte fMixedPaper;		
	    public ushort sPaperSize;		
	    public ushort sCustomSizeX;		
	    public ushort sCustomSizeY;		
	    public byte bPossibleOperation;
	    public ushort sFileFormat;		
	    public uint sDocDiscernmentNo;		
    }

    public struct HDDTWAINBOXINFOEX
    {
        public uint wBoxID;		
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst =61)]
        public string stBoxName;	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=193)]
        public string stUserName;		
        public byte fPasswordProtected;		
        public byte fBoxType;		
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string stRegisterDateTime;	
        public byte fSearchCharacter;		
        public byte fAutoDeleteTime;		
    }

}
