namespace DORSAVEL.GENESIS.Bootstrapper.Utilities
{
    using System;
    using global::Utilities.Common;

    /// <summary>
    /// Class implementation for registry key compatible with registry API's for linux.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("SonarLint", "S2952", Justification = "Disposable field is properly disposed in DisposeManagedObjects() override from DisposableBase")]
    public class DorsavelRegistryKey : DisposableBase, IRegistryKey
    {
        /// <summary>
        /// The wrapped platform key. Every member forwards to it, and disposing this wrapper
        /// disposes it.
        /// </summary>
        private readonly Microsoft.Win32.RegistryKey winRegKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="DorsavelRegistryKey" /> class.
        /// </summary>
        /// <param name="regKey">Win API registry key.</param>
        public DorsavelRegistryKey(Microsoft.Win32.RegistryKey regKey)
        {
            // Ownership of regKey passes to this instance, and DisposeManagedObjects disposes it.
            // Callers should not keep using regKey after this wrapper is disposed.
            this.winRegKey = regKey;
        }

        /// <summary>
        /// Method to create registry subkey compatible with linux API.
        /// </summary>
        /// <param name="subKey">subkey name as passed.</param>
        /// <returns>registry subkey compatible with linux API.</returns>
        public IRegistryKey CreateSubKey(string subKey)
        {
            Microsoft.Win32.RegistryKey regKey = this.winRegKey.CreateSubKey(subKey);
            // A null result is returned as null rather than wrapped, so callers must check for
            // null before use.
            return regKey != null ? new DorsavelRegistryKey(regKey) : null;
        }

        /// <summary>
        /// Method to open a subkey of registry.
        /// </summary>
        /// <param name="subKey">subkey name as passed.</param>
        /// <returns>registry subkey compatible with linux API.</returns>
        public IRegistryKey OpenSubKey(string subKey)
        {
            // Opens the key read-only. Use the two-argument overload to get a writable key.
            return this.OpenSubKey(subKey, false);
        }

        /// <summary>
        /// Method to open a subkey of registry.
        /// </summary>
        /// <param name="subKey">subkey name as passed.</param>
        /// <param name="writable">Writable or read only flag.</param>
        /// <returns>registry subkey compatible with linux API.</returns>
        public IRegistryKey OpenSubKey(string subKey, bool writable)
        {
            // Sometimes developers pass the complete registry path in the subkey.
            // We need to ensure that we remove the prefix of root part.
            // e.g.: subkey="SOFTWARE\Microsoft" written as subkey="HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft"
            // To handle this case, I have added the code below.
            if (subKey.StartsWith(this.winRegKey.Name, StringComparison.Ordinal))
            {
                // subKey must not be null, because StartsWith is called on it first. The match is
                // ordinal and case-sensitive, so a prefix that differs only in case is left in
                // place. Example: with Name "HKEY_LOCAL_MACHINE" (18 characters),
                // "HKEY_LOCAL_MACHINE\SOFTWARE\X" becomes "\SOFTWARE\X" after Substring(18).
                subKey = subKey.Substring(this.winRegKey.Name.Length);
                // Removes backslashes at both ends, so "\SOFTWARE\X\" becomes "SOFTWARE\X".
                subKey = subKey.Trim('\\');
            }

            Microsoft.Win32.RegistryKey regKey = this.winRegKey.OpenSubKey(subKey, writable);
            // When the subkey does not exist the platform call returns null, and null is passed
            // through unwrapped.
            return regKey != null ? new DorsavelRegistryKey(regKey) : null;
        }

        /// <summary>
        /// Gets the number of subkeys.
        /// </summary>
        public int SubKeyCount
        {
            get { return this.winRegKey.SubKeyCount; }
        }

        /// <summary>
        /// Gets the number of values.
        /// </summary>
        public int ValueCount
        {
            get { return this.winRegKey.ValueCount; }
        }

        /// <summary>
        /// Deletes specified subkey tree.
        /// </summary>
        /// <param name="subKey">Subkey name as passed.</param>
        public void DeleteSubKeyTree(string subKey)
        {
            this.winRegKey.DeleteSubKeyTree(subKey);
        }

        /// <summary>
        /// Gets the names of registry subkeys.
        /// </summary>
        /// <returns>the registry subkeys.</returns>
        public string[] GetSubKeyNames()
        {
            return this.winRegKey.GetSubKeyNames();
        }

        /// <summary>
        /// Gets the names of registry keys.
        /// </summary>
        /// <returns>the registry keys.</returns>
        public string[] GetValueNames()
        {
            return this.winRegKey.GetValueNames();
        }

        /// <summary>
        /// Sets the specified registry value.
        /// </summary>
        /// <param name="name">Value name as passed.</param>
        /// <param name="value">Value as passed.</param>
        public void SetValue(string name, object value)
        {
            this.winRegKey.SetValue(name, value);
        }

        /// <summary>
        /// Gets the specified registry value.
        /// </summary>
        /// <param name="name">Value name as passed.</param>
        /// <returns>Value requested as object.</returns>
        public object GetValue(string name)
        {
            return this.winRegKey.GetValue(name);
        }

        /// <summary>
        /// Returns the requested value, defaulting to passed default value if doesn't exist.
        /// </summary>
        /// <param name="name">The name of the value as passed.</param>
        /// <param name="defaultValue">The default value as passed.</param>
        /// <returns>The requested value.</returns>
        public object GetValue(string name, object defaultValue)
        {
            return this.winRegKey.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Deletes specified value.
        /// </summary>
        /// <param name="name">Name of the value to be deleted.</param>
        public void DeleteValue(string name)
        {
            // Throws when the value is missing. Use the two-argument overload with false to ignore
            // a missing value.
            this.DeleteValue(name, true);
        }

        /// <summary>
        /// Deletes specified value.
        /// </summary>
        /// <param name="name">Name of the value to be deleted.</param>
        /// <param name="throwOnMissingValue">Flag to indicate if exception should be thrown in case value is not present.</param>
        public void DeleteValue(string name, bool throwOnMissingValue)
        {
            this.winRegKey.DeleteValue(name, throwOnMissingValue);
        }

        /// <summary>
        /// Deletes specified subkey.
        /// </summary>
        /// <param name="subKeyName">Name of the subkey to be deleted.</param>
        public void DeleteSubKey(string subKeyName)
        {
            // Throws when the subkey is missing. Use the two-argument overload with false to
            // ignore a missing subkey.
            this.DeleteSubKey(subKeyName, true);
        }

        /// <summary>
        /// Deletes specified subkey.
        /// </summary>
        /// <param name="subKeyName">Name of the subkey to be deleted.</param>
        /// <param name="throwOnMissingValue">Flag to indicate if exception should be thrown in case subkey is not present.</param>
        public void DeleteSubKey(string subKeyName, bool throwOnMissingValue)
        {
            this.winRegKey.DeleteSubKey(subKeyName, throwOnMissingValue);
        }

        /// <summary>
        /// Gets the registry key name.
        /// </summary>
        /// <returns>the Registry key name.</returns>
        public string Name
        {
            get { return this.winRegKey.Name; }
        }

        /// <summary>
        /// Gets the registry view.
        /// </summary>
        /// <returns> View of the Registry key.</returns>
        public Microsoft.Win32.RegistryView View
        {
            get { return this.winRegKey.View; }
        }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManagedObjects()
        {
            // The constructor accepts a null key without checking, so the dispose call is
            // null-conditional.
            this.winRegKey?.Dispose();
        }
    }
}
