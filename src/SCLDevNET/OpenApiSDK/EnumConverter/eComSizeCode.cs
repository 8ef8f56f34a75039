/*
 * Paper size codes as short values, with Auto at 0. Members with no positive code take distinct
 * negatives from -1 to -20. Several names share one value, so an integer converted back to this
 * type keeps the value but loses which alias was meant.
 */
using System;

namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    [Serializable]
    public enum eComSizeCode : short
    {
        A0x2 = -1,
        A0 = 256,
        /// <summary>
        /// Implicit values continue from A0's 256, so A1 is 257 and A6 is 262.
        /// </summary>
        A1,
        A2,
        A3,
        A4,
        A5,
        A6,
        B0 = 512,
        /// <summary>
        /// Likewise, B1 through B6 run from 513 to 518 after B0's 512.
        /// </summary>
        B1,
        B2,
        B3,
        B4,
        B5,
        B6,
        B4ISO = 772,
        B5ISO = 773,
        A3Wide = 8451,
        A4Wide = 8452,
        A5Wide = 8453,
        A6Wide = 8454,
        B4Wide = 8708,
        B5Wide = 8709,
        A3Index = 16643,
        A4Index = 16644,
        B4Index = 16900,
        B5Index = 16901,
        Fls1 = 1556,
        Fls2 = 1553,
        Fls3 = 1549,
        Fls4 = 1285,
        Fls5 = -2,
        Fls6 = 1554,
        EnvB5 = 3121,
        EnvCom10 = 3074,
        EnvC5 = 1029,
        EnvDL = 2826,
        EnvMonarch = 3073,
        A3Wide1 = -3,
        /// <summary>
        /// A3Wide2 takes -20, the lowest negative, after In22x34's -19.
        /// </summary>
        A3Wide2 = -20,
        /// <summary>
        /// Custom Size
        /// </summary>
        Custom = 0x00000001,
        /// <summary>
        /// Unknown Size
        /// </summary>
        Unknown = 0x00000002,
        Choukei3 = 2562,
        Kakukei2 = 2578,
        Youkei1 = 2592,
        Youkei2 = 2593,
        Youkei4 = 2594,
        Youkei6 = 2595,
        /// <summary>
        /// DesignatedLongSize = EnvDL
        /// </summary>
        DesignatedLongSize = 2826,
        /// <summary>
        /// MonarchEnvelope = EnvMonarch
        /// </summary>
        MonarchEnvelope = 3073,
        /// <summary>
        /// PersonalEnvelope = EnvB5
        /// </summary>
        PersonalEnvelope = 3121,
        JapanesePostCard = 3587,
        PostCard4x6 = 3602,

        Item11x15 = 1542,
        Item11x14 = 1543,
        Item8K_1 = 2049,
        Item8K_2 = 2051,
        Item8K_3 = 2055,
        Item8K_4 = -4,
        Item8K_5 = -5,
        Item16K_1 = 2050,
        Item16K_2 = 2052,
        Item16K_3 = 2056,
        Item16K_4 = -6,
        Item16K_5 = -7,
        Item9x13 = 3683,
        Item10x15 = 3682,
        Item13x18 = 3681,
        Item9_11 = 3093,
        Item324_460mm = 1027,
        Item12_18inch = 1540,
        PhotoE = 3666,
        PhotoL = 3665,
        /// <summary>
        /// This has the same value, 3602, as PostCard4x6. Enum.ToString on that value may return
        /// either name, and a switch cannot list both as separate cases.
        /// </summary>
        In4x6 = 3602,
        In3x5 = 3603,
        In225x325 = 3604,
        Manual = -8,
        Folio = -9,
        DblPCJp = 3586,
        EnvelopeIt = 3076,
        UserDefine1 = -10,
        UserDefine2 = -11,
        UserDefine3 = -12,

        /// <summary>
        /// Zero is default(eComSizeCode), so an unset field or a fresh array element reads as Auto.
        /// </summary>
        Auto = 0,

        In48x64 = -13,
        In36x48 = -14,
        In24x36 = -15,
        In18x24 = -16,
        In44x68 = -17,
        In34x44 = -18,
        In22x34 = -19,
        In17x22 = 1538,
        /// <summary>
        /// This shares 1540 with Item12_18inch and has the same aliasing as In4x6.
        /// </summary>
        In12x18 = 1540,
        In12x18Wide = 9732,
        In11x17 = 1541,
        In11x17Wide = 9733,
        In8_1_2x14 = 1547,
        In8_1_2x14Wide = 9739,
        In8_1_2x14Index = 17931,
        In8_1_2x11 = 1551,
        In8_1_2x11Wide = 9743,
        In8_1_2x11Index = 17935,
        In7_1_4x10_1_2 = 1559,
        In5_1_2x8_1_2 = 1560,
        In5_1_2x8_1_2Wide = 9752,
        In8x10_1_2 = 1557,
        In8x10 = 1558,

        FullArea = 1360
    }
}
