/*
 * File formats that share the Raw, Pdf, Jpeg and Tiff codes with eBoxJobTransferFileType, while
 * the other members take distinct negatives from -1 to -6.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eComFileFormat : short
    {
        Raw = 0,
        Pdf = 0x0083,
        Jpeg = 0x0081,
        Tiff = 0x0082,
        TiffS = -1,
        TiffF = -2,
        TiffJ = -3,
        CompactPdf = -4,
        EncipherCompactPdf = -5,
        EncipherPdf = -6
    }
}
