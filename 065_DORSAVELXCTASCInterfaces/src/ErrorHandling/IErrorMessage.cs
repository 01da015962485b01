namespace DORSAVEL.XCT.ASC.ErrorHandling
{
    /// <summary>
    /// One message of the error buffer.
    /// </summary>
    public interface IErrorMessage
    {
        ErrorLevel Level { get; set; }
        string Text { get; set; }
    }
}
