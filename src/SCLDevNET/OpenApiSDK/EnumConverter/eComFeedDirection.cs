namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    /// <summary>
    /// Lef is 0, so a zero-initialised value reads as Lef, not Sef.
    /// </summary>
    public enum eComFeedDirection : short
    {
        /// <summary>
        /// default value or Short edge Feed direction
        /// </summary>
        Sef = 0x1000,
        /// <summary>
        /// Long edge feed direction.
        /// </summary>
        Lef = 0x0000,
    }
}
