/*
 * Color modes as int codes, with BiColor and MonoColor the only negative values.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eColorInfoMode : int
    {
        FullColor = 20504,
        Black = 1,
        Grayscale = 16392,
        BiColor = -1,
        MonoColor = -2
    }
}
