/*
 * Severity levels attached to console log messages, as in ConsoleLogging.WriteLine.
 */
namespace DORSAVEL.XCT
{
    public enum ConsoleLoggingType
    {
        Info,
        Warning,
        Error
    }
}
