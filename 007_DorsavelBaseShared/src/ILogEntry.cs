using System.Collections.Specialized;
using System.Globalization;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// A log entry that is rendered once per target culture of the publishers.
    /// </summary>
    public interface ILogEntry
    {
        ILogContext Context { get; }
        LogCategory Category { get; }
        NameValueCollection AdditionalInfo { get; }
        string ToString(CultureInfo formatProvider);
    }
}
