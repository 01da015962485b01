namespace DORSAVEL.XCT.GUI.Tabbing
{
    /// <summary>
    /// Kind of an application log entry.
    /// </summary>
    public enum XctMessageType
    {
        Debug,
        Info,
        Warn,
        Timeout,
        Error
    }
}
