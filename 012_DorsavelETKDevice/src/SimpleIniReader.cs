using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Read access to the INI file entries the host hands to an initializer (user options), by key.
    /// </summary>
    public class SimpleIniReader
    {
        private readonly Dictionary<string, string> _entries;

        public SimpleIniReader(Dictionary<string, string> entries)
        {
            _entries = entries ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns the value of the key, or null when the key is not there.
        /// </summary>
        public string GetValueString(string key)
        {
            string value;
            return _entries.TryGetValue(key, out value) ? value : null;
        }
    }
}
