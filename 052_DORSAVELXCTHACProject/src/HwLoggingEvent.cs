using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// A message or event from the device log. Events with an ID are logged as warnings, plain messages
    /// (ID 0) as information.
    /// </summary>
    public class HwLoggingEvent : IHwLoggingEvent
    {
        public HwLoggingEvent(uint timestamp, uint eventId, string name)
        {
            Timestamp = timestamp;
            EventId = eventId;
            Message = name;
        }

        public HwLoggingEvent(string message)
            : this(0, 0, message)
        {
        }

        public uint Timestamp { get; private set; }
        public uint EventId { get; private set; }
        public string Message { get; private set; }

        public LoggingLevel Level
        {
            get { return EventId == 0 ? LoggingLevel.Info : LoggingLevel.Warning; }
        }
    }
}
