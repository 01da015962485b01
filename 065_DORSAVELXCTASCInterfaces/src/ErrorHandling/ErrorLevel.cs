namespace DORSAVEL.XCT.ASC.ErrorHandling
{
    /// <summary>
    /// Severity of a buffered error message; a lower value is more severe.
    /// </summary>
    public enum ErrorLevel
    {
        ERROR = 0,
        WARNING = 1,
        INFO = 2,
        OK = 3,

        Error = ERROR,
        Recoverable = ERROR,
    }
}
