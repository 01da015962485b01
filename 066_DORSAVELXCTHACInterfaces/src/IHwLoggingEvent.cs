using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// A message or event the device logged; EventId 0 marks a plain message.
    /// </summary>
    public interface IHwLoggingEvent
    {
        uint EventId { get; }
        string Message { get; }
        LoggingLevel Level { get; }
    }
}
