using System.Reflection;
using System.Resources;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    ///     A wrapper class for the .Net ResourceManager.
    ///     Assumes only one Resource assembly is present in the same folder
    /// </summary>
    public static class ResourceManager
    {
        private static string logFilePath;

        public static string LogFilePath
        {
            get { return logFilePath; }
            set { logFilePath = value; }
        }

        /// <summary>
        ///     Load string from resource and format it with the given parameters
        /// </summary>
        /// <param name="resourceId">resource id</param>
        /// <param name="args">format parameters</param>
        /// <returns>formatted string from resource</returns>
        public static string LoadString(string resourceId, params object[] args)
        {
            // Looks up resources in the assembly that called LoadString, which need not be this
            // one. Returns null when no string resource or id is found.
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            string resourceRoot = GetStringResourceRootName(callingAssembly);
            if (string.IsNullOrEmpty(resourceRoot))
            {
                return null;
            }

            string errorString = GetResourceString(callingAssembly, resourceRoot, resourceId);
            if (string.IsNullOrEmpty(errorString))
            {
                return null;
            }

            // Placeholders in the resource that go beyond the supplied args make string.Format
            // throw FormatException.
            return string.Format(errorString, args);
        }

        private static string GetStringResourceRootName(Assembly assembly)
        {
            string[] resourceNames = assembly.GetManifestResourceNames();
            if (resourceNames == null || resourceNames.Length == 0)
            {
                return null;
            }

            string rootName = null;
            // The first manifest name containing "StringResource" wins. Stripping ".resources"
            // yields the base name, for example "X.StringResource.resources" becomes
            // "X.StringResource".
            foreach (string toFind in resourceNames)
            {
                if (toFind.Contains("StringResource"))
                {
                    rootName = toFind.Replace(".resources", "");
                    break;
                }
            }

            return rootName;
        }

        private static string GetResourceString(Assembly assembly, string resourceRoot, string resourceID)
        {
            // A new ResourceManager is created for each lookup; GetString resolves using the
            // current UI culture.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(resourceRoot, assembly);
            return rm.GetString(resourceID);
        }
    }
}
