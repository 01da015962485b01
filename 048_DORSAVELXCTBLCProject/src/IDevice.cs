/*
 * Declares a device as the project sees it: identity, alias and host name, connection status, a
 * linked IHardwareDevice and hardware status and event data. It also covers IP settings and ECU
 * reset state. Most actions pair an IsReadyTo… check with a bool-returning write. Raw memory reads
 * and writes come in byte, word and long widths per memory page and target resource id, with fill
 * and file-download helpers. IDeviceAssignment gives other objects a settable device reference.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implementers supply Identifier and Name, a ModificationController, and the members of
    /// ISelectable and IWorkspaceAssignment besides the device members below.
    /// </summary>
    public interface IDevice : IIdentifiable, IModifiable, ISelectable, IWorkspaceAssignment
    {
        uint                                            ConflictIndex { get; set; }
        string                                          Type { get; set; }
        string                                          Alias { get; set; }
        string                                          XetkHostName { get; set; }
        DeviceStatus                                    ConnectionStatus { get; set; }
        string                                          SerialNumber { get; set; }

        /// <summary>
        /// Plain int settings with no validation declared on the interface.
        /// </summary>
        int                                             FEtkPortID { get; set; }
        int                                             EcuIndex { get; set; }

        string                                          ModelIdentifier { get; set; }
        IModelData                                      ModelData { get; }

        /// <summary>
        /// Settable, linking this project-side device to its hardware-side object.
        /// </summary>
        IHardwareDevice                                 HardwareDevice { get; set; }

        bool                                            IsDmEtk { get; set;}

        /// <summary>
        /// HardwareStatus and HardwareInfos are both int-keyed string dictionaries with no setter,
        /// so callers read or edit the returned instances.
        /// </summary>
        IDictionary<int, string>                        HardwareStatus { get; }
        byte [ ]                                        XetkMonitoringStatus { get; }
        IList<XetkEventKeys>                            ActiveHardwareEvents { get; }
        IDictionary<int, string>                        HardwareInfos { get; }

        /// <summary>
        /// The settings object itself is read-only; ReadIPSettings and WriteIPSettings move its
        /// contents and report success as bool.
        /// </summary>
        IIPSettings                                     IPSettings { get; }
        bool                                            ECUReset { get; set; }
        EcuResetStatus                                  ECUResetStatus { get; }

        /// <summary>
        /// Write-only, with OnAssociatedConfigurationSet as the only way for others to learn of a
        /// change; HardwareConfiguration below is a separate read-write slot.
        /// </summary>
        IConfiguration                                  AssociatedConfiguration { set; }
        event ConfigEventHandler                        OnAssociatedConfigurationSet;
        event DeviceDelegate AliasModified;
        IConfiguration                                  HardwareConfiguration { get; set; }
        EMemoryPage                                     CurrentDevicePage { get; set; }
        EEndianess                                      Endianess { get; set; }
        int                                             AvailablePageCount { get; }

        /// <summary>
        /// Each readiness check returns a bool; upload and download checks take the configuration,
        /// and the reset check takes the EcuResetMode that WriteECUReset also takes.
        /// </summary>
        bool                                            IsReadyToHexEdit();
        bool                                            IsReadyToUpload(IConfiguration pConfiguration);
        bool                                            IsReadyToDownload(IConfiguration pConfiguration);
        bool                                            IsReadyToSelect();
        bool                                            IsReadyForInfo();
        bool                                            IsReadyForIPSettings();
		bool											IsReadyToResetECU(EcuResetMode resetMode);
        bool                                            IsReadyToSetECUPage();
        bool                                            IsReadyToSetAlias();

        /// <summary>
        /// These writes report success as bool, while RebootDevice returns nothing.
        /// </summary>
        bool                                            ReadIPSettings();
        bool                                            WriteIPSettings(); 
        bool                                            WriteAlias();
        bool                                            WriteECUReset(EcuResetMode resetMode);
        bool                                            StartCalibrationWakeup(ICalibrationWakeupEnable calibrationWakeup);
        bool                                            StopCalibrationWakeup();
        void                                            RebootDevice();
        bool                                            WriteECUPage(EMemoryPage page);

        /// <summary>
        /// The three readers take the same page, start address, size and target resource id and
        /// differ only in element type: byte, ushort or uint arrays.
        /// </summary>
        byte []                                         GetRawBytes(EMemoryPage page, ulong ulStartAddress, ulong ulSize, byte targetResourceId);
        ushort []                                       GetRawWords(EMemoryPage page, ulong ulStartAddress, ulong ulSize, byte targetResourceId);
        uint []                                         GetRawLongs(EMemoryPage page, ulong ulStartAddress, ulong ulSize, byte targetResourceId);

        /// <summary>
        /// Single-value writes per width, each returning a bool result.
        /// </summary>
        bool                                            SetRawByte(EMemoryPage page, ulong ulAddress, byte Data, byte targetResourceId);
        bool                                            SetRawWord(EMemoryPage page, ulong ulAddress, ushort Data, byte targetResourceId);
        bool                                            SetRawLong(EMemoryPage page, ulong ulAddress, uint Data, byte targetResourceId);

        /// <summary>
        /// Fill calls return nothing, so unlike the single-value writes they give the caller no
        /// status.
        /// </summary>
        void                                            FillMemoryBytes(EMemoryPage page, ulong ulAddress, ulong ulSize, byte pattern);
        void                                            FillMemoryWords(EMemoryPage page, ulong ulAddress, ulong ulSize, ushort pattern);
        void                                            FillMemoryLongs(EMemoryPage page, ulong ulAddress, ulong ulSize, uint pattern);

        void                                            DownloadFile(string filename, EMemoryPage page);

        /// <summary>
        /// Declared on IDevice itself, not through IComparable&lt;IDevice&gt;.
        /// </summary>
        int                                             CompareTo(IDevice other);

        void                                            UpdateConnectionState();

        void                                            UpdateHardwareData();

        void                                            UpdateHardwareEvents();

        void                                            PrintHardwareMessages();

        /// <summary>
        /// Same signature as IConfiguration.CheckExchangeability.
        /// </summary>
        ExchangeabilityState                            CheckExchangeability(IConfiguration configuration);

        /// <summary>
        /// Takes one XetkEventKeys value, the element type of ActiveHardwareEvents.
        /// </summary>
        void                                            ResetHardwareEvent(XetkEventKeys eventKey);

        void                                            WriteDebugInfoToFiles(string folderPath);
    }

    /// <summary>
    /// Gives any implementer a read-write IDevice reference; IConfiguration inherits it.
    /// </summary>
    public interface IDeviceAssignment
    {
        IDevice Device { get; set; }
    }
}
