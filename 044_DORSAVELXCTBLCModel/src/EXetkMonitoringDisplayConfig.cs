namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Bit values that are ORed into the uint DisplayConfig of a monitoring variable. The enum has
    /// no Flags attribute, so combined values print as numbers.
    /// </summary>
    public enum EXetkMonitoringDisplayConfig
    {
        // bit- -> 32  16  8    4    2    1
        Initial                 = 0x00, // co OS2 HV2 Phy Hex
        /// <summary>
        /// 0x01 is a single bit. Name combined with Alias gives 0x03.
        /// </summary>
        NameWoGroup        = 0x01, // co OS2 HV2 Phy Hex Nam
        IdentWoGroup       = 0x02, // co OS2 HV2 Phy Hex Nam Ali
        NameWGroup   = 0x04, // co OS2 HV2 Phy Hex Nam Ali Grn
        IdentWGroup  = 0x08, // co OS2 HV2 Phy Hex Nam Ali Grn Gra
        /// <summary>
        /// The value bits start at 0x10, so they never overlap the description bits 0x01 to 0x08.
        /// </summary>
        ValueHEX      = 0x10, // co OS2 HV2 Phy 
        /// <summary>
        /// Hexadecimal together with physical is 0x30. All six bits set is 0x3F.
        /// </summary>
        ValuePHYS          = 0x20  // co OS2 HV2 
    }
}
