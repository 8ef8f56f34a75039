namespace SCLDevNET
{    
    /// <summary>
    /// All codes are negative, from -1 to -11, so none can be mistaken for zero or for a count.
    /// </summary>
    public enum ENUM_ERRORMESSAGECODE
    {
        KM_ERRORMESSAGECODE_CONNECT_FAIL		= -1,	//Connection fault
        KM_ERRORMESSAGECODE_BOX_BUSY			= -2,	// Box is busy
        KM_ERRORMESSAGECODE_BOX_ACCESSDENIED	= -3,	// Access to the box has been refused (file exchange)
        KM_ERRORMESSAGECODE_USERLOGIN_ACCESSDENIED=-4,	// Access to user login has been refused
        KM_ERRORMESSAGECODE_ACCLOGIN_ACCESSDENIED=-5,	// Access to account login has been refused
        KM_ERRORMESSAGECODE_LOGIN_LIMIT		= -6,	// Number of login users has reached the upper limit
        KM_ERRORMESSAGECODE_COMMUNICATION_FAIL	= -7,	// Communications failure
        KM_ERRORMESSAGECODE_INVALID_PAGERANGE	= -8,	// Page range has not been specified properly
        KM_ERRORMESSAGECODE_DEVICE_MEMORYERROR	= -9,	// A memory error occurred on the device side
                                // The data for the job specified is still available on the device side (file exchange)
        KM_ERRORMESSAGECODE_DOCDELETE_FAIL	= -10,	// Failed to delete document
        KM_ERRORMESSAGECODE_SPECIFIEDBOX_NOTEXIST = -11,	// Specified box not exist
    }
    public enum ENUM_FILEFORMAT : ushort
    {
        KM_FILEFORMAT_PDF = 0,		// PDF
        KM_FILEFORMAT_TIFF = 1,		// TIFF
    }

    /// <summary>
    /// JPEG, TIFF and PDF start at 129, apart from RAW = 0. GetImageExtension(uint) maps them to
    /// ".jpg", ".tif" and ".pdf", and maps every other value, RAW included, to ".raw".
    /// </summary>
    public enum ENUM_COMPRESSIONMODE : short
    {
        KM_COMPRESSIONMODE_RAW  = 0,		// RAW
        KM_COMPRESSIONMODE_JPEG = 129,		// JPEG
        KM_COMPRESSIONMODE_TIFF = 130,		// TIFF
        KM_COMPRESSIONMODE_PDF  = 131,		// PDF
    }

    public enum ENUM_FEEDDIRECTION : short
    {
        KM_FEEDDIRECTION_TOP	= 0,	// From the top
        KM_FEEDDIRECTION_BOTTOM	= 1,	// From the bottom
        KM_FEEDDIRECTION_LEFT	= 2,	// From the left
        KM_FEEDDIRECTION_RIGHT	= 3,	// From the right
    }

    public enum ENUM_DUPLEX : short
    {
        KM_DUPLEX_OFF	= 0,	// Simplex
        KM_DUPLEX_LEFT	= 1,	// Duplex
        KM_DUPLEX_TOP	= 2,	// Duplex (rotated top binding)
        KM_DUPLEX_RIGHT	= 3,	// Duplex (right binding)
        KM_DUPLEX_AUTO	= 4,	// Duplex (ORIGINALS setting)
    }

    public enum ENUM_ANGLE : short
    {
        KM_ANGLE_NOROTATE = 0,	//	No rotate
        KM_ANGLE_LEFT90   = 1,	//	Rotate the top of the image 90 degrees to the left
        KM_ANGLE_ROT180   = 2,	//	Rotate the top of the image 180 degrees
        KM_ANGLE_RIGHT90  = 3,	//	Rotate the top of the image 90 degrees to the right
    }


    public enum ENUM_BINDING : short
    {
        KM_BINDING_NO	 = 0,		// Binding setting OFF
        KM_BINDING_LEFT	 = 1,		// left binding
        KM_BINDING_TOP	 = 2,		// top binding
        KM_BINDING_RIGHT = 3,		// right binding
        /// <summary>
        /// AUTO is 255, not 4, so code that treats 0 to 3 as a binding side must check for it
        /// first.
        /// </summary>
        KM_BINDING_AUTO	 = 255,		// automatic binding	
    }
}
