using System;
using System.Collections.Specialized;
using System.Globalization;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// A target the Logger sends its entries to (CFW logger, event log, or one named in the
    /// "logger" configuration section).
    /// </summary>
    public interface ILoggerPublisher
    {
        string Name { get; set; }
        LogCategory LogCategoryFilter { get; set; }
        bool InitializePublisher();
        void Publish(LogCategory category, Exception exception, string message, string application,
            string module, string methodName, NameValueCollection additionalInfo);
        void Publish(LogCategory category, string message, string application,
            string module, string methodName, NameValueCollection additionalInfo);
    }

    /// <summary>
    /// A publisher that wants its messages in one culture (the "targetCulture" attribute).
    /// </summary>
    public interface INLSLoggerPublisher : ILoggerPublisher
    {
        CultureInfo TargetCulture { get; set; }
    }

    /// <summary>
    /// Gives the path of the application's configuration file.
    /// </summary>
    internal interface IAppConfiguration
    {
        string FilePath { get; }
    }

    /// <summary>
    /// The untyped side of an XmlMediator.
    /// </summary>
    public interface IXmlMediator
    {
        string LastErrorMessage { get; }
        bool LoadFromFile(string fileName);
        bool WriteToFile(string fileName);
        bool LoadFromString(string xmlString);
        string WriteToString();
    }
}
