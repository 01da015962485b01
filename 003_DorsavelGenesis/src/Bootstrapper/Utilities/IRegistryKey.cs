/*
 * The registry key abstraction the setup opens keys through; because it is IDisposable, each
 * opened key is meant to be disposed, as the installer's registry readers do in using blocks.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Utilities
{
    using System;

    /// <summary>A registry key of the setup (DorsavelRegistryKey wraps Microsoft.Win32.RegistryKey).</summary>
    public interface IRegistryKey : IDisposable
    {
        string Name { get; }
        Microsoft.Win32.RegistryView View { get; }
        IRegistryKey OpenSubKey(string subKey);
        IRegistryKey OpenSubKey(string subKey, bool writable);
        IRegistryKey CreateSubKey(string subKey);
        string[] GetSubKeyNames();
        string[] GetValueNames();
        object GetValue(string name);
        object GetValue(string name, object defaultValue);
        void SetValue(string name, object value);
        int SubKeyCount { get; }
        int ValueCount { get; }
        void DeleteSubKeyTree(string subKey);
        void DeleteValue(string name);
        /// <summary>
        /// This overload lets a caller delete a value that may be absent; the shown helpers pass
        /// false for throwOnMissingValue when they delete values.
        /// </summary>
        void DeleteValue(string name, bool throwOnMissingValue);
        void DeleteSubKey(string subKeyName);
        void DeleteSubKey(string subKeyName, bool throwOnMissingValue);
    }
}
