/*
 * Holds the parsed "logger" section: trace file settings and a list of publisher entries, each
 * with assembly, type, category filter, culture and any leftover attributes.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// The "logger" configuration section as LoggerSectionHandler reads it.
    /// </summary>
    public class LoggerSettings
    {
        public string TraceFileName { get; set; }
        public bool NewTraceFile { get; set; }
        public ArrayList Publishers { get; } = new ArrayList();
    }

    /// <summary>
    /// One &lt;publisher&gt; element of the "logger" section.
    /// </summary>
    public class PublisherSettings
    {
        public string Name { get; set; }
        public string AssemblyName { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// The default TraceLoop (7) lets Exception through TraceLoop pass and keeps TraceData (8)
        /// and ConfigFrame (10) out.
        /// </summary>
        public LogCategory LogCategoryFilter { get; set; } = LogCategory.TraceLoop;
        public CultureInfo TargetCulture { get; set; } = CultureInfo.InvariantCulture;
        public NameValueCollection OtherAttributes { get; } = new NameValueCollection();

        public void AddOtherAttributes(string name, string value)
        {
            // A repeated name keeps both values under one key.
            OtherAttributes.Add(name, value);
        }
    }
}
