using System.Reflection;
using System.IO;
using Dorsavel.Base.Shared;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// General support functions plesa use them.
    /// </summary>
    public static class GeneralSupport
    {
        /// <summary>
        /// Extracts XML data from the OHIs embedded resource (xml file relative to this assembly).
        /// </summary>
        /// <param name="resourceName">Full name of the resource.</param>
        /// <param name="assembly">assembly where the resource exists</param>
        /// <returns>Xml data</returns>
        public static string GetEmbeddedResourceXML(string resourceName, Assembly assembly)
        {
            var rstream = assembly.GetManifestResourceStream(resourceName);
            // A missing resource is logged and returned as null, not thrown, so callers get a null
            // model or schema.
            if (rstream == null)
            {
                Logger.LogError("Resource: " + resourceName + " not found in Assembly: " + assembly.FullName);
                return null;
            }
            string result = null;
            // Disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(rstream))
            {
                result = reader.ReadToEnd();
            }
            return result;
        }
    }
}
