// Stand-in for the COM interop assembly Interop.Asap1bAccess (the ASAP1b driver stack of the device probes):
// the interfaces the XCT code calls, with only the members it calls.
namespace Interop.Asap1bAccess
{
    public enum EConnectionStatus
    {
        CONNECTION_STATUS_NOT_READY = 0,
        CONNECTION_STATUS_READY = 1
    }

    public interface IDriverAccessManager
    {
        IDriverAccess CreateDriverAccess(string driverName, string iniFileName);
    }

    public interface IDriverAccess
    {
        void SetTPBlobBytes(object data);
        void ConnectToDriver(bool online);
        void ReleaseDriver();
        void GeneralA1bService(ref object inputData, ref object outputData);
        bool HasLastError();
        string GetLastError();
        void GetConnectionStatus(out EConnectionStatus deviceState, out EConnectionStatus connectionState, out string alias);
        int[] GetHwInfo(out string versionString);
        string[] GetAdditionalHwInfo();
        int[] GetEcuInfoBlock();
        int[] GetHwState(out string mailboxID);
        void GetHwEvents(out int eventType, out string payload);
        void GetHwLoggingEvents(out uint[] timestamps, out uint[] eventIDs, out string[] names);
        void ResetXetk(int mode);
        bool CalibrationWakeup(int pinEnabled, int patternAddress, int pattern, int ecuTimeout);
        bool GetDeviceCapability(string capability);
        void GetDebugInfo(uint key, uint subKey, out uint address, out uint size);
    }

    public interface ISearchForXEtk
    {
        uint NumberOfXEtks { get; }
        void Clear_ipAddList();
        void Add_ipAddList(string ipAddress, string subnetMask);
        void IPM_Search();
        void DHCP_Search();
        void Etk_Search();
        bool get_DeviceErrorUseCase(uint index);
        string get_DeviceErrorMessage(uint index);
        string get_SerialNumber(uint index);
        string get_SystemSerialNumber(uint index);
        uint get_EtkType(uint index);
        uint get_SystemType(uint index);
        uint get_EtkPortNum(uint index);
        int get_FEtkPortID(uint index);
        int get_EcuIndex(uint index);
        uint get_IpAddress(uint index);
        uint get_subnetMask(uint index);
        string get_Alias(uint index);
        string get_XetkHostName(uint index);
        string get_MacAddress(uint index);
        bool get_IPM_mode(uint index);
    }

    public interface IXCTHelperClass
    {
        string Get_FolderPath(string fileName);
        string Get_FilePath(string dorsavelShared, string path, string fileName, string extension);
        void UpdateAliasNameInfo(uint ipAddress, uint subnetMask, string macAddress, string systemSerialNumber, uint systemType, bool ipmMode, int fetkPortId);
        bool UpdateAliasName(string alias);
    }

    public interface IRegistrationHelper
    {
        void RegisterApplication(string appName);
    }
}
