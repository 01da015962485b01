namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Category of a log entry. The values are the message types of the CFW logger (the publisher
    /// casts them to a byte); a publisher writes every category up to and including its filter.
    /// </summary>
    public enum LogCategory
    {
        Exception = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        TraceMethod = 4,
        TraceClass = 5,
        TraceFunction = 6,
        TraceLoop = 7,
        TraceData = 8,
        ConfigFrame = 10
    }
}
