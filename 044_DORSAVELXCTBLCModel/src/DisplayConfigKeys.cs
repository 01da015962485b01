namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// The display options a monitoring variable offers, as bits of its DisplayConfig or
    /// DisplayConfigOverall mask (the bits of EXetkMonitoringDisplayConfig).
    /// </summary>
    public enum DisplayConfigKeys : uint
    {
        DisplayConfigKeys_Description           = (uint)EXetkMonitoringDisplayConfig.NameWoGroup,
        DisplayConfigKeys_DescriptionIdent      = (uint)EXetkMonitoringDisplayConfig.IdentWoGroup,
        DisplayConfigKeys_GroupDescription      = (uint)EXetkMonitoringDisplayConfig.NameWGroup,
        DisplayConfigKeys_GroupDescriptionIdent = (uint)EXetkMonitoringDisplayConfig.IdentWGroup,
        DisplayConfigKeys_ValueHexadecimal      = (uint)EXetkMonitoringDisplayConfig.ValueHEX,
        DisplayConfigKeys_ValuePhysical         = (uint)EXetkMonitoringDisplayConfig.ValuePHYS
    }

    /// <summary>
    /// The display option chosen for a monitoring variable, written to its DisplayConfig.
    /// </summary>
    public enum DisplayConfigBits : uint
    {
        DisplayConfigBits_Description           = (uint)EXetkMonitoringDisplayConfig.NameWoGroup,
        DisplayConfigBits_DescriptionIdent      = (uint)EXetkMonitoringDisplayConfig.IdentWoGroup,
        DisplayConfigBits_GroupDescription      = (uint)EXetkMonitoringDisplayConfig.NameWGroup,
        DisplayConfigBits_GroupDescriptionIdent = (uint)EXetkMonitoringDisplayConfig.IdentWGroup,
        DisplayConfigBits_ValueHEX              = (uint)EXetkMonitoringDisplayConfig.ValueHEX,
        DisplayConfigBits_ValuePHYS             = (uint)EXetkMonitoringDisplayConfig.ValuePHYS
    }
}
