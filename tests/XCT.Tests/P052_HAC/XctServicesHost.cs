/*
 * Starts a framework application with the services of four plug-ins, loaded from copies of their
 * plug-in descriptions, against a device settings file the caller supplies. Run writes that file
 * and points an environment variable at it. It then rewrites each description to name the loaded
 * assembly's path, resets the static fields of each plug-in's ServiceProxy and clears the recorded
 * lists before starting the application. LogRecorder is mapped to both log views, so the body can
 * read what reached them from its static lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DORSAVEL.XCT.GUI.Tabbing;
using FunctionLibrary;
using Solrolin.Framework.Services.ResourceService;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P052_HAC
{
    /// <summary>
    /// The application log and error/warning list views (their SAF nodes): records what reaches them.
    /// </summary>
    public class LogRecorder : IApplicationLog, IErrorWarningList
    {
        /// <summary>
        /// Static, so every instance the application creates for either view records into this one
        /// list; each entry is the message type, a colon and the message.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// Errors, warnings and download errors share this list; each entry starts with the
        /// category and a space, which ClearCategory relies on.
        /// </summary>
        public static readonly List<string> Errors = new List<string>();

        public void AddEntry(string message, XctMessageType messageType) { Log.Add(messageType + ": " + message); }
        public void AddEntry(Exception exception) { Log.Add("Exception: " + exception.Message); }
        public void AddError(string error, Categories loggingCategory) { Errors.Add(loggingCategory + " error: " + error); }
        public void AddWarning(string warning, Categories loggingCategory) { Errors.Add(loggingCategory + " warning: " + warning); }
        public void AddDownloadError(string error, Categories loggingCategory) { Errors.Add(loggingCategory + " timeout: " + error); }
        /// <summary>
        /// Clears only Errors; Log keeps its entries until the next Run clears both lists.
        /// </summary>
        public void Clear() { Errors.Clear(); }
        /// <summary>
        /// Removes every entry whose text starts with the category and a space, so errors, warnings
        /// and timeouts of that category all go.
        /// </summary>
        public void ClearCategory(Categories category) { Errors.RemoveAll(e => e.StartsWith(category + " ")); }
    }

    /// <summary>
    /// Starts the XCT services of 039, 013, 017 and 052 from the plug-in descriptions they ship, with the
    /// stand-in devices given, the resource service and the log views recorded.
    /// </summary>
    public static class XctServicesHost
    {
        private static readonly string[] s_plugins =
        {
            "DORSAVEL.XCT.ASC.Logging", "DORSAVEL.XCT.ASC.ErrorHandling", "DORSAVEL.XCT.GUI.ErrorHandling", "DORSAVEL.XCT.HAC.Project"
        };

        /// <summary>
        /// Set to the application directory of the latest Run so a body can read or place files
        /// there; it stays set after Run returns.
        /// </summary>
        public static string Dir;

        public static void Run(string devices, string extensions, Action body)
        {
            string dir = App.NewDir();
            Dir = dir;
            string settings = Path.Combine(dir, "Asap1bAccess.StandIn.xml");
            // The devices markup is inserted unchanged inside the root element, so it must be XML
            // content that is valid there.
            File.WriteAllText(settings, "<Asap1bAccessStandIn>" + devices + "</Asap1bAccessStandIn>");
            // Kept so the finally block can put back the earlier value once the application has
            // ended.
            string shippedSettings = Environment.GetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS");
            Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", settings);

            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string plugin in s_plugins)
            {
                string xml = File.ReadAllText(Path.Combine(bin, plugin + ".plugin.xml"));
                string assembly = System.Reflection.Assembly.Load(plugin).Location;
                // Replaces the bare DLL name in the description with the full path of the assembly
                // loaded in this process, so the application started from dir loads that very
                // file.
                File.WriteAllText(Path.Combine(dir, plugin + ".plugin.xml"), xml.Replace(plugin + ".dll", assembly));
                // the services cache what SAF gave them in static proxies: a new application starts them afresh
                Type proxy = System.Reflection.Assembly.Load(plugin).GetType(plugin + ".ServiceProxy");
                foreach (var field in proxy.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                    field.SetValue(null, null);
            }
            // Cleared before the application starts so the body sees only entries from this run.
            LogRecorder.Log.Clear();
            LogRecorder.Errors.Clear();

            try
            {
                // Maps both log views to LogRecorder and the resource service to ResourceService,
                // then appends the caller's nodes; the application argument is ignored and only
                // body runs.
                App.Run(App.Extension("XCT.GUI", App.Reflect("ApplicationLogControl", typeof(LogRecorder)), App.Reflect("ErrorWarningListControl", typeof(LogRecorder)))
                        + App.Extension("Framework.Services", App.Reflect("ResourceService", typeof(ResourceService), true)) + extensions,
                        a => body(), dir);
            }
            finally
            {
                // later tests find the stand-in devices the build ships again
                Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", shippedSettings);
            }
        }
    }
}
