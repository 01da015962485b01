namespace DORSAVEL.XCT.BLC.Project
{
    using System;
    using System.Collections.Generic;
    using DORSAVEL.XCT.ASC.Logging;
    using DORSAVEL.XCT.BLC.Model;
    using DORSAVEL.XCT.HAC.Project;
    using Dorsavel.ETKA2LHandler;
    using FunctionLibrary;

    public class ConfigData : IConfigData, IModifiable
    {
        protected string m_displayName;
        protected ulong m_deviceId;
        protected IProjectData m_pProjectData;
        protected ConfigFeatures m_pConfigFeatures;
        protected ConfigMemorySegments _configMemorySegments;
        protected global::ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFO m_pBypassInfo;
        private readonly IConfigRasters m_configRasters;
        private readonly ICalibrationWakeupEnable _calibrationWakeupEnable;
        private readonly AdvancedCodeCheckEnable _advancedCodeCheckEnable;
        protected IFlashConfig m_flashConfig;
        protected IDataFreeze m_dataFreeze;
        protected IModificationController m_pModificationController;
        private IConfiguration m_configuration;
        private IModelData modelData;
        private ITraceWindows m_traceWindows;
        private IMemoryLayoutTableProcessor memoryLayoutTableProcessor;
        protected IActiveTriggers m_activeTriggers;
        protected IDataAcquisition m_dataAcquisition;
        private bool activeTriggersChanged;
        protected ITriggers m_Triggers;
        protected readonly XcpLogger _xcpLogger;

        public ConfigData(IConfiguration configuration)
        {
            m_configuration = configuration;
            m_pProjectData = configuration.Project.ProjectData;
            m_pConfigFeatures = new ConfigFeatures(this);
            _configMemorySegments = new ConfigMemorySegments(this);
            // Subscribed before any data is loaded, so segment changes during Populate also reach
            // this object, unless plausibility checks are suppressed.
            _configMemorySegments.MemorySegmentModified += OnMemorySegmentModified;
            m_configRasters = new ConfigRasters(this, m_pProjectData.DistabConfiguration);
            _calibrationWakeupEnable = new CalibrationWakeupEnable(this, m_pProjectData.CalibrationWakeup);
            _advancedCodeCheckEnable = new AdvancedCodeCheckEnable(this, m_pProjectData.AdvancedCodeCheck);
            m_pBypassInfo = null;
            m_displayName = null;
            m_deviceId = 1;
            m_traceWindows = new TraceWindows(this);
            m_pModificationController = new ModificationController();
            m_pModificationController.Owner = this;
            ((IModifiable)m_configRasters).ModificationController.Parent = this;
            m_flashConfig = new FlashConfig(configuration);
            m_dataFreeze = new DataFreeze(this);
            memoryLayoutTableProcessor = new MemoryLayoutTableProcessor(configuration, m_pConfigFeatures);
            // The identifier is kept in step for both the config segments and the project
            // calibration handles.
            memoryLayoutTableProcessor.MemoryConfigIdentifierChanged += this.MemoryConfigIdentifierChanged;
            m_activeTriggers = new ActiveTriggers(configuration, this);
            m_Triggers = new Triggers(m_pProjectData);
            m_dataAcquisition = new DataAcquisition(this);
            m_dataAcquisition.Initialize(configuration.Project);
            // Subscribes after ActiveTriggers is created, so each trigger edit is rechecked and
            // forwarded.
            m_activeTriggers.ModificationController.OnModifiedEventHandler += OnActiveTriggersModified;
            _xcpLogger = new XcpLogger(this);
        }

        private void MemoryConfigIdentifierChanged(string identifier)
        {
            this._configMemorySegments.SetMemoryConfigIdentifier(identifier);
            this.m_pProjectData.CalibrationHandles.SetMemoryConfigIdentifier(identifier);
        }

        #region Data Extraction methods

        public void ExtractData(global::ETK_XETK_DATA pOhi, EDeviceType deviceType, int index, int deviceId, bool useHardwareFeatures)
        {
            // Only the array for deviceType is written, and only when index is inside it. An
            // out-of-range index leaves the device entry untouched, but the child parts below are
            // still extracted.
            if (deviceType == EDeviceType.ETKX && pOhi.ETK_XETK_DEVICES.XETKS.Length > index)
            {
                pOhi.ETK_XETK_DEVICES.XETKS[index] = new global::ETK_XETK_DEVICESXETK();
                pOhi.ETK_XETK_DEVICES.XETKS[index].DISPLAY_NAME = m_displayName;
                pOhi.ETK_XETK_DEVICES.XETKS[index].DEVICE_ID = m_deviceId;
            }
            else if (deviceType == EDeviceType.ES59x && pOhi.ETK_XETK_DEVICES.ETKS.Length > index)
            {
                pOhi.ETK_XETK_DEVICES.ETKS[index] = new global::ETK_XETK_DEVICESETK();
                pOhi.ETK_XETK_DEVICES.ETKS[index].DISPLAY_NAME = m_displayName;
                pOhi.ETK_XETK_DEVICES.ETKS[index].DEVICE_ID = m_deviceId;
            }
            else if (deviceType == EDeviceType.FETK && pOhi.ETK_XETK_DEVICES.FETKS.Length > index)
            {
                pOhi.ETK_XETK_DEVICES.FETKS[index] = new global::ETK_XETK_DEVICESFETK();
                pOhi.ETK_XETK_DEVICES.FETKS[index].DISPLAY_NAME = m_displayName;
                pOhi.ETK_XETK_DEVICES.FETKS[index].DEVICE_ID = m_deviceId;
            }
            else if (deviceType == EDeviceType.XETKM && pOhi.ETK_XETK_DEVICES.XETKMS.Length > index)
            {
                pOhi.ETK_XETK_DEVICES.XETKMS[index] = new global::ETK_XETK_DEVICESXETKM();
                pOhi.ETK_XETK_DEVICES.XETKMS[index].DISPLAY_NAME = m_displayName;
                pOhi.ETK_XETK_DEVICES.XETKMS[index].DEVICE_ID = m_deviceId;
            }
            else if (deviceType == EDeviceType.FETKM && pOhi.ETK_XETK_DEVICES.FETKMS.Length > index)
            {
                pOhi.ETK_XETK_DEVICES.FETKMS[index] = new global::ETK_XETK_DEVICESFETKM();
                pOhi.ETK_XETK_DEVICES.FETKMS[index].DISPLAY_NAME = m_displayName;
                pOhi.ETK_XETK_DEVICES.FETKMS[index].DEVICE_ID = m_deviceId;
            }
            else if (deviceType == EDeviceType.METK && pOhi.ETK_XETK_DEVICES.METKS.Length > index)
            {
                pOhi.ETK_XETK_DEVICES.METKS[index] = new global::ETK_XETK_DEVICESMETK();
                pOhi.ETK_XETK_DEVICES.METKS[index].DISPLAY_NAME = m_displayName;
                pOhi.ETK_XETK_DEVICES.METKS[index].DEVICE_ID = m_deviceId;
            }

            m_pConfigFeatures.ExtractData(pOhi, deviceType, index, deviceId, useHardwareFeatures);
            _configMemorySegments.ExtractData(pOhi, index, deviceId);
            m_configRasters.ExtractData(pOhi, index, deviceId);
            // These two parts are keyed by this object's device id, while the other parts use the
            // deviceId argument.
            _calibrationWakeupEnable.ExtractData(pOhi, m_deviceId);
            _advancedCodeCheckEnable.ExtractData(pOhi, m_deviceId);
            m_dataFreeze.ExtractDataTo(pOhi);
            m_activeTriggers.ExtractData(pOhi, deviceId);
            m_Triggers.ExtractData(pOhi);
            m_dataAcquisition.ExtractData(pOhi, deviceId);
            _xcpLogger.ExtractData(pOhi);

            if (m_pBypassInfo != null)
            {
                // The bypass containers are created only when there is bypass info. Without it,
                // pOhi keeps whatever bypass data it already had.
                if (pOhi.BYPASS_METHODS == null)
                {
                    pOhi.BYPASS_METHODS = new global::ETK_XETK_DATABYPASS_METHODS();
                }

                if (pOhi.BYPASS_METHODS.ETK_BYPASS == null)
                {
                    pOhi.BYPASS_METHODS.ETK_BYPASS = new global::ETK_XETK_DATABYPASS_METHODSETK_BYPASS();
                }

                pOhi.BYPASS_METHODS.ETK_BYPASS.BYPASS_INFO = m_pBypassInfo;
            }
        }
        #endregion

        #region Data Population methods

        public void Populate(global::ETK_XETK_DATA pOhi, EDeviceType deviceType, int iIndex, bool useHardwareFeatures, bool overwriteProjectData)
        {
            // Update Display-Name and Device-ID at first to ensure that these
            // properties can be used in succeeding operations.
            m_deviceId = GetDeviceId(pOhi, iIndex, deviceType);
            m_displayName = GetDisplayName(pOhi, iIndex, deviceType);

            // Trace-window plausibility checks stay off while segments and windows are half
            // loaded. PostProcessDataLoading turns them back on, so an exception before it leaves
            // them disabled.
            m_traceWindows.PlausibilityCheckEnabled = false;

            // Triggers must be populated before ... 
            m_Triggers.Populate(Configuration.ModelData);
            // Requires m_deviceId from the lines above. TP_BLOB is read per device id.
            m_Triggers.TraceTriggerByValue = TraceTrigger.IsTraceByValueConfigured(pOhi.TP_BLOB, m_deviceId);
            m_Triggers.EcuIdOffset = TraceTrigger.GetTraceTriggerByValueEcuIdOffset(pOhi.TP_BLOB, m_deviceId);

            // ... the DISTAB version of the project is checked against the model.
            CheckDistabVersionAgainstModel();

            // Active triggers are only read for DISTAB 17, and this check must come after the
            // version may have been reset to 0.
            if (ProjectData.DistabConfiguration.Version == 17)
            {
                m_activeTriggers.Populate(pOhi, m_deviceId);
            }

            m_pConfigFeatures.Populate(pOhi, deviceType, iIndex, useHardwareFeatures);
            _configMemorySegments.Populate(m_pProjectData, pOhi, m_deviceId, overwriteProjectData);
            m_traceWindows.Populate(pOhi, m_deviceId);
            // Must follow both the segment and trace-window populate, because windows are matched
            // to segments by address.
            AssignTraceWindowsToMemorySegments();
            m_configRasters.Populate(m_pProjectData, pOhi, m_deviceId);
            _calibrationWakeupEnable.Populate(pOhi, m_deviceId);
            _advancedCodeCheckEnable.Populate(pOhi, m_deviceId);
            m_dataFreeze.Populate(pOhi);
            m_dataAcquisition.Populate(pOhi, m_deviceId);
            _xcpLogger.Populate(pOhi);

            //Configure Flash Configuration App-Area (Addon2): Check with currently configured memory segments.
            m_flashConfig.ReadFlashConfiguration(true, "");

            // When the data carried no display name, the model's XETK name is used if model data
            // is already set.
            if ((m_displayName == null) && (modelData != null))
            {
                m_displayName = modelData.XETK.Name;
            }

            // Get information about the Bypass-Settings
            if ((pOhi.BYPASS_METHODS != null) && (pOhi.BYPASS_METHODS.ETK_BYPASS != null))
            {
                // The bypass info is copied, so later address remapping does not change pOhi.
                FunctionLibrary.XmlFunctions.CopyXMLGraph(pOhi.BYPASS_METHODS.ETK_BYPASS.BYPASS_INFO, out m_pBypassInfo);
                // Bypass measurement addresses are rewritten to physical offsets here, after the
                // memory segments are populated.
                HandleAddressMappingsForBypass();
            }

            PostProcessDataLoading();
        }

        private void PostProcessDataLoading()
        {
            // The DISTAB-Areas need to be revalidated. Because only after reading a 
            // complete configuration the state of the memory segments in this config
            // is known. A typical example would be a project where the DISTAB-locations
            // are in RAM. This would be valid for the assumed configuration with an XETK
            // but after reading an XETK with only 128KB the valid state is changed.

            CheckDistabLocations();

            m_traceWindows.PlausibilityCheckEnabled = true;
        }

        /// <summary>
        /// This method updates the Projectdata of the current ConfigData with the
        /// Data from an A2L file.
        /// </summary>
        /// <param name="projectData"> The current project data</param>
        /// <param name="data">The data extracted from a A2L file</param>
        public void ApplyXcpA2lData(IProjectData projectData, global::ETK_XETK_DATA data)
        {
            if (data.MEMORY_SEGMENTS != null)
            {
                // A2L data always uses device id 1 and overwrites the project's memory segment
                // data.
                _configMemorySegments.Populate(projectData, data, 1, true);
            }

            if (data.RASTERS != null)
            {
                m_configRasters.Populate(projectData, data, 1);
            }

            // The DISTAB locations are revalidated, because the memory segments may have changed.
            PostProcessDataLoading();
        }

        private void CheckDistabVersionAgainstModel()
        {
            IDistabModel distabModel = Configuration.ModelData.VisualParameters.Distab;
            uint projectDistabVersion = ProjectData.DistabConfiguration.Version;

            bool isSupportedByModel = true;
            switch (projectDistabVersion)
            {
                case 13:
                    isSupportedByModel = distabModel.Distab13Support;
                    break;
                case 16:
                    isSupportedByModel = distabModel.Distab16Support;
                    break;
                case 17:
                    isSupportedByModel = distabModel.Distab17Support;
                    break;
                case 0:
                    break;
                default:
                    isSupportedByModel = false;
                    break;
            }

            // Version 0 is always accepted. Known versions depend on model support, and unknown
            // versions are rejected. A rejected version is logged and reset to 0, so later
            // version-17 checks skip this project.
            if (!isSupportedByModel)
            {
                ServiceProxy.Logging.AddResourceEntry(
                    "Text.Distab.UnsupportedVersion",
                    LoggingLevel.WARNING,
                    new object[] { projectDistabVersion, 0 });

                // did not find any compatible DISTAB
                ProjectData.DistabConfiguration.Version = 0;
            }

        }

        /// <summary>
        /// Assign the TraceWindows to MemorySegment Objects based on their physical address.
        /// </summary>
        private void AssignTraceWindowsToMemorySegments()
        {
            foreach (IConfigMemorySegment segment in _configMemorySegments.MemorySegment)
            {
                segment.TraceWindows = m_traceWindows.GetMatchingTraceWindows(segment);
            }
        }

        /// <summary>
        ///     Obtains the display name of the device for the given device type.
        /// </summary>
        /// <param name="pOhi"></param>
        /// <param name="iIndex"></param>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        private string GetDisplayName(global::ETK_XETK_DATA pOhi, int iIndex, EDeviceType deviceType)
        {
            string result;
            if (deviceType == EDeviceType.FETK)
            {
                // Throws if the array for the type is null or iIndex is out of range. Any type not
                // listed here reads from ETKS.
                result = pOhi.ETK_XETK_DEVICES.FETKS[iIndex].DISPLAY_NAME;
            }
            else if (deviceType == EDeviceType.ETKX)
            {
                result = pOhi.ETK_XETK_DEVICES.XETKS[iIndex].DISPLAY_NAME;
            }
            else if (deviceType == EDeviceType.FETKM)
            {
                result = pOhi.ETK_XETK_DEVICES.FETKMS[iIndex].DISPLAY_NAME;
            }
            else if (deviceType == EDeviceType.XETKM)
            {
                result = pOhi.ETK_XETK_DEVICES.XETKMS[iIndex].DISPLAY_NAME;
            }
            else if (deviceType == EDeviceType.METK)
            {
                result = pOhi.ETK_XETK_DEVICES.METKS[iIndex].DISPLAY_NAME;
            }
            else
            {
                result = pOhi.ETK_XETK_DEVICES.ETKS[iIndex].DISPLAY_NAME;
            }
            return result;
        }

        private ulong GetDeviceId(global::ETK_XETK_DATA pOhi, int iIndex, EDeviceType deviceType)
        {
            ulong result;
            if (deviceType == EDeviceType.FETK)
            {
                result = pOhi.ETK_XETK_DEVICES.FETKS[iIndex].DEVICE_ID;
            }
            else if (deviceType == EDeviceType.ETKX)
            {
                result = pOhi.ETK_XETK_DEVICES.XETKS[iIndex].DEVICE_ID;
            }
            else if (deviceType == EDeviceType.FETKM)
            {
                result = pOhi.ETK_XETK_DEVICES.FETKMS[iIndex].DEVICE_ID;
            }
            else if (deviceType == EDeviceType.XETKM)
            {
                result = pOhi.ETK_XETK_DEVICES.XETKMS[iIndex].DEVICE_ID;
            }
            else if (deviceType == EDeviceType.METK)
            {
                result = pOhi.ETK_XETK_DEVICES.METKS[iIndex].DEVICE_ID;
            }
            else
            {
                result = pOhi.ETK_XETK_DEVICES.ETKS[iIndex].DEVICE_ID;
            }
            return result;
        }

        #endregion

        #region Rasters and Memory Segments
        /// <summary>
        /// This function sends a PlausibilityCheck-Call to all child objects.
        /// </summary>
        public void PlausibilityCheck()
        {
            // The batch of child checks is wrapped in one modification, so listeners see a single
            // change. The active-trigger check runs after it ends.
            m_pModificationController.BeginModification();
            _configMemorySegments.PlausibilityCheck();
            m_configRasters.PlausibilityCheck();
            m_flashConfig.CheckPlausibility();
            m_traceWindows.PlausibilityCheck();
            m_pModificationController.EndModification();
            m_activeTriggers.CheckPlausibility();
            if (PlausibilityCheckPerformed != null)
            {
                PlausibilityCheckPerformed.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// This function changes all address-mapping-values for the bypass to 
        /// the address in the physical ECU. The reason is, that the Logical Values
        /// are written in memory upload files which are used in bypass configuration.
        /// </summary>
        private void HandleAddressMappingsForBypass()
        {
            if ((m_pBypassInfo == null) || (m_pBypassInfo.MEASUREMENTS == null))
            {
                return;
            }
            foreach (global::ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFOBYP_MEASUREMENT info in m_pBypassInfo.MEASUREMENTS)
            {
                // Size 0 finds the segment containing just the address. Measurements outside every
                // segment keep their address.
                IConfigMemorySegment seg = _configMemorySegments.FindContainingSegment(info.ECU_ADDRESS, 0);
                if (seg != null)
                {
                    // Segments with physical address 0 are treated as unmapped, and their
                    // addresses are left as they are.
                    if (seg.PhysicalAddress != 0)
                    {
                        info.ECU_ADDRESS = seg.CalculatePhysicalOffset(info.ECU_ADDRESS);
                    }
                }
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The property returns the m_configuration property.
        /// </summary>
        #region Read-only Properties
        public IConfiguration Configuration
        {
            get
            {
                return m_configuration;
            }
        }
        #endregion

        public IModelData ModelData
        {
            set
            {
                modelData = value;
                if (value!=null)
                {
                    m_dataFreeze.InitializeFromModelData(value.DataFreeze);

                    // Throws if VisualParameters has no TriggerLayout. Without an available
                    // hardware trigger, the maximum count is 0.
                    if (modelData.VisualParameters != null && modelData.VisualParameters.TriggerLayout.HardwareTrigger.IsAvailable)
                    {
                        m_activeTriggers.MaxHwTriggerCount = modelData.VisualParameters.TriggerLayout.HardwareTrigger.MaxLines;
                    }
                    else
                    {
                        m_activeTriggers.MaxHwTriggerCount = 0;
                    }
                }
                // Raster model data is also updated, and cleared when the value is null.
                m_configRasters.SetModelData(value);
            }
        }

        /// <summary>
        /// set or get the DisplayName
        /// </summary>		
        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        /// <summary>
        /// Gets or sets the device id
        /// </summary>
        public ulong DeviceId
        {
            get { return m_deviceId; }
            set { m_deviceId = value; }
        }

        /// <summary>
        /// get the ConfigFeatures Object
        /// </summary>		
        public IConfigFeatures ConfigFeatures
        {
            get { return m_pConfigFeatures; }
        }

        /// <summary>
        /// The property returns the ConfigMemorySegments.
        /// </summary>
        public IConfigMemorySegments ConfigMemorySegments
        {
            get
            {
                return _configMemorySegments;
            }
        }

        /// <summary>
        /// The Property returns the ConfigRasters.
        /// </summary>
        public IConfigRasters ConfigRasters
        {
            get
            {
                return m_configRasters;
            }
        }

        public ICalibrationWakeupEnable CalibrationWakeupEnable
        {
            get
            {
                return _calibrationWakeupEnable;
            }
        }

        public IAdvancedCodeCheckEnable AdvancedCodeCheckEnable
        {
            get
            {
                return _advancedCodeCheckEnable;
            }
        }

        public IFlashConfig FlashConfiguration
        {
            get { return m_flashConfig; }
        }

        public IDataFreeze DataFreeze
        {
            get
            {
                return m_dataFreeze;
            }
        }

        public IMemoryLayoutTableProcessor MemoryLayoutTableProcessor
        {
            get
            {
                return memoryLayoutTableProcessor;
            }
        }

        /// <summary>
        /// Set or get the ProjectData object.
        /// </summary>
        public IProjectData ProjectData
        {
            get
            {
                return m_pProjectData;
            }
            set
            {
                m_pProjectData = value;
            }
        }

        /// <summary>
        /// The Property returns the TraceWindows.
        /// </summary>
        public ITraceWindows TraceWindows
        {
            get
            {
                return m_traceWindows;
            }
        }

        public IActiveTriggers ActiveTriggers
        {
            get
            {
                // Active triggers and data acquisition are exposed only for DISTAB version 17, and
                // null otherwise.
                if (ProjectData != null && ProjectData.DistabConfiguration.Version == 17)
                {
                    return m_activeTriggers;
                }
                else
                {
                    return null;
                }
            }
        }

        public IDataAcquisition DataAcquisition
        {
            get
            {
                if (ProjectData != null && ProjectData.DistabConfiguration.Version == 17)
                {
                    return m_dataAcquisition;
                }
                else
                {
                    return null;
                }
            }
        }

        public IXcpLogger XcpLogger
        {
            get
            {
                return _xcpLogger;
            }
        }

        /// <summary>
        /// The Property returns with the current microcontroller. 
        /// </summary>
        public string CurrentMicroController
        {
            get
            {
                IConfigFeature cf = m_pConfigFeatures.GetConfigFeature("CpuType");
                if (cf != null)
                {
                    return cf.Value;
                }

                return null;
            }
        }
        #endregion

        #region IConfiguration

        /// <summary>
        /// Extracts the priority from Rasters and stores it in a dictionary with RasterId as the key 
        /// to show that the raster priority is changed from rasters
        /// </summary>
        /// <param name="ohiData">stores calibration data to send to ecu</param>
        public void ExtractRasterPrioritiestoOHIData(global::ETK_XETK_DATA ohiData)
        {
            Dictionary<uint, uint> rasterPriorities = new Dictionary<uint, uint>();
            foreach (IConfigRaster configRaster in m_configRasters.ConfigRaster)
            {
                rasterPriorities[configRaster.ProjectRaster.ID] = configRaster.HWPriority;
            }

            foreach (RASTERSRASTER ohiRaster in ohiData.RASTERS)
            {
                // Throws KeyNotFoundException when a raster in the OHI data has no matching
                // configured raster.
                ohiRaster.QP_BLOB.RASTER_PRIORITY = rasterPriorities[ohiRaster.QP_BLOB.RASTER_ID];
            }
        }

        /// <summary>
        /// Extracts Configurations for download to ecu
        /// </summary>
        /// <param name="ohiData">Stores calibration data to send to ecu</param>
        /// <param name="device">stores device information which has to be downloaded with the ecu configuration</param>
        /// <returns>updated device or OHI data</returns>
        public global::ETK_XETK_DATA CreateDownloadData(global::ETK_XETK_DATA ohiData, IHardwareDevice device)
        {
            bool mappingResult;

            // The download always writes the device at index 0 with device id 1 and hardware
            // features enabled.
            ExtractData(ohiData, Configuration.DeviceType, 0, 1, true);

            // When we send the data to the device all features in the
            // Data have to match the hardware. Project specific settings presented
            // in dialogs will be send "as is" to attached Hardware.
            RemoveUnsupportedProjectData(ohiData);

            // Raster priorities, dynamic triggers and the DISTAB cleanup apply only to version 17.
            if (m_pProjectData.DistabConfiguration.Version == 17)
            {
                ExtractRasterPrioritiestoOHIData(ohiData);

                mappingResult = MapDynamicHardwareTriggers(ohiData);
                if (!mappingResult)
                {
                    // Dynamic mapping failure is only logged, and the download continues with the
                    // rasters left unmapped.
                    ServiceProxy.Logging.AddEntry(ServiceProxy.ResourceService.LoadString("Text.ActiveTriggers.TooLessHWTriggers"), LoggingLevel.INFO);
                }
                MapDynamicTraceTriggers(ohiData);
                AlignEcuProperties(ohiData);

                if (!m_pProjectData.DistabConfiguration.FixedUsage)
                {
                    List<RASTERSRASTER> rasterList = new List<RASTERSRASTER>();
                    foreach (RASTERSRASTER ohiRaster in ohiData.RASTERS)
                    {
                        RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] etkSpecifics = ohiRaster.QP_BLOB?.ETK_XETK_SPECIFICS;
                        // When usage is not fixed, a raster with exactly one specific and a
                        // trigger has its DISTAB and output addresses and lengths zeroed. All
                        // rasters are kept in the list.
                        if (etkSpecifics != null && etkSpecifics.Length == 1 && etkSpecifics[0].TRIGGER_NO >= 0)
                        {
                            if (etkSpecifics[0].QP_DISTAB != null)
                            {
                                etkSpecifics[0].QP_DISTAB.ADDRESS = 0;
                                etkSpecifics[0].QP_DISTAB.LENGTH = 0;
                                etkSpecifics[0].QP_DISTAB.OUTPUT_ADDRESS = 0;
                                etkSpecifics[0].QP_DISTAB.OUTPUT_LENGTH = 0;
                            }
                        }
                        rasterList.Add(ohiRaster);
                    }
                    ohiData.RASTERS = rasterList.ToArray();
                }
            }

            if (device == null)
            {
                return ohiData;
            }

            // The device's current configuration is updated in place with selected parts of
            // ohiData and returned. Parts not copied here keep the device's values.
            var devicedata = device.CurrentConfiguration;
            if (devicedata == null)
            {
                ServiceProxy.Logging.AddEntry("Current Data Model is not initialized!", LoggingLevel.CRITICAL);
                return ohiData;
            }

            // Update relevant parts of current data model from this instance.

            devicedata.ETK_XETK_DEVICES = ohiData.ETK_XETK_DEVICES;
            devicedata.TP_BLOB.DISTAB_CFG = ohiData.TP_BLOB.DISTAB_CFG;
            devicedata.TP_BLOB.ML_ECU_DATA = ohiData.TP_BLOB.ML_ECU_DATA;
            devicedata.TP_BLOB.ECU_EVENT_LIST = ohiData.TP_BLOB.ECU_EVENT_LIST;
            devicedata.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA;

            //Alignment check -> Move over OHI Structure without change, so that the alignment can't be changed by Projectblc
            devicedata.TP_BLOB.TABLE_ALIGNMENT = ohiData.TP_BLOB.TABLE_ALIGNMENT;

            devicedata.TP_BLOB.TRIGGER_CFG = ohiData.TP_BLOB.TRIGGER_CFG;
            // Requires model data to be set before a device download. The trigger segment base is
            // cleared when the model has no base address.
            if (modelData.VisualParameters.TriggerLayout.BaseAddress.IsAvailable)
            {
                devicedata.TP_BLOB.TRIGGER_SEGMENT_BASE = ohiData.TP_BLOB.TRIGGER_SEGMENT_BASE;
            }
            else
            {
                devicedata.TP_BLOB.TRIGGER_SEGMENT_BASE = null;
            }

            devicedata.PROJECT_ID = ohiData.PROJECT_ID;
            devicedata.TP_BLOB.TIMER_CFG = ohiData.TP_BLOB.TIMER_CFG;
            devicedata.TP_BLOB.TRACE_TRIGGER_CFG = ohiData.TP_BLOB.TRACE_TRIGGER_CFG;
            devicedata.TP_BLOB.PAGE_SWITCH_METHOD = ohiData.TP_BLOB.PAGE_SWITCH_METHOD;
            devicedata.TP_BLOB.COLDSTART_PATTERN = ohiData.TP_BLOB.COLDSTART_PATTERN;
            devicedata.MEMORY_SEGMENTS = ohiData.MEMORY_SEGMENTS;
            devicedata.RASTERS = ohiData.RASTERS;

            if (m_pProjectData.DistabConfiguration.Version == 17)
            {
                devicedata.TP_BLOB.DATA_ACQUISITION = ohiData.TP_BLOB.DATA_ACQUISITION;
            }

            devicedata.CALIBRATION_HANDLES = ohiData.CALIBRATION_HANDLES;
            devicedata.RECONFIGURABLE_CALIBRATION_METHOD = ohiData.RECONFIGURABLE_CALIBRATION_METHOD;

            if (devicedata.BYPASS_METHODS != null 
                && devicedata.BYPASS_METHODS.ETK_BYPASS != null
                && devicedata.BYPASS_METHODS.ETK_BYPASS.BYPASS_INFO != null)
            {
                // Logs a warning when the device has bypass data that the overwrite below will
                // remove.
                if ((ohiData.BYPASS_METHODS == null)
                    || (ohiData.BYPASS_METHODS.ETK_BYPASS == null)
                    || (ohiData.BYPASS_METHODS.ETK_BYPASS.BYPASS_INFO == null))
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Download.DeletingBypassData"
                                                           , LoggingLevel.WARNING
                                                           , new object[]
                                                                 {
                                                                     device.HardwareType, device.HWSerialNumber
                                                                 }
                                                           );
                }
            }
            devicedata.BYPASS_METHODS = ohiData.BYPASS_METHODS;

            devicedata.XCT_INFO = ohiData.XCT_INFO;

            devicedata.XCP_LOGGER = ohiData.XCP_LOGGER;

            return devicedata;
        }

        /// <summary>
        /// Assigns free hardware trigger numbers to rasters that request a dynamic trigger.
        /// </summary>
        /// <returns>false, if more triggers are requested than available</returns>
        private bool MapDynamicHardwareTriggers(global::ETK_XETK_DATA ohiData)
        {
            var numTriggers = (ulong)Triggers.HardwareTrigger.Count;
            // Sized numTriggers + 1 so trigger numbers index the array directly, from 1 to
            // numTriggers. Index 0 is never assigned.
            int[] triggerNumberList = new int[numTriggers + 1];

            ulong numAvailableTrigger = 0;
            ulong numRequestedTriggers = 0;

            // define list for 0-raster with undefined hw-number
            var rastersTrigger0 = new List<global::RASTERSRASTER>();

            // trigger number vector
            // 0: fixed trigger block not in use
            // 1: dynamic trigger blocks free [unless a raster to be dynamically mapped claims this hw trigger block]
            // 2: fix defined, or dynamically requested_and_granted
            for (ulong i = 0; i <= numTriggers; i++)
            {
                triggerNumberList[i] = 0;
            }

            if ((ohiData.TP_BLOB.TRIGGER_CFG.Length != 0) && (ohiData.TP_BLOB.TRIGGER_CFG[0].TRIGGER != null))
            {
                //may be multiple triggers
                foreach (global::TP_BLOBTRIGGER_CFGTRIGGER triggerCfg in ohiData.TP_BLOB.TRIGGER_CFG[0].TRIGGER)
                {
                    //holds in ECU Data in Device Classes
                    if (triggerCfg.TRIGGER_NUMBER <= numTriggers)
                    {
                        // A configured trigger becomes free for dynamic use unless a fixed raster
                        // later marks it 2. Numbers above numTriggers are ignored and are not
                        // counted as available.
                        triggerNumberList[triggerCfg.TRIGGER_NUMBER] = 1;
                        numAvailableTrigger++;
                    }
                }
            }

            //Handle Rasters Trigger
            foreach (RASTERSRASTER raster in ohiData.RASTERS)
            {
                if (raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkXetkSpecific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (etkXetkSpecific.TRIGGER_NO >= 0)
                        {
                            //fixed defined
                            if ((etkXetkSpecific.TRIGGER_NO > 0) && (etkXetkSpecific.TRIGGER_NO <= (long)numTriggers))
                            {
                                triggerNumberList[etkXetkSpecific.TRIGGER_NO] = 2;
                            }

                            //request
                            if (etkXetkSpecific.TRIGGER_NO == 0)
                            {
                                //Add this raster to the rastersTrigger0
                                if (!(rastersTrigger0.Contains(raster)))
                                {
                                    rastersTrigger0.Add(raster);
                                }
                            }

                            numRequestedTriggers++;
                        }
                    }
                }
            }

            //mapping is complete, algorithm is called under two conditions: no zero-raster with undefined hw-number or too less triggers
            if (rastersTrigger0.Count == 0)
            {
                return true;
            }
            // Every raster specific with a non-negative TRIGGER_NO counts as a request, fixed ones
            // included, and only TRIGGER_CFG entries count as available. Example: 3 configured
            // triggers, 2 fixed rasters and 2 dynamic ones give 4 > 3, so nothing is mapped and
            // false is returned.
            if (numRequestedTriggers > numAvailableTrigger)
            {
                return false;
            }

            foreach (global::RASTERSRASTER rasterTrigger0 in rastersTrigger0)
            {
                // each raster
                foreach (global::RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkXetkSpecific in rasterTrigger0.QP_BLOB.ETK_XETK_SPECIFICS)
                {
                    //undefined trigger number

                    if (etkXetkSpecific.TRIGGER_NO == 0)
                    {
                        ulong numTrigger = 1;
                        // Scans trigger numbers 1..numTriggers for the first free one (state 1).
                        // If none is free, the scan stops at numTriggers and that number is
                        // assigned even when it is already taken, so an oversubscribed list can
                        // produce a duplicate.
                        while (triggerNumberList[numTrigger] != 1 && numTrigger <= numTriggers - 1)
                        {
                            numTrigger++;
                        }

                        etkXetkSpecific.TRIGGER_NO = (long)numTrigger;

                        // Marks the number as granted so the next request picks a different one.
                        triggerNumberList[numTrigger] = 2;
                    }
                }
            }

            return true;
        }

        private void MapDynamicTraceTriggers(global::ETK_XETK_DATA ohiData)
        {
            DynamicTriggerHandler dynamicTriggerHandler = new DynamicTriggerHandler(ohiData);
            dynamicTriggerHandler.PrepareConfigurationDownload();
        }

        private void AlignEcuProperties(global::ETK_XETK_DATA deviceData)
        {
            if (deviceData.TP_BLOB != null && deviceData.TP_BLOB.TABLE_ALIGNMENTSpecified)
            {
                var tableAlignment = (int)deviceData.TP_BLOB.TABLE_ALIGNMENT;
                // Alignment is 2^(TABLE_ALIGNMENT + 1). For example, TABLE_ALIGNMENT 2 gives 8
                // bytes. The computed values are not written back to deviceData.
                var alignment = (int)Math.Pow(2, (tableAlignment + 1));
                foreach (global::RASTERSRASTER rasterTest in deviceData.RASTERS)
                {
                    if (rasterTest.QP_BLOB != null &&
                        rasterTest.QP_BLOB.ETK_XETK_SPECIFICS != null &&
                        rasterTest.QP_BLOB.ETK_XETK_SPECIFICS.Length > 0)
                    {
                        foreach (global::RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC quantificationParameterTest in rasterTest.QP_BLOB.ETK_XETK_SPECIFICS)
                        {
                            if (quantificationParameterTest.ECU_PROPERTY != null)
                            {
                                var tp1 = rasterTest.MINIMAL_PERIOD_NO;
                                var tp2 = quantificationParameterTest.ECU_PROPERTY.PERFORMANCE.BYTES_PERSECOND;
                            }
                        }
                    }
                }
            }
        }

        private void RemoveUnsupportedProjectData(global::ETK_XETK_DATA ohiData)
        {
            if (modelData == null)
            {
                return;
            }

            // The project id is cleared when the model cannot identify projects, so the hardware
            // only receives supported features.
            if (!modelData.VisualParameters.ProjectIdentification.Supported)
            {
                ohiData.PROJECT_ID = null;
            }
        }

        #endregion

        #region Memory Segment Part

        /// <summary>
        /// Notification for property modifications in memory segments
        /// </summary>
        /// <param name="segment">modified memory segment</param>
        /// <param name="changedProperty">kind of memory segment modification</param>
        private void OnMemorySegmentModified(IMemorySegmentBase segment, MemoryProperty changedProperty)
        {
            // Segment changes are ignored while plausibility checks are suppressed globally.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            ConfigMemorySegment memorySegment = segment as ConfigMemorySegment;
            if (memorySegment != null)
            {
                // notify project data that memory layout of at least one segment was changed
                bool projectExists = m_pProjectData != null && m_pProjectData.Project != null;

                // Only a change of physical address revalidates the DISTAB locations, before the
                // project is notified.
                if (changedProperty == MemoryProperty.PhysicalAddress)
                {
                    // physical address influence the validation of DISTAB-Data
                    CheckDistabLocations();
                }

                if (projectExists)
                {
                    m_pProjectData.Project.OnMemoryLayoutChanged(m_configuration, memorySegment, changedProperty);
                }
            }
        }
        #endregion

        #region Memory Validation Part

        /// <summary>
        /// validate, if the specified DISTAB location is valid regarding 
        /// - support memory types (FLASH, RAM)
        /// - serial-only access
        /// </summary>
        /// <param name="address">DISTAB address to validate</param>
        /// <param name="count">number of pre-configured DISPLAYS </param>
        /// <returns>true = location is valid</returns>
        public bool ValidateDisplayTableDefinition(ulong address, ulong count)
        {
            // DISTAB-Sizes:
            // - Header: 8 Bytes
            // - Entry:  4 Bytes
            ulong size = count * 4 + 8;
            return InternalValidateDISTABDefinition(address, size);
        }

        private bool InternalValidateDISTABDefinition(ulong address, ulong size)
        {
            // Throws if no model data has been set. Returns false when no single memory segment
            // holds the whole [address, address + size) range.
            IDistabLocations locations = modelData.VisualParameters.MemoryLayout.Distab;
            IConfigMemorySegment segment = _configMemorySegments.FindContainingSegment(address, size);
            if (segment == null)
            {
                return false;
            }

            // Flash or RAM placement is rejected when the model forbids it for address tables, and
            // serial-only segments (Access None) are rejected when serial access is not allowed.
            bool result =
                !((segment.ProjectMemorySegment.Type == MemorySegmentType.Flash && !locations.IsAddressTableDataAllowed) ||
                  (segment.ProjectMemorySegment.Type == MemorySegmentType.Ram && !locations.IsAddressTableRamAllowed) ||
                  (segment.Access == MemorySegmentAccess.Ignore && !locations.IsSerialAccessAllowed));
            return result;
        }

        public bool ValidateDistab17DisplayTableDefinition(ulong address, ulong count)
        {
            return true; 
        }

        /// <summary>
        /// validate, if the specified DISTAB-OutputTable location is valid regarding 
        /// - support memory types (FLASH, RAM)
        /// - serial-only access
        /// - supports the complete output area within a trace-window
        /// </summary>
        /// <param name="address">base address of DISTAB-OutputTable</param>
        /// <param name="size">expected size of the output-area to request from the devie-hardware</param>
        /// <returns>true = location is valid</returns>
        /// <remarks>
        /// Usually, devices (ETK, XETK) have a dedicated output-area that is the upper 8KB in
        /// a trace-window. Only these upper 8KB can be used by the device to write its results.
        /// OutputTables exactly have to fit in this memory segment.
        /// </remarks>
        public bool ValidateDisplayOutputTableDefinition(ulong address, ulong size)
        {
            IDistabLocations locations = modelData.VisualParameters.MemoryLayout.Distab;
            bool result;
            IConfigMemorySegment segment = _configMemorySegments.FindContainingSegment(address, size);
            if (segment == null)
            {
                result = false; // can't locate the address in a memory segment  -> not valid!
            }
            else
            {
                result =
                    !((segment.ProjectMemorySegment.Type == MemorySegmentType.Flash && !locations.IsOutputTableDataAllowed) ||
                      (segment.ProjectMemorySegment.Type == MemorySegmentType.Ram && !locations.IsOutputTableRamAllowed) ||
                      (segment.Access == MemorySegmentAccess.Ignore && !locations.IsSerialAccessAllowed));
            }

            if (result)
            {
                // Trace-window containment is checked only when the start address already lies in
                // a window. An address outside every window keeps the segment-based result.
                ITraceWindow twindow = m_traceWindows.GetMatchingTraceWindow(address);
                if (twindow != null)
                {
                    // Last byte of the area, inclusive. Example: address 0x1000 and size 0x10 give
                    // 0x100F. With size 0 this is address - 1, which wraps below 0 when the
                    // address is 0.
                    ulong endAddress = address + size - 1;
                    if (!twindow.ContainsAddress(endAddress))
                    {
                        // only part of the outputarea is inside the trace window -> not valid!
                        return false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This function validates the size and the alignment of the specified DISTAB-OutputTable
        /// </summary>
        /// <param name="address">DISTAB output address</param>
        /// <param name="size">DISTAB output length</param>
        /// <returns>true, if the specified output-area is valid</returns>
        public bool ValidateDistab17DisplayOutputTableDefinition(ulong address, ulong size)
        {
            // A non-empty output area needs at least 8 bytes. Size 0 is accepted and falls through
            // to the alignment check.
            if(size>0 && size<8)
            {
                return false; 
            }

            // The address must already sit on the alignment of the first ECU area. If rounding by
            // Align_Bytes moves it, the address is rejected. This needs at least one entry in
            // EcuAreas.
            ulong modifiedAddress = this.m_pProjectData.DistabConfiguration.EcuAreasDefinitions.EcuAreas[0].Align_Bytes(address);
            if (modifiedAddress != address)
            {
                return false; 
            }

            return true;
        }

        /// <summary>
        /// validate, if the specified DISTAB-location for TDM specific data is valid regarding 
        /// - support memory types (FLASH, RAM)
        /// - serial-only access
        /// </summary>
        /// <param name="address">TDM-dedicated address to validate</param>
        /// <returns>true = location is valid</returns>
        public bool ValidateTdmDefinition(ulong address)
        {
            ulong size = 8;
            // A version-16 TDM header is checked as 1 byte. Every other version checks 8 bytes.
            if (m_pProjectData.DistabConfiguration.Version == 16)
            {
                size = 1;
            }

            return InternalValidateDISTABDefinition(address, size);
        }

        /// <summary>
        /// Loop through all Distab-Configs used in this ConfigData object and calls 
        /// the validation-methods
        /// </summary>
        public void CheckDistabLocations()
        {

            bool distab17CalcAreaAdressesCalculated = false;

            foreach (IConfigRaster configRaster in m_configRasters.ConfigRaster)
            {
                if ((configRaster.AcquisitionControlType == EAcquisitionControl.DisplayTable) ||
                    (configRaster.IsSupplementaryDistabUsed()))
                {
                    IDISTAB distab = configRaster.AcquisitionControlData as IDISTAB;
                    if (distab != null)
                    {
                        var distabVersion = configRaster.ProjectRaster.ProjectRasters.ProjectData.DistabConfiguration.Version;
                        if (distabVersion < 17)
                        {
                            distab.IsTableLocationValid = ValidateDisplayTableDefinition(distab.Address, distab.Length);
                            distab.IsOutputTableLocationValid = ValidateDisplayOutputTableDefinition(distab.OutputAddress, distab.OutputLength); ;
                        }
                        else
                        {
                            // The version-17 area addresses are recalculated only once per call,
                            // before the first version-17 DISTAB is validated, and only if such a
                            // raster exists.
                            if (!distab17CalcAreaAdressesCalculated)
                            {
                                // EcuAreas Addresses will be updated when reading a new Configuration from file
                                distab17CalcAreaAdressesCalculated = true;
                                this.m_pProjectData.DistabConfiguration.CalculateDistab17AreaAddresses();
                            }

                            distab.IsTableLocationValid = ValidateDistab17DisplayTableDefinition(distab.Address, distab.Length);

                            distab.IsOutputTableLocationValid = ValidateDistab17DisplayOutputTableDefinition(distab.OutputAddress, distab.OutputLength);
                        }
                    }
                }
                else if (configRaster.AcquisitionControlType == EAcquisitionControl.TransparentDataMode)
                {
                    ITDM tdm = configRaster.AcquisitionControlData as ITDM;
                    if (tdm != null)
                    {
                        tdm.IsHeaderLocationValid = ValidateTdmDefinition(tdm.HeaderAddress);
                    }
                }

                if (configRaster.Bypass != null)
                {
                    configRaster.Bypass.IsOutputTableLocationValid = ValidateDisplayTableDefinition(
                        configRaster.Bypass.OutputAddress, configRaster.Bypass.OutputLength);
                }

                // Size 0 validates only the trigger flag address itself against the output-table
                // rules and its trace window.
                configRaster.TriggerFlagValid = ValidateDisplayOutputTableDefinition(configRaster.TriggerFlag, 0);
            }
        }

        /// <summary>
        /// Checks for invalid trace-features (bypass, targetpolling, ...) based on the Configuration
        /// </summary>
        public void RemoveNonConfigurableData(RemoveDataReason reason)
        {
            // BYPASS
            if (m_pBypassInfo != null)
            {
                m_pBypassInfo = null;
                // The resource key gets the reason name as a suffix, so each reason needs its own
                // text resource.
                string errorCode = "Text.Configuration.BypassSettingsLost" + reason.ToString();
                ServiceProxy.Logging.AddResourceEntry(errorCode, LoggingLevel.WARNING, new object[] { Configuration.Name });
            }
        }

        /// <summary>
        /// This function checks, if the configured set of trace windows contains 
        /// the set of provided addresses.
        /// </summary>
        /// <param name="startAddress">start address to test</param>
        /// <param name="size">size to test</param>
        /// <returns>
        /// true, if one trace window exists that contains the complete 
        /// specified range
        /// </returns>
        public bool CheckTraceWindowLocation(ulong startAddress, ulong size)
        {
            ITraceWindow twindow = m_traceWindows.GetMatchingTraceWindow(startAddress);
            if (twindow == null)
            {
                return false;
            }

            if (size > 0)
            {
                // Size 0 only requires the start address to fall in a window, which avoids the
                // address - 1 end value.
                ulong endAddress = startAddress + size - 1;
                if (!twindow.ContainsAddress(endAddress))
                {
                    // only part of the trace window -> not valid!
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Trigger

        /// <summary>
        /// This function returns all triggers relevant for this project.
        /// </summary>
        public ITriggers Triggers
        {
            get { return m_Triggers; }
        }

        public event EventHandler PlausibilityCheckPerformed;
        public event ActiveTriggersEventHandler AfterActiveTriggersChanged;

        private void OnActiveTriggersModified(IModifiable sender, IModificationEventArgs e)
        {
            using (new CategoryManager(Categories.eActiveTriggers))
            {
                // The flag is set and cleared around the plausibility check, so
                // AfterActiveTriggersChanged fires at most once per modification and only if it
                // has subscribers.
                this.activeTriggersChanged = true;
                this.m_activeTriggers.CheckPlausibility();
                if (AfterActiveTriggersChanged != null && this.activeTriggersChanged)
                {
                    this.activeTriggersChanged = false;
                    AfterActiveTriggersChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// Clears the memory segements and rasters
        /// </summary>
        public void Clear()
        {
            // Get rid of our raster groups...
            _configMemorySegments.MemorySegment.Clear();
            // Only the segment and raster lists are emptied. Bypass info, trace windows and
            // triggers keep their state.
            m_configRasters.ConfigRaster.Clear();
        }

        public IModificationController ModificationController
        {
            get
            {
                return m_pModificationController;
            }
        }
    }
}
