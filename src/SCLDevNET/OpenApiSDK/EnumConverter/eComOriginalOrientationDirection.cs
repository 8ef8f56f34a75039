/*
 * Top gets 0 implicitly, and Right gets 3 after Left's 2.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eComOriginalOrientationDirection : short
    {
        Top,
        Left = 2,
        Right,
        Bottom = 1
    }
}
