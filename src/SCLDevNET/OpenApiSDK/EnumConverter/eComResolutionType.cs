using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    /// <summary>
    /// Each member copies an ENUM_RESOLUTION constant. The cast to uint fails to compile if that
    /// constant is negative, and two equal constants would make their members aliases.
    /// </summary>
    [Serializable]
    public enum eComResolutionType : uint
    {
        /// <summary>
        /// Normal : 200 x 200 dpi
        /// </summary>
        Normal = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_NORMAL,
        /// <summary>
        /// Fine : 200 x 200 dpi
        /// </summary>
        Fine = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_FINE,
        /// <summary>
        /// Semi super fine : 400 x 400 dpi
        /// </summary>
        SemiSuperFine = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_SEMISUPERFINE,
        /// <summary>
        /// Super fine : 400 x 400 dpi
        /// </summary>
        SuperFine = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_SUPERFINE,
        /// <summary>
        /// Ultra super fine : 600 x 600 dpi
        /// </summary>
        UltraSuperFine = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_ULTRASUPERFINE,
        /// <summary>
        /// 200 x 100 dpi
        /// </summary>
        Dpi200x100 = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_DPI200X100,
        /// <summary>
        /// 200 x 200 dpi
        /// </summary>
        Dpi200x200 = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_DPI200X200,
        /// <summary>
        /// 300 x 300 dpi
        /// </summary>
        Dpi300x300 = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_DPI300X300,
        /// <summary>
        /// 400 x 400 dpi
        /// </summary>
        Dpi400x400 = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_DPI400X400,
        /// <summary>
        /// 600 x 600 dpi
        /// </summary>
        Dpi600x600 = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_DPI600X600,
        Other = (uint)SCLDevNET.ENUM_RESOLUTION.KM_RESOLUTION_OTHER
    }
}
