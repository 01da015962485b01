namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Where a log entry comes from: application, module and method.
    /// </summary>
    public interface ILogContext
    {
        string Application { get; }
        string Module { get; }
        string Method { get; }
    }
}
