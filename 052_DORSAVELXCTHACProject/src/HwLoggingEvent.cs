using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// A message or event from the device log (ID 0 for a plain message), logged as information; the
    /// device's timestamp is not shown.
    /// </summary>
    public class HwLoggingEvent : IHwLoggingEvent
    {
        public HwLoggingEvent(uint timestamp, uint eventId, string name)
        {
            EventId = eventId;
            Message = name;
        }

        public HwLoggingEvent(string message)
            : this(0, 0, message)
        {
        }

        public uint EventId { get; private set; }
        public string Message { get; private set; }

        public LoggingLevel Level
        {
            get { return LoggingLevel.Info; }
        }
    }
}
