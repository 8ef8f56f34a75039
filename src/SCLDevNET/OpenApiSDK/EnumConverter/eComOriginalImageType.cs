/*
 * Scan modes whose short values are copied from ENUM_SCANMODE, so converting between the two types
 * is a cast in either direction with no lookup table. These casts are constant conversions checked
 * at compile time, so a scan mode outside short range fails the build.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eOriginalImageType : short
    {
        Text = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_TEXT,
        TextPhoto = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_TEXTPHOTO,
        Photo = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_PHOTO,
        LowContrastOriginal = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_LOWCONTRASTORIGINAL,
        TextPrintedPhoto = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_TEXTPRINTEDPHOTO,
        PrintedPhoto = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_PRINTEDPHOTO,
        LinePhoto = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_LINEPHOTO,
        Map = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_MAP,
        GenerationCopy = (short)SCLDevNET.ENUM_SCANMODE.KM_SCANMODE_GENERATIONCOPY
    }
}
