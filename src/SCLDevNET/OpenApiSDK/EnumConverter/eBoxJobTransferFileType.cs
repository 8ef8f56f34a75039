/*
 * Transfer file types as short codes, with CompactPdf the only negative value.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eBoxJobTransferFileType : short
    {
        Raw = 0,
        Pdf = 0x0083,
        Jpeg = 0x0081,
        Tiff = 0x0082,
        CompactPdf = -1
    }
}
