namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Radix for status items. The numbering is not the same as HwInfoRadix.
    /// </summary>
    public enum Radix
    {
        DECIMAL     = 0,
        UNSIGNED    = 1,
        HEX         = 2,
        STRING      = 3
    }
}
