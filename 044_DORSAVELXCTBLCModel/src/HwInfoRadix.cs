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
        VERSION     = 5,
        EHwInfoRadix_IP      = IP,
        EHwInfoRadix_Dez     = DECIMAL,
        EHwInfoRadix_UDez    = UNSIGNED,
        EHwInfoRadix_Hex     = HEX,
        /// <summary>
        /// Text output; a DisplayMapping, where there is one, maps the value to its message.
        /// </summary>
        EHwInfoRadix_Message = STRING,
        EHwInfoRadix_Version = VERSION
    }
}
