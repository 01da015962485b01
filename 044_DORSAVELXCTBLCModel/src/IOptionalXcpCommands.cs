namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// The required optional XCP commands
    /// </summary>
    public interface IOptionalXcpCommands
    {
        /// <summary>
        /// Supports GET_DAQ_EVENT_INFO commands and all necessary commands.
        /// </summary>
        bool TimeCorrelationProperties { get; }
    }
}
