/*
 * Declares one found device: its identity, network settings, status and configuration data, and
 * the calls that act on it. Configuration moves as ETK_XETK_DATA through Download and Upload.
 * Memory is read and written per EMemoryPage at explicit addresses. Asap1bAccess is settable, so
 * the driver access can be attached after the device object is created.
 */
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// One device found by the hardware search.
    /// </summary>
    public interface IHardwareDevice : IComparable<IHardwareDevice>
    {
        /// <summary>
        /// The IP address and subnet are held as 32-bit unsigned numbers.
        /// </summary>
        uint CurrentIP { get; set; }
        uint CurrentSubnet { get; set; }
        uint ConflictIndex { get; set; }
        /// <summary>
        /// Its values follow EDeviceType, where several names share one number; for example,
        /// Standard and XETK are both 0x5000.
        /// </summary>
        EDeviceType EtkDeviceType { get; set; }
        bool Modified { get; set; }
        string HardwareType { get; }
        uint BaseID { get; }
        uint ExtensionID { get; }
        IAsap1bWrapper Asap1bAccess { get; set; }
        DeviceStatus ConnectionStatus { get; set; }
        IDictionary<int, string> HardwareStatus { get; }
        IList<int> ActiveHardwareEvents { get; }
        IHwLoggingEvent[] ActiveHardwareLoggingEvents { get; }
        IDictionary<int, string> HardwareInfos { get; }
        string DownloadedModelIdentifier { get; set; }
        IHardwareDeviceList Owner { get; set; }
        string HWSerialNumber { get; set; }
        string SystemSerialNumber { get; set; }
        uint EtkPortNumber { get; set; }
        int FEtkPortID { get; set; }
        int EcuIndex { get; set; }
        string SessionID { get; }
        IIPSettings IPSettings { get; set; }
        IIPSettings DefaultIPSettings { get; }
        bool IPSettingsSupported { get; }
        string Alias { get; set; }
        string XetkHostName { get; set; }
        string MacAddress { get; set; }
        bool IPM_mode { get; set; }
        EMemoryPage CurrentHexEditorPage { get; set; }
        ETK_XETK_DATA CurrentConfiguration { get; }
        EEndianess Endianess { get; set; }
        uint SystemType { get; set; }
        byte[] XetkMonitoringStatus { get; }
        bool IsMlEcuDevice { get; }
        bool IsDmEtk { get; set; }
        bool SupportsDistab17MemoryAllocation { get; }

        event EventHandler AfterHardwareConfigurationChangedEventHandler;

        /// <summary>
        /// Upload has an overload with a flag for logging errors, like GeneralAsapService on the
        /// driver wrapper.
        /// </summary>
        bool Download(ETK_XETK_DATA data);
        ETK_XETK_DATA Upload();
        ETK_XETK_DATA Upload(bool logErrors);
        bool DownloadFlashConfigurationFiles(IList<string> files);
        bool UploadFlashConfigurationFiles(IList<string> files);

        bool UpdateConnectionState();
        bool UpdateHardwareState();
        void UpdateHardwareEvents();
        bool UpdateHardwareInfos();

        /// <summary>
        /// EcuResetMode numbers differ from the EcuResetModeUsage bytes; for example, Hard is 0 in
        /// one and 1 in the other, so a plain cast between them changes the meaning.
        /// </summary>
        bool WriteECUReset(EcuResetMode resetMode);
        EcuResetStatus GetECUResetStatus();
        bool IsECUReset();
        bool CalibrationWakeup(bool pinEnabled, ulong patternAddress = 0, ulong pattern = 0, uint ecuTimeout = 0);
        void ResetXetk();

        /// <summary>
        /// Takes an EMemoryPage, whose alias names share the page numbers; for example, Working is
        /// PAGE1.
        /// </summary>
        bool SwitchToPage(EMemoryPage page);
        EMemoryPage GetCurrentPage();
        byte MapMemoryPage(EMemoryPage page);
        byte MapAddressSpace(EAddressSpace space, EMemoryPage page);

        /// <summary>
        /// The first overload takes a 64-bit address and size, and the second takes an address
        /// space with a 32-bit address and size.
        /// </summary>
        byte[] GetRawBytes(EMemoryPage page, ulong ulStartAddress, ulong ulSize, byte targetResourceId);
        byte[] GetRawBytes(EAddressSpace space, EMemoryPage page, uint address, uint size, byte targetResourceId);
        /// <summary>
        /// Words and longs take their endianness per call rather than from the Endianess property.
        /// </summary>
        ushort[] GetRawWords(EMemoryPage page, EEndianess endianess, ulong ulStartAddress, ulong ulSize, byte targetResourceId);
        uint[] GetRawLongs(EMemoryPage page, EEndianess endianess, ulong ulStartAddress, ulong ulSize, byte targetResourceId);
        bool SetRawByte(EMemoryPage page, ulong ulAddress, byte Data, byte targetResourceId);
        bool SetRawWord(EMemoryPage page, EEndianess endianess, ulong ulAddress, ushort Data, byte targetResourceId);
        bool SetRawLong(EMemoryPage page, EEndianess endianess, ulong ulAddress, uint Data, byte targetResourceId);
        void FillMemoryBytes(EMemoryPage page, ulong ulAddress, ulong ulSize, byte pattern);
        void FillMemoryWords(EMemoryPage page, EEndianess endianess, ulong ulAddress, ulong ulSize, ushort pattern);
        void FillMemoryLongs(EMemoryPage page, EEndianess endianess, ulong ulAddress, ulong ulSize, uint pattern);
        void DownloadFile(string filename, EMemoryPage page);

        bool ReadIPSettings();
        bool ReadDefaultIPSettings();
        bool WriteIPSettings();
        bool WriteAlias();

        void GetDebugInfo(uint key, uint subKey, out uint address, out uint size);
        void InitUploadXetkMonitoring(uint space, uint page, uint address, uint size);
        void Uninitialize();
    }
}
