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
        void DeleteValue(string name, bool throwOnMissingValue);
        void DeleteSubKey(string subKeyName);
        void DeleteSubKey(string subKeyName, bool throwOnMissingValue);
    }
}
namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    /// <summary>One end of the setup's named pipe.</summary>
    public interface INamedPipeCommunication
    {
        void Connect(string pipeName);
        void Disconnect();
        string Read();
        void Write(string message);
    }
}
namespace Utilities.Common
{
    /// <summary>A return code of a package and the operations it applies to.</summary>
    public interface IErrorCode
    {
        long Code { get; set; }
        string ErrorMessage { get; set; }
        bool OnInstall { get; set; }
        bool OnUninstall { get; set; }
        bool OnRepair { get; set; }
        bool OnModify { get; set; }
    }
}
