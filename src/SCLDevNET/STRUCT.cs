namespace SCLDevNET
{
	using System.Runtime.InteropServices;

	public struct SCANDOCDATA2
	{
		public ushort wDocNum; 
		public uint[] wDocNo; 
		public ushort wStartPage; 
		public ushort wEndPage; 
		public short wFileFormat; 
		/// <summary>
		/// wDocNo gets docNum slots and wDocNum keeps only the low 16 bits of docNum. For example,
		/// 65536 gives wDocNum = 0 beside a 65536-slot array, and a negative docNum throws
		/// OverflowException. Keep the two in step when either changes.
		/// </summary>
		public SCANDOCDATA2(int docNum) {
			wDocNum = (ushort)docNum;
			wDocNo = new uint[docNum];
			wStartPage = 0; 
			wEndPage = 0; 
			wFileFormat = 0; 
		}
	}

	/// <summary>
	/// Job Information Structure
	/// </summary>
	public struct ACTIVEJOBINFO
	{
        /// <summary>
        /// With no StructLayout the fields are sequential, and Marshal.SizeOf of this type is the
        /// stride SD_GetActiveJobStatus uses. ByValTStr sizes include the terminator, so stUserName
        /// keeps at most 192 characters.
        /// </summary>
        public uint sDocID ; // Document ID
        public short sTransactionid; // Transaction ID
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=193)]
		public string stUserName; // User name
		/// <summary>
		/// SD_GetActiveJobStatus selects an entry by mode together with transportmethod and reads
		/// status from it.
		/// </summary>
		public byte mode; // Job Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=91)]
        public string stFileName; // Principal character string
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=129)]
        public string stHostname; // Transmission destination host name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=129)]
        public string stG3_FAX_Hostname; // Host name of G3 FAX transmission mail box
        public short sG3_FAX_Hostnum;		// Registration numbers of G3 FAX transmission mail box
        public byte transportmethod ;		// Transmission
        public byte status;		// State demonstration
        public byte output;			// Output mode
        public ushort sPageNum;		// Number of stored pages
        public ushort sCopyNum;		// Number of print copy
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string stRegDateTime; // Registration date and time
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
        public string stEndDateTime; // Job termination date and time
        public byte processing;		 // Processing
	};
	
   
	/// <summary>
	/// Bitmap File Header
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct BITMAPFILEHEADER
	{
		/// <summary>
		/// Explicit offsets put bfSize unaligned at byte 2, right after bfType, as in the BMP file
		/// header. A sequential layout would pad it to byte 4.
		/// </summary>
		[FieldOffset(0)]  public short      bfType;		// "BM"  2byte
		[FieldOffset(2)]  public uint       bfSize;
		[FieldOffset(6)]  public short      bfReserved1;	// Free(0) 
		[FieldOffset(8)]  public short      bfReserved2;	// Free(0) 
		[FieldOffset(10)] public uint       bfOffBits;	// Bitmap data offset
	}
	/// <summary>
	/// Bitmap Information Header
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct BITMAPINFOHEADER
	{
		/// <summary>
		/// Fields end at byte 40, the size this header has in the BMP format.
		/// </summary>
		[FieldOffset(0)]  public uint         biSize;			//! Size of this structure
		[FieldOffset(4)]  public int          biWidth;			//! Image width 
		[FieldOffset(8)]  public int          biHeight;			//! Image height
		[FieldOffset(12)]  public short        biPlanes;		//! 1
		[FieldOffset(14)]  public short        biBitCount;		//! Number of bits per pixel
		[FieldOffset(16)]  public uint         biCompression;	//! Compression form
		[FieldOffset(20)]  public uint         biSizeImage;		//! Image size
		[FieldOffset(24)]  public int          biXPelsPerMeter;	//! Resolustion of x direction
		[FieldOffset(28)]  public int          biYPelsPerMeter;	//! Resolustion of y direction
		[FieldOffset(32)]  public uint         biClrUsed;		//! The number of colors used
		[FieldOffset(36)]  public uint         biClrImportant;	//! Number of important colors
	}

	/// <summary>
	/// BoxJob Parameter structure 
	/// </summary>
	public struct BOXJOBPARAM_1
	{
		public int boxno;					// Storing Box Number
        public string boxpassword;			// Password of box in which file is stored
		public int colortype;				// COLOR setting
		public SCANDOCDATA docdata;		// Save Destination information
	}

	/// <summary>
	/// BoxJob Parameter structure 
	/// </summary>
	public struct BOXJOBPARAM_2
	{
		public int boxno;					// Storing Box Number
        public string boxpassword;			// Password of box in which file is stored
		public int colortype;				// COLOR setting
		public SCANDOCDATA2 docdata;		// Save Destination information
	}
}
