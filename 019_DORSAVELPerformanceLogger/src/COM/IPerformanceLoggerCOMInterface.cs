using System.Runtime.InteropServices;

namespace Dorsavel.PerformanceLogger.COM {
    /// <summary>
    /// This is the public interface definition for a .NET COM registration.
    /// </summary>
    [Guid("17A881F1-0DFD-40e4-BE49-A38229BB7788"),
    ComVisible(true)]
    public interface IPerformanceLoggerCOMInterface {
        /// <summary> 
        /// This function is called before any measurement can be taken
        /// </summary>
        /// <param name="ConfigFilePath">Path to the config file (XML) e.g. ".\\Dorsavel.PerformanceLogger\\PerformanceLoggerConfig.xml"</param>
        /// <param name="SchemaFilePath">Path to the schemata file for the ConfigFilePath (XSD) e.g. ".\\Dorsavel.PerformanceLogger\\PerformanceLoggerConfig.xsd"</param>
        /// <returns>true: Logger is initilized,   false: Logger is not initialized</returns>
        bool Initialize(string ConfigFilePath, string SchemaFilePath);

        /// <summary>
        /// This function is called to start a performance measurement. It returns a unique id.
        /// If LogActive is set to false in the config file no measurment is done and an empty string is returend
        /// </summary>
        /// <param name="Identifier">The unique identifier to refer to later in the End() function</param>
        /// <returns>the ID assigned to the measurement</returns>
        string Start(string Identifier);

        /// <summary>
        /// This function is called to end the performance measurement
        /// </summary>
        /// <param name="Identifier">The unique identifier. May be the one assigned by Start()</param>
        /// <returns>the elapsed time in seconds</returns>
        double End(string Identifier);

        /// <summary>
        /// same as start bu with an additional comment tha will be logged 
        /// </summary>
        /// <param name="Identifier">The unique identifier to refer to later in the End() function</param>
        /// <param name="Comment">Log a comment about the calling context</param>
        /// <returns>the ID assigned to the measurement</returns>
        string StartWithComment(string Identifier, string Comment);
    }
}
