using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using System.IO;


using FunctionLibrary;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Represents a XETK hardware device.
    /// </summary>
    public class HardwareDevice : IHardwareDevice
    {
        #region Constants
        public const uint MAX_HW_STATES = 7;
        public const uint MAX_HW_EVENTS = 1;
        public const uint MAX_HW_INFOS = 7;
        public const int HW_INFOS_BUF_LEN = 255;

        public const byte STRING_MARKER = 0x01;
        public const byte UINT32_MARKER = 0x02;

        private const byte TargetResourceIdNotUsed = 255;
        #endregion

        #region Member Fields
        private bool m_bModified = false;
        private uint m_conflictIndex = 0;

        private IAsap1bWrapper m_pAsap1bWrapper = null;
        private DeviceStatus m_pDeviceStatus;
        private Dictionary<int, string> m_dctHardwareStatus;
        private List<int> m_lstActiveHardwareEvents;
        private readonly List<IHwLoggingEvent> m_lstActiveHardwareLoggingEvents;
        private Dictionary<int, string> m_dctHardwareInfos;
        private string m_strDownloadedModelIdentifier = null;

        private IHardwareDeviceList m_pHardwareDeviceList = null;
        private string _iHwSerialNumber = null;
        private string _iSystemSerialNumber = null;
        private uint m_iEtkPortNumber = 0;
        private int m_iFEtkPortID;

        private string m_strSessionID;
        private IPSettings m_pIpSettings;
        private IPSettings m_pDefaultIpSettings;
        private string m_strAlias = null;
        private string m_macAddress = null;
        private string m_strXetkHostName = null;
        private bool m_ipm_mode = false;

        // Hardware state attributes
        private EMemoryPage m_eCurrentHexEditorPage = EMemoryPage.PAGE0;
        private EEndianess m_eEndianess = EEndianess.BigEndian;
        private ETK_XETK_DATA m_pCurrentConfiguration = null;
        private IUploadXetkMonitoring uploadXetkMonitoringCfg = null;
        private uint m_currentIpAdd = 0;
        private uint m_currentSubnet = 0;

        private EDeviceType _etkType;
        private bool isDmEtk = false;

        #endregion

        private uint _systemType;
        private object _asap1bAccessSync = new object();

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        public HardwareDevice(uint systemType = 0)
        {
            _systemType = systemType;
            m_bModified = false;
            m_dctHardwareStatus = new Dictionary<int, string>();
            m_lstActiveHardwareEvents = new List<int>();
            m_lstActiveHardwareLoggingEvents = new List<IHwLoggingEvent>();
            m_dctHardwareInfos = new Dictionary<int, string>();
            m_pDeviceStatus = DeviceStatus.Unknown;
            m_strSessionID = Guid.NewGuid().ToString();
            m_pIpSettings = new IPSettings();
            m_pDefaultIpSettings = new IPSettings();
            m_strAlias = null;
            m_pCurrentConfiguration = null;
            uploadXetkMonitoringCfg = new UploadXetkMonitoring();
            m_conflictIndex = 0;
            _etkType = EDeviceType.Standard;
            isDmEtk = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the Current IP address of the ETK hardware device
        /// </summary>
        public uint CurrentIP
        {
            get
            {
                return m_currentIpAdd;
            }
            set
            {
                m_currentIpAdd = value;
            }

        }

        /// <summary>
        /// Gets/sets the Current subnet mask of the ETK hardware device
        /// </summary>
        public uint CurrentSubnet
        {
            get
            {
                return m_currentSubnet;
            }
            set
            {
                m_currentSubnet = value;
            }
        }

        public uint ConflictIndex
        {
            get
            {
                return m_conflictIndex;
            }
            set
            {
                m_conflictIndex = value;
            }
        }

        public EDeviceType EtkDeviceType
        {
            get { return _etkType; }
            set { _etkType = value; }
        }

        /// <summary>
        /// Gets/sets whether the hardware device was modified since last load.
        /// </summary>
        public bool Modified
        {
            get { return m_bModified; }
            set
            {
                m_bModified = value;
                if (m_pHardwareDeviceList != null)
                {
                    // The owning list is always set to modified, even when the value assigned here
                    // is false.
                    m_pHardwareDeviceList.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the hardware name of the ASAP1B hardware, aka "XETK".
        /// </summary>
        public string HardwareType
        {
            get
            {
                if (m_pAsap1bWrapper != null)
                {
                    return m_pAsap1bWrapper.HardwareName;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the base ID for the connected hardware or 0 if no ASAP1B interface is attached.
        /// </summary>
        public uint BaseID
        {
            get
            {
                if (m_pAsap1bWrapper != null)
                {
                    return m_pAsap1bWrapper.BaseID;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the extension ID for the connected hardware or 0 if no ASAP1B interface is attached.
        /// </summary>
        public uint ExtensionID
        {
            get
            {
                if (m_pAsap1bWrapper != null)
                {
                    return m_pAsap1bWrapper.ExtensionID;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets/sets the ASAP1B connection interface.
        /// </summary>
        public IAsap1bWrapper Asap1bAccess 
        {
            get 
            { 
                return m_pAsap1bWrapper; 
            }
            set
            {
                m_pAsap1bWrapper = value;
            }
        }

        /// <summary>
        /// Gets/sets the connection status the of the hardware.
        /// </summary>
        public DeviceStatus ConnectionStatus
        {
            get { return m_pDeviceStatus; }
            set { m_pDeviceStatus = value; }
        }

        /// <summary>
        /// Gets the dictionary containing the string representation of the hardware status.
        /// </summary>
        public IDictionary<int, string> HardwareStatus
        {
            get { return m_dctHardwareStatus; }
        }

        /// <summary>
        /// Gets the list of active hardware events.
        /// </summary>
        public IList<int> ActiveHardwareEvents
        {
            get { return m_lstActiveHardwareEvents; }
        }

        /// <summary>
        /// Gets the list of active hardware logging events.
        /// </summary>
        public IHwLoggingEvent[] ActiveHardwareLoggingEvents
        {
            get
            {
                // Reading this property consumes the queued logging events. A second read without
                // a new update returns an empty array.
                var events = m_lstActiveHardwareLoggingEvents.ToArray();
                m_lstActiveHardwareLoggingEvents.Clear();
                return events;
            }
        }

        /// <summary>
        /// Gets the list of fetched hardware infos.
        /// </summary>
        public IDictionary<int, string> HardwareInfos
        {
            get { return m_dctHardwareInfos; }
        }

        /// <summary>
        /// Gets/sets the identifier for the model which is downloaded to the hardware.
        /// </summary>
        public string DownloadedModelIdentifier
        {
            get { return m_strDownloadedModelIdentifier; }
            set { m_strDownloadedModelIdentifier = value; }
        }

        /// <summary>
        /// Provides the hardware device lists which owns this hardware device.
        /// </summary>
        public IHardwareDeviceList Owner 
        { 
            get { return m_pHardwareDeviceList; }
            set { m_pHardwareDeviceList = value; }
        }

        /// <summary>
        /// Returns the HW serial number of the XETK driver.
        /// </summary>
        public string HWSerialNumber
        {
            get { return this._iHwSerialNumber; }
            set { _iHwSerialNumber = value; }
        }

        /// <summary>
        /// Returns the System serial number of the XETK driver.
        /// </summary>
        public string SystemSerialNumber
        {
            get { return this._iSystemSerialNumber; }
            set { _iSystemSerialNumber = value; }
        }

        /// <summary>
        /// The ETK port number this device is using.
        /// </summary>
        public uint EtkPortNumber
        {
            get { return m_iEtkPortNumber; }
            set { m_iEtkPortNumber = value; }
        }

        /// <summary>
        /// The internal F-ETK port id 
        /// </summary>
        public int FEtkPortID
        {
            get { return m_iFEtkPortID; }
            set { m_iFEtkPortID = value; }
        }

        /// <summary>
        /// Gets/Sets the ECU index corresponding to ETK device
        /// </summary>
        public int EcuIndex { get; set; }

        /// <summary>
        /// Returns the session identifier of the XETK driver.
        /// </summary>
        public string SessionID
        {
            get { return m_strSessionID; }
        }

        /// <summary>
        /// Returns the IP settings of the device.
        /// </summary>
        public IIPSettings IPSettings
        {
            get { return m_pIpSettings; }
            // Assigning an IIPSettings that is not an IPSettings stores null.
            set { m_pIpSettings = value as IPSettings; }
        }

        /// <summary>
        /// Returns the default IP settings of the device.
        /// </summary>
        public IIPSettings DefaultIPSettings
        {
            get { return m_pDefaultIpSettings; }
        }

        /// <summary>
        /// Returns true if IP settings are supported.
        /// </summary>
        public bool IPSettingsSupported
        {
            get
            {
                switch (_etkType)
                {
                    case EDeviceType.Standard:
                    case EDeviceType.Multilink:
                    case EDeviceType.MultilinkFetk:
                        {
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
        }

        /// <summary>
        /// Gets/sets the alias of the device.
        /// </summary>
        public string Alias
        {
            get
            {
                return m_strAlias;
            }
            set
            {
                DataValidation.ValidateDeviceAlias(value);

                m_strAlias = value;
            }
        }

        /// <summary>
        /// Get/Set the XETK host name of this device
        /// </summary>
        public string XetkHostName
        {
            get
            {
                return m_strXetkHostName;
            }
            set
            {
                m_strXetkHostName = value;
            }

        }

        /// <summary>
        /// Get/Set the MAC Address of this device
        /// </summary>
        public string MacAddress
        {
            get
            {
                return m_macAddress;
            }
            set
            { 
                m_macAddress = value;
            }

        }

        /// <summary>
        /// Get/Set the IPM mode boolean value
        /// </summary>
        public bool IPM_mode
        {
            get
            {
                return m_ipm_mode;
            }
            set
            {
                m_ipm_mode = value;
            }

        }

        /// <summary>
        /// Gets/sets the currently selected memory page of a device to be used by the hex editor.
        /// </summary>
        public EMemoryPage CurrentHexEditorPage
        {
            get
            {
                return m_eCurrentHexEditorPage;
            }
            set
            {
                m_eCurrentHexEditorPage = value;
            }
        }

        /// <summary>
        /// Returns the data exchange configuration for the hardware.
        /// </summary>
        public ETK_XETK_DATA CurrentConfiguration
        {
            get
            {
                return m_pCurrentConfiguration;
            }
        }

        /// <summary>
        /// Returns the endianess of the configured hardware.
        /// </summary>
        public EEndianess Endianess
        {
            get
            {
                return m_eEndianess;
            }
             set
            { 
                m_eEndianess = value;
            }
        }

        /// <summary>
        /// Gets/sets the System Type that represents the MAC occurrences.
        /// </summary>
        public uint SystemType
        {
            get
            {
                return _systemType;
            }
            set
            {
                _systemType = value;
            }
        }

        public byte[] XetkMonitoringStatus
        {
            get
            {
                return uploadXetkMonitoringCfg?.Buffer;
            }
        }
        #endregion

        public bool IsMlEcuDevice
        {
            get
            {
                return _etkType == EDeviceType.Multilink || _etkType == EDeviceType.MultilinkEcu;
            }
        }

        #region Functions

        /// <summary>
        /// Compares this device to another device based on their serial numbers.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(IHardwareDevice other)
        {
            // This throws when this device's serial number is null.
            return _iHwSerialNumber.CompareTo(other.HWSerialNumber);
        }
        #endregion

        #region Configuration access

        /// <summary>
        /// Downloads the given configuration.
        /// </summary>
        /// <param name="data">The data to download.</param>
        public bool Download(ETK_XETK_DATA data)
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            // For this device kind the configuration is turned into the other format before it is
            // saved and sent. The transformed object is what gets stored as the current
            // configuration on success.
            if (isDmEtk)
            {
                data = OhiDataTransformer.TransformEtkToFetk(data);
            }

            // The index counts as new only when the configuration carries ML ECU data whose INDEX
            // differs from the stored EcuIndex. A missing TP_BLOB or ML_ECU_DATA never triggers
            // the ini rewrite.
            bool isNewEcuIndex = data.TP_BLOB != null && data.TP_BLOB.ML_ECU_DATA != null && data.TP_BLOB.ML_ECU_DATA.INDEX != EcuIndex;

            // EcuIndex is updated before WriteIniFile, so the ini file is written with the new
            // index before the download request goes out.
            if (IsMlEcuDevice && isNewEcuIndex)
            { 
                EcuIndex = (int)data.TP_BLOB.ML_ECU_DATA.INDEX;
                m_pAsap1bWrapper.WriteIniFile();
            }

            var filePath = TempFiles.GetDataExchangeDownFilePath();
            OhiDataTransformer.SaveToFile(data, filePath);

            // Request frame: 4-byte service code, one length byte, the ASCII session id, one
            // length byte, then the ASCII file path. The "+ 2 + 4" covers the two length bytes and
            // the service code. A 36-character session id and a 40-character path give 36 + 40 + 2
            // + 4 = 82 bytes.
            var length = m_strSessionID.Length + filePath.Length + 2 + 4;
            var idx = 0;
            var input = new byte[length];
            var seBytes = BitConverter.GetBytes((uint)EServices.Download);
            ArrayConverter.CopyBuffer(seBytes, input, ref idx);
            // Only the low byte of each length is sent, so a session id or path longer than 255
            // characters will not be described correctly by its length byte.
            input[idx++] = (byte)m_strSessionID.Length;

            seBytes = Encoding.ASCII.GetBytes(m_strSessionID);
            ArrayConverter.CopyBuffer(seBytes, input, ref idx);
            input[idx++] = (byte)filePath.Length;

            seBytes = Encoding.ASCII.GetBytes(filePath);
            ArrayConverter.CopyBuffer(seBytes, input, ref idx);

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                uint result = BitConverter.ToUInt32(output, 0);

                if (result == (uint)EServiceCallResult.Success)
                {
                    // The current configuration is replaced only when the device reports success.
                    // A failed download keeps the previously known configuration.
                    m_pCurrentConfiguration = data;
                }

                // The exchange file is converted whenever the service call itself returned,
                // whether the device reported success or not.
                Converters.TransformToHex(filePath);
                return result == (uint)EServiceCallResult.Success;
            }
            return false;
        }

        /// <summary>
        /// Performs the flash programming command with the given parameters.
        /// </summary>
        /// <param name="files">The list of flash configuration files to download.</param>
        /// <param name="command">The device command to execute.</param>
        private bool PerformFlashProgrammingCommand(IList<string> files, uint command)
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            // Frame size starts at 4 for the command code. Each file then adds one length byte
            // plus its characters, so files "ab" and "cde" give 4 + 3 + 4 = 11 bytes.
            var nLength = 4;
            foreach (string s in files)
            {
                nLength += s.Length;
                nLength++;
            }
            var nIdx = 0;
            var input = new byte[nLength];

            var seBytes = BitConverter.GetBytes(command);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            foreach (var s in files)
            {
                // Each name is prefixed by a single length byte, so names longer than 255
                // characters will not be described correctly. An empty list sends only the command
                // code.
                input[nIdx++] = (byte)s.Length;
                seBytes = Encoding.ASCII.GetBytes(s);
                ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            }

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                return result == (uint)EServiceCallResult.Success;
            }
            return false;
        }

        /// <summary>
        /// Downloads all flash configuration files in the given directory
        /// </summary>
        /// <param name="files">The list of flash configuration files to download.</param>
        public bool DownloadFlashConfigurationFiles(IList<string> files)
        {
            return PerformFlashProgrammingCommand(files, (uint)EServices.DownloadToFlash);
        }

        /// <summary>
        /// Uploads all flash configuration files to the given directory
        /// </summary>
        ///<param name="files">The list of flash configuration files to upload.</param>
        public bool UploadFlashConfigurationFiles(IList<string> files)
        {
            return PerformFlashProgrammingCommand(files, (uint)EServices.UploadFromFlash);
        }

        private void RaiseConfigurationChangedEvent()
        {
            if (AfterHardwareConfigurationChangedEventHandler != null)
            { // someone is listening...
                AfterHardwareConfigurationChangedEventHandler(this, new EventArgs());
            }
        }
        public event EventHandler AfterHardwareConfigurationChangedEventHandler;

        /// <summary>
        /// Uploads the current configuration from the hardware.
        /// </summary>
        /// <returns>The configuration or null, if retrieving fails.</returns>
        public ETK_XETK_DATA Upload()
        {
            return Upload(logErrors: true);
        }

        /// <summary>
        /// Uploads the current configuration from the hardware.
        /// </summary>
        /// <param name="logErrors">Indicates whether errors should be logged (e.g. case of upload is being triggered during loading of configfile in TICS.</param>
        /// <returns>The configuration or null, if retrieving fails.</returns>
        public ETK_XETK_DATA Upload(bool logErrors)
        {
            if (m_pAsap1bWrapper == null)
            {
                return null;
            }

            string dataExchangeFile = TempFiles.GetDataExchangeUpFilePath();
            // A stale exchange file is removed first, so the file read back afterwards can only be
            // one the device has just written.
            if (File.Exists(dataExchangeFile))
            {
                File.Delete(dataExchangeFile);
            }

            // Same frame layout as Download: service code, then the session id and path, each
            // prefixed by a one-byte length.
            var length = m_strSessionID.Length + dataExchangeFile.Length + 2 + 4;
            int nIdx = 0;
            var input = new byte[length];
            var seBytes = BitConverter.GetBytes((uint)EServices.Upload);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            input[nIdx++] = (byte)m_strSessionID.Length;

            seBytes = Encoding.ASCII.GetBytes(m_strSessionID);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            input[nIdx++] = (byte)dataExchangeFile.Length;

            seBytes = Encoding.ASCII.GetBytes(dataExchangeFile);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output, logErrors))
            {
                // The configuration is loaded from the exchange file, and the steps below assume
                // it is non-null. Segment name correction and the endianness update dereference it
                // directly.
                m_pCurrentConfiguration = OhiDataTransformer.LoadFromFile(dataExchangeFile, null);

                // Editor has changed the controller mapped segment names to "<SegName>_controllermapped_<suffix>" that will be equalized here.
                CorrectControllerMappedSegmentsNames();

                // Endianness is taken from the configuration before the format transform, and this
                // step also raises the configuration-changed event, so listeners run before the
                // transform and before name validation.
                UpdateMemberVariables();

                // The transform runs after the name correction and member update, so those steps
                // see the configuration as it came from the file.
                if (isDmEtk)
                {
                    m_pCurrentConfiguration = OhiDataTransformer.TransformFetkToEtk(m_pCurrentConfiguration);
                }

                Converters.TransformToHex(dataExchangeFile);
                // Segment names are validated last, against localized type labels, so the returned
                // configuration already carries valid names.
                DataValidation.CreateValidMemorySegmentNames(m_pCurrentConfiguration, ServiceProxy.ResourceService.LoadString("Text.MemoryLayout.Type.Code"), ServiceProxy.ResourceService.LoadString("Text.MemoryLayout.Type.Data"), ServiceProxy.ResourceService.LoadString("Text.MemoryLayout.Type.Var"), ServiceProxy.ResourceService.LoadString("Text.MemoryLayout.Type.Reserved"));
                return m_pCurrentConfiguration;
            }

            return null;
        }

        /// <summary>
        /// Corrects the controller mapped segment names, according form "<SegName>_controllermapped_<suffix>" to "<SegName>".
        /// </summary>
        private void CorrectControllerMappedSegmentsNames()
        {
            if (m_pCurrentConfiguration.MEMORY_SEGMENTS != null)
            {
                foreach (MEMORY_SEGMENT memSeg in m_pCurrentConfiguration.MEMORY_SEGMENTS)
                {
                    // Everything from the first occurrence of the marker onward is dropped, so
                    // "SEG_controllermapped_1" becomes "SEG". Names without the marker are left as
                    // they are. A segment with a null NAME would throw here.
                    int nIdx = memSeg.NAME.IndexOf("_controllermapped_");
                    if (nIdx >= 0)
                    {
                        memSeg.NAME = memSeg.NAME.Substring(0, nIdx);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the member variables to reflect the current configuration.
        /// </summary>
        private void UpdateMemberVariables()
        {
            // A BYTE_ORDER of 0 means little endian, and any other value means big endian.
            m_eEndianess = m_pCurrentConfiguration.TP_BLOB.BYTE_ORDER == 0 ? EEndianess.LittleEndian : EEndianess.BigEndian;

            RaiseConfigurationChangedEvent();
        }
        #endregion

        #region ASAP1B services

        /// <summary>
        /// Updates the current connection state of the hardware.
        /// </summary>
        /// <returns></returns>
        public bool UpdateConnectionState()
        {
            lock (_asap1bAccessSync)
            {
                if (m_pAsap1bWrapper == null)
                {
                    // With no wrapper attached there is nothing to poll, and this case is reported
                    // as success.
                    return true;
                }

                var oldState = ConnectionStatus;

                // The wrapper call is expected to update ConnectionStatus on this object. That is
                // why the status is read again after it returns.
                bool isSuccess = m_pAsap1bWrapper.UpdateConnectionState();

                // Any status that is not usable releases the wrapper through Uninitialize. This
                // clears m_pAsap1bWrapper and forces the status to NotConnected, so later calls
                // see no wrapper.
                if (ConnectionStatus == DeviceStatus.NotConnected || ConnectionStatus == DeviceStatus.OutOfOrder || ConnectionStatus == DeviceStatus.Unknown)
                {
                    // To prevent long running calls to the hardware -> only releasing command queue resources
                    Uninitialize();
                }

                // Modified is raised only on a real status change, which also marks the owning
                // list as modified.
                if (ConnectionStatus != oldState)
                {
                    Modified = true;
                }

                return isSuccess;
            }
        }

        /// <summary>
        /// Updates the hardware state.
        /// </summary>
        /// <returns></returns>
        public bool UpdateHardwareState()
        {
            IDictionary<int, string> status = null;

            //These checks are required, since this function is also being called after hardware is disconnected(DISCO || DIAG || ECU | PS)
            lock (_asap1bAccessSync)
            {
                if (m_pAsap1bWrapper == null)
                    return false;

                // When the device is present but not ready, polling is skipped and reported as
                // success, so callers do not treat it as an error.
                if (ConnectionStatus != DeviceStatus.ReadyToUse)
                    return true;

                //Get the Hw State
                try
                {
                    // If GetHwState throws, the error is logged and status stays null. That sends
                    // execution to the invalidation branch below.
                    status = m_pAsap1bWrapper.GetHwState();
                }
                catch (Exception)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Hardware.DeviceStateRetrievalFailed", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                }
            }

            // The rest runs outside the lock. The monitoring read takes the lock again on its own
            // through the service call.
            if (status != null)
            {
                UpdateXetkMonitoring();
                m_dctHardwareStatus.Clear();

                foreach (var statusState in status)
                {
                    m_dctHardwareStatus.Add(statusState.Key, statusState.Value);
                }

                Modified = true;
                return true;
            }
            else
            {
                // Could not get some status information -> set to out of order.
                Dictionary<int, string> newHwStates = new Dictionary<int, string>();
                // On failure, every known status key is kept but its value is replaced with "-1".
                // Events are cleared, so consumers see the same keys marked invalid rather than
                // the keys disappearing.
                foreach (KeyValuePair<int, string> kvp in m_dctHardwareStatus)
                {
                    // Overwrite with invalid state.
                    newHwStates.Add(kvp.Key, "-1");
                }
                // The dictionary is replaced with a new instance rather than cleared. A caller
                // that kept the previous HardwareStatus reference still holds the old values.
                m_dctHardwareStatus = newHwStates;
                m_lstActiveHardwareEvents.Clear();
                m_lstActiveHardwareLoggingEvents.Clear();

                Modified = true;
                return false;
            }
        }

        /// <summary>
        /// Updates the hardware event information.
        /// </summary>
        public void UpdateHardwareEvents()
        {
            IDictionary<int, object> eventList = null;
            IHwLoggingEvent[] loggingEvents = new IHwLoggingEvent[0];
            // There is no null check on the wrapper here. Any exception, including the one from a
            // missing wrapper, is swallowed, and the method then adds no events.
            lock (_asap1bAccessSync)
            {
                try
                {
                    eventList = m_pAsap1bWrapper.GetHwEvents();
                    loggingEvents = m_pAsap1bWrapper.GetHwLoggingEvents();
                }
                catch (Exception)
                {
                }
            }

            if (eventList != null)
            {
                foreach (var ev in eventList)
                {
                    // An integer value of 1 marks the event as active. Other integers do nothing
                    // here, because SetHardwareEvent only ever adds events and never removes them.
                    if (ev.Value is int i)
                    {
                        SetHardwareEvent(ev.Key, (int)ev.Value == 1);
                    }
                    else if (ev.Value is string)
                    {
                        // A string value may carry several logging events separated by newlines.
                        // Each line, including an empty one, becomes its own logging event.
                        var events = (ev.Value as string).Split('\n');
                        foreach (var e in events)
                        {
                            m_lstActiveHardwareLoggingEvents.Add(new HwLoggingEvent(e));
                        }
                    }
                }
            }

            //Add the Logging events and the failsafe events.
            m_lstActiveHardwareLoggingEvents.AddRange(loggingEvents);
        }

        private void UpdateXetkMonitoring()
        {
            // Monitoring is skipped for the simple device variant of this kind, and whenever the
            // monitoring feature is not supported.
            if (isDmEtk && _etkType == EDeviceType.Simple)
                return;

            if (uploadXetkMonitoringCfg == null || !(uploadXetkMonitoringCfg.IsFeatureSupported))
                return;

            // HW_INFOS_BUF_LEN (255) is passed as the target resource id, which is the same value
            // as TargetResourceIdNotUsed.
            var monitoringInfoData = GetRawBytes(uploadXetkMonitoringCfg.AddressSpace, uploadXetkMonitoringCfg.MemoryPage, uploadXetkMonitoringCfg.Address, uploadXetkMonitoringCfg.Size, HW_INFOS_BUF_LEN);
            // A failed read keeps the previous buffer rather than clearing it.
            if (monitoringInfoData != null)
                uploadXetkMonitoringCfg.Buffer = monitoringInfoData;
        }

        /// <summary>
        /// Stores if a given hardware event is active or not.
        /// </summary>
        /// <param name="eventId">The ID of the hardware event to store the value for.</param>
        /// <param name="state">The state of the given hardware event.</param>
        private void SetHardwareEvent(int eventId, bool state)
        {
            // Duplicate ids are ignored, so each active event appears only once in the list.
            if (state && !m_lstActiveHardwareEvents.Contains(eventId))
            {
                m_lstActiveHardwareEvents.Add(eventId);
            }
        }

        /// <summary>
        /// Updates the hardware information.
        /// </summary>
        public bool UpdateHardwareInfos()
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            // As in UpdateHardwareState, a device that is not ready returns success without
            // touching the cached infos.
            if (ConnectionStatus != DeviceStatus.ReadyToUse)
            {
                return true;
            }

            IDictionary<int, string> infoList = null;
            lock (_asap1bAccessSync)
            {
                // The wrapper is read outside the lock by the null check above. A concurrent
                // Uninitialize can null it between that check and this call.
                infoList = m_pAsap1bWrapper.GetHwInfo();
            }

            if (infoList != null)
            {

                m_dctHardwareInfos.Clear();
                foreach (var key in infoList.Keys)
                {
                    m_dctHardwareInfos.Add(key, infoList[key]);
                }

                Modified = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the ECU reset.
        /// </summary>
        /// <param name="resetMode">The mode of the ECU reset.</param>
        public bool WriteECUReset(EcuResetMode resetMode)
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            // Frame: a 4-byte service code followed by one mode byte, 5 bytes in all.
            var input = new byte[5];
            var idx = 0;
            var inBytes = BitConverter.GetBytes((uint)EServices.EcuReset);
            ArrayConverter.CopyBuffer(inBytes, input, ref idx);
            switch (resetMode)
            {
                case EcuResetMode.Hard:
                    {
                        input[idx] = (int)EcuResetModeUsage.Hard;
                        break;
                    }
                case EcuResetMode.Soft:
                    {
                        input[idx] = (int)EcuResetModeUsage.Soft;
                        break;
                    }
                case EcuResetMode.KeY:
                    {
                        input[idx] = (int)EcuResetModeUsage.Key;
                        break;
                    }
                // Only the three listed reset modes are encoded. Any other value throws before
                // anything is sent.
                default:
                    throw new NotImplementedException();
            }

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                return result == (uint)EServiceCallResult.Success;
            }

            return false;
        }

        public bool CalibrationWakeup(bool pinEnabled, ulong patternAddress = 0, ulong pattern = 0, uint ecuTimeout = 0)
        {
            lock (_asap1bAccessSync)
            {
                // This is false when no wrapper is attached, because the null-conditional result
                // only equals true when the call ran and succeeded.
                return m_pAsap1bWrapper?.CalibrationWakeup(pinEnabled, patternAddress, pattern, ecuTimeout) == true;
            }
        }
        /// <summary>
        /// Gets the ecu reset status.
        /// </summary>
        /// <returns></returns>
        public EcuResetStatus GetECUResetStatus()
        {
            // The request is only the 4-byte service code. The status is read from the first 4
            // bytes of the 8-byte reply buffer.
            var input = BitConverter.GetBytes((uint)EServices.EcuResetStatus);
            var output = new byte[8];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                var nResult = (int)result;
                // The reply value is cast straight to EcuResetStatus. An unknown number yields an
                // enum value that is not among the named ones.
                var eResult = (EcuResetStatus)Enum.ToObject(typeof(EcuResetStatus), nResult);
                return eResult;
            }

            return EcuResetStatus.Error;
        }

        /// <summary>
        /// General ASAP1B service function.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        private bool SafetyGeneralAsapService(ref byte[] input, ref byte[] output, bool logErrors = true)
        {
            // Every service call goes through this lock, so requests to one device never overlap.
            lock (_asap1bAccessSync)
            {
                if (m_pAsap1bWrapper != null)
                {
                    if (!m_pAsap1bWrapper.GeneralAsapService(ref input, ref output, logErrors))
                        return false;

                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Resets the xetk and uninitialize the driver.
        /// </summary>
        public void ResetXetk()
        {
            lock (_asap1bAccessSync)
            {
                if (m_pAsap1bWrapper != null)
                {
                    try
                    {
                        m_pAsap1bWrapper.ResetXetk();
                        // The status is set to NotConnected only if the reset did not throw.
                        // Exceptions are swallowed and leave the status unchanged.
                        m_pDeviceStatus = DeviceStatus.NotConnected;

                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public bool IsDmEtk
        {
            get
            {
                return isDmEtk;
            }
            set
            {
                isDmEtk = value;
                if (isDmEtk)
                {
                    // Setting the flag to true transforms the stored configuration at once.
                    // Setting it to true twice applies the transform twice.
                    m_pCurrentConfiguration = OhiDataTransformer.TransformFetkToEtk(m_pCurrentConfiguration);
                }
            }
        }

        public bool IsECUReset()
        {
            var ecuResetState = GetECUResetStatus();
            // Only Error and ResetNotAvailable count as not reset. Every other status, including
            // unnamed values, counts as reset.
            switch (ecuResetState)
            {
                case EcuResetStatus.Error:
                case EcuResetStatus.ResetNotAvailable:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Switches the device to the given memory page.
        /// </summary>
        /// <param name="page">The page to switch to.</param>
        /// <returns>A boolean value indicating whether the switch was successful.</returns>
        public bool SwitchToPage(EMemoryPage page)
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            var input = new byte[5];
            int nIdx = 0;
            var seBytes = BitConverter.GetBytes((uint)EServices.SwitchMemoryPage);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            // The device switch only distinguishes page 0 from everything else, so PAGE2 through
            // PAGE5 all select page 1.
            input[nIdx] = (page == EMemoryPage.PAGE0) ? (byte)0 : (byte)1;

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                return result == (uint)EServiceCallResult.Success;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the current page of the device.
        /// </summary>
        /// <returns>The current device page.</returns>
        public EMemoryPage GetCurrentPage()
        {
            var page = EMemoryPage.PAGE0;

            var seBytes = BitConverter.GetBytes((uint)EServices.GetCurrentMemoryPage);
            // Reply: a 4-byte result followed by one page byte. Page 0 is returned when the call
            // fails or the result is not success.
            byte[] output = new byte[5];
            if (SafetyGeneralAsapService(ref seBytes, ref output))
            {
                var leadingBytes = BitConverter.ToUInt32(output, 0);
                if (leadingBytes == (uint)EServiceCallResult.Success)
                {
                    var result = output[4];
                    page = (EMemoryPage)output[4];
                }
            }
            return page;
        }


        /// <summary>
        /// Map Xetk definitions to internal values for Memory page and AddressSpace separately.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public byte MapMemoryPage(EMemoryPage page)
        {
            // The initial 0xFF is always overwritten. PAGE1 through PAGE5 map to 1 through 5, and
            // everything else, including PAGE0, maps to 0.
            byte memoryPage = 0xFF;
            if (page == EMemoryPage.PAGE1)
            {
                memoryPage = 1;
            }
            else if (page == EMemoryPage.PAGE2)
            {
                memoryPage = 2;
            }
            else if (page == EMemoryPage.PAGE3)
            {
                memoryPage = 3;
            }
            else if (page == EMemoryPage.PAGE4)
            {
                memoryPage = 4;
            }
            else if (page == EMemoryPage.PAGE5)
            {
                memoryPage = 5;
            }
            else
            {
                memoryPage = 0;
            }
            return memoryPage;
        }


        public byte MapAddressSpace(EAddressSpace space, EMemoryPage page)
        {
            byte addressSpace = 0;
            // PAGE4 and PAGE5 override the requested address space with 1 and 2. All other pages
            // pass the space through unchanged.
            if (page == EMemoryPage.PAGE4)
            {
                addressSpace = 1;
            }
            else if (page == EMemoryPage.PAGE5)
            {
                addressSpace = 2;
            }
            else
            {
                addressSpace = (byte)space;
            }
            return addressSpace;
        }

        /// <summary>
        /// Retrieves raw byte data.
        /// </summary>
        /// <param name="page">The page to read from.</param>
        /// <param name="ulStartAddress">The address to start reading from.</param>
        /// <param name="ulSize">The amount of bytes to read.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        public byte[] GetRawBytes(EMemoryPage page, ulong ulStartAddress, ulong ulSize, byte targetResourceId)
        {
            if (m_pAsap1bWrapper == null)
            {
                return null;
            }

            // The 64-bit address and size are truncated to 32 bits, because the frame carries only
            // 4 bytes for each.
            var address = (uint)ulStartAddress;
            var size = (uint)ulSize;

            // Frame is 15 bytes: service code, address and size (4 each), then one byte each for
            // memory page, address space and target resource id.
            var input = new byte[15];
            int nIdx = 0;
            var seBytes = BitConverter.GetBytes((uint)EServices.GetRawBytes);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            seBytes = BitConverter.GetBytes(address);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            seBytes = BitConverter.GetBytes(size);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            byte memoryPage = MapMemoryPage(page);
            byte addressSpace = MapAddressSpace(EAddressSpace.ECU_ADDRESS_SPACE, page);

            input[nIdx] = memoryPage;
            nIdx++;

            input[nIdx] = addressSpace;
            nIdx++;
            input[nIdx] = targetResourceId;

            // The reply holds a 4-byte result followed by the data, so reading 16 bytes allocates
            // 20.
            var output = new byte[sizeof(uint) + size];
            try
            {
                // Errors are not logged here because this read is also used for periodic
                // monitoring.
                if (SafetyGeneralAsapService(ref input, ref output, logErrors: false))
                {
                    var result = BitConverter.ToUInt32(output, 0);
                    if (result == (uint)EServiceCallResult.Success)
                    {
                        var rawData = new byte[size];
                        // The payload is copied from offset 4, past the result code.
                        Array.Copy(output, 4, rawData, 0, (int)size);
                        return rawData;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // This overload rethrows exceptions, while the overload below returns null for
                // them.
                throw;
            }
        }

        public byte[] GetRawBytes(EAddressSpace space, EMemoryPage page, uint address, uint size, byte targetResourceId)
        {
            if (m_pAsap1bWrapper == null)
            {
                return null;
            }

            var input = new byte[15];
            int nIdx = 0;
            var seBytes = BitConverter.GetBytes((uint)EServices.GetRawBytes);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            seBytes = BitConverter.GetBytes(address);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            seBytes = BitConverter.GetBytes(size);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            byte addressSpace = (byte)space;
            byte memoryPage = MapMemoryPage(page);
            addressSpace = MapAddressSpace(space, page);
            input[nIdx] = memoryPage;
            nIdx++;

            input[nIdx] = addressSpace;
            nIdx++;
            input[nIdx] = targetResourceId;

            var output = new byte[sizeof(uint) + size];
            try
            {
                if (SafetyGeneralAsapService(ref input, ref output, logErrors: false))
                {
                    var result = BitConverter.ToUInt32(output, 0);
                    if (result == (uint)EServiceCallResult.Success)
                    {
                        var rawData = new byte[size];
                        Array.Copy(output, 4, rawData, 0, (int)size);
                        return rawData;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Retrieves raw word data.
        /// </summary>
        /// <param name="page">The page to read from.</param>
        /// <param name="endianess">Width of the boundaries for the swap (big- or littleendian).</param>
        /// <param name="ulStartAddress">The address to start reading from.</param>
        /// <param name="ulSize">The amount of words to read.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        public ushort[] GetRawWords(EMemoryPage page, EEndianess endianess, ulong ulStartAddress, ulong ulSize, byte targetResourceId)
        {
            // 2 bytes per word
            var rawBytes = GetRawBytes(page, ulStartAddress, ulSize * 2, targetResourceId);

            if (rawBytes == null)
            {
                return null;
            }

            // BitConverter reads in host order. The swap only runs for LittleEndian, so big-endian
            // requests are converted without a swap.
            AdaptBytesToEndianess(endianess, ref rawBytes, 2);

            var words = new ushort[ulSize];

            for (int i = 0; i < (int)ulSize; ++i)
            {
                words[i] = BitConverter.ToUInt16(rawBytes, i * 2);
            }

            return words;
        }

        /// <summary>
        /// Retrieves raw long data.
        /// </summary>
        /// <param name="page">The page to read from.</param>
        /// <param name="endianess">Width of the boundaries for the swap (big- or littleendian).</param>
        /// <param name="ulStartAddress">The address to start reading from.</param>
        /// <param name="ulSize">The amount of longs to read.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        public uint[] GetRawLongs(EMemoryPage page, EEndianess endianess, ulong ulStartAddress, ulong ulSize, byte targetResourceId)
        {
            // 4 bytes per long
            var rawBytes = GetRawBytes(page, ulStartAddress, ulSize * 4, targetResourceId);

            if (rawBytes == null)
            {
                return null;
            }

            AdaptBytesToEndianess(endianess, ref rawBytes, 4);

            var longs = new uint[ulSize];

            for (int i = 0; i < (int)ulSize; ++i)
            {
                longs[i] = BitConverter.ToUInt32(rawBytes, i * 4);
            }
            return longs;
        }

        /// <summary>
        /// Writes raw byte data.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="Data">The data to write.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        public bool SetRawByte(EMemoryPage page, ulong ulAddress, byte Data, byte targetResourceId)
        {
            var input = new byte[1];
            input[0] = Data;
            return InternalSetRawBytes(page, ulAddress, input, targetResourceId);
        }

        /// <summary>
        /// Writes raw word data.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="endianess">Width of the boundaries for the swap (big- or littleendian).</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="Data">The data to write.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        public bool SetRawWord(EMemoryPage page, EEndianess endianess, ulong ulAddress, ushort Data, byte targetResourceId)
        {
            // 2 bytes per word
            byte[] input = BitConverter.GetBytes(Data);
            AdaptBytesToEndianess(endianess, ref input, 2);

            return InternalSetRawBytes(page, ulAddress, input, targetResourceId);
        }

        /// <summary>
        /// Writes raw long data.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="endianess">Width of the boundaries for the swap (big- or littleendian).</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="Data">The data to write.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        public bool SetRawLong(EMemoryPage page, EEndianess endianess, ulong ulAddress, uint Data, byte targetResourceId)
        {
            // 4 bytes per long
            byte[] input = BitConverter.GetBytes(Data);
            AdaptBytesToEndianess(endianess, ref input, 4);

            return InternalSetRawBytes(page, ulAddress, input, targetResourceId);
        }

        /// <summary>
        /// Writes raw byte data of the complete data size of input.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="Data">The data to write.</param>
        /// <param name="targetResourceId">Id of target ressource, which can be communicated by the Distab to perform a memory read on the ECU.</param>
        private bool InternalSetRawBytes(EMemoryPage page, ulong ulAddress, byte[] Data, byte targetResourceId)
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            var address = (uint)ulAddress;
            var size = (uint)Data.Length;

            // Same 15-byte header as the read request, followed by the payload, so a 4-byte long
            // makes a 19-byte frame.
            var input = new byte[15 + Data.Length];
            int nIdx = 0;
            var seBytes = BitConverter.GetBytes((uint)EServices.SetRawBytes);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            seBytes = BitConverter.GetBytes(address);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            seBytes = BitConverter.GetBytes(size);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            byte memoryPage = MapMemoryPage(page);
            byte addressSpace = MapAddressSpace(EAddressSpace.ECU_ADDRESS_SPACE, page);

            input[nIdx++] = memoryPage;

            input[nIdx++] = addressSpace;
            input[nIdx++] = targetResourceId;

            ArrayConverter.CopyBuffer(Data, input, ref nIdx);

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                return result == (uint)EServiceCallResult.Success;
            }

            return false;
        }

        /// <summary>
        /// Fills raw byte data.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="ulSize">The amount of bytes to write.</param>
        /// <param name="pattern">The data pattern to write.</param>
        public void FillMemoryBytes(EMemoryPage page, ulong ulAddress, ulong ulSize, byte pattern)
        {
            var data = new byte[ulSize];

            for (uint i = 0; i < ulSize; ++i)
            {
                data[i] = pattern;
            }

            // HW_INFOS_BUF_LEN (255) is used here as the target resource id.
            InternalSetRawBytes(page, ulAddress, data, HW_INFOS_BUF_LEN);
        }

        /// <summary>
        /// Fills raw word data.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="endianess">Width of the boundaries for the swap (big- or littleendian).</param>
        /// <param name="ulSize">The amount of words to write.</param>
        /// <param name="pattern">The data pattern to write.</param>
        public void FillMemoryWords(EMemoryPage page, EEndianess endianess, ulong ulAddress, ulong ulSize, ushort pattern)
        {
            byte[] patternBytes = BitConverter.GetBytes(pattern);

            // The buffer is ulSize words, 2 bytes each. CopyBuffer advances i by the pattern
            // length on each pass.
            byte[] data = new byte[ulSize * 2];
            for (int i = 0; i < data.Length;)
            {
                ArrayConverter.CopyBuffer(patternBytes, data, ref i);
            }

            AdaptBytesToEndianess(endianess, ref data, 2);

            InternalSetRawBytes(page, ulAddress, data, HW_INFOS_BUF_LEN);
        }

        /// <summary>
        /// Fills raw long data.
        /// </summary>
        /// <param name="page">The page to write to.</param>
        /// <param name="ulAddress">The address to start writing to.</param>
        /// <param name="endianess">Width of the boundaries for the swap (big- or littleendian).</param>
        /// <param name="ulSize">The amount of longs to write.</param>
        /// <param name="pattern">The data pattern to write.</param>
        public void FillMemoryLongs(EMemoryPage page, EEndianess endianess, ulong ulAddress, ulong ulSize, uint pattern)
        {
            byte[] patternBytes = BitConverter.GetBytes(pattern);

            // As with the word fill, the buffer length is ulSize longs of 4 bytes each, and the
            // pattern is written in 4-byte steps.
            byte[] data = new byte[ulSize * 4];
            for (int i = 0; i < data.Length;)
            {
                ArrayConverter.CopyBuffer(patternBytes, data, ref i);
            }

            AdaptBytesToEndianess(endianess, ref data, 4);

            InternalSetRawBytes(page, ulAddress, data, HW_INFOS_BUF_LEN);
        }

        /// <summary>
        /// Downloads the given file to the hardware.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="page"></param>
        public void DownloadFile(string filename, EMemoryPage page)
        {
            if (m_pAsap1bWrapper == null)
            {
                return;
            }

            // 6 = 4-byte service code plus the page byte plus the name length byte. A 20-character
            // name gives 26 bytes.
            var size = 6 + filename.Length;
            var input = new byte[size];
            int nIdx = 0;
            var seBytes = BitConverter.GetBytes((uint)EServices.DownloadFile);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);
            input[nIdx++] = (page == EMemoryPage.PAGE0) ? (byte)0 : (byte)1;
            input[nIdx++] = (byte)filename.Length;
            seBytes = Encoding.ASCII.GetBytes(filename);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                // Only an explicit Failure result throws. A failed service call or any other
                // result returns silently.
                if (result == (uint)EServiceCallResult.Failure)
                {
                    throw new ApplicationException();
                }
            }
        }
        #endregion
        /// <summary>
        /// Retrieve the IP settings.
        /// </summary>
        public bool ReadIPSettings()
        {
            return ReadInternalIPSettings((uint)EServices.GetIpSettings, m_pIpSettings);
        }

        /// <summary>
        /// Retrieve the defaultIP settings.
        /// </summary>
        public bool ReadDefaultIPSettings()
        {
            return ReadInternalIPSettings((uint)EServices.GetDefaultIpSettings, m_pDefaultIpSettings);
        }

        /// <summary>
        /// Internal function for read IP settings
        /// </summary>
        /// <param name="generalService"></param>
        /// <param name="ipSettingsObject"></param>
        /// <returns></returns>
        private bool ReadInternalIPSettings(uint generalService, IIPSettings ipSettingsObject)
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }

            var input = new byte[4];
            var nIdx = 0;
            var seBytes = BitConverter.GetBytes(generalService);
            ArrayConverter.CopyBuffer(seBytes, input, ref nIdx);

            // Reply: 4-byte result, IP address (4), subnet mask (4) and a fixed flag (1), 13 bytes
            // in all. The address and mask come in reversed byte order and are swapped back.
            var output = new byte[13];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                if (result == (uint)EServiceCallResult.Success)
                {
                    var ipAddress = BitConverter.ToUInt32(output, 4);
                    var byteArray2 = ArrayFunctions.SwapByteArray(BitConverter.GetBytes(ipAddress));
                    var ipUint = BitConverter.ToUInt32(byteArray2, 0);
                    ipAddress = BitConverter.ToUInt32(output, 8);
                    var byteArray3 = ArrayFunctions.SwapByteArray(BitConverter.GetBytes(ipAddress));
                    var subnetMaskUint = BitConverter.ToUInt32(byteArray3, 0);
                    var isFixed = output[12] == 1;

                    // read new IP
                    if (isFixed || generalService == (uint)EServices.GetDefaultIpSettings)
                    {
                        ipSettingsObject.Address = ipUint;
                        ipSettingsObject.SubnetMask = subnetMaskUint;
                        ipSettingsObject.Fixed = isFixed;
                    }
                }

                // Success is reported whenever the device result is success, even when nothing was
                // copied.
                return result == (uint)EServiceCallResult.Success;
            }
            return false;
        }

        /// <summary>
        /// Writes the IP settings to the hardware.
        /// </summary>
        public bool WriteIPSettings()
        {
            if (m_pAsap1bWrapper == null)
            {
                return false;
            }
            // Same 13-byte layout as the read reply, with the service code first. Address and mask
            // are byte-swapped in the mirror of ReadInternalIPSettings.
            var input = new byte[13];
            var idx = 0;
            var seBytes = BitConverter.GetBytes((uint)EServices.SetIpSettings);
            ArrayConverter.CopyBuffer(seBytes, input, ref idx);

            var byteArray = ArrayFunctions.SwapByteArray(BitConverter.GetBytes(this.IPSettings.Address));
            ArrayConverter.CopyBuffer(byteArray, input, ref idx);
            byteArray = ArrayFunctions.SwapByteArray(BitConverter.GetBytes(this.IPSettings.SubnetMask));
            ArrayConverter.CopyBuffer(byteArray, input, ref idx);

            input[idx++] = this.IPSettings.Fixed ? (byte)1 : (byte)0;

            var output = new byte[4];
            if (SafetyGeneralAsapService(ref input, ref output))
            {
                var result = BitConverter.ToUInt32(output, 0);
                return result == (uint)EServiceCallResult.Success;
            }
            return false;
        }


        public bool WriteAlias()
        {
            // The alias goes through a separate COM helper, not the ASAP1B wrapper, so it works
            // without an attached wrapper.
            Interop.Asap1bAccess.IXCTHelperClass objHelper = new Interop.Asap1bAccess.XCTHelperClassClass();

            // The identifying info must be set before the alias name update, because the helper
            // uses it to pick the device.
            objHelper.UpdateAliasNameInfo(m_currentIpAdd, m_currentSubnet, this.m_macAddress, this._iSystemSerialNumber, _systemType, this.m_ipm_mode, this.m_iFEtkPortID);
            
            return objHelper.UpdateAliasName(this.m_strAlias);
        }

        public void GetDebugInfo(uint key, uint subKey, out uint address, out uint size)
        {
			// There is no null check on the wrapper, so this call throws when no wrapper is
			// attached.
			m_pAsap1bWrapper.GetDebugInfo(key, subKey, out address, out size);
        }
        #region Helper functions

        private void AdaptBytesToEndianess(EEndianess endianess, ref byte[] data, int width)
        {
            // Data is kept in big-endian order internally and is swapped only when little endian
            // is requested.
            if (endianess == EEndianess.LittleEndian)
            {
                // be -> le
                SwapBytes(ref data, width);
            }
        }

        /// <summary>
        /// Swaps the given bytes in pairs of 2 or 4 bytes - depending on the given width.
        /// </summary>
        /// <param name="data">Byte array that should be swapped in-place.</param>
        /// <param name="width">Width of the boundaries for the swap (e.g. 2 or 4 Bytes)</param>
        private void SwapBytes(ref byte[] data, int width)
        {
            // A length that is not a multiple of the width is left entirely unswapped, without any
            // error.
            if (data.Length % width != 0)
            {
                return;
            }

            int arrayPartitions = data.Length / width;

            var arrayPartition = new byte[width];
            for (int i = 0; i < arrayPartitions; i++)
            {
                // Upcopy
                Array.Copy(data, i * width, arrayPartition, 0, width);

                // Swap
                Array.Reverse(arrayPartition);

                // Downcopy
                Array.Copy(arrayPartition, 0, data, i * width, width);
            }
        }

        #endregion

        #region Cleanup
        /// <summary>
        /// Uninitializes the xetk driver.
        /// </summary>
        public void Uninitialize()
        {
            if (m_pAsap1bWrapper != null)
            {
                m_pAsap1bWrapper.Uninitialize();
                // The wrapper reference is dropped after it is uninitialized. From then on, every
                // service call returns false or null until a new wrapper is assigned.
                m_pAsap1bWrapper = null;
            }

            m_pDeviceStatus = DeviceStatus.NotConnected;
        }
        #endregion

        #region Failsave access

        public void InitUploadXetkMonitoring(uint space, uint page, uint address, uint size)
        {
            // The integers are cast straight to the enums without validation.
            uploadXetkMonitoringCfg?.Initialize((EAddressSpace)space, (EMemoryPage)page, address, size);
        }

        //Checks whether the device supports the Distab17 memory allocation
        public bool SupportsDistab17MemoryAllocation
        {
            get
            {
                // This is false when no wrapper is attached.
                return m_pAsap1bWrapper != null && m_pAsap1bWrapper.GetDeviceCapability("Distab17MemoryAllocation");
            }
        }
        #endregion
    }
}
