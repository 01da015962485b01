using System.Diagnostics;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Creation and removal of the event log, as the LoggerInstaller runs them.
    /// </summary>
    public partial class EventLoggerPublisher
    {
        /// <summary>
        /// Creates the event log (with a source of the same name) and raises its maximum size.
        /// </summary>
        public static void CreateEventLog()
        {
            if (!EventLog.SourceExists(_logName))
            {
                EventLog.CreateEventSource(_logName, _logName);
            }
            AdjustLogSettings();
        }

        /// <summary>
        /// Deletes the event log if it exists.
        /// </summary>
        public static void DeleteEventLog()
        {
            if (EventLog.Exists(_logName))
            {
                EventLog.Delete(_logName);
            }
        }
    }
}
