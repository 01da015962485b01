namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Radix of HwInfo input and output. DECIMAL is 1 here but 0 in Radix, so never cast between
    /// the two enums.
    /// </summary>
    public enum HwInfoRadix
    {
        IP          = 0,
        DECIMAL     = 1,
        UNSIGNED    = 2,
        HEX         = 3,
        STRING      = 4,
        VERSION     = 5
    }
}
