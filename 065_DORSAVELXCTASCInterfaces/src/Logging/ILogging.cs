using System;

namespace DORSAVEL.XCT.ASC.Logging
{
    /// <summary>
    /// The XCT logging service (SAF node XCT.ASC.Logging): entries go to the application log, the
    /// error/warning list of the active category and the log file.
    /// </summary>
    public interface ILogging
    {
        event EventHandler OnErrorMessageLogged;

        void SuppressLogging();
        void EnableLogging();

        void AddEntry(Exception e);
        void AddEntry(string msg, LoggingLevel level);
        void AddResourceEntry(string resourceID, LoggingLevel level, params object[] arguments);
        string LoadResourceEntry(string resourceID, params object[] arguments);
        void AddCfwLogEntry(string message, LoggingLevel level);

        void ClearLoggingBuffer();
        void ClearErrorAndWarningsList();
    }
}
