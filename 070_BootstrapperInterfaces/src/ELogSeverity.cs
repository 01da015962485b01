namespace DORSAVEL.GENESIS.Bootstrapper.Interfaces
{
    /// <summary>
    /// Severity of a setup log line; lines below the log level are not written.
    /// </summary>
    public enum ELogSeverity
    {
        Debug,
        Info,
        Warning,
        Error,
        Information = Info
    }
}
