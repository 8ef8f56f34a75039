namespace SCLDevNET.OpenApiSDK.EnumConverter
{
    /// <summary>
    /// No member is 0, so a zero-initialised value matches none of them and is not Top.
    /// </summary>
    public enum eComDirection : short
    {
        /// <summary>
        /// Default value or Top Binding
        /// </summary>
        Top = 2,
        /// <summary>
        /// Left binding
        /// </summary>
        Left = 1,
        /// <summary>
        /// Right binding
        /// </summary>
        Right = 3,
    }
}
