using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.BLC.Model;


namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements a hardware device as displayed in the device tree. 
    /// </summary>
    public class Device : IDevice
    {
        #region Constants

        /// <summary>
        /// The device information key for the firmware version.
        /// </summary>
        private const int FirmwareVersionKey = 4;

        /// <summary>
        /// The device information key for the hdc firmware version.
        /// </summary>
        private const int HdcVersionKey = 6;

        /// <summary>
        /// Main Key of the sys log debug info
        /// </summary>
        private const uint SysLogBufferKey   = 0x10;

        /// <summary>
        /// Subkey of the sys log debug info
        /// </summary>
        private const uint SysLogBufferSubKey = 0x0;

        #endregion

        #region Global Attributes

        /// <summary>
        /// The internal user defined name.
        /// </summary>
        protected string m_strIdentifier;

        /// <summary>
        /// The device name.
        /// </summary>
        protected string m_strName;

        /// <summary>
        /// The device type as read from the device.
        /// </summary>
        protected string m_strType;

        /// <summary>
        /// The assigned alias of the device.
        /// </summary>
        protected string m_strAlias;

        /// <summary>
        /// The host name of the xetk. Only for FETK and mlhsm.
        /// </summary>
        protected string m_strXetkHostName;

        /// <summary>
        /// The identifier of the json model the device is assigned to.
        /// </summary>
        protected string m_strModelIdentifier;

        /// <summary>
        /// The connection status of the device.
        /// </summary>
        protected DeviceStatus m_eStatus;

        /// <summary>
        /// The serial number of the device.
        /// </summary>
        protected string m_strSerialNumber;

        /// <summary>
        /// The port id of the device connected to the FETK.
        /// </summary>
        protected int m_fetkPortID;

        /// <summary>
        /// The current hardware status retrieved from the device.
        /// </summary>
        protected Dictionary<int, string> m_pHardwareStatus;

        /// <summary>
        /// The current extended monitoring status retrieved from the device.
        /// </summary>
        protected byte[] m_pXetkMonitoringStatus;

        /// <summary>
        /// The current active hardware events retrieved from the device.
        /// </summary>
        protected List<DORSAVEL.XCT.BLC.Project.XetkEventKeys> m_pActiveHardwareEvents;

        /// <summary>
        /// The hardware configuration loaded in this device.
        /// </summary>
        protected IConfiguration m_pHardwareConfiguration;

        /// <summary>
        /// Indicates, if the hexeditor is currently displaying the working or
        /// reference page.
        /// </summary>
        protected EMemoryPage m_eCurrentHexEditorPage;

        /// <summary>
        /// Indicates, which calibration page is current active. This may differ
        /// from the page the hexeditor is currently displaying.
        /// </summary>
        protected EMemoryPage m_eCurrentDevicePage;

        /// <summary>
        /// Indicates, whether the ECU shall be resetted during configuration transfer or not.
        /// </summary>
        protected bool m_bECUReset;

        /// <summary>
        /// The workspace, this device instance is created for.
        /// </summary>
        protected IWorkspace m_pWorkspace;

        #endregion

        #region Private Attributes

        /// <summary>
        /// The modification controller implementing the IModifiable interface for this instance.
        /// </summary>
        private IModificationController m_pModificationController;

        /// <summary>
        /// The selection controller implementing the ISelectable interface for this instance.
        /// </summary>
        private ISelectionController m_pSelectionController;

        /// <summary>
        /// The hardware object of the underlying hal interface serving several of the requested items.
        /// </summary>
        private IHardwareDevice m_pHardwareDevice;

        /// <summary>
        /// Indicates whether the working page is available for the Hexeditor.
        /// </summary>
        private bool m_bWorkingPageAvailable;

        /// <summary>
        /// Indicates whether the reference page is available for the Hexeditor.
        /// </summary>
        private bool m_bReferencePageAvailable;

        /// <summary>
        /// The conflict index (valid values [0..n]) to distinguish hardware devices having the
        /// same identifier in the project tree.
        /// </summary>
        private uint m_uiConflictIndex;

        /// <summary>
        /// The lock object to access hardware data and events safe.
        /// </summary>
        private object _hardwareDataEventsSync = new object();

        protected bool isDmEtk;

        #endregion

        #region OnSet Event Handlers

        /// <summary>
        /// This event will be fired, when a model is associated with this device.
        /// AssociatedModel stores a reference to the model.
        /// </summary>
        public event ConfigEventHandler OnAssociatedConfigurationSet;

        public event DeviceDelegate AliasModified;



        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Default constructor. Initializes all member attributes.
        /// </summary>
        public Device()
        {
            // A failure during construction is only logged. The instance may then be left partly
            // initialized.
            try
            {
                ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of a hardware device.", LoggingLevel.Debug);

                m_strIdentifier         = "";
                m_strName               = "";
                m_strType               = "";
                m_strAlias              = "";
                m_strXetkHostName       = "";
                m_eStatus               = DeviceStatus.Unknown;
                m_strSerialNumber       = "";
                m_fetkPortID            = 0;
                m_pHardwareStatus       = new Dictionary<int, string>();
                m_pXetkMonitoringStatus = null;
                m_pActiveHardwareEvents = new List<XetkEventKeys>();
                m_strModelIdentifier    = "";
                m_pWorkspace            = null;
                m_pHardwareConfiguration= null;

                m_pModificationController = new ModificationController();
                // Both controllers report this instance as their owner.
                m_pModificationController.Owner = this;

                m_pSelectionController = new SelectionController();
                m_pSelectionController.Owner = this;

                m_pHardwareDevice           = null;
                m_eCurrentHexEditorPage     = EMemoryPage.Working;
                // The hex editor starts on the working page, while the device page starts as the
                // reference page until the hardware reports otherwise.
                m_eCurrentDevicePage        = EMemoryPage.Reference;
                m_bECUReset                 = true;
                m_bWorkingPageAvailable     = true;
                m_bReferencePageAvailable   = true;

                ServiceProxy.Logging.AddEntry("Initialized a new instance of a hardware device.", LoggingLevel.Debug);

                m_uiConflictIndex = 0;
            }
            catch (Exception exc)
            {
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        #endregion

        #region IProjecttreeItem Members

        /// <summary>
        /// Returns the Identifier for this device.
        /// </summary>
        public string Identifier
        {
            get
            {
                // Identifier falls back to the name, and Name falls back to the identifier. When
                // both fields hold "" the result is "". A null assigned through the setters can
                // come back as null.
                if (string.IsNullOrEmpty(m_strIdentifier))
                {
                    return m_strName;
                }
                return m_strIdentifier;
            }

            set
            {
                m_strIdentifier = value;
                this.ModificationController.Modified = true;
            }
        }

        public uint ConflictIndex
        {
            get
            {
                return m_uiConflictIndex;
            }

            set
            {
                m_uiConflictIndex = value;
            }
        }

        /// <summary>
        /// Returns the device name of the hardware device. If the name is empty,
        /// the identifier will be returned. Never returns null!
        /// </summary>
        public string Name
        {
            get
            {
                // This is the mirror of the Identifier fallback, so an empty name shows the
                // identifier instead.
                if (string.IsNullOrEmpty(m_strName))
                {
                    return m_strIdentifier;
                }
                return m_strName;
            }

            set
            {
                m_strName = value;
                this.ModificationController.Modified = true;
            }
        }

        #endregion

        #region IDevice Members

        /// <summary>
        /// The device type as read from the hardware.
        /// </summary>
        public string Type
        {
            get
            {
                return m_strType;
            }

            set
            {
                m_strType = value;
                this.ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// The colleagues alias assigned to the hardware device. 
        /// This returns an empty string if there is no alias or it could not be read from the device.
        /// </summary>
        public string Alias
        {
            get
            {
                return m_strAlias;
            }
            set
            {
                m_strAlias = value;

                // This only stores the alias on the hardware object. It reaches the device only
                // when WriteAlias is called.
                if (m_pHardwareDevice != null)
                {
                    m_pHardwareDevice.Alias = value;
                }

                this.ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// The host name of the xetk. Only relevant for FETK and mlhsm.
        /// </summary>
        public string XetkHostName
        {
            get
            {
                if (string.IsNullOrEmpty(m_strXetkHostName))
                {
                    // An empty host name is replaced by a localized text, so this getter does not
                    // hand back "" to the UI.
                    return (ServiceProxy.ResourceService.LoadString("Text.Device.NotApplicable"));
                }

                return m_strXetkHostName;
            }
            set
            {
                m_strXetkHostName = value;
            }
        }

        /// <summary>
        /// Indicates the ETK hardware connection status. 
        /// </summary>
        public DeviceStatus ConnectionStatus
        {
            set
            {
                m_eStatus = value;
                this.ModificationController.Modified = true;
            }
            get
            {
                return m_eStatus;
            }
        }

        /// <summary>
        /// This method associates an initialized Configuration to this device.
        /// The associated Configuration's properties can be accessed 
        /// via AssociatedConfiguration.
        /// </summary>
        public IConfiguration AssociatedConfiguration
        {
            set
            {
                if (null != value)
                {
                    // The configuration is passed as the sender and the event arguments are null.
                    // Assigning null raises no event and changes nothing.
                    OnAssociatedConfigurationSet?.Invoke(value, null);
                }
            }
        }

        #endregion

        #region IDevice Members - DORSAVEL.XCT.HAC.Project.IHardware Members

        /// <summary>
        /// The hardware configuration currently loaded in the device.
        /// </summary>
        public IConfiguration HardwareConfiguration
        {
            get
            {
                return m_pHardwareConfiguration;
            }

            set
            {
                m_pHardwareConfiguration = value;
            }
        }

        /// <summary>
        /// Indicates, which page the hexeditor is currently displaying. The provided page
        /// must be set to 0 if none of the pages is available (because of access rights).
        /// </summary>
        /// <param name="page">The page to display in the hex editor if available.</param>
        /// <returns>The current hex editor page.</returns>
        public EMemoryPage CurrentHexEditorPage(EMemoryPage page)
        {
            // In case of a fully serial ETK only the currently active page can be selected in the
            // hex editor.
            if ((page == EMemoryPage.ReferenceAndSharedData) ||
                (true == m_bWorkingPageAvailable && true == m_bReferencePageAvailable))
            {
                // ReferenceAndSharedData always passes through unchanged. Any other page passes
                // through only when both the working and the reference page are available.
                return (page);
            }

            // In every other case the result is Working, whichever page is missing. For example,
            // with only the working page available, a request for Reference returns Working.
            return (EMemoryPage.Working);
        }

        /// <summary>
        /// Gets the current used calibration page of the device.
        /// </summary>
        public EMemoryPage CurrentDevicePage
        {
            get
            {
                if (m_pHardwareDevice != null)
                {
                    // Every read refreshes the cached page from the hardware. A value set through
                    // the setter therefore survives only while no hardware object is attached.
                    m_eCurrentDevicePage = m_pHardwareDevice.GetCurrentPage();
                }
                return m_eCurrentDevicePage;
            }

            set
            {
                m_eCurrentDevicePage = value;
                this.ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// The hardware endianess.
        /// </summary>
        public EEndianess Endianess
        {
            get
            {
                if (m_pHardwareDevice != null)
                {
                    return (m_pHardwareDevice.Endianess);
                }
                // Without a hardware object the getter reports BigEndian. The setter then has no
                // effect and does not mark the device modified.
                return (EEndianess.BigEndian);
            }
            set
            {
                if (m_pHardwareDevice != null)
                {
                    m_pHardwareDevice.Endianess = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// The number of pages available for the Hexeditor. Can be either 0, 1 or 2.
        /// </summary>
        public int AvailablePageCount
        {
            get
            {
                // Each available page counts one. For example, working available and reference
                // unavailable gives 1.
                int iCount = 0;
                
                if (true == m_bWorkingPageAvailable)
                {
                    ++iCount;
                }
                if (true == m_bReferencePageAvailable)
                {
                    ++iCount;
                }
                return (iCount);
            }            
        }

        /// <summary>
        /// Reads the targets ip addr and subnetmask.
        /// </summary>
        /// <returns>True, if ip settings have been read. Otherwise false.</returns>
        public bool ReadIPSettings()
        {
            if (m_pHardwareDevice != null)
            {
                m_pHardwareDevice.ReadIPSettings();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the ip addr and subnetmask to the targets firmware.
        /// </summary>
        /// <returns>True, ip settings have been written. Otherwise false.</returns>
        public bool WriteIPSettings()
        {
            if (m_pHardwareDevice != null)
            {
                if (m_pHardwareDevice.WriteIPSettings())
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Device.IPSettingsWritten", LoggingLevel.Standard, Name);
                    // Hardware infos are re-read only after a successful write, so IPSettings and
                    // HardwareInfos reflect the new values.
                    m_pHardwareDevice.UpdateHardwareInfos();
                }
                else
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Device.WritingIPSettingsFailed", LoggingLevel.Exception, Name);
                }

                // The return value only tells whether a hardware object exists. Success or failure
                // of the write shows up only in the log.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the Alias settings to the hardware.
        /// So as to update the alias, refresh the configuration tree.
        /// </summary>
        /// <returns>True, if Alias has been written. Otherwise false.</returns>
        public bool WriteAlias()
        {
            // Write to hardware, optional.
            if (m_pHardwareDevice != null)
            {
                bool bSucceeded = false;

                // An exception from the hardware counts as a failed write and is logged with the
                // same failure text.
                try
                {
                    bSucceeded = m_pHardwareDevice.WriteAlias();
                }
                catch (Exception)
                {
                }

                if (true == bSucceeded)
                {
                    this.ModificationController.Modified = true;
                    ServiceProxy.Logging.AddResourceEntry("Text.Device.AliasWritten", LoggingLevel.Standard, Alias, Name);
                    // AliasModified is raised only after a successful hardware write.
                    AliasModified?.Invoke(this);
                }
                else
                {
                    // FETK devices get their own failure text.
                    if (m_pHardwareDevice.EtkDeviceType == EDeviceType.FETK)
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.Device.WritingAliasFailedFETK", LoggingLevel.Exception, Alias, Name);
                    }
                    else
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.Device.WritingAliasFailed", LoggingLevel.Exception, Alias, Name);
                    }
                }

                return bSucceeded;
            }

            return false;
        }

        /// <summary>
        /// The serial number of the device.
        /// </summary>
        public string SerialNumber
        {
            set
            {
                m_strSerialNumber = value;
                this.ModificationController.Modified = true;
            }
            get
            {
                return m_strSerialNumber;
            }
        }

        /// <summary>
        /// The port id of the device when connected to a FETK.
        /// </summary>
        public int FEtkPortID
        {
            get { return m_fetkPortID; }
            set { m_fetkPortID = value; }
        }

        /// <summary>
        /// The ECU index of this device. Only relevant for multi ECU devices.
        /// </summary>
        public int EcuIndex { get; set; }

        /// <summary>
        /// The current extended monitoring status retrieved from the device.
        /// </summary>
        public byte[] XetkMonitoringStatus
        {
            get
            {
                return m_pXetkMonitoringStatus;
            }
        }

        /// <summary>
        /// The current hardware status retrieved from the device.
        /// </summary>
        public IDictionary<int, string> HardwareStatus
        {
            get
            {
                return m_pHardwareStatus;
            }
        }

        /// <summary>
        /// The current active hardware events retrieved from the device.
        /// </summary>
        public IList<XetkEventKeys> ActiveHardwareEvents
        {
            get
            {
                return m_pActiveHardwareEvents;
            }
        }

        /// <summary>
        /// The hardware information strings retrieved from the device.
        /// </summary>
        public IDictionary<int, string> HardwareInfos
        {
            get
            {
                if (m_pHardwareDevice != null)
                {
                    return (m_pHardwareDevice.HardwareInfos);
                }
                return (null);
            }
        }

        /// <summary>
        /// The current ip settings retrieved from the device.
        /// </summary>
        public IIPSettings IPSettings
        {
            get 
            {
                if (m_pHardwareDevice != null)
                {
                    return m_pHardwareDevice.IPSettings;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets whether the ECU shall be resetted during the
        /// configuration upload.
        /// </summary>
        public Boolean ECUReset
        {
            get
            {
                if (m_pHardwareDevice != null)
                {
                    // With hardware attached, the hardware value overrides the cached flag on
                    // every read.
                    m_bECUReset = m_pHardwareDevice.IsECUReset();
                }

                return (m_bECUReset);
            }
            set
            {
                m_bECUReset = value;
                this.ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// Gets the current reset status of the ECU.
        /// </summary>
        public DORSAVEL.XCT.HAC.Project.EcuResetStatus ECUResetStatus
        {
           get
           {
                if (m_pHardwareDevice != null)
                {
                    return (m_pHardwareDevice.GetECUResetStatus());
                }

                return (EcuResetStatus.NO_RESET);
            }
        }

        /// <summary>
        /// The model configuration this device refers to.
        /// </summary>
        public string ModelIdentifier
        {
            get
            {
                return m_strModelIdentifier;
            }
            set
            {
                m_strModelIdentifier = value;

                // the model identifier is set during the upload after restoring a project
                // in case the model comes from a different model source, like a packed project
                // we need to update the device specific information (like page availability) about the model
                // now.
                RetrievePageAvailability();
                this.ModificationController.Modified = true;
            }
        }

        public bool IsDmEtk
        {
            get { return isDmEtk; }
            set { isDmEtk = value; }
        }

        /// <summary>
        /// Retrieves availability information about hexeditor-pages 
        /// from the model data identified by model identifier
        /// </summary>
        private void RetrievePageAvailability()
        {
            // If no model data or visual parameters are found, the availability flags keep their
            // previous values. These start as true.
            IModelData data = ModelData;
            if (null != data && null != data.VisualParameters)
            {
                IControl control = data.VisualParameters.XetkControl;
                // XetkControl is dereferenced without a check, so a null control throws here.
                m_bWorkingPageAvailable = control.IsWorkingPageAvailable;
                m_bReferencePageAvailable = control.IsReferencePageAvailable;
            }
        }

        /// <summary>
        /// This property provides the model data referenced by the model identifier.
        /// If there is no model-data, null will be returned.
        /// </summary>
        public IModelData ModelData
        {
            get
            {
                IModel model;
                IModelData data = null;
                try
                {
                    if ((null != WorkspaceProxy.Workspace) && (null != WorkspaceProxy.Workspace.Models))
                    {
                        // Each failed lookup writes a log entry. The getter is called repeatedly
                        // from several readiness checks, so the entries repeat.
                        model = WorkspaceProxy.Workspace.Models.Find(this.ModelIdentifier);
                        if (null == model)
                        {
                            ServiceProxy.Logging.AddResourceEntry("Text.Device.ModelNotFound", LoggingLevel.Exception, ModelIdentifier, Identifier);
                        }
                        else
                        {
                            data = model.ModelData;
                            if (null == data)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.Device.ModelContainsNoModelData", LoggingLevel.Exception, ModelIdentifier, Identifier);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions are logged and turned into a null result, so callers only have to
                    // handle null.
                    ServiceProxy.Logging.AddEntry(exc);
                }

                return data;
            }
        }

        /// <summary>
        /// The hardware object of the underlying hal interface serving several of the requested items.
        /// </summary>
        public IHardwareDevice HardwareDevice
        {
            get
            {
                return m_pHardwareDevice;
            }
            set
            {
                if (m_pHardwareDevice != null)
                {
                        // The old device is unsubscribed first, so configuration changes on a
                        // replaced hardware object no longer reach this instance.
                        m_pHardwareDevice.AfterHardwareConfigurationChangedEventHandler -= OnHardwareConfigurationChanged;
                }

                m_pHardwareDevice = value;

                if (m_pHardwareDevice != null)
                {
                   m_pHardwareDevice.AfterHardwareConfigurationChangedEventHandler += OnHardwareConfigurationChanged;

                   // retriggers the configuration assosciation since the 
                   // hardware object changed
                   OnHardwareConfigurationChanged(m_pHardwareDevice, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Handles a change of the hardware configuration of the hardware object.
        /// </summary>
        /// <param name="sender">The IHardware interface of the ETK hardware object.</param>
        /// <param name="e">Additional event arguments.</param>
        private void OnHardwareConfigurationChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region IWorkspaceAssignment Members

        /// <summary>
        /// The 'parent' workspace interface, which this instance belongs to.
        /// </summary>
        public IWorkspace Workspace
        {
            get
            {
                return m_pWorkspace;
            }
            set
            {
                m_pWorkspace = value;
                this.ModificationController.Modified = true;
            }
        }

        #endregion   

        #region IHardwareDevice Members

        /// <summary>
        /// This method reads the specified number of bytes from the device's memory at the specified position.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulStartAddress">The start address to read data from.</param>
        /// <param name="ulSize">The number of bytes to be read.</param>
        /// <param name="targetResourceId">The target resource address if it's a subtarget request.</param>
        /// <returns>The raw data as a byte array read from the device.</returns>
        public byte[] GetRawBytes(EMemoryPage page, UInt64 ulStartAddress, UInt64 ulSize, byte targetResourceId)
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.Endianess = this.Endianess;
                return (m_pHardwareDevice.GetRawBytes(SetCurrentHexEditorPage(ulStartAddress, page), ulStartAddress, ulSize, targetResourceId));
            }
            return null;
        }

        /// <summary>
        /// This method reads the specified number of 16 bit words from the device's memory at the specified position.
        /// The words will be read in the actual endianess.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulStartAddress">The start address to read data from.</param>
        /// <param name="ulSize">The number of bytes to be read.</param>
        /// <param name="targetResourceId">The target resource address if it's a subtarget request.</param>
        /// <returns>The raw data as an ushort array read from the device.</returns>
        public ushort[] GetRawWords(EMemoryPage page, UInt64 ulStartAddress, UInt64 ulSize, byte targetResourceId)
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.Endianess = this.Endianess;
                return (m_pHardwareDevice.GetRawWords(SetCurrentHexEditorPage(ulStartAddress, page), Endianess, ulStartAddress, ulSize, targetResourceId));
            }
            return null;
        }

        /// <summary>
        /// This method reads the specified number of 32 bit longs from the device's memory at the specified position.
        /// The longs will be read in the actual endianess.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulStartAddress">The start address to read data from.</param>
        /// <param name="ulSize">The number of bytes to be read.</param>
        /// <param name="targetResourceId">The target resource address if it's a subtarget request.</param>
        /// <returns>The raw data as an uint array read from the device.</returns>
        public uint[] GetRawLongs(EMemoryPage page, UInt64 ulStartAddress, UInt64 ulSize, byte targetResourceId)
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.Endianess = this.Endianess;
                return (m_pHardwareDevice.GetRawLongs(SetCurrentHexEditorPage(ulStartAddress, page), Endianess, ulStartAddress, ulSize, targetResourceId));
            }
            return null;
        }

        /// <summary>
        /// Sets the current hexeditor page internally. In case of serial ETK and having no calibration handle for the specified 
        /// address, the reference page will be set available for the hexeditor.
        /// </summary>
        /// <param name="ulStartAddress">The start address of the data.</param>
        /// <param name="page">The current page as obtained from the ui layer.</param>
        /// <returns>The actual page to be set at HEP UC level.</returns>
        private EMemoryPage SetCurrentHexEditorPage(UInt64 ulStartAddress, EMemoryPage page)
        {
            // The page is narrowed in two stages: first by which pages the model makes available,
            // then by the serial-ETK address rule. Only the read methods use this path. The write
            // and fill methods call CurrentHexEditorPage alone, so a write never targets
            // PatternSetReference.
            return (HandlePageAccessForSerialETKs(ulStartAddress, CurrentHexEditorPage(page)));
        }

        /// <summary>
        /// Handling the page access for serial ETKs.
        /// </summary>
        /// <param name="ulStartAddress">The start address of the data.</param>
        /// <param name="currentPage">The page that would be requested without any restriction.</param>
        /// <returns>The page that should be requested restricting to serial feature of some ETK devices.</returns>
        private EMemoryPage HandlePageAccessForSerialETKs(UInt64 ulStartAddress, EMemoryPage currentPage)
        {
            EMemoryPage page = currentPage;

            if (m_pHardwareDevice.EtkDeviceType == EDeviceType.SerialETK)
            {
                if ((page == EMemoryPage.Working) || (page == EMemoryPage.Reference))
                {
                    // The cast requires HardwareConfiguration to be set and to implement
                    // IProjectAssignment. A null value throws NullReferenceException, and any
                    // other type throws InvalidCastException.
                    ICalibrationHandle handle = HardwareConfiguration.Project.ProjectData.CalibrationHandles.GetContainingActiveCalibrationHandle(ulStartAddress);
                    if (null == handle)
                    {
                        // set reference memory patterns for the 'undefined' area which does not belong to
                        // a calibration page.
                        page = EMemoryPage.PatternSetReference;
                    }
                }
            }
            return (page);
        }

        /// <summary>
        /// This method sets the specified byte of the device's memory at the specified position.
        /// byte.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulAddress">The address to write data to.</param>
        /// <param name="Data">The data to be written.</param>
        /// <param name="targetResourceId">The target resource address if it's a subtarget request.</param>
        /// <returns>Indicates success (true) or failure (false).</returns>
        public bool SetRawByte(EMemoryPage page, UInt64 ulAddress, byte Data, byte targetResourceId)
        {
            if (null != m_pHardwareDevice)
            {
                if (!m_pHardwareDevice.SetRawByte(CurrentHexEditorPage(page), ulAddress, Data, targetResourceId))
                {
                    return (false);
                }
                ServiceProxy.Logging.AddEntry(String.Format("Raw data written to address {0}.", ulAddress), LoggingLevel.Debug);

                return (true);

            }
            return false;
        }

        /// <summary>
        /// This method sets the specified 16 bit word of the device's memory at the specified position.
        /// The word will be written in the actual endianess.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulAddress">The address to write data to.</param>
        /// <param name="Data">The data to be written.</param>
        /// <param name="targetResourceId">The target resource address if it's a subtarget request.</param>
        /// <returns>Indicates success (true) or failure (false).</returns>
        public bool SetRawWord(EMemoryPage page, UInt64 ulAddress, ushort Data, byte targetResourceId)
        {
            if (null != m_pHardwareDevice)
            {
                if (!m_pHardwareDevice.SetRawWord(CurrentHexEditorPage(page), Endianess, ulAddress, Data, targetResourceId))
                {
                    return (false);
                }
                ServiceProxy.Logging.AddEntry(String.Format("Raw data written to address {0}.", ulAddress), LoggingLevel.Debug);

                return (true);
            }
            return false;
        }

        /// <summary>
        /// This method sets the specified 32 bit long of the device's memory at the specified position.
        /// The long will be written in the actual endianess.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulAddress">The address to write data to.</param>
        /// <param name="Data">The data to be written.</param>
        /// <param name="targetResourceId">The target resource address if it's a subtarget request.</param>
        /// <returns>Indicates success (true) or failure (false).</returns>
        public bool SetRawLong(EMemoryPage page, UInt64 ulAddress, uint Data, byte targetResourceId)
        {
            if (null != m_pHardwareDevice)
            {
                if (!m_pHardwareDevice.SetRawLong(CurrentHexEditorPage(page), Endianess, ulAddress, Data, targetResourceId))
                {
                    return (false);
                }
                ServiceProxy.Logging.AddEntry(String.Format("Raw data written to address {0}.", ulAddress), LoggingLevel.Debug);

                return (true);
            }
            return false;
        }

        /// <summary>
        /// This method fills the device's memory area with the specified pattern byte.
        /// byte.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulAddress">The start address to write data to.</param>
        /// <param name="ulSize">The length in uint8 of the data area to fill.</param>
        /// <param name="pattern">The pattern as uint8.</param>
        public void FillMemoryBytes(EMemoryPage page, UInt64 ulAddress, UInt64 ulSize, byte pattern)
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.FillMemoryBytes(CurrentHexEditorPage(page), ulAddress, ulSize, pattern);
            }
        }

        /// <summary>
        /// This method fills the device's memory area with the specified pattern word.
        /// The words will be written in the actual endianess.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulAddress">The start address to write data to.</param>
        /// <param name="ulSize">The length in uint8 of the data area to fill.</param>
        /// <param name="pattern">The pattern as uint16.</param>
        public void FillMemoryWords(EMemoryPage page, UInt64 ulAddress, UInt64 ulSize, ushort pattern)
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.FillMemoryWords(CurrentHexEditorPage(page), Endianess, ulAddress, ulSize, pattern);
            }
        }

        /// <summary>
        /// This method fills the device's memory area with the specified pattern word.
        /// The longs will be written in the actual endianess.
        /// </summary>
        /// <param name="page">The calibration page.</param>
        /// <param name="ulAddress">The start address to write data to.</param>
        /// <param name="ulSize">The length in uint8 of the data area to fill.</param>
        /// <param name="pattern">The pattern as uint32.</param>
        public void FillMemoryLongs(EMemoryPage page, UInt64 ulAddress, UInt64 ulSize, uint pattern)
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.FillMemoryLongs(CurrentHexEditorPage(page), Endianess, ulAddress, ulSize, pattern);
            }
        }

        /// <summary>
        /// This methods sets the ECU in wakeup mode, opens a dialog to wait until a Tasking 'udebugagent' has 
        /// been started on the Tricore ECU.
        /// </summary>
        /// <param name="filename">The path and filename of the Tasking object file to download.</param>
        /// <param name="page">The calibration page where the image shall be loaded at.</param>
        public void DownloadFile(string filename, EMemoryPage page) 
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.DownloadFile(filename, CurrentHexEditorPage(page));
            }
        }

        /// <summary>
        /// Performs an ECU reset.
        /// </summary>
        /// <param name="resetMode">The reset mode to use.</param>
        /// <returns>Flag, if ECU reset has been written.</returns>
        public Boolean WriteECUReset(EcuResetMode resetMode)
        {
            if (null != m_pHardwareDevice)
            {
                if (true == m_pHardwareDevice.WriteECUReset(resetMode))
                {
                    // RELEASE logs "reset off". Every other mode, including NO_RESET, logs "reset
                    // on".
                    ServiceProxy.Logging.AddResourceEntry((resetMode != EcuResetMode.RELEASE ? "Text.Device.EcuResetOn" : "Text.Device.EcuResetOff"), LoggingLevel.Standard, Identifier, SerialNumber);
                    return(true);
                }

                return(false);
            }
            return false;
        }

        /// <summary>
        /// Starts the Calibration Wakeup if configured.
        /// </summary>
        public Boolean StartCalibrationWakeup(ICalibrationWakeupEnable calibrationWakeup)
        {
            if (null != m_pHardwareDevice)
            {
                // The wakeup data are widened or narrowed to the types the hardware interface
                // expects.
                bool bWakeupFinished = m_pHardwareDevice.CalibrationWakeup(calibrationWakeup.Enabled,
                                                       calibrationWakeup.CalibrationWakeupData.CalToolPresentAddress,
                                                       calibrationWakeup.CalibrationWakeupData.CalToolPresentPattern,
                                                       calibrationWakeup.CalibrationWakeupData.EcuTimeout);

                if (bWakeupFinished)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Device.CalibrationWakeup.Started", LoggingLevel.Standard, Identifier, SerialNumber);
                }
                else
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Device.CalibrationWakeup.Failed", LoggingLevel.Exception, Identifier, SerialNumber);
                }
                return bWakeupFinished;
            }
            return false;
        }

        /// <summary>
        /// Stopps the Calibration Wakeup if configured.
        /// </summary>
        public Boolean StopCalibrationWakeup()
        {
            if (null != m_pHardwareDevice)
            {
                // Passing false with zero address, pattern and timeout disables the wakeup. The
                // method returns true whenever a hardware object exists.
                m_pHardwareDevice.CalibrationWakeup(false, 0, 0, 0); // disable wakeup
                ServiceProxy.Logging.AddResourceEntry("Text.Device.CalibrationWakeup.Stopped", LoggingLevel.Standard, Identifier, SerialNumber);
                return(true);
            }
            return false;
        }

        /// <summary>
        /// Resets the Xetk Hardware Device.
        /// </summary>
        public void RebootDevice()
        {
            if (null != m_pHardwareDevice)
            {
                m_pHardwareDevice.ResetXetk();
            }
        }

        /// <summary>
        /// This method writes the current ecu activepage to working or reference page.
        /// </summary>
        /// <param name="page">The new activepage.</param>
        /// <returns>True, if page was successfully written. Otherwise false.</returns>
        public Boolean WriteECUPage(EMemoryPage page)
        {
            if (null != m_pHardwareDevice)
            {
                // Only the hardware's result is returned. The cached device page is not updated
                // here and is refreshed on the next CurrentDevicePage read.
                bool rc = m_pHardwareDevice.SwitchToPage(page);
                return rc;
            }
            return false;
        }

        #endregion

        #region IModifiable Members

        /// <summary>
        /// The current modification state is stored in the modification controller.
        /// </summary>
        public IModificationController ModificationController
        {
            get
            {
                return m_pModificationController;
            }
        }

        /// <summary>
        /// The current selection state is stored in the selection controller.
        /// </summary>
        public ISelectionController SelectionController
        {
            get
            {
                return m_pSelectionController;
            }
        }

        #endregion

        #region ISelectable Members

        /// <summary>
        /// Indicates, whether the hexeditor can observe this instance - depending on the connection state.
        /// </summary>
        /// <returns>True if it can be observed, otherwise false.</returns>
        public Boolean IsReadyToHexEdit()
        {            
            // A serial ETK is always hex-editable, whatever its connection status or segment
            // access.
            if ((null != HardwareDevice) && (HardwareDevice.EtkDeviceType == EDeviceType.SerialETK))
            {
                return (true);
            }

            if (((DeviceStatus.Connected == ConnectionStatus) && (null != HardwareConfiguration)))
            {
                IList<IConfigMemorySegment> memorySegments = HardwareConfiguration.ConfigData.ConfigMemorySegments.MemorySegment;
                foreach (IConfigMemorySegment memorySegment in memorySegments)
                {
                    // One segment with access other than read-only is enough. An empty segment
                    // list yields false.
                    if (memorySegment.Access != MemorySegmentAccess.RAccess)
                    {
                        return (true);
                    }
                }
            }
            return (false);
        }

        /// <summary>
        /// Indicates, whether this instance can be uploaded - depending on the connection state and the providing module.
        /// </summary>
        /// <returns>True if it is ready to upload, otherwise false.</returns>
        public Boolean IsReadyToUpload(IConfiguration pConfiguration)
        {  
            if (DeviceStatus.Connected != ConnectionStatus)
            {
                return (false);
            }

            // With no configuration given, a connected device is ready to upload.
            if ((null == m_pHardwareConfiguration) && (null != pConfiguration))
            {
                return false;
            }

            // The model identifiers must match by string equality, which is case-sensitive. The
            // loaded configuration's identifier must not be null.
            if (null != pConfiguration && !m_pHardwareConfiguration.ModelIdentifier.Equals(pConfiguration.ModelIdentifier))
            {
                return false;
            }


            return (true);
        }

        /// <summary>
        /// Indicates, whether this instance can be downloaded - depending on the connection state and the exchangeability state.
        /// </summary>
        /// <returns>True if it is ready to download, otherwise false.</returns>
        public Boolean IsReadyToDownload(IConfiguration pConfiguration)
        {
            if (null == pConfiguration)
            {
                return (false);
            }

            // Get device status
            DeviceStatus devStatus = ConnectionStatus;

            // Check device status
            if (DeviceStatus.Connected != devStatus)
                return false;

            // Check if devices can be exchanged
            if (CheckExchangeability(pConfiguration) == ExchangeabilityState.exchangeable_unknown_status)
                return false;

            // Only an unknown exchangeability status blocks the download. All other states allow
            // it.
            return (true);
        }

        /// <summary>
        /// Indicates, whether this instance can be selected in the projecttree - depending on the connection state.
        /// Selectability is currently enabled for all states.
        /// </summary>
        /// <returns>True if it is ready to select, otherwise false.</returns>
        public Boolean IsReadyToSelect()
        {
            return (true);
        }

        /// <summary>
        /// Indicates, whether this instance can display information 
        /// - depending on the connection state.
        /// </summary>
        /// <returns>True if it is ready to info, otherwise false.</returns>
        public Boolean IsReadyForInfo()
        {
            // Get device status
            DeviceStatus devStatus = ConnectionStatus;

            // Check device status
            if (DeviceStatus.Connected != devStatus)
                return false;

            return (true);
        }

        /// <summary>
        /// Indicates, whether this instance can display IP-Settings 
        /// - depending on the connection state.
        /// </summary>
        /// <returns>True if it is ready for the IP-Settings, otherwise false.</returns>
        public Boolean IsReadyForIPSettings()
        {
            // Get XETK device status
            if ((null == HardwareDevice) || (false == HardwareDevice.IPSettingsSupported))
                return false;

            // Get device status
            DeviceStatus devStatus = ConnectionStatus;

            // Check device status
            if (DeviceStatus.Connected != devStatus)
                return false;

            return (true);
        }

        /// <summary>
        /// Indicates, whether the ECU Reset can be changed
        /// - depending on the device state (mlecu devices)
        /// - is the connection state.
        /// </summary>
        /// <returns>True if it is ready to reset ecu, otherwise false.</returns>
        public Boolean IsReadyToResetECU(EcuResetMode resetMode)
        {
            if (null == m_pHardwareDevice)
            {
                return (false);
            }
            // ML ECU devices accept any mode, including NO_RESET. Other devices need a mode other
            // than NO_RESET.
            return ((ConnectionStatus == DeviceStatus.Connected) 
                     && ((HardwareDevice.IsMlEcuDevice == true) || (resetMode != EcuResetMode.NO_RESET)));
        }

        /// <summary>
        /// Indicates, whether the alias can be changed
        /// - depending on the device type
        /// - depending on the connection state.
        /// </summary>
        /// <returns>True if it is ready to set Alias, otherwise false.</returns>
        public Boolean IsReadyToSetAlias()
        {
            // Get  status
            if ((null == HardwareDevice) || (HardwareDevice.EtkDeviceType == EDeviceType.SerialETK))
            {
                    return (false);
            }

            DeviceStatus devStatus = ConnectionStatus;

            // Check device status
            if (DeviceStatus.Connected != devStatus)
                return false;

            return (true);
        }

    	/// <summary>
		/// Indicates, whether the ECU Page can be changed
		/// - depending on the model definition
		/// - depending on the ECU-status.
		/// </summary>
		/// <returns>True if it is ready, otherwise false.</returns>
        public Boolean IsReadyToSetECUPage()
        {
            // Get model status
            IModelData data = ModelData;
            if (null != data && null != data.VisualParameters && null != data.VisualParameters.HexEditor && null!= data.VisualParameters.HexEditor.Page)
            {
                IPage page = data.VisualParameters.HexEditor.Page;
                // Missing model data does not block the page switch. Only a model that declares
                // one page unavailable does.
                if (false == page.IsWorkingAvailable || false == page.IsReferenceAvailable)
                    return (false);
            }

            // Get device status
            DeviceStatus devStatus = ConnectionStatus;

            // Check device status
            if (DeviceStatus.Connected != devStatus)
                return false;

            return (true);
        }

        #endregion

        #region IComparable<IDevice> Members

        /// <summary>
        /// Compares to this instance with another one.
        /// </summary>
        /// <param name="other">The compare object.</param>
        /// <returns>The result of the comparison</returns>
        public int CompareTo(IDevice other)
        {
            // Both this device and the other one must have a hardware object, because the
            // comparison is fully delegated to it.
            return (m_pHardwareDevice.CompareTo(other.HardwareDevice));
        }

        #endregion

        #region Updater Functions

        /// <summary>
        /// Updates the connection status via the hardware interface.
        /// </summary>
        public void UpdateConnectionState()
        {
            if (null == m_pHardwareDevice)
            {
                // The bracket groups the Modified flag raised by the ConnectionStatus setter into
                // one modification.
                m_pModificationController.BeginModification();
                this.ConnectionStatus = DeviceStatus.Disconnected;
                m_pModificationController.EndModification();
            }
            else
            {
                m_pModificationController.BeginModification();
                this.ConnectionStatus = m_pHardwareDevice.ConnectionStatus;
                m_pModificationController.EndModification();
            }
        }

        /// <summary>
        /// Updates the hardware status via the hardware interface.
        /// </summary>
        public void UpdateHardwareData()
        {
            try
            {
                if ((null != m_pHardwareDevice) && (null != m_pHardwareDevice.HardwareStatus))
                {
                    m_pModificationController.BeginModification();
                    lock (_hardwareDataEventsSync)
                    {
                        // While disconnected, the last status snapshot is kept rather than
                        // cleared.
                        if (this.ConnectionStatus != DeviceStatus.Disconnected)
                        {
                            // Clearing and refilling happen under the lock, so readers taking the
                            // same lock never see a half-filled dictionary.
                            m_pHardwareStatus.Clear();
                            foreach (KeyValuePair<int, string> statusItem in m_pHardwareDevice.HardwareStatus)
                            {
                                m_pHardwareStatus.Add(statusItem.Key, statusItem.Value);
                            }
                            m_pXetkMonitoringStatus = m_pHardwareDevice.XetkMonitoringStatus;
                        }
                    }
                    m_pModificationController.EndModification();
                }
            }
            catch (Exception exc)
            {
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        /// <summary>
        /// Updates the currently active hardware events via the hardware interface.
        /// </summary>
        public void UpdateHardwareEvents()
        {
            try
            {
                if ((null != m_pHardwareDevice) && (null != m_pHardwareDevice.HardwareStatus))
                {
                    m_pModificationController.BeginModification();
                    lock (_hardwareDataEventsSync)
                    {
                        if (this.ConnectionStatus != DeviceStatus.Disconnected)
                        {
                            m_pActiveHardwareEvents.Clear();
                            foreach (int eventKey in m_pHardwareDevice.ActiveHardwareEvents)
                            {
                                // Enum.ToObject accepts values outside the defined members without
                                // error.
                                XetkEventKeys xetkEventKey = (XetkEventKeys)Enum.ToObject(typeof(XetkEventKeys), eventKey);
                                m_pActiveHardwareEvents.Add(xetkEventKey);
                            }
                        }
                    }
                    m_pModificationController.EndModification();
                }
            }
            catch (Exception exc)
            {
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        /// <summary>
        /// Prints the currently active hardware log entries into the workspace's message window output.
        /// </summary>
        public void PrintHardwareMessages()
        {
            if (null != m_pHardwareDevice)
            {
                String hwMsgFormatstr = ServiceProxy.ResourceService.LoadString("Text.Device.HardwareMessageHeader");
                String hwEvtFormatstr = ServiceProxy.ResourceService.LoadString("Text.Device.HardwareEventHeader");

                foreach (IHwLoggingEvent hwEvent in m_pHardwareDevice.ActiveHardwareLoggingEvents)
                {
                    String msgOutput;
                    // An EventId of 0 marks a plain message. Any other id is printed in hex, for
                    // example 26 becomes "1A".
                    if (hwEvent.EventId == 0)
                    {
                        msgOutput = String.Format(hwMsgFormatstr, SerialNumber, hwEvent.Message);
                    }
                    else
                    {
                        msgOutput = String.Format(hwEvtFormatstr, SerialNumber, hwEvent.EventId.ToString("X"), hwEvent.Message);
                    }

                    ServiceProxy.Logging.AddEntry(msgOutput, hwEvent.Level);
                }
            }
        }

        public ExchangeabilityState CheckExchangeability(IConfiguration configuration)
        {
            ExchangeabilityHandler exchHandler = new ExchangeabilityHandler(this);
            return (exchHandler.CheckExchangeability(configuration));
        }

        /// <summary>
        /// Removes a specified hardware event from the device and hardware event list.
        /// </summary>
        /// <param name="eventKey">The event key to be removed.</param>
        public void ResetHardwareEvent(XetkEventKeys eventKey)
        {
            int eventId = (int)eventKey;
            // The event is removed from the local list even when no hardware object exists. The
            // hardware list is keyed by the integer value.
            m_pActiveHardwareEvents.Remove(eventKey);
            if (null != m_pHardwareDevice && null != m_pHardwareDevice.ActiveHardwareEvents)
            {
                m_pHardwareDevice.ActiveHardwareEvents.Remove(eventId);
            }
        }

        /// <summary>
        /// Writes debug information files onto 'disc'.
        /// </summary>
        /// <param name="folderPath">The folder to store the files in.</param>
        public void WriteDebugInfoToFiles(string folderPath)
        {
            string xetkDeviceInfo = CreateDeviceInfo();
            // The names are built from type and serial number, for example type "A" and serial "7"
            // give "A_7_deviceinfo.log". File.WriteAllText overwrites an existing file, and the
            // folder must already exist.
            string xetkDeviceInfoFilename = System.IO.Path.Combine(folderPath, m_strType + "_" + m_strSerialNumber + "_deviceinfo.log");
            System.IO.File.WriteAllText(xetkDeviceInfoFilename, xetkDeviceInfo);
            ServiceProxy.Logging.AddResourceEntry("Text.DebugInfo.FileCreated", LoggingLevel.Standard, xetkDeviceInfoFilename);

            string xetkLog = GetDebugInfo();
            string xetkLogFilename = System.IO.Path.Combine(folderPath, m_strType + "_" + m_strSerialNumber + "_devicelog.log");
            System.IO.File.WriteAllText(xetkLogFilename, xetkLog);
            ServiceProxy.Logging.AddResourceEntry("Text.DebugInfo.FileCreated", LoggingLevel.Standard, xetkLogFilename);
       }

        private string CreateDeviceInfo()
        {
            StringBuilder sb = new StringBuilder();

            // This requires a hardware object with IP settings. The address is formatted through
            // System.Net.IPAddress.
            sb.AppendLine("Device: " + m_strType + ", " + m_strAlias + ", " + new System.Net.IPAddress(m_pHardwareDevice.IPSettings.Address).ToString());
            sb.AppendLine("Serial Number: " + m_strSerialNumber);

            IDictionary<int, string> HardwareInfos = m_pHardwareDevice.HardwareInfos;
            if (HardwareInfos.Count == 0)
            {
                // Refreshing the infos does not update the dictionary captured above for the
                // lookups below.
                m_pHardwareDevice.UpdateHardwareInfos();
            }
            // Keys 4 and 6 must be present, and their strings must parse as unsigned integers.
            // Otherwise an exception is thrown.
            sb.AppendLine("Firmware Version: " + FunctionLibrary.Converters.GetVersionString(Convert.ToUInt32(HardwareInfos[FirmwareVersionKey])));
            sb.AppendLine("HDC Version: " + FunctionLibrary.Converters.GetVersionString(Convert.ToUInt32(HardwareInfos[HdcVersionKey])));

            sb.AppendLine();
            sb.AppendLine("Extended Monitoring Variables:");

            foreach (IXetkMonitoringVariable monVar in ModelData.XetkMonitoring.XetkMonitoringVariables)
            {
                // Each variable is decoded from the latest monitoring snapshot, in the hardware's
                // byte order.
                monVar.UpdateRawBytes(m_pHardwareDevice.Endianess == EEndianess.LittleEndian ? EXetkMonVarByteOrder.LittleEndian : EXetkMonVarByteOrder.BigEndian, XetkMonitoringStatus);
                sb.AppendLine("  " + monVar.Name + ": " + monVar.DisplayValue);
            }

            return (sb.ToString());
        }
        
        private string GetDebugInfo()
        {
            UInt32 ulSize;
            UInt32 ulOffsetTableIndex;

            m_pHardwareDevice.GetDebugInfo(SysLogBufferKey, SysLogBufferSubKey, out ulSize, out ulOffsetTableIndex);
            byte[] rawData =  m_pHardwareDevice.GetRawBytes(EMemoryPage.Debugging, ulSize, ulOffsetTableIndex, 0xFF);
            // The buffer is decoded as UTF-8, so a null buffer throws.
            return System.Text.Encoding.UTF8.GetString(rawData);
        }
        #endregion
    }
}
