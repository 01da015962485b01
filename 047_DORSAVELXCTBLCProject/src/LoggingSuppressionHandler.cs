using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Suppression handler for all logging
    /// </summary>
    internal class LoggingSuppressionHandler : System.IDisposable
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LoggingSuppressionHandler() => Suppress();

        /// <summary>
        /// Dispose the handler must enable the logging service
        /// </summary>
        public void Dispose() => Enable();

        /// <summary>
        /// Sets a logging entry even there is an external suppression of the logging service
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="level"></param>
        /// <param name="args"></param>
        public void AddIntermediateLoggingEntry(string resourceId, LoggingLevel level, params object[] args)
        {
            // Logging is re-enabled only for this one entry and suppressed again afterwards, so
            // the handler still leaves logging suppressed until Dispose is called.
            Enable();
            ServiceProxy.Logging.AddResourceEntry(resourceId, level, args);
            Suppress();
        }

        /// <summary>
        /// Suppress the logging
        /// </summary>
        private void Suppress() => ServiceProxy.Logging.SuppressLogging();

        /// <summary>
        /// Enable the logging
        /// </summary>
        private void Enable() => ServiceProxy.Logging.EnableLogging();
    }
}
