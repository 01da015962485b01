namespace DORSAVEL.GENESIS.Bootstrapper.Utilities
{
    using Microsoft.Win32;

    /// <summary>Access to the registry roots through IRegistryKey.</summary>
    internal static class DorsavelRegistry
    {
        internal static IRegistryKey LocalMachine => new DorsavelRegistryKey(Registry.LocalMachine);

        internal static IRegistryKey OpenBaseKey(RegistryHive hive, RegistryView view)
        {
            return new DorsavelRegistryKey(RegistryKey.OpenBaseKey(hive, view));
        }

        /// <summary>A value of a key under HKEY_LOCAL_MACHINE (keyName relative to it); defaultValue when key or value is missing.</summary>
        internal static object GetValue(string keyName, string valueName, object defaultValue)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                return key?.GetValue(valueName, defaultValue) ?? defaultValue;
            }
        }

        /// <summary>A value of a key under HKEY_LOCAL_MACHINE; null when key or value is missing.</summary>
        internal static object GetValue(string keyName, string valueName)
        {
            return GetValue(keyName, valueName, null);
        }
    }
}
