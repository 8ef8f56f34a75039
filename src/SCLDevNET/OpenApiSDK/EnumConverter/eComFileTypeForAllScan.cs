/*
 * A two-value scan file format where Pdf is 0, so default(eFileFormatForAllScan) is Pdf.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eFileFormatForAllScan : short
    {
        /// <summary>
        /// Default value
        /// </summary>
        Pdf = 0,
        Tiff = 1
    }
}
