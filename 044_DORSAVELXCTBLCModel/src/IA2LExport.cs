/*
 * Read-only A2L export capabilities: AML and XCP version limits, support for XCP export and packed
 * DAQ mode, and the DAQ task duration. XCP access types and optional XCP commands come as nested
 * objects.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IA2LExport
    {
        uint                        MinimumRequiredAMLVersion       { get; }
        uint                        MaximumSupportedXcpVersion      { get; }
        bool                        XcpExportSupported              { get; }
        IXcpAccess                  XcpAccessTypes                  { get; }
        bool                        DaqPackedModeSupported          { get; }
        uint                        DaqTaskDuration                 { get; }
        IOptionalXcpCommands        SupportedOptionalXcpCommands    { get; }
    }
}
