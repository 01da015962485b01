namespace DORSAVEL.XCT.ASC.Logging
{
    /// <summary>
    /// Severity of an XCT log entry. Logging maps the five levels Trace, Info, Warning, Timeout and Error
    /// onto the application log, the error/warning list and the log file; the other names are the ones the
    /// callers use for the same five levels.
    /// </summary>
    public enum LoggingLevel
    {
        Trace = 0,
        Info = 1,
        Warning = 2,
        Timeout = 3,
        Error = 4,

        // Trace: progress and detail entries ("Begin to ...", driver and debug output)
        Debug = Trace,
        Debug2 = Trace,
        Verbose = Trace,
        Detail = Trace,
        Full = Trace,
        High = Trace,
        Level3 = Trace,
        DetailsL3 = Trace,
        Physics = Trace,
        Activities = Trace,
        EPrivateInformation = Trace,

        // Info: results the user should see
        INFO = Info,
        Information = Info,
        InformationL3 = Info,
        Standard = Info,
        Medium = Info,
        Message = Info,
        Messages = Info,
        Detailed = Info,

        // Warning: something was ignored, replaced or conflicts
        WARNING = Warning,
        TransitionWarning = Warning,
        InformationL2 = Warning,
        Low = Warning,
        Minimal = Warning,
        MsgOutWin = Warning,
        Default = Warning,

        // Error: a job failed
        ERROR = Error,
        eError = Error,
        Exception = Error,
        Fatal = Error,
        CRITICAL = Error,
        ALERT = Error,
        InformationL1 = Error,
        Normal = Error,
        EmwebInfo = Error,
    }
}
