/*
 * Writes messages at a fixed severity through one CLoggerClass that is created on first use and
 * then shared by all four methods. Each method passes the message and its category number, and
 * every other argument is a constant. Logger has no locking of its own; PerformanceLogger makes
 * each of its calls while holding its mutex.
 */
using System;
using Cfw.Logging;

namespace Dorsavel.PerformanceLogger {
    /// <summary>
    /// Static wrapper around one shared CLoggerClass. Every entry is written under the source name
    /// "Dorsavel.PerformanceLogger" and its category is cast to a byte.
    /// </summary>
    internal class Logger {

        #region enums

        /// <summary>
        /// The declared order sets the numbers sent to the log: Exception is 0, Error 1, Warning 2
        /// and Info 3. Reordering the members changes the category of every entry.
        /// </summary>
        public enum LogCategory {
            Exception,
            Error,
            Warning,
            Info,
            TraceModule,
            TraceClass,
            TraceFunction,
            TraceLoop
        }

        #endregion //enums


        /// <summary>
        /// The private constructor blocks instances, so the class is used only through its static
        /// methods.
        /// </summary>
        private Logger() {
        }

        #region static members

        static private CLoggerClass _logger;

        /// <summary>
        /// Writes two entries: the caller's message at Error, then the exception's own message at
        /// Exception.
        /// </summary>
        public static void LogException(System.Exception exception, string message) {
            if (_logger == null) {
                _logger = new CLoggerClass();
            }
            _logger.WriteEntry("Dorsavel.PerformanceLogger", 0u, "", 0u, (byte)Logger.LogCategory.Error, message);
            _logger.WriteEntry("Dorsavel.PerformanceLogger", 0u, "", 0u, (byte)Logger.LogCategory.Exception, exception.Message);
        }

        public static void LogError(string message) {
            if (_logger == null) {
                _logger = new CLoggerClass();
            }
            _logger.WriteEntry("Dorsavel.PerformanceLogger", 0u, "", 0u, (byte)Logger.LogCategory.Error, message);
        }

        public static void LogWarning(string message) {
            if (_logger == null) {
                _logger = new CLoggerClass();
            }
            _logger.WriteEntry("Dorsavel.PerformanceLogger", 0u, "", 0u, (byte)Logger.LogCategory.Warning, message);
        }

        public static void LogInfo(string message) {
            if (_logger == null) {
                _logger = new CLoggerClass();
            }
            _logger.WriteEntry("Dorsavel.PerformanceLogger", 0u, "", 0u, (byte)Logger.LogCategory.Info, message);
        }
        #endregion //static members
    }
}
