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
        STRING      = 3,
        ERadix_Dez     = DECIMAL,
        ERadix_UDez    = UNSIGNED,
        ERadix_Hex     = HEX,
        /// <summary>
        /// Text output; a DisplayMapping, where there is one, maps the value to its message.
        /// </summary>
        ERadix_Message = STRING
    }
}
