/*
 * Holds the project-level part of an ECU transport project and converts it to and from the
 * ETK_XETK_DATA model. The constructor creates each sub-part once and passes this object to it.
 * Populate fills the parts from loaded data, and PrepareOhiDataModel writes them back.
 * PlausibilityCheck reruns their checks unless a suppressor has turned checks off. SetModified
 * forwards the modified flag to the parent project. The modification controllers of the rasters
 * and the identification are parented to this object.
 */
using System;
using System.Linq;
using Dorsavel.ETKA2LHandler;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Project specific data of the ECU Transport.<br />
    /// These are the attributes of the Xml Element TP_BLOB.
    /// </summary>
    public class ProjectData : IProjectData, IModifiable
    {
        #region Members

        /// <summary>
        /// Starts as the newest known AML version. PopulateAmlVersion replaces it, and
        /// PrepareOhiDataModel writes it out only when it is not Unknown.
        /// </summary>
        protected AMLVersion amlVersion;

        protected readonly IProjectMemorySegments _projectMemorySegments;

        protected ICalibrationHandles _calibrationHandles;

        /// <summary>
        /// Owner is this object and Parent is the owning project, both set in the constructor.
        /// </summary>
        protected readonly ModificationController _modificationController;

        protected ITriggerSegment _triggerSegment;

        protected IPageSwitchMethod _pageSwitchMethod;

        protected IColdstartHandshake _coldstartHandshake;

        protected ICalibrationWakeup _calibrationWakeup;

        protected readonly AdvancedCodeCheck _advancedCodeCheck;

        protected IDistabConfiguration _distabConfiguration;

        protected readonly IProjectRasters _projectRasters;

        protected readonly BypassMethods _bypassMethods;
        protected readonly IProjectIdentification _projectIdentification;
        protected readonly GeneralProjectData _generalProjectData;
        protected readonly MlEcuData _mlEcuData;

        /// <value>
        /// Instance of the parent Project class.
        /// </value>
        protected IProject m_pProject;

        #endregion
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="project">Project to created instance belongs.</param>
        public ProjectData(IProject project)
        {
            // Created first because CalibrationWakeup and AdvancedCodeCheck receive this instance
            // in their constructors below. Creating it after them would hand them a null readonly
            // field.
            _projectMemorySegments = new ProjectMemorySegments(this);

            _modificationController = new ModificationController { Owner = this };

            m_pProject = project;
            _modificationController.Parent = project;

            amlVersion = VersionHandling.GetNewestAmlVersion();

            _projectRasters = new ProjectRasters(this);
            // Parents the rasters' modification controller to this object, so raster changes are
            // tracked under the project data.
            _projectRasters.ModificationController.Parent = this;
            _bypassMethods = new BypassMethods(this);
            _projectIdentification = new ProjectIdentification(this);
            _generalProjectData = new GeneralProjectData(this);
            _pageSwitchMethod = new PageSwitchMethod(this);
            // PageSwitchMethod must already exist, because the calibration handles take it as a
            // constructor argument.
            _calibrationHandles = new CalibrationHandles(this, _pageSwitchMethod);
            _coldstartHandshake = new ColdstartHandshake(this);
            _calibrationWakeup = new CalibrationWakeup(this, _projectMemorySegments);
            _advancedCodeCheck = new AdvancedCodeCheck(this, _projectMemorySegments);
            _triggerSegment = new TriggerSegment(this);
            _distabConfiguration = new DistabConfiguration(this);
            _mlEcuData = new MlEcuData(this);
        }

        #endregion
        #region IProjectData Members

        public AMLVersion AMLVersion
        {
            get { return amlVersion; }
            set { amlVersion = value; }
        }

        public IProjectMemorySegments ProjectMemorySegments
        {
            get { return _projectMemorySegments; }
        }

        public ICalibrationHandles CalibrationHandles
        {
            get { return _calibrationHandles; }
        }

        public ITriggerSegment TriggerSegment
        {
            get { return _triggerSegment; }
            set { _triggerSegment = value; }
        }

        public IPageSwitchMethod PageSwitchMethod
        {
            get { return _pageSwitchMethod; }
            set { _pageSwitchMethod = value; }
        }

        public IColdstartHandshake ColdstartHandshake
        {
            get { return _coldstartHandshake; }
            set { _coldstartHandshake = value; }
        }

        public ICalibrationWakeup CalibrationWakeup
        {
            get { return _calibrationWakeup; }
        }


        public IAdvancedCodeCheck AdvancedCodeCheck
        {
            get{ return _advancedCodeCheck; }
        }


        public IDistabConfiguration DistabConfiguration
        {
            get{return _distabConfiguration;}
            set{_distabConfiguration = value;}
        }

        public IProjectIdentification ProjectIdentification
        {
            get { return _projectIdentification; }
        }

        public IGeneralProjectData GeneralProjectData
        {
            get { return _generalProjectData; }
        }

        public IProject Project
        {
            get { return m_pProject; }
        }

        public IProjectRasters ProjectRasters
        {
            get{return _projectRasters;}
        }

        public IBypassMethods BypassMethods
        {
            get{return _bypassMethods;}
        }

        public IMlEcuData MlEcuData
        {
            get { return _mlEcuData; }
        }

        public void Populate(ETK_XETK_DATA ohiData)
        {
            // The AML version is read before the parts are filled.
            PopulateAmlVersion(ohiData);
            _projectMemorySegments.Populate(ohiData, true);
            _triggerSegment.Populate(ohiData);
            _pageSwitchMethod.Populate(ohiData);
            _coldstartHandshake.Populate(ohiData);
            _calibrationWakeup.Populate(ohiData);
            _advancedCodeCheck.Populate(ohiData);
            _distabConfiguration.Populate(ohiData);
            _projectRasters.Populate(ohiData);
            _calibrationHandles.Populate(ohiData);
            _bypassMethods.Populate(ohiData);
            _projectIdentification.Populate(ohiData);
            _generalProjectData.Populate(ohiData);
            _mlEcuData.Populate(ohiData);

            // These checks run only after every part has been populated, so they see the loaded
            // values. The remaining parts are checked only by PlausibilityCheck.
            _calibrationHandles.CheckAgainstConfigurationModels();
            _projectIdentification.PlausibilityCheck();
            _generalProjectData.CheckPlausibility();
            // Runs last, so the FixedUsage and ForceFixedUsage stored in XCT_INFO override
            // whatever the distab configuration's own Populate set. Without that node, those
            // values stay as populated.
            PopulateXctInfo(ohiData);
        }

        public void PopulateFromXcpA2l(ETK_XETK_DATA ohiData)
        {
            // the project is being create from an xcp a2l file, so all project data is not availabel
            _projectMemorySegments.Populate(ohiData, true);
            _projectRasters.Populate(ohiData);
            _generalProjectData.Populate(ohiData);

        }
        private void PopulateAmlVersion(ETK_XETK_DATA ohiData)
        {
            string amlVersionValue = ohiData.ETK_XETK_DEVICES.AMLVersion.ToString();
            AMLVersion amlVer = AMLVersion.Unknown;
            // The text ETK_XETK_AML_VERSION_2_9_0 is mapped directly to the newest AML version and
            // skips the warning.
            if (amlVersionValue.Equals("ETK_XETK_AML_VERSION_2_9_0"))
            {
                amlVersion = VersionHandling.GetNewestAmlVersion();
                return;
            }

            try
            {
                // Any other text must name an AMLVersion member. Otherwise Enum.Parse throws, the
                // catch turns the result into Unknown and a warning is logged. A value that parses
                // to Unknown itself also logs the warning.
                amlVer = (AMLVersion)Enum.Parse(typeof(AMLVersion), amlVersionValue);
            }
            catch (Exception)
            {
                amlVer = AMLVersion.Unknown;
            }
            if (amlVer == AMLVersion.Unknown)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.UnknownAmlVersion", LoggingLevel.Warning);
            }
            amlVersion = amlVer;
        }

        public void PrepareOhiDataModel(ETK_XETK_DATA ohiData, EtkCounts etkCounts, Boolean useForDownload)
        {
            if (amlVersion != AMLVersion.Unknown)
            {
                ohiData.ETK_XETK_DEVICES.AMLVersion = amlVersion.ToString();
            }
            // Replaces the six device arrays with new arrays of the counted lengths before any
            // part writes its data.
            ohiData.ETK_XETK_DEVICES.FETKMS = new ETK_XETK_DEVICESFETKM[etkCounts.FetkmCount];
            ohiData.ETK_XETK_DEVICES.METKS = new ETK_XETK_DEVICESMETK[etkCounts.MetkCount];
            ohiData.ETK_XETK_DEVICES.XETKMS = new ETK_XETK_DEVICESXETKM[etkCounts.XetkmCount];
            ohiData.ETK_XETK_DEVICES.FETKS = new ETK_XETK_DEVICESFETK[etkCounts.FetkCount];
            ohiData.ETK_XETK_DEVICES.XETKS = new ETK_XETK_DEVICESXETK[etkCounts.XetkCount];
            ohiData.ETK_XETK_DEVICES.ETKS = new ETK_XETK_DEVICESETK[etkCounts.EtkCount];

            _distabConfiguration.ExtractData(ohiData);

            _projectRasters.ExtractData(ohiData);
            // useForDownload is passed on only to memory segments and calibration handles.
            _projectMemorySegments.ExtractData(ohiData, useForDownload);
            _calibrationHandles.ExtractData(ohiData, useForDownload);
            _bypassMethods.ExtractData(ohiData);
            _projectIdentification.ExtractData(ohiData);
            _generalProjectData.ExtractData(ohiData);
            _mlEcuData.ExtractData(ohiData);
            ExtractXctInfo(ohiData);

            // Byte order comes from the first configuration only: LittleEndian becomes MSB_LAST
            // and anything else MSB_FIRST. With no configurations, BYTE_ORDER keeps its existing
            // value.
            if (m_pProject.Configurations.Count > 0)
            {
                IModelData modelData1 = m_pProject.Configurations[0].ModelData;
                ohiData.TP_BLOB.BYTE_ORDER
                    = modelData1.ByteOrder == BLC.Model.ByteOrder.LittleEndian
                          ? byteOrder.BYTE_ORDER_MSB_LAST
                          : byteOrder.BYTE_ORDER_MSB_FIRST;
            }

            // Prepare model specific ohi data
            foreach (IConfiguration configuration in m_pProject.Configurations)
            {
                var modelData = configuration.ModelData;
                // Page switch, trigger and coldstart data are written only if some configuration's
                // model offers the feature. ExtractData runs once for each configuration that
                // qualifies, so two supporting configurations call it twice.
                if (modelData.VisualParameters.PageSwitchMethod.AutostartBehavior.IsAvailable
                    || modelData.VisualParameters.PageSwitchMethod.PageSwitchMailbox.IsAvailable)
                {
                    _pageSwitchMethod.ExtractData(ohiData);
                }
                if (modelData.VisualParameters.TriggerLayout.BaseAddress.IsAvailable)
                {
                    _triggerSegment.ExtractData(ohiData);
                }
                if (modelData.VisualParameters.ColdstartHandshake.IsAvailable)
                {
                    _coldstartHandshake.ExtractData(ohiData);
                }
            }
        }

        /// <summary>
        /// For distab version 17 only, builds a new XCT_INFO tree holding FixedUsage as FIXED or
        /// DYNAMIC plus ForceFixedUsage. For any other version, XCT_INFO is left as it was.
        /// </summary>
        private void ExtractXctInfo(ETK_XETK_DATA ohiData)
        {
            // Currently only distab1.7 specific information is stored in xct info node.
            // Other informations are mainly due to legacy reasons to be persisted in TP_BLOB node.
            if (_distabConfiguration.Version == 17)
            {
                ohiData.XCT_INFO = new ETK_XETK_DATAXCT_INFO();
                ohiData.XCT_INFO.OFFLINE_DATA = new ETK_XETK_DATAXCT_INFOOFFLINE_DATA();
                ohiData.XCT_INFO.OFFLINE_DATA.RASTERS = new ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERS();
                ohiData.XCT_INFO.OFFLINE_DATA.RASTERS.CONFIG_MODE = _distabConfiguration.FixedUsage
                    ? ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERSCONFIG_MODE.FIXED
                    : ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERSCONFIG_MODE.DYNAMIC;
                ohiData.XCT_INFO.OFFLINE_DATA.RASTERS.FORCE_FIXED_DISTAB = _distabConfiguration.ForceFixedUsage;
            }
        }

        private void PopulateXctInfo(ETK_XETK_DATA ohiData)
        {
            // Needs the whole XCT_INFO, OFFLINE_DATA and RASTERS chain. Any missing level leaves
            // both distab flags unchanged.
            if (ohiData.XCT_INFO != null && ohiData.XCT_INFO.OFFLINE_DATA != null && ohiData.XCT_INFO.OFFLINE_DATA.RASTERS != null)
            {
                _distabConfiguration.FixedUsage = ohiData.XCT_INFO.OFFLINE_DATA.RASTERS.CONFIG_MODE
                    == ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERSCONFIG_MODE.FIXED;
                _distabConfiguration.ForceFixedUsage = ohiData.XCT_INFO.OFFLINE_DATA.RASTERS.FORCE_FIXED_DISTAB;
            }
        }

        public void ExtractXcpA2LExportData(XcpA2lExportData exportData)
        {
            _projectRasters.ExtractXcpA2LExportData(exportData);
            // Uses the smallest MaxDaqPerRaster over all configurations; for example, limits of 8
            // and 4 give 4, so the exported value fits every configuration.
            exportData.MaxDaqList = Project.Configurations.Select(c => c.ModelData.RasterCheck.MaxDaqPerRaster).Min();
        }

        public void PopulateXcpA2lExportData(XcpA2lExportData exportData)
        {
            _projectRasters.PopulateXcpA2lExportData(exportData);
        }
        #endregion

        #region IProjectData Members

        /// <summary>
        /// Passes the modified flag on to the parent project.
        /// </summary>
        /// <param name="modified"></param>
        public void SetModified(bool modified)
        {
            // Without a parent project the flag is dropped.
            if (m_pProject != null)
            {
                m_pProject.SetModified(modified);
            }

        }	// SetModified

        #endregion

        /// <summary>
        /// Returns false with the first failing AddressSize. For example, base address 0x1006 with
        /// an address size of 4 leaves 0x1006 % 4 = 2, giving false and alignment 4. Configurations
        /// whose trigger base address is not available are skipped.
        /// </summary>
        public bool IsBaseAddressWellAligned(ulong baseAddress, out uint alignment)
        {
            // verify if base address is well aligned to size of address
            foreach (var configuration in Project.Configurations)
            {
                var triggerAddressCal = configuration.ModelData.VisualParameters.TriggerLayout.BaseAddress;
                if (triggerAddressCal.IsAvailable)
                {
                    var addressSize = triggerAddressCal.AddressSize;
                    if ((baseAddress % addressSize) != 0)
                    {
                        alignment = addressSize;
                        return false;
                    }
                }
            }
            // If no configuration fails, including when there are none, the result is true with
            // alignment 0.
            alignment = 0;
            return true;
        }

        public void PlausibilityCheck()
        {
            // Skipped while a PlausibilityCheckSuppressor has checks turned off.
            // ProjectConfigurationApplicator therefore calls this again after leaving its
            // suppressor scope.
            if (PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                using (new CategoryManager(Categories.ProjectData))
                {
                    _calibrationHandles.CheckAgainstConfigurationModels();
                    _projectIdentification.PlausibilityCheck();
                    _generalProjectData.CheckPlausibility();
                    _triggerSegment.CheckPlausibility();
                    _pageSwitchMethod.PlausibilityCheck();
                    _distabConfiguration.CheckPlausibility();
                    _calibrationWakeup.CheckPlausibility();
                    _advancedCodeCheck.CheckPlausibility();
                    _mlEcuData.CheckPlausibility();
                    ILertV3ConfigData lertV3ConfigData = _calibrationHandles.LertV3ConfigData;
                    // LertV3ConfigData may be null, in which case its check is skipped.
                    lertV3ConfigData?.CheckPlausibility();
                }
            }
        }

        /// <summary>
        /// Empties only memory segments, calibration handles and rasters. AML version, distab,
        /// identification and the other parts keep their values.
        /// </summary>
        public void Clear()
        {
            _projectMemorySegments.MemorySegment.Clear();
            _calibrationHandles.Clear();
            _projectRasters.ProjectRaster.Clear();
        }

        #region IModifiable implementation
        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }
        #endregion

    }	// class end
}
