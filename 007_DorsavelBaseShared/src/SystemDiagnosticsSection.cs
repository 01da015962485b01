/*
 * Reports whether the configuration file named by an IAppConfiguration contains a
 * system.diagnostics element, by loading the file as XML and searching all its elements.
 */
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Xml.Linq;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Provides helpers for the system.diagnostics configuration section.
    /// </summary>
    internal static class SystemDiagnosticsSection
    {
        #region Methods

        internal static bool Exists(IAppConfiguration appConfiguration)
        {
            try
            {
                var configPath = appConfiguration.FilePath;
                if (string.IsNullOrEmpty(configPath) || !File.Exists(configPath))
                {
                    return false;
                }

                // Matches an element without a namespace at any depth; malformed XML or read
                // errors fall into the catch and yield false.
                var element = XDocument.Load(configPath).Descendants().FirstOrDefault(e => e.Name == "system.diagnostics");

                return element != null;
            }
            catch
            {
            }

            return false;
        }

        #endregion Methods
    }
}
