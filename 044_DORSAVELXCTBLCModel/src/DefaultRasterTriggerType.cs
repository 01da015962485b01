namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// DefaultRasterTriggerType
    /// </summary>
    public enum DefaultRasterTriggerType
    {
        /// <summary>
        /// The Direct
        /// </summary>
        Direct,
        /// <summary>
        /// The Indirect
        /// </summary>
        Indirect
    }
}
