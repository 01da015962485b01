/*
 * Keeps this configuration's list of raster entries, each binding a shared project raster to one
 * device configuration, and keeps that list in line with the project's rasters, the trigger set
 * and the DISTAB memory layout. Populate builds the list from stored device data and ExtractData
 * writes it back. The create, remove and dummy-raster methods keep every configuration holding one
 * entry per project raster. Project, DISTAB-version and active-trigger events lead to
 * AssignActiveTriggers, which ends in PlausibilityCheck: a fixed sequence of checks that clears
 * validity and messages, then marks failing rasters, logs messages and fills the per-property
 * conflict lists that the conflict solvers read. Bulk edits run under PlausibilityCheckSuppressor
 * and check once afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Collections;

using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using Solrolin.Framework.Core;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Interface of ConfigRasters
    /// </summary>
    internal class ConfigRasters : IConfigRasters, IModifiable, INotifiable
    {
        #region private members
        /// <summary>
        /// The owned list of this configuration's rasters. Its order is the order in which every
        /// check visits them, so it decides which raster is found first in duplicate checks, which
        /// one keeps a shared slot, and which download message is reported first.
        /// </summary>
        private readonly List<IConfigRaster> m_configRasters;
        /// <summary>
        /// Marked modified by adding, removing and announcing dummy rasters; each added raster's
        /// own modification controller gets this collection as parent.
        /// </summary>
        private readonly ModificationController m_modificationController;
        private readonly INotificationController m_notificationController;

        /// <summary>
        /// Validity property names. These three and the two private ones below key the conflict
        /// lists in _overallValidity, which HasPriorityConflicts, HasRasterMinTimeConflicts and
        /// SolveTimeConflict read.
        /// </summary>
        public static readonly string EVENT_NUMBER_PROPERTY_NAME = "EventNumber";

        public static readonly string RASTER_MIN_TIME_PROPERTY_NAME = "RasterMinTime";

        public static readonly string PRIORITY_PROPERTY_NAME = "Priority";

        private static readonly string s_acquisitionControlPropertyName = "AcquisitionControlType";
        private static readonly string s_daqPackedModePropertyName = "DaqPackedMode";
        /// <summary>
        /// Reset to 0 at the start of each PlausibilityCheck; only CheckTraceTriggerAddress raises
        /// it, to ByValueError, when by-value trace rasters use more than one address.
        /// </summary>
        private RasterErrorType m_errorType = 0;

        //Max Raster Count Properties
        private IDistabConfiguration _distabConfig;

        //triggers
        private IActiveHardwareTrigger activeDynamicHwTrigger;
        /// <summary>
        /// The trigger and raster-type validity names are the full name of IConfigRaster followed
        /// by a suffix such as ".Trigger". Rasters are reset for them by ResetTriggerValidity and
        /// CheckStimAndStartMeasurementEvents, but InitOverallValidity creates no conflict list for
        /// them.
        /// </summary>
        private string TRIGGER_PROPERTY_NAME = string.Format("{0}.Trigger", typeof(IConfigRaster).FullName);
        private string TRIGGER_FLAG_PROPERTY_NAME = string.Format("{0}.TriggerFlag", typeof(IConfigRaster).FullName);
        private string TRIGGER_TYPE_PROPERTY_NAME = string.Format("{0}.TriggerType", typeof(IConfigRaster).FullName);
        private string RASTER_TYPE_PROPERTY_NAME = string.Format("{0}.RasterType", typeof(IConfigRaster).FullName);
        /// <summary>
        /// Set through SetModelData and handed to every ConfigRaster created here. Several checks
        /// read it without a null test (CheckMaximumAllowedCount, CheckPriorityValue,
        /// CheckMaximumAllowedTriggers, CheckTriggerProperties, CheckDaqPackedMode), so it must be
        /// set before rasters are created or checked.
        /// </summary>
        private IModelData modelData;

        /// <summary>
        /// Taken from the memory layout calculator in RegisterForMcuChanges and replaced on each of
        /// its change events; CreateDefaultRasters does nothing while it is null.
        /// </summary>
        private IMcu _activeMcu;

        /// <summary>
        /// Per-property lists of rasters that reported a failed validity since the last reset.
        /// OnRasterValidityFailed fills them and each PlausibilityCheck empties them first, so they
        /// describe only the latest check.
        /// </summary>
        private readonly Map<string, List<IConfigRaster>> _overallValidity = new Map<string, List<IConfigRaster>>();
        /// <summary>
        /// Overall result. ResetTriggerValidity sets it to true during each check and each failing
        /// check sets it to false, so it ends true only when no check failed. The
        /// IConfigRasters.Valid setter can overwrite it between checks.
        /// </summary>
        private bool m_valid = true;

        /// <summary>
        /// Creates one empty list per validity property. It must run before any raster is
        /// registered, because ResetOverallValidity and OnRasterValidityFailed index these keys.
        /// </summary>
        private void InitOverallValidity()
        {
            _overallValidity[EVENT_NUMBER_PROPERTY_NAME, true] = new List<IConfigRaster>();
            _overallValidity[RASTER_MIN_TIME_PROPERTY_NAME, true] = new List<IConfigRaster>();
            _overallValidity[PRIORITY_PROPERTY_NAME, true] = new List<IConfigRaster>();
            _overallValidity[s_acquisitionControlPropertyName, true] = new List<IConfigRaster>();
            _overallValidity[s_daqPackedModePropertyName, true] = new List<IConfigRaster>();
        }

        /// <summary>
        /// Method for resetting the over all validity
        /// </summary>
        public void ResetOverallValidity()
        {
            // The lists are emptied in place rather than replaced, so the map keeps the five keys
            // that InitOverallValidity created.
            _overallValidity[EVENT_NUMBER_PROPERTY_NAME].Clear();
            _overallValidity[RASTER_MIN_TIME_PROPERTY_NAME].Clear();
            _overallValidity[PRIORITY_PROPERTY_NAME].Clear();
            _overallValidity[s_acquisitionControlPropertyName].Clear();
            _overallValidity[s_daqPackedModePropertyName].Clear();
        }

        #endregion

        #region Public members

        /// <summary>
        /// Raised at the end of AssignActiveTriggers, after its plausibility check, with this
        /// collection as the argument.
        /// </summary>
        public event ConfigRastersEventHandler AfterActiveTriggersAssigned;
        /// <summary>
        /// Raised only by a PlausibilityCheck that runs its checks through. It is not raised while
        /// checks are suppressed, nor when the raster-count check stops the run early.
        /// </summary>
        public event FunctionLibrary.VoidEventHandler AfterPlausibilityChecked;
        /// <summary>
        /// Results of CalculateRemainingDistabMemory. They keep their previous values, 0 at the
        /// start, while DISTAB 17 or a global ECU area is not configured.
        /// </summary>
        private long _remainingDistabAddressCount;
        private long _remainingDistabOutputLength;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="configData"></param>
        public ConfigRasters(IConfigData configData, IDistabConfiguration distabConfig)
        {
            // The controllers, the list and the validity map are set up before the event
            // subscriptions below, because every subscribed handler leads to AssignActiveTriggers
            // and PlausibilityCheck, which use all of them.
            m_modificationController = new ModificationController { Owner = this };
            m_notificationController = new NotificationController { Owner = this };

            m_configRasters = new List<IConfigRaster>();
            InitOverallValidity();

            ConfigData = configData;
            // Opening or creating the project, changing the DISTAB version and changing the active
            // triggers all lead to AssignActiveTriggers. That call re-resolves each raster's
            // active hardware trigger and re-runs the plausibility check.
            ConfigData.ProjectData.Project.AfterOpenProjectEventHandler += AfterOpenProject;
            ConfigData.ProjectData.Project.AfterCreateProjectEventHandler += AfterCreateProject;

            _distabConfig = distabConfig;
            distabConfig.AfterDistabVersionChanged += AfterDistabVersionChanged;

            ConfigData.AfterActiveTriggersChanged += AfterActiveTriggersModified;

            // Lets the DISTAB-version and active-trigger handlers be detached when this
            // collection's own configuration is removed.
            ConfigData.ProjectData.Project.Configurations.AfterConfigurationRemoved += AfterConfigurationRemoved;
        }

        /// <summary>
        /// Signal count that still fits into the DISTAB 17 global config area after all enabled
        /// DISTAB rasters are subtracted. It is only as current as the last
        /// CalculateRemainingDistabMemory, which each PlausibilityCheck runs.
        /// </summary>
        public long RemainingDistabAddressCount
        {
            get
            {
                return _remainingDistabAddressCount;
            }
        }

        /// <summary>
        /// Output-area bytes left in the DISTAB 17 global area after all enabled DISTAB rasters,
        /// from the same calculation.
        /// </summary>
        public long RemainingDistabOutputLength
        {
            get
            {
                return _remainingDistabOutputLength;
            }
        }

        /// <summary>
        /// evnet handler for opening a project
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AfterOpenProject(IProject sender, EventArgs e)
        {
            // Re-resolves the active hardware triggers once the project's data is loaded; the
            // check at the end of AssignActiveTriggers then runs over the loaded rasters.
            AssignActiveTriggers();
        }

        /// <summary>
        /// event handler for project changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void AfterCreateProject(IProject sender, EventArgs e)
        {
            AssignActiveTriggers();
        }

        /// <summary>
        /// Keeps the calculator's current MCU so that CreateDefaultRasters reads the default raster
        /// table of the MCU that is active at the time of that call.
        /// </summary>
        private void OnActiveMcuChanged(IMcu mcu)
        {
            _activeMcu = mcu;
        }

        private void AfterConfigurationRemoved(IConfiguration sender, EventArgs e)
        {
            // The event fires for every removed configuration. Only the removal of the
            // configuration that owns this collection detaches the handlers.
            if (sender != ConfigData.Configuration)
            { return; }
            _distabConfig.AfterDistabVersionChanged -= AfterDistabVersionChanged;
            ConfigData.AfterActiveTriggersChanged-= AfterActiveTriggersModified;
        }

        #endregion

        #region IConfigRasters Members

        public IConfigData ConfigData { get; }

        /// <summary>
        /// Stores the model used for limits in the checks. New ConfigRaster instances receive this
        /// value when they are built, so it should be set before Populate, CreateConfigRaster or
        /// CreateDefaultRasters.
        /// </summary>
        public void SetModelData(IModelData modelData)
        {
            this.modelData = modelData;
        }

        /// <summary>
        /// Takes the current MCU at once and then follows the calculator's change event.
        /// </summary>
        public void RegisterForMcuChanges(IMemoryLayoutCalculator calculator)
        {
            _activeMcu = calculator.ActiveMcu;
            calculator.AfterActiveMcuChanged += OnActiveMcuChanged;
        }

        /// <summary>
        /// Error message about the entire raster configuration
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Returns the live internal list, not a copy. Callers that add or remove through it skip
        /// the event registration, the notifications and the modified flag that
        /// AddConfigRasterToList, RemoveConfigRasterFromList and the public create and remove
        /// methods handle.
        /// </summary>
        IList<IConfigRaster> IConfigRasters.ConfigRaster
        {
            get
            {
                return m_configRasters;
            }
        }

        public RasterErrorType ErrorType
        {
            get { return m_errorType; }
        }

        /// <summary>
        /// Merges stored raster data for one device into this list. A stored entry counts only if
        /// one of its device blocks lists deviceID. Such an entry updates the existing raster whose
        /// project raster has the same name, or creates one. Project rasters left with no entry get
        /// a dummy raster. Rasters that existed before but found no stored entry are disabled, or
        /// removed if their project raster no longer exists. Nothing happens when the stored data
        /// has no raster list.
        /// </summary>
        void IConfigRasters.Populate(IProjectData projectData, ETK_XETK_DATA ohiData, UInt64 deviceID)
        {
            if (ohiData.RASTERS == null)
            { return; }
            IList<IProjectRaster> checkedProjectRasters = new List<IProjectRaster>();
            // capCopy shrinks as stored entries are matched, so at the end it holds the existing
            // rasters with no stored counterpart. notMappableRasters records which project rasters
            // already had a config raster before this call.
            IList<IConfigRaster> capCopy = new List<IConfigRaster>(m_configRasters);

            IList<IProjectRaster> notMappableRasters = new List<IProjectRaster>();
            foreach (IConfigRaster raster in capCopy)
            {
                notMappableRasters.Add(raster.ProjectRaster);
            }

            foreach (RASTERSRASTER rasterEntry in ohiData.RASTERS)
            {
                // An entry without device blocks is skipped entirely: no project raster is created
                // for it and none is marked as checked.
                if (rasterEntry.QP_BLOB.ETK_XETK_SPECIFICS == null)
                { continue; }
                IProjectRaster projectRaster = projectData.ProjectRasters.GetProjectRaster(rasterEntry.RASTER_NAME);
                if (projectRaster == null)
                {
                    // A raster the project lacks (a configuration copied from another project) is
                    // created with a free ID and takes the stored name, priority and time.
                    projectRaster = projectData.ProjectRasters.CreateProjectRaster();
                    // The ID chosen by CreateProjectRaster is put back after ApplyValues, so the
                    // new raster keeps a free ID whatever ApplyValues writes into it.
                    uint freeId = projectRaster.ID;
                    projectRaster.ApplyValues(rasterEntry);
                    projectRaster.ID = freeId;
                }

                // Takes the first device block whose ETK_XETK_REF list contains deviceID; later
                // blocks for the same device are ignored.
                RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC matchingXEtkSpecific = GetMatchingConfigRasterDefinition(rasterEntry.QP_BLOB.ETK_XETK_SPECIFICS, deviceID);
                if (matchingXEtkSpecific != null)
                {
                    // Matching is by project raster name, not by reference.
                    IConfigRaster matchedConfigRaster = FindMatchingConfigRaster(capCopy, projectRaster);

                    if (matchedConfigRaster == null)
                    {
                        // A stored entry with no existing counterpart becomes a new raster built
                        // from the block and the stored TP_BLOB; it is registered but not
                        // announced through a notification.
                        matchedConfigRaster = new ConfigRaster(this, projectRaster, modelData, matchingXEtkSpecific, ohiData.TP_BLOB, deviceID);
                        AddConfigRasterToList(matchedConfigRaster);
                    }
                    else
                    {
                        // Removing the match from both lists marks it as handled, so the final
                        // loop neither disables nor removes it.
                        capCopy.Remove(matchedConfigRaster);
                        notMappableRasters.Remove(matchedConfigRaster.ProjectRaster);
                        matchedConfigRaster.ApplyValues(matchingXEtkSpecific, ohiData.TP_BLOB, deviceID);
                    }

                    // Project rasters recorded here get no dummy later. A project raster created
                    // above for an entry that has no block for this device is not recorded, so it
                    // gets a dummy raster in the next loop.
                    if (!checkedProjectRasters.Contains(projectRaster))
                    {
                        checkedProjectRasters.Add(projectRaster);
                    }
                }
                else
                {
                    // No block for this device: the raster is left to the later loops, where it
                    // becomes a dummy if it is new or is disabled if it already had a config
                    // raster, and a warning naming the affected columns is logged.
                    string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.DisabledSetToDefault"),
                                                  rasterEntry.RASTER_NAME, ConfigData.Configuration.Name,
                                                  ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.AcquisitionControl"),
                                                  ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.TriggerSource"),
                                                  ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.TriggerProperty"),
                                                  ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.RasterType"));
                    ServiceProxy.Logging.AddEntry(error, LoggingLevel.Warning);
                }
            }

            // Gives a dummy raster to each project raster that matched no stored entry and had no
            // config raster before. Dummies made here neither raise a notification nor set the
            // modified flag.
            foreach (IProjectRaster rasterEntry in projectData.ProjectRasters.ProjectRaster)
            {
                if (!checkedProjectRasters.Contains(rasterEntry))
                {
                    bool alreadyKnownRaster = notMappableRasters.Contains(rasterEntry);
                    if (!alreadyKnownRaster)
                    {
                        CreateDummyRaster(rasterEntry);
                    }
                }
            }

            // Existing rasters that matched no stored entry for this device. A raster whose
            // project raster still exists under that name is disabled; one whose project raster is
            // gone is removed from the list.
            foreach (IConfigRaster rasterEntry in capCopy)
            {
                IProjectRaster raster = projectData.ProjectRasters.GetProjectRaster(rasterEntry.ProjectRaster.Name);
                if (raster != null)
                {
                    rasterEntry.Enabled = false;
                }
                else
                {
                    RemoveConfigRasterFromList(rasterEntry);
                }
            }

            UpdateForceFixedDistabUsage(ohiData);
        }

        /// <summary>
        /// Acts only while fixed DISTAB usage is already on. If any stored device block carries an
        /// ECU property and a DISTAB with LENGTH above 0 and a nonzero OUTPUT_LENGTH, and the
        /// configuration's model supports DISTAB 17 with memory distribution in the device, fixed
        /// usage is forced. This method only ever sets ForceFixedUsage to true.
        /// </summary>
        void UpdateForceFixedDistabUsage(ETK_XETK_DATA ohiData)
        {
            if (_distabConfig == null || !_distabConfig.FixedUsage)
            {
                return;
            }

            // 1. READ all Distab sizes
            RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] etkSpecifications = ohiData.RASTERS.Where(r => r.QP_BLOB != null && r.QP_BLOB.ETK_XETK_SPECIFICS != null).SelectMany(r => r.QP_BLOB.ETK_XETK_SPECIFICS).ToArray();
            bool foundDefinedDistab = etkSpecifications.Any(s => s.ECU_PROPERTY != null && s.QP_DISTAB != null && s.QP_DISTAB.LENGTH > 0 && s.QP_DISTAB.OUTPUT_LENGTH != 0);

            if (foundDefinedDistab)
            {
                // Reads the model from the configuration rather than from the modelData field, so
                // this test does not depend on SetModelData.
                IModelData modelData = ConfigData.Configuration.ModelData;
                if (modelData != null && modelData.VisualParameters.Distab.Distab17Support && modelData.VisualParameters.Distab.DISTAB17.MemoryDistributionInDevice)
                {
                    _distabConfig.ForceFixedUsage = true;
                }
            }
        }

        /// <summary>
        /// Returns the first specification whose ETK_XETK_REF list contains deviceID, or null when
        /// none does. The array is not tested for null here; Populate skips entries whose array is
        /// null before calling this.
        /// </summary>
        private RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC GetMatchingConfigRasterDefinition(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] eTK_XETK_SPECIFICS, UInt64 deviceID)
        {
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rasterSpecification in eTK_XETK_SPECIFICS)
            {
                if (FunctionLibrary.ArrayFunctions.ContainsElement(rasterSpecification.ETK_XETK_REF, deviceID, true))
                {
                    return rasterSpecification;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the enabled rasters back into the stored data. Active triggers are reassigned
        /// first, so the trigger state written out is current. Each enabled raster finds the stored
        /// entry whose QP_BLOB.RASTER_ID equals its project raster's ID, appends a new empty device
        /// block to that entry and lets the raster fill it. Disabled rasters are skipped with a
        /// data-loss warning, and a raster with no entry of matching ID writes nothing. Does
        /// nothing when the stored list is null or empty.
        /// </summary>
        void IConfigRasters.ExtractData(ETK_XETK_DATA pOhi, int index, int deviceId)
        {
            if (pOhi.RASTERS == null || pOhi.RASTERS.Length == 0)
            {
                return;
            }

            this.AssignActiveTriggers();
            foreach (IConfigRaster rasterEntry in m_configRasters)
            {
                if (!rasterEntry.Enabled)
                {
                    string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.DataLossAsDisabled"), rasterEntry.ProjectRaster.Name, ConfigData.Configuration.Name,
                                                 ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.AcquisitionControl"),
                                                 ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.TriggerSource"),
                                                 ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.TriggerProperty"),
                                                 ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Column.RasterType"));
                    ServiceProxy.Logging.AddEntry(error, LoggingLevel.Warning);
                    continue;
                }

                foreach (RASTERSRASTER rasterEntry1 in pOhi.RASTERS)
                {
                    // Only the first entry with a matching ID is written, because of the break
                    // below.
                    if (rasterEntry1.QP_BLOB != null && rasterEntry.ProjectRaster != null && rasterEntry1.QP_BLOB.RASTER_ID == rasterEntry.ProjectRaster.ID)
                    {
                        RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC matchingSpecifics = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC();
                        // The new block is appended to the entry's array first and then filled by
                        // the raster together with the index, device ID and current DISTAB
                        // version.
                        AppendXETKSpecific(rasterEntry1.QP_BLOB, matchingSpecifics);
                        rasterEntry.ExtractData(matchingSpecifics, index, deviceId, _distabConfig.Version);
                        break;
                    }
                }                
            }
        }

        /// <summary>
        /// Gives a dummy raster to every project raster that has no raster in this configuration.
        /// All new dummies are announced in one ConfigRastersAdded notification, and the modified
        /// flag is set only if at least one was made.
        /// </summary>
        void IConfigRasters.CreateDummyConfigRasters()
        {
            IList<IConfigRaster> rasters = new List<IConfigRaster>();
            IList<IProjectRaster> rasterList = new List<IProjectRaster>(this.ConfigData.ProjectData.ProjectRasters.ProjectRaster);
            foreach (IConfigRaster raster in m_configRasters)
            {
                rasterList.Remove(raster.ProjectRaster);
            }

            foreach (IProjectRaster raster in rasterList)
            {
                rasters.Add(CreateDummyRaster(raster));
            }

            if (rasters.Count > 0)
            {
                m_modificationController.Modified = true;
                m_notificationController.Notify(this, new ConfigRasterEvents(EConfigRasterNotification.ConfigRastersAdded, rasters));
            }
        }

        /// <summary>
        /// Creates a new IConfigRaster
        /// </summary>
        /// <returns></returns>
        public IConfigRaster CreateConfigRaster()
        {
            // Returns null without creating anything once the raster limit is reached.
            if (!CheckMaximumAllowedCount())
            {
                return null;
            }
            // The project raster is shared by all configurations. After this configuration gets a
            // real raster, each other configuration creates dummy entries, so each one again holds
            // an entry for every project raster, including the new one.
            IProjectRaster raster = this.ConfigData.ProjectData.ProjectRasters.CreateProjectRaster();
            IConfigRaster configRaster = CreateConfigRasterFor(raster);
            
            foreach (IConfiguration config in this.ConfigData.ProjectData.Project.Configurations)
            {
                if (config.ConfigData != this.ConfigData)
                {
                    config.ConfigData.ConfigRasters.CreateDummyConfigRasters();
                }
            }
            return configRaster;
        }

        /// <summary>
        /// Builds a raster with the constructor flag set to true, resolves its active hardware
        /// trigger, then adds and registers it, checks, marks modified and notifies. The
        /// notification comes after the check, so listeners already see the new raster's validity
        /// and messages.
        /// </summary>
        private IConfigRaster CreateConfigRasterFor(IProjectRaster projectRaster)
        {
            ConfigRaster raster = new ConfigRaster(this, projectRaster, modelData, true);
            AssignActiveTrigger(raster);

            AddConfigRasterToList(raster);

            this.PlausibilityCheck();
            m_modificationController.Modified = true;
            m_notificationController.Notify(this, new ConfigRasterEvents(EConfigRasterNotification.ConfigRastersAdded, new List<IConfigRaster> { raster }));
            return raster;
        }
        /// <summary>
        /// Removes a configRaster
        /// </summary>
        /// <param name="configRaster"></param>
        void IConfigRasters.RemoveConfigRaster(IList<IConfigRaster> configRasters)
        {
            // Null or empty input does nothing. Listeners are notified before the removal, while
            // the rasters are still in the list and still own their triggers.
            if (configRasters == null || configRasters.Count == 0)
            {
                return;
            }
            m_notificationController.Notify(this, new ConfigRasterEvents(EConfigRasterNotification.ConfigRastersRemoved, configRasters));

            foreach (IConfigRaster configRaster in configRasters)
            {
                // Each removed raster stops being an owner of its trigger and of its active
                // hardware trigger before it leaves the list.
                if (configRaster.Trigger != null)
                {
                    configRaster.Trigger.RemoveOwner(configRaster);
                }
                if (configRaster.ActiveHardwareTrigger != null)
                {
                    configRaster.ActiveHardwareTrigger.RemoveOwner(configRaster);
                }
                RemoveConfigRasterFromList(configRaster);
            }

            m_modificationController.Modified = true;

            // One check after the whole batch is removed, so a duplicate or limit error that
            // involved a removed raster disappears.
            this.PlausibilityCheck();
        }

        /// <summary>
        /// Acts only with DISTAB version 17 and a global ECU area. It starts from the area's config
        /// and output sizes and subtracts, for each enabled raster with DISTAB data, the config
        /// memory for its length and its output length. Example: an output area of 4096 bytes and
        /// two enabled DISTAB rasters with output lengths 1000 and 1500 leave 1596. The remainders
        /// are signed longs, so an overfull layout gives a negative value. The remaining config
        /// bytes are then turned into a signal count.
        /// </summary>
        public void CalculateRemainingDistabMemory()
        {
            if (_distabConfig != null && _distabConfig.Version == 17 && _distabConfig.EcuAreasDefinitions.GlobalEcuArea != null)
            {

                long remainingConfigLength = (long)_distabConfig.EcuAreasDefinitions.GlobalEcuArea.ConfigAreaSize;
                _remainingDistabOutputLength = (long)_distabConfig.EcuAreasDefinitions.GlobalEcuArea.OutputAreaSize;
                foreach (IConfigRaster raster in m_configRasters)
                {
                    IDISTAB distab = raster.AcquisitionControlData as IDISTAB;
                    if (distab != null && raster.Enabled)
                    {
                        remainingConfigLength -= (long)_distabConfig.EcuAreasDefinitions.GlobalEcuArea.GetConfigAreaMemory(distab.Length);
                        _remainingDistabOutputLength -= distab.OutputLength;
                    }
                }
                _remainingDistabAddressCount = _distabConfig.EcuAreasDefinitions.GlobalEcuArea.GetCorrespondingSignalCount(remainingConfigLength);
            }
        }


        #region Plausibility

        /// <summary>
        /// Checks the plausibility
        /// </summary>
        public void PlausibilityCheck()
        {
            // Returns at once while checks are disabled through PlausibilityCheckSuppressor; bulk
            // edits rely on this and call PlausibilityCheck themselves afterwards.
            // AfterPlausibilityChecked is not raised in that case.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            using (new CategoryManager(Categories.Plausibility))
            {
                // Each run starts from a clean state: conflict lists, error type and the
                // collection's and rasters' messages are cleared, so a run reports only the
                // current configuration.
                ResetOverallValidity();
                m_errorType = 0;
                uint enabledCount = 0;
                ErrorMessage = null;
                // Run before the checks so the remaining DISTAB figures match the rasters as they
                // are now.
                CalculateRemainingDistabMemory();

                foreach (IConfigRaster cr in m_configRasters)
                {
                    cr.ErrorMessage = null;
                    cr.ProjectRaster.ErrorMessage = null;
                    cr.WarningMessage = null;
                    cr.ProjectRaster.WarningMessage = null;
                    cr.DownloadMessage = null;
                    if (cr.Enabled)
                    { enabledCount++; }
                }

                // Besides resetting the trigger validities, this sets m_valid to true. It has to
                // come before any check that sets m_valid to false, or that check's result would
                // be erased.
                ResetTriggerValidity(TRIGGER_PROPERTY_NAME, TRIGGER_FLAG_PROPERTY_NAME, TRIGGER_TYPE_PROPERTY_NAME);
                // Too many enabled rasters stop the run here: the later checks, the logging loop
                // and the AfterPlausibilityChecked event are all skipped.
                if (!CheckMaxRasterCount(enabledCount))
                { return; }
                // Several checks can write the same raster's ErrorMessage, and each write replaces
                // the last, so the last failing check in this order decides the message the raster
                // shows.
                CheckTriggerAssignment();
                CheckTriggerUniqueness();
                CheckTriggerProperties();
                CheckAcquisitionControlData();
                CheckTraceTriggerAddress();
                CheckStimAndStartMeasurementEvents();
                CheckXcpEvents();
                CheckDynamicTraceTriggerUsage();

                // The raster-time check, which orders rasters by priority, runs only when the
                // value, uniqueness and consistency checks on priority all pass.
                if (CheckPriority())
                {
                    CheckRasterMinTime();
                }
                CheckMaximumAllowedTriggers();
                CheckDaqPackedMode();

                // log all error and warning messages
                foreach (IConfigRaster configRaster in m_configRasters)
                {
                    // The logging pass runs once after all checks, so every raster and project
                    // raster message left standing is written to the log again at error or warning
                    // level.
                    if (!string.IsNullOrWhiteSpace(configRaster.ErrorMessage))
                    {
                        ServiceProxy.Logging.AddEntry(configRaster.ErrorMessage, LoggingLevel.Error);
                    }
                    if (!string.IsNullOrWhiteSpace(configRaster.ProjectRaster.ErrorMessage))
                    {
                        ServiceProxy.Logging.AddEntry(configRaster.ProjectRaster.ErrorMessage, LoggingLevel.Error);
                    }
                    if (!string.IsNullOrWhiteSpace(configRaster.WarningMessage))
                    {
                        ServiceProxy.Logging.AddEntry(configRaster.WarningMessage, LoggingLevel.Warning);
                    }
                    if (!string.IsNullOrWhiteSpace(configRaster.ProjectRaster.WarningMessage))
                    {
                        ServiceProxy.Logging.AddEntry(configRaster.ProjectRaster.WarningMessage, LoggingLevel.Warning);
                    }
                }
            }

            // The handler is copied to a local before the null test, so it cannot become null
            // between the test and the call.
            FunctionLibrary.VoidEventHandler plausibilityChecked = AfterPlausibilityChecked;
            if (plausibilityChecked != null)
            { plausibilityChecked(); }
        }


        /// <summary>
        /// Switches to fixed DISTAB usage and gives each DISTAB raster sizes derived from its ECU
        /// performance and its raster time. All changes happen under the suppressor; the
        /// plausibility check, the DISTAB configuration's own check and its modified flag follow
        /// once at the end.
        /// </summary>
        public void ReassignRastersToFixedDistabLayout()
        {
            using (new PlausibilityCheckSuppressor())
            {
                _distabConfig.FixedUsage = true;
                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (raster.AcquisitionControlType == EAcquisitionControl.Distab)
                    {
                        IDISTAB distab = raster.AcquisitionControlData as IDISTAB;
                        if (distab != null)
                        {
                            // Variables per second scaled by RasterMinTime divided by 1,000,000.
                            // Example: 2,000,000 variables per second and a RasterMinTime of 1000
                            // give a length of 2000.
                            distab.Length = (uint)(raster.EcuProperty.Performance.VariablesPerSecond * raster.ProjectRaster.RasterMinTime / 1000000);
                            // Output bytes are computed the same way plus 8. When Align_Bytes
                            // changes the value, one alignment step is taken off its result.
                            // Example: if Align_Bytes turns 108 into 112 with an alignment of 16,
                            // the output length becomes 96; a value it leaves unchanged is kept.
                            uint tmp = (uint)(raster.EcuProperty.Performance.BytesPerSecond * raster.ProjectRaster.RasterMinTime / 1000000);
                            tmp += 8;
                            ulong result = (uint)_distabConfig.EcuAreasDefinitions.GlobalEcuArea.Align_Bytes(tmp);
                            if (tmp != result)
                            {
                                tmp = (uint)(result - _distabConfig.EcuAreasDefinitions.GlobalEcuArea.GetAlignmentInByte);
                            }
                            else
                            {
                                tmp = (uint)result;
                            }
                            distab.OutputLength = tmp;
                        }
                    }
                }
                // Area addresses are recomputed once, after all sizes are set.
                _distabConfig.CalculateDistab17AreaAddresses();
            }
            this.PlausibilityCheck();
            _distabConfig.CheckPlausibility();
            _distabConfig.ModificationController.Modified = true;
        }

        /// <summary>
        /// Splits the DISTAB 17 global areas evenly among enabled DISTAB rasters, only under fixed
        /// usage. Sizes are first computed on scratch DISTABs; the rasters are changed only when
        /// both areas are large enough for the minimum need, so a failure leaves them untouched and
        /// only logs warnings. Each raster's share is capped by its ECU performance, and what a
        /// raster does not take is left for the next ones.
        /// </summary>
        public void CreateAutomaticFixedDistabRasterConfiguration()
        {
            if (_distabConfig.Version != 17 || !_distabConfig.FixedUsage)
            {
                return;
            }

            Dictionary<IConfigRaster, IDISTAB> calcDistabDict = new Dictionary<IConfigRaster, IDISTAB>();
            int stimRastersCount = 0;

            // Rasters are taken in the order of ConfigRasterDescendingPriorityComparer, and that
            // is the order in which they are added to calcDistabDict.
            List<IConfigRaster> sortedRaster = new List<IConfigRaster>(this.m_configRasters);
            ConfigRasterDescendingPriorityComparer comparer = new ConfigRasterDescendingPriorityComparer();
            sortedRaster.Sort(comparer);

            foreach (IConfigRaster configRaster in sortedRaster)
            {
                if (configRaster.AcquisitionControlData is DISTAB && configRaster.Enabled == true)
                {
                    // Each enabled DISTAB raster gets a scratch DISTAB to hold its computed sizes.
                    calcDistabDict.Add(configRaster, new DISTAB(null));
                }
                else if (configRaster.AcquisitionControlType == EAcquisitionControl.SDXCPevent && configRaster.Enabled == true)
                {
                    // Enabled SDXCPevent rasters are only counted; each one reserves 8 bytes in
                    // both areas, held as requiredSuppDistab.
                    stimRastersCount += 1;
                }
            }

            bool failure_variable = false;
            bool failure_outputtable = false;

            ulong requiredSuppDistab = (ulong) (stimRastersCount * 8);

            // Minimum need per DISTAB raster is 20 config bytes and 9 output bytes, on top of the
            // stim reservation in each area. Example: 3 DISTAB rasters and 2 stim rasters need 16
            // + 60 = 76 config bytes and 16 + 27 = 43 output bytes.
            ulong requiredConfigAreaSize = (ulong)(calcDistabDict.Count * 20); // 20 is hardcoded !
            ulong requiredOutputAreaSize = (ulong)(calcDistabDict.Count * 9); // 9 is hardcoded !
            if ((_distabConfig.EcuAreasDefinitions.GlobalEcuArea.ConfigAreaSize < requiredSuppDistab + requiredConfigAreaSize))
            {
                failure_variable = true;
            }
            if ((_distabConfig.EcuAreasDefinitions.GlobalEcuArea.OutputAreaSize < requiredSuppDistab + requiredOutputAreaSize))
            {
                failure_outputtable = true;
            }
            if (!failure_variable && !failure_outputtable)
            {
                // A raster gets variables only if its share is at least 20 bytes, and an output
                // table only if it holds at least 8 bytes plus one alignment step.
                uint minVariablesLength = 20u;
                uint minOutputTableLength = 8 + (uint)_distabConfig.EcuAreasDefinitions.GlobalEcuArea.GetAlignmentInByte;
                // These subtractions cannot go below zero: the failure tests above passed, so each
                // area is at least requiredSuppDistab.
                ulong remainingDistabConfigSizeInByte = _distabConfig.EcuAreasDefinitions.GlobalEcuArea.ConfigAreaSize - requiredSuppDistab;
                ulong remainingDistabOutputSizeInByte = _distabConfig.EcuAreasDefinitions.GlobalEcuArea.OutputAreaSize - requiredSuppDistab;

                int remainingCalcDistabCount = calcDistabDict.Count;
                foreach (KeyValuePair<IConfigRaster, IDISTAB> pair in calcDistabDict)
                {
                    // hw is 1,000,000 divided by RasterMinTime; for a RasterMinTime of 10000 it is
                    // 100. The per-second performance limits are divided by it to give limits per
                    // raster.
                    double hw = (1000000.0 / pair.Key.ProjectRaster.RasterMinTime);
                    // Even share of what is left, rounded. Example: 1000 config bytes left for 3
                    // rasters give 333.
                    pair.Value.Length = Convert.ToUInt32(Math.Round(remainingDistabConfigSizeInByte / Convert.ToDouble(remainingCalcDistabCount)));
                    if (pair.Value.Length >= minVariablesLength)
                    {
                        // A 16-byte header comes off the share and the rest is counted in 4-byte
                        // variables. Example: 333 - 16 = 317, and 317 / 4 = 79 variables.
                        pair.Value.Length = pair.Value.Length - (uint)4 * 4;

                        pair.Value.Length = pair.Value.Length / 4;
                        ulong maxLength = Convert.ToUInt64(pair.Value.Length * hw);
                        // The count is capped by what the ECU can read in one raster period.
                        // Example: with hw 100, 79 variables mean 7900 per second; an ECU rated at
                        // 5000 variables per second caps the length at floor(5000 / 100) = 50.
                        if (pair.Key.EcuProperty.Performance.VariablesPerSecond < maxLength)
                        {
                            pair.Value.Length = Convert.ToUInt32(Math.Floor(pair.Key.EcuProperty.Performance.VariablesPerSecond / hw));
                        }
                        if (pair.Value.Length == 0)
                        {
                            ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.AutomaticDistabConfigurationCauseZeroVariablesDueLimitations", LoggingLevel.Warning, pair.Key.ProjectRaster.Name);
                        }
                        else
                        {
                            // Only a nonzero length uses up space: 50 variables take 50 * 4 + 16 =
                            // 216 bytes, leaving 784, and the next of the 2 remaining rasters then
                            // gets a share of 392.
                            remainingDistabConfigSizeInByte -= pair.Value.Length * 4 + (ulong)4 * 4;
                        }
                    }
                    else
                    {
                        pair.Value.Length = 0;
                        ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.AutomaticDistabConfigurationCauseZeroVariables", LoggingLevel.Warning, pair.Key.ProjectRaster.Name);
                    }

                    // Even share of the remaining output bytes, rounded down and passed through
                    // Align_Bytes.
                    pair.Value.OutputLength = Convert.ToUInt32(Math.Floor(remainingDistabOutputSizeInByte / Convert.ToDouble(remainingCalcDistabCount)));
                    pair.Value.OutputLength = (uint)_distabConfig.EcuAreasDefinitions.GlobalEcuArea.Align_Bytes(pair.Value.OutputLength);
                    if (pair.Value.OutputLength >= minOutputTableLength)
                    {
                        // Output is capped by the ECU's bytes per raster period plus 8 and by the
                        // bytes left. That cap is brought onto an alignment boundary, stepping
                        // down one alignment when Align_Bytes moved it above the cap, and is used
                        // only if it is smaller than the share.
                        ulong mcuMaxMessage = Convert.ToUInt64(Math.Floor(pair.Key.EcuProperty.Performance.BytesPerSecond / hw)) + 8;
                        ulong theoMax = Math.Min(mcuMaxMessage, remainingDistabOutputSizeInByte);
                        ulong theoAlign = _distabConfig.EcuAreasDefinitions.GlobalEcuArea.Align_Bytes(theoMax);
                        if (theoMax < theoAlign)
                        { theoAlign = theoAlign - _distabConfig.EcuAreasDefinitions.GlobalEcuArea.GetAlignmentInByte; }
                        if (theoAlign < pair.Value.OutputLength)
                        { pair.Value.OutputLength = (uint)theoAlign; }

                        // After capping, a table smaller than the minimum is set to 0 with a
                        // warning and uses no space; otherwise its bytes leave the pool.
                        if (pair.Value.OutputLength < minOutputTableLength)
                        {
                            pair.Value.OutputLength = 0;
                            ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.AutomaticDistabConfigurationCauseZeroOutputTableSizeDueLimitation", LoggingLevel.Warning, pair.Key.ProjectRaster.Name);
                        }
                        else
                        {
                            remainingDistabOutputSizeInByte -= pair.Value.OutputLength;
                        }
                    }
                    else
                    {
                        pair.Value.OutputLength = 0;
                        ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.AutomaticDistabConfigurationCauseZeroOutputTableSize", LoggingLevel.Warning, pair.Key.ProjectRaster.Name);
                    }
                    // The divisor drops by one per raster, so the last raster's share is
                    // everything still left.
                    remainingCalcDistabCount--;
                }
            }

            if (failure_variable)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.AutomaticDistabConfiguartionFailedDueConfigAreaSize", LoggingLevel.Warning);
            }
            if (failure_outputtable)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.AutomaticDistabConfiguartionFailedDueOutputAreaSize", LoggingLevel.Warning);
            }
            // Either area too small: both warnings have been logged and no raster's data changes.
            if (failure_variable || failure_outputtable)
            {
                return;
            }

            // The computed sizes are copied into each raster's real DISTAB inside one modification
            // bracket, followed by one address calculation and one plausibility check.
            this.m_modificationController.BeginModification();
            foreach (KeyValuePair<IConfigRaster, IDISTAB> pair in calcDistabDict)
            {
                IDISTAB raster_distab = pair.Key.AcquisitionControlData as IDISTAB;
                raster_distab.Length = pair.Value.Length;
                raster_distab.OutputLength = pair.Value.OutputLength;
            }
            _distabConfig.CalculateDistab17AreaAddresses();
            this.PlausibilityCheck();
            this.m_modificationController.EndModification();
        }

        /// <summary>
        /// Switches to dynamic DISTAB usage by setting every DISTAB raster's addresses and lengths,
        /// and every SDXCPevent raster's header address, output address and output length, to 0.
        /// The recalculation and the checks follow, as in the fixed-layout switch.
        /// </summary>
        public void ReassignRastersToDynamicDistabLayout()
        {
            using (new PlausibilityCheckSuppressor())
            {
                _distabConfig.FixedUsage = false;
                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (raster.AcquisitionControlType == EAcquisitionControl.Distab)
                    {
                        IDISTAB distab = raster.AcquisitionControlData as IDISTAB;
                        if (distab != null)
                        {

                            distab.Address = 0;
                            distab.Length = 0;
                            distab.OutputAddress = 0;
                            distab.OutputLength = 0;
                        }

                    }
                    if (raster.AcquisitionControlType == EAcquisitionControl.SDXCPevent)
                    {
                        ITDM tdm = raster.AcquisitionControlData as ITDM;
                        if (tdm != null)
                        {
                            tdm.HeaderAddress = 0;
                            tdm.OutputAddress = 0;
                            tdm.OutputLength = 0;
                        }
                    }
                }
                _distabConfig.CalculateDistab17AreaAddresses();
            }
            this.PlausibilityCheck();
            _distabConfig.CheckPlausibility();
            _distabConfig.ModificationController.Modified = true;
        }

        /// <summary>
        /// Check dynamic trace trigger usage
        /// </summary>
        private void CheckDynamicTraceTriggerUsage()
        {
            // A raster on the dynamic trace trigger is an error when its raster feature
            // "use_supplementary_distab" is exactly "false"; its trigger validity is cleared as
            // well.
            ITraceTrigger dynamicTraceTrigger = this.ConfigData.Triggers.GetDynamicTraceTrigger();
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Trigger == dynamicTraceTrigger && raster.GetRasterFeature("use_supplementary_distab") == "false")
                {
                    string formatResource = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.DynamicTraceTriggerNotAllowed");
                    string useSuppDistab = ServiceProxy.ResourceService.LoadString("XETK.ConfigFeature.UseSupplementaryDistab");

                    raster.ErrorMessage = string.Format(formatResource, useSuppDistab);
                    raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                    m_valid = false;
                }
            }
        }
        #endregion

        private void AfterDistabVersionChanged(IDistabConfiguration sender)
        {
            // A DISTAB version change can change which priority and address rules apply, so active
            // triggers are reassigned and a check follows.
            AssignActiveTriggers();
        }

        #region TriggerHandling

        /// <summary>
        /// Event handler for the event AfterActiveTriggersChanged
        /// </summary>
        private void AfterActiveTriggersModified()
        {
            AssignActiveTriggers();
        }

        /// <summary>
        /// Resets all raster assignments for dynamic triggers
        /// </summary>
        private void ResetDynamicAssignments()
        {
            // Used when no active triggers exist. Every raster loses its active hardware trigger,
            // and each raster on the dynamic trace trigger gets a trace trigger created for it at
            // that trigger's address. All of this runs without checks; the caller checks
            // afterwards.
            ITraceTrigger dynamicTraceTrigger = this.ConfigData.Triggers.GetDynamicTraceTrigger();
            using (new PlausibilityCheckSuppressor())
            {
                foreach (IConfigRaster raster in m_configRasters)
                {
                    raster.ActiveHardwareTrigger = null;
                    if (raster.Trigger == dynamicTraceTrigger)
                    {
                        this.ConfigData.Triggers.CreateTraceTrigger(raster, dynamicTraceTrigger.TriggerAddress, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Loops through all raster an assigns the configured ActiveTrigger to it
        /// </summary>
        private void AssignActiveTriggers()
        {
            // With active triggers, the dynamic hardware trigger is captured and each raster's
            // active hardware trigger is resolved again; without them, the dynamic assignments are
            // reset. Then one check runs and AfterActiveTriggersAssigned is raised, all inside an
            // AssignTriggersUseCase scope.
            using (new AssignTriggersUseCase())
            {
                if (this.ConfigData.ActiveTriggers != null)
                {
                    using (new PlausibilityCheckSuppressor())
                    {
                        // Stored for AssignActiveTrigger, which uses it as the fallback, and for
                        // GetDynamicAssignedRaster. It keeps its last value when active triggers
                        // are absent.
                        activeDynamicHwTrigger = this.ConfigData.ActiveTriggers.DynamicHardwareTrigger;
                        foreach (IConfigRaster raster in m_configRasters)
                        {
                            AssignActiveTrigger(raster);
                        }
                    }
                }
                else
                {
                    ResetDynamicAssignments();
                }
                // One check after all rasters are assigned, rather than one per raster.
                this.PlausibilityCheck();

                if (AfterActiveTriggersAssigned != null)
                {
                    AfterActiveTriggersAssigned(this);
                }
            }
        }

        /// <summary>
        /// Assigns the ActiveTrigger to the raster
        /// </summary>
        /// <param name="raster"></param>
        private void AssignActiveTrigger(IConfigRaster raster)
        {
            // Starts from null, so a raster whose trigger is not a hardware trigger ends with no
            // active hardware trigger, and so does any raster when no active triggers exist.
            raster.ActiveHardwareTrigger = null;

            ITrigger trigger = raster.Trigger;
            if (this.ConfigData.ActiveTriggers != null)
            {
                if (trigger != null && trigger is IHardwareTrigger)
                {
                    // A hardware trigger with no active counterpart of the same ID falls back to
                    // the dynamic active hardware trigger captured by AssignActiveTriggers. That
                    // field is not refreshed here, so it holds the value of the last
                    // AssignActiveTriggers call.
                    IActiveHardwareTrigger activeHardwareTrigger = this.ConfigData.ActiveTriggers.GetHardwareTrigger(trigger.ID);
                    if (activeHardwareTrigger == null)
                    {
                        activeHardwareTrigger = activeDynamicHwTrigger;
                    }
                    raster.ActiveHardwareTrigger = activeHardwareTrigger;
                }

                else if (trigger == null)
                {
                    //in case of layout switches, the trigger might had been removed; don't let the whole raster get invalid (because GetDefaultTrigger() may return null)
                    raster.Trigger = (this.ConfigData.Triggers.GetDynamicHardwareTrigger());
                    // A raster without a trigger is put on the dynamic hardware trigger and its
                    // active counterpart, so it stays usable.
                    raster.ActiveHardwareTrigger = (this.ConfigData.ActiveTriggers.DynamicHardwareTrigger);
                }
            }
        }
        #endregion TriggerHandling


        #region Plausibility-Private
        /// <summary>
        /// Checks the Maximum Raster count
        /// </summary>
        /// <param name="enabledCount"></param>
        /// <returns></returns>
        private bool CheckMaxRasterCount(uint enabledCount)
        {
            bool isValid = true;
            // Applies only with the raster limit on and a model set. Example: with MaxLines 8, a
            // ninth enabled raster gives every enabled raster, and its project raster, the same
            // too-many-rasters error.
            if (_distabConfig.RasterLimitEnabled && modelData != null && enabledCount > modelData.VisualParameters.RasterLayout.MaxLines)
            {
                m_valid = false;
                string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.TooManyRasters"), enabledCount, modelData.XETK.Name, modelData.VisualParameters.RasterLayout.MaxLines);
                ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                foreach (IConfigRaster cr in m_configRasters)
                {
                    if (cr.Enabled)
                    {
                        cr.ErrorMessage = error;
                        cr.ProjectRaster.ErrorMessage = error;
                    }
                }
                isValid = false;
            }

            return isValid;
        }


        /// <summary>
        /// Check for used trace addresses
        /// </summary>
        private void CheckTraceTriggerAddress()
        {
            // By address: each enabled trace raster needs its own trigger address. The first
            // raster seen keeps the slot, so every later raster at that address is paired with it
            // and both get the error; the address is shown in hex.
            if (!this.ConfigData.Triggers.TraceTriggerByValue)
            {
                Dictionary<ulong, IConfigRaster> dict = new Dictionary<ulong, IConfigRaster>();
                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (raster.Enabled == false)
                    {
                        continue;
                    }

                    ITraceTrigger trigger = raster.Trigger as ITraceTrigger;
                    if (trigger != null)
                    {
                        if (!dict.ContainsKey(trigger.TriggerAddress))
                        {
                            dict.Add(trigger.TriggerAddress, raster);
                        }
                        else
                        {
                            IConfigRaster anotherRaster = dict[trigger.TriggerAddress];
                            string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.MultipleUseOfTraceAddress"), anotherRaster.ProjectRaster.Name, raster.ProjectRaster.Name, trigger.TriggerAddress.ToString("X"));
                            anotherRaster.ErrorMessage = error;
                            raster.ErrorMessage = error;
                            m_valid = false;
                        }
                    }
                }
            }
            else
            {
                // By value: all enabled trace rasters must share one trigger address. Example:
                // addresses 0x100, 0x100 and 0x200 mark all three and set ErrorType to
                // ByValueError. One or no trace raster always passes.
                List<IConfigRaster> traceTriggers = new List<IConfigRaster>();

                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (raster.Enabled && raster.Trigger is ITraceTrigger)
                    {
                        traceTriggers.Add(raster);
                    }
                }

                bool sameTriggerAdr = true;
                if (traceTriggers.Count > 1)
                {
                    // Every list entry was added because its trigger is a trace trigger, so this
                    // cast cannot give null.
                    ulong triggerAddress = (traceTriggers[0].Trigger as ITraceTrigger).TriggerAddress;
                    for (int i = 1; i < traceTriggers.Count; ++i)
                    {
                        if (triggerAddress != (traceTriggers[i].Trigger as ITraceTrigger).TriggerAddress)
                        {
                            sameTriggerAdr = false;
                            break;
                        }
                    }
                }

                if (!sameTriggerAdr)
                {
                    m_errorType = RasterErrorType.ByValueError;
                    foreach (IConfigRaster raster in traceTriggers)
                    {
                        raster.ErrorMessage = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.SeveralTraceAddressesUsed");
                        m_valid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Check for usage of stim and start measurement events
        /// </summary>
        private void CheckStimAndStartMeasurementEvents()
        {
            List<IConfigRaster> acquisitionControlCheck = new List<IConfigRaster>();
            IConfigRaster startMeasurementRaster = null;
            foreach (IConfigRaster raster in m_configRasters)
            {
                // Resets the raster-type and event-number validity of every raster, disabled ones
                // too, before the enabled ones are judged.
                raster.SetValidity(RASTER_TYPE_PROPERTY_NAME, true);
                raster.SetValidity(EVENT_NUMBER_PROPERTY_NAME, true);
                string error = null;
                if (raster.Enabled)
                {
                    // A stim-event trigger requires raster type NORMAL_STIM and no acquisition
                    // control data; otherwise the trigger validity is cleared together with the
                    // acquisition-control or raster-type validity.
                    if (raster.Trigger is IStimEvent)
                    {
                        // check for stim events
                        if (raster.RasterType == ERasterType.NORMAL_STIM)
                        {
                            if (raster.AcquisitionControlData == null)
                            {
                                acquisitionControlCheck.Add(raster);
                            }
                            else
                            {
                                error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.StimRasterAcquistionControlNotAllowed");
                                raster.ErrorMessage = error;
                                raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                                raster.SetValidity(s_acquisitionControlPropertyName, false);
                                m_valid = false;
                            }
                        }
                        else
                        {
                            error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.StimEventAndRasterTypeDontMatch");
                            raster.ErrorMessage = error;
                            raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                            raster.SetValidity(RASTER_TYPE_PROPERTY_NAME, false);
                            m_valid = false;
                        }
                    }
                    else if (raster.Trigger is IStartMeasurementEvent)
                    {
                        // check for start measurement events
                        if (startMeasurementRaster == null)
                        {
                            // The first start-measurement raster in list order is kept; each later
                            // one is an error paired with that first one.
                            startMeasurementRaster = raster;
                        }
                        else
                        {
                            error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.OnlyOneStartMeasurementRasterAllowed");
                            raster.ErrorMessage = error;
                            startMeasurementRaster.ErrorMessage = error;
                            raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                            startMeasurementRaster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                            m_valid = false;
                        }

                        // A start-measurement raster must be of type NORMAL_NO_DISTAB and have no
                        // acquisition control data.
                        if (raster.RasterType == ERasterType.NORMAL_NO_DISTAB)
                        {
                            if (raster.AcquisitionControlData == null)
                            {
                                acquisitionControlCheck.Add(raster);
                            }
                            else
                            {
                                error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.StartMeasurementRasterAcquistionControlNotAllowed");
                                raster.ErrorMessage = error;
                                raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                                raster.SetValidity(s_acquisitionControlPropertyName, false);
                                m_valid = false;
                            }
                        }
                        else
                        {
                            error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.StartEventAndRasterTypeDontMatch");
                            raster.ErrorMessage = error;
                            raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                            raster.SetValidity(RASTER_TYPE_PROPERTY_NAME, false);
                            m_valid = false;
                        }
                    }
                    // The reverse rule: raster type NORMAL_STIM needs a stim-event trigger. A
                    // mismatch found above may be written again here with the same message.
                    if (raster.RasterType == ERasterType.NORMAL_STIM
                        && !(raster.Trigger is IStimEvent))
                    {
                        error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.StimEventAndRasterTypeDontMatch");
                        raster.ErrorMessage = error;
                        raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                        raster.SetValidity(RASTER_TYPE_PROPERTY_NAME, false);
                        m_valid = false;
                    }
                    
                    // Logged once per raster, using the message assigned last.
                    if (!String.IsNullOrEmpty(error))
                    {
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                    }
                }
            }

        }

        /// <summary>
        /// Check for used XCP event numbers
        /// </summary>
        private void CheckXcpEvents()
        {
            //maximum number may be modified with use case trace trigger by value

            ulong maxEventNumber = 0;
            // The event-number ceiling starts at the raster layout's MaxLines and is 0 without a
            // layout, in which case any number above 0 fails the range check.
            if (modelData != null && modelData.VisualParameters != null && modelData.VisualParameters.RasterLayout != null)
            {
                maxEventNumber = modelData.VisualParameters.RasterLayout.MaxLines;
            }
            // One map for stim, start-measurement and by-value trace numbers, so two rasters clash
            // on the same number even when they use different trigger kinds.
            Dictionary<ulong, IConfigRaster> dict = new Dictionary<ulong, IConfigRaster>();
            bool traceTriggerByValue = this.ConfigData.Triggers.TraceTriggerByValue;

            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Enabled == false)
                { continue; }

                IConfigRaster anotherRaster = null;
                ulong xcpEvent = 0;
                if (raster.Trigger is IStimEvent)
                {
                    IStimEvent stimEvent = raster.Trigger as IStimEvent;

                    CheckXcpEventNumber(raster, stimEvent.EventNumber, maxEventNumber);

                    if (dict.ContainsKey(stimEvent.EventNumber))
                    {
                        anotherRaster = dict[stimEvent.EventNumber];
                        xcpEvent = stimEvent.EventNumber;
                    }
                    else
                    {
                        dict.Add(stimEvent.EventNumber, raster);
                    }
                }
                else if (raster.Trigger is IStartMeasurementEvent)
                {
                    IStartMeasurementEvent startEvent = raster.Trigger as IStartMeasurementEvent;

                    CheckXcpEventNumber(raster, startEvent.EventNumber, maxEventNumber);

                    if (dict.ContainsKey(startEvent.EventNumber))
                    {
                        anotherRaster = dict[startEvent.EventNumber];
                        xcpEvent = startEvent.EventNumber;
                    }
                    else
                    {
                        dict.Add(startEvent.EventNumber, raster);
                    }
                }
                else if (raster.Trigger is ITraceTrigger && traceTriggerByValue)
                {
                    if ((modelData != null) && (modelData.VisualParameters != null) && (modelData.VisualParameters.TriggerLayout != null)
                        && (modelData.VisualParameters.TriggerLayout.TraceTrigger != null))
                    {
                        // By-value trace rasters are range-checked against the by-value trace
                        // layout's MaxLines. The variable keeps that value for the rasters visited
                        // after this one.
                        maxEventNumber = modelData.VisualParameters.TriggerLayout.TraceTrigger.ByValue.MaxLines;
                    }

                    ITraceTrigger traceTrigger = raster.Trigger as ITraceTrigger;
                    // With DISTAB 17 active, a trigger value of 0 skips both the range check and
                    // the duplicate check.
                    if (traceTrigger.TriggerValue > 0 || !Distab17Active)
                    {
                        CheckXcpEventNumber(raster, traceTrigger.TriggerValue, maxEventNumber);

                        if (dict.ContainsKey(traceTrigger.TriggerValue))
                        {
                            anotherRaster = dict[traceTrigger.TriggerValue];
                            xcpEvent = traceTrigger.TriggerValue;
                        }
                        else
                        {
                            dict.Add(traceTrigger.TriggerValue, raster);
                        }
                    }
                }
                // A duplicate marks both rasters' event number invalid and gives both the same
                // message naming them and the shared number.
                if (anotherRaster != null)
                {
                    string formatResource = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.EventUsedTwice");
                    string error = string.Format(formatResource, raster.ProjectRaster.Name, anotherRaster.ProjectRaster.Name, xcpEvent);
                    raster.ErrorMessage = error;
                    raster.SetValidity(EVENT_NUMBER_PROPERTY_NAME, false);
                    anotherRaster.ErrorMessage = error;
                    anotherRaster.SetValidity(EVENT_NUMBER_PROPERTY_NAME, false);
                    ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                    m_valid = false;
                }
            }
        }

        /// <summary>
        /// True only when the project's DistabConfiguration, reached through the configuration and
        /// project, exists and has version 17; any missing link gives false.
        /// </summary>
        private bool Distab17Active
        {
            get
            {
                bool distab17Active = false;
                if (ConfigData != null && ConfigData.Configuration != null && ConfigData.Configuration.Project.ProjectData.DistabConfiguration != null)
                {
                    distab17Active = (ConfigData.Configuration.Project.ProjectData.DistabConfiguration.Version == 17);
                }
                return distab17Active;
            }
        }
        /// <summary>
        /// Check for validity of event number
        /// </summary> 
        /// <param name="raster"></param>
        /// <param name="xcpEvent"></param>
        /// <param name="maxCount"></param>
        private void CheckXcpEventNumber(IConfigRaster raster, ulong xcpEvent, ulong maxCount)
        {
            // The lowest allowed number is 0 for trace rasters under DISTAB 17 and for NORMAL_STIM
            // rasters, otherwise 1. Example: with a ceiling of 0x10, a start-measurement raster
            // with event 0 fails and so does 0x11, while 0x10 passes; both numbers appear in hex
            // in the message.
            bool isSupportedSpecialCaseEvent = (raster.Trigger is ITraceTrigger) && (Distab17Active);
            bool isStimRaster = raster.RasterType == ERasterType.NORMAL_STIM;
            ulong minEventNumber = (ulong)(!(isSupportedSpecialCaseEvent || isStimRaster) ? 1 : 0);

            if (xcpEvent > maxCount || xcpEvent < minEventNumber)
            {
                string formatResource = ServiceProxy.ResourceService.LoadString("Text.Trigger.XcpEvent.NumberInvalid");

                string error = string.Format(formatResource, xcpEvent.ToString("X"), maxCount.ToString("X"));
                raster.ErrorMessage = error;
                raster.SetValidity(EVENT_NUMBER_PROPERTY_NAME, false);
                m_valid = false;
                ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
            }
        }

        #endregion


        #region SolveTimeConflict

        /// <summary>
        /// Solves the Priority time conflict  by calling SolveTimeConflict
        /// </summary>
        void IConfigRasters.SolveTimeConflict()
        {
            // Solves nothing unless the last check recorded a priority conflict.
            if (_overallValidity[PRIORITY_PROPERTY_NAME].Count == 0)
                return;

            using (new PlausibilityCheckSuppressor())
            {
                // The first raster in the priority conflict list is used: the project rasters
                // resolve their priority conflict, then priorities within that raster's type are
                // reordered by time. This runs under the suppressor in one modification bracket,
                // and one check follows.
                IConfigRaster take = _overallValidity[PRIORITY_PROPERTY_NAME][0];
                take.ProjectRaster.ProjectRasters.ModificationController.BeginModification();
                take.ProjectRaster.ProjectRasters.SolvePriorityConflict(this);
                SolveTimeConflict(take);
                take.ProjectRaster.ProjectRasters.ModificationController.EndModification();
            }
            PlausibilityCheck();
        }

        /// <summary>
        /// Solves the time conflicts among the rasters of the given raster's type, then checks again.
        /// </summary>
        void IConfigRasters.SolveTimeConflict(IConfigRaster configRaster)
        {
            // Same reordering for the given raster's type, without the project-wide priority step.
            using (new PlausibilityCheckSuppressor())
            {
                configRaster.ProjectRaster.ProjectRasters.ModificationController.BeginModification();
                SolveTimeConflict(configRaster);
                configRaster.ProjectRaster.ProjectRasters.ModificationController.EndModification();
            }
            PlausibilityCheck();
        }

        /// <summary>
        /// Repairs invalid Assignments of Priority to Time regarding ConfigRasters
        /// </summary>
        /// <param name="configRaster"></param>
        private void SolveTimeConflict(IConfigRaster configRaster)
        {
            // Enabled, non-trace rasters of the type are sorted with
            // ConfigRasterAscendindTimeComparer, and their priorities are sorted by
            // ConfigRasterDescendingPriorityComparer and handed out position by position. Example:
            // times 1, 10 and 100 with priorities 2, 5 and 3 become 5, 3 and 2 if that comparer
            // puts larger numbers first. Start-measurement rasters, appended last by
            // GetSortedConfigRasters, take the last priorities. The values are written with
            // PriorityNoPlausiCheck.
            List<IConfigRaster> sortedTimeConfigRaster = GetSortedConfigRasters(configRaster.RasterType, new ConfigRasterAscendindTimeComparer());
            List<uint> sortedPriorityList = GetSortedPriorityList(sortedTimeConfigRaster);

            for (int i = 0; i < sortedTimeConfigRaster.Count; ++i)
            {
                sortedTimeConfigRaster[i].ProjectRaster.PriorityNoPlausiCheck = sortedPriorityList[i];
            }
        }

        /// <summary>
        /// Creates a sorted descending list of all priorities used in the rasters.
        /// </summary>
        /// <param name="sortedTimeConfigRaster"></param>
        /// <returns>List<uint></returns>
        private static List<uint> GetSortedPriorityList(IEnumerable<IConfigRaster> sortedTimeConfigRaster)
        {
            // Only enabled rasters contribute. Every raster GetSortedConfigRasters returns is
            // enabled, so the list has exactly one priority per raster.
            List<uint> priorityScale = new List<uint>();

            foreach (IConfigRaster raster in sortedTimeConfigRaster)
            {
                if (raster.Enabled)
                {
                    priorityScale.Add(raster.ProjectRaster.Priority);
                }
            }
            priorityScale.Sort(new ConfigRasterDescendingPriorityComparer());

            return priorityScale;
        }

        #endregion

        private bool CheckMaximumAllowedCount()
        {
            // With the limit on, creation is refused once the list holds MaxLines rasters,
            // disabled and dummy ones included, and a warning is logged.
            if (_distabConfig.RasterLimitEnabled)
            {
                UInt16 maxAllowedCount = modelData.VisualParameters.RasterLayout.MaxLines;
                if (m_configRasters.Count == maxAllowedCount)
                {
                    ServiceProxy.Logging.AddEntry(string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.CountExceeded"), maxAllowedCount), LoggingLevel.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// checks whether the maximum number of trigger types is exceeded
        /// </summary>
        /// <returns></returns>
        private bool CheckMaximumAllowedTriggers()
        {
            // Counts enabled rasters per trigger kind and compares the counts with the trigger
            // layout. Hardware triggers are counted by distinct ID; the other kinds by rasters.
            // Errors go to the project rasters. The result is not used by PlausibilityCheck; only
            // m_valid and the messages carry it.
            bool isValid = true;
            if (m_configRasters.Count > 0)
            {
                List<UInt64> usedHwTrigger = new List<ulong>();
                List<IConfigRaster> usedTimerRaster = new List<IConfigRaster>();
                List<IConfigRaster> usedHwTriggerConfigRaster = new List<IConfigRaster>();
                List<IConfigRaster> usedTraceTriggerConfigRaster = new List<IConfigRaster>();
                List<IConfigRaster> usedValueBasedTraceTriggerConfigRaster = new List<IConfigRaster>();
                List<IConfigRaster> usedStimTriggerConfigRaster = new List<IConfigRaster>();
                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (raster.Enabled)
                    {
                        if (raster.Trigger is ITraceTrigger)
                        {
                            usedTraceTriggerConfigRaster.Add(raster);
                            if (raster.Trigger.Triggers.TraceTriggerByValue)
                            {
                                usedValueBasedTraceTriggerConfigRaster.Add(raster);
                            }
                        }
                        else if (raster.Trigger is ITimerTrigger)
                        {
                            usedTimerRaster.Add(raster);
                        }
                        else if (raster.Trigger is IHardwareTrigger)
                        {
                            IHardwareTrigger hardwareTrigger = raster.Trigger as IHardwareTrigger;
                            // Hardware triggers are counted by distinct ID. Example: three rasters
                            // on IDs 1, 1 and 2 count as 2 against MaxLines, but all three get the
                            // message when the limit is exceeded.
                            if (!usedHwTrigger.Contains(hardwareTrigger.ID))
                                usedHwTrigger.Add(hardwareTrigger.ID);
                            usedHwTriggerConfigRaster.Add(raster);
                        }
                        else if (raster.Trigger is IStimEvent)
                        {
                            usedStimTriggerConfigRaster.Add(raster);
                        }
                    }
                }

                ITriggerLayout layout = modelData.VisualParameters.TriggerLayout;
                if (layout != null && layout.IsAvailable)
                {
                    UInt16 maximum = 0;
                    DORSAVEL.XCT.BLC.Model.ITraceTrigger traceTrigger = layout.TraceTrigger;
                    if (traceTrigger != null && traceTrigger.IsAvailable)
                    {

                        bool traceByValueAvailable = false;
                        string exceedMsg = null;
                        // If any enabled trace raster is by value, the by-value availability and
                        // limit apply to all trace rasters; otherwise the by-address ones apply.
                        // The limit counts rasters, not distinct triggers.
                        if (usedTraceTriggerConfigRaster.Count > 0 && usedValueBasedTraceTriggerConfigRaster.Count > 0)
                        {
                            traceByValueAvailable = traceTrigger.ByValue.IsAvailable;
                            maximum = traceTrigger.ByValue.MaxLines;
                            exceedMsg = string.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TraceTrigger.ByValueCountExceeded"), maximum);
                        }
                        else
                        {
                            traceByValueAvailable = traceTrigger.ByAddress.IsAvailable;
                            maximum = traceTrigger.ByAddress.MaxLines;
                            exceedMsg = string.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TraceTrigger.ByAddressCountExceeded"), maximum);
                        }
                        if (traceByValueAvailable && usedTraceTriggerConfigRaster.Count > maximum)
                        {
                            foreach (IConfigRaster raster in usedTraceTriggerConfigRaster)
                            {
                                raster.ProjectRaster.ErrorMessage = exceedMsg;
                            }
                            ServiceProxy.Logging.AddEntry(exceedMsg, LoggingLevel.Error);
                            m_valid = false;
                            isValid = false;
                        }

                    }
                    maximum = 0;
                    DORSAVEL.XCT.BLC.Model.IHardwareTrigger hardwareTrigger = layout.HardwareTrigger;
                    if (hardwareTrigger != null && hardwareTrigger.IsAvailable)
                    {
                        // Each of the remaining kinds has its own limit, and a kind is tested only
                        // when its layout entry exists and is available and at least one raster
                        // uses it.
                        if (usedHwTrigger.Count > 0)
                        {
                            maximum = hardwareTrigger.MaxLines;
                            if (usedHwTrigger.Count > maximum)
                            {
                                string exceedMsg = string.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.HardwareTrigger.CountExceeded"), maximum);
                                foreach (IConfigRaster raster in usedHwTriggerConfigRaster)
                                {
                                    raster.ProjectRaster.ErrorMessage = exceedMsg;
                                }
                                ServiceProxy.Logging.AddEntry(exceedMsg, LoggingLevel.Error);
                                m_valid = false;
                                isValid = false;
                            }
                        }
                    }
                    maximum = 0;
                    DORSAVEL.XCT.BLC.Model.ITimerTrigger timerTrigger = layout.TimerTrigger;
                    if (timerTrigger != null && timerTrigger.IsAvailable)
                    {
                        if (usedTimerRaster.Count > 0)
                        {
                            maximum = timerTrigger.MaxLines;
                            if (usedTimerRaster.Count > maximum)
                            {
                                string exceedMsg = string.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TimerTrigger.CountExceeded"), maximum);
                                foreach (IConfigRaster raster in usedTimerRaster)
                                {
                                    raster.ProjectRaster.ErrorMessage = exceedMsg;
                                }
                                ServiceProxy.Logging.AddEntry(exceedMsg, LoggingLevel.Error);
                                m_valid = false;
                                isValid = false;
                            }
                        }
                    }
                    maximum = 0;
                    DORSAVEL.XCT.BLC.Model.IStimEvent stimEvent = layout.StimEvent;
                    if (stimEvent != null && stimEvent.IsAvailable)
                    {
                        if (usedStimTriggerConfigRaster.Count > 0)
                        {
                            // The stim limit is cast to ushort before the comparison.
                            maximum = (ushort)stimEvent.MaxLines;
                            if (usedStimTriggerConfigRaster.Count > maximum)
                            {
                                string exceedMsg = string.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.StimEvent.CountExceeded"), maximum);
                                foreach (IConfigRaster raster in usedStimTriggerConfigRaster)
                                {
                                    raster.ProjectRaster.ErrorMessage = exceedMsg;
                                }
                                ServiceProxy.Logging.AddEntry(exceedMsg, LoggingLevel.Error);
                                m_valid = false;
                                isValid = false;
                            }
                        }
                    }
                }
            }
            return isValid;
        }

        #region CreateRastersFromMcuConfig
        /// <summary>
        /// Creates a default raster tables for the given mcu memory layout
        /// </summary>
        public void CreateDefaultRasters()
        {
            // Builds rasters from the active MCU's default raster table. It does nothing unless an
            // MCU with a memory config and a default raster table is known, so
            // RegisterForMcuChanges has to run first.
            if (_activeMcu != null)
            {
                if (_activeMcu.McuMemoryConfig != null)
                {
                    if (_activeMcu.McuMemoryConfig.DefaultRasters != null)
                    {
                        IDefaultRasters defaultRasters = _activeMcu.McuMemoryConfig.DefaultRasters;

                        foreach (IDefaultRaster defaultRaster in defaultRasters.Rasters)
                        {
                            // An existing project raster with the default's name is reused, so
                            // running this again does not add project rasters with duplicate
                            // names.
                            IProjectRaster projectRaster = ConfigData.ProjectData.ProjectRasters.GetProjectRaster(defaultRaster.Name) ?? ConfigData.ProjectData.ProjectRasters.CreateProjectRaster();
                            // Creation adds, checks and announces the raster before the name,
                            // priority, trigger, time and DISTAB data below are set, so that
                            // announcement and check see default values.
                            IConfigRaster configRaster = CreateConfigRasterFor(projectRaster);

                            configRaster.ProjectRaster.Name = defaultRaster.Name;
                            configRaster.ProjectRaster.Priority = defaultRaster.Priority;

                            // The trigger step also chooses the acquisition control type, which
                            // the DISTAB data written by CreateAcquisitionDataForDefaultRaster
                            // depends on.
                            CreateTriggerForDefaultRaster(configRaster, defaultRaster, defaultRasters);

                            configRaster.ProjectRaster.RasterMinTime = defaultRaster.Time;
                            CreateAcquisitionDataForDefaultRaster(configRaster, defaultRaster);
                        }
                    }
                }
            }
        }

        private void CreateTriggerForDefaultRaster(IConfigRaster raster, IDefaultRaster defaultRaster, IDefaultRasters defaultRasters)
        {
            ITriggers triggers = this.ConfigData.Triggers;
            // Trigger type and flag are copied first; the timer and value-trace cases may then
            // force Direct when the corresponding SAF node exists.
            raster.TriggerType = (ETriggerType)defaultRaster.TriggerType;
            raster.TriggerFlag = defaultRaster.TriggerFlag;
            ITrigger trigger = null;

            switch (defaultRaster.TriggerSource)
            {
                case DefaultRasterTriggerSource.TimeByValueTrigger:
                    // A timer trigger is created with the default's number and time and then
                    // fetched by that number. Its acquisition control is SDXCP, the only one
                    // CheckAcquisitionControlData accepts for timers.
                    triggers.CreateTimerTrigger(raster, defaultRaster.TriggerNumber, defaultRaster.Time, false);
                    trigger = triggers.GetTimerTrigger(defaultRaster.TriggerNumber);
                    if (SAF.HasNode("XCT.BLC.TimerTrigger.DisallowIndirect"))
                        raster.TriggerType = ETriggerType.Direct;
                    raster.AcquisitionControlType = EAcquisitionControl.SDXCP;
                    break;
                case DefaultRasterTriggerSource.ValueBasedTrigger:
                    // Without trace-by-value data the address is 0 and there are no config
                    // features. The acquisition control is SDValueTrace, which the checks require
                    // together with a trace trigger.
                    ulong triggerAddress = defaultRasters.TraceByValueData?.TriggerAddress ?? 0;
                    Dictionary<string, string> configFeatures = defaultRasters.TraceByValueData?.ConfigFeatures;
                    triggers.CreateTraceTrigger(raster, defaultRaster.TriggerNumber, triggerAddress, configFeatures, null, true);

                    trigger = triggers.GetTraceTrigger(defaultRaster.TriggerNumber);
                    if (SAF.HasNode("XCT.BLC.TraceTrigger.DisallowIndirect"))
                        raster.TriggerType = ETriggerType.Direct;
                    raster.AcquisitionControlType = EAcquisitionControl.SDValueTrace;
                    break;
                case DefaultRasterTriggerSource.HardwareTrigger:
                    // Hardware triggers are looked up, not created. The acquisition control is
                    // Distab when the default has DISTAB data, otherwise SDXCPevent.
                    trigger = triggers.GetHardwareTrigger(defaultRaster.TriggerNumber);

                    raster.AcquisitionControlType = defaultRaster.Distab != null ? EAcquisitionControl.Distab : EAcquisitionControl.SDXCPevent;
                    break;
            }
            // A missing trigger, or any source not listed above, leaves the raster's trigger
            // unset, which CheckTriggerAssignment reports if the raster is enabled.
            if (trigger != null)
            {
                trigger.AddOwner(raster);
                raster.Trigger = trigger;
            }
        }

        private void CreateAcquisitionDataForDefaultRaster(IConfigRaster raster, IDefaultRaster defaultRaster)
        {
            // The default DISTAB's address, size, output address and output size are copied into a
            // stored-format DISTAB and applied through ConfigRaster.FillDISTAB; rasters without
            // DISTAB data are left as they are.
            if (defaultRaster.Distab != null)
            {
                RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB distab = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB();
                distab.ADDRESS = defaultRaster.Distab.Address;
                distab.LENGTH = defaultRaster.Distab.Size;
                distab.OUTPUT_ADDRESS = defaultRaster.Distab.OutputTableAddress;
                distab.OUTPUT_LENGTH = defaultRaster.Distab.OutputTableSize;
                (raster as ConfigRaster).FillDISTAB(distab);
            }
        }
        #endregion CreateRastersFromMcuConfig

        #region IConfigRasters Members
        /// <summary>
        /// Copies the given raster's trace address to every raster with a trace trigger, disabled
        /// ones included, so they all satisfy the by-value rule of one shared address. A source
        /// without a trace trigger changes nothing.
        /// </summary>
        void IConfigRasters.ReassignTraceAddress(IConfigRaster sourceRaster)
        {
            ITraceTrigger traceTrigger = sourceRaster.Trigger as ITraceTrigger;
            if (traceTrigger == null)
                return;

            ulong sourceAddress = traceTrigger.TriggerAddress;

            foreach (IConfigRaster raster in m_configRasters)
            {
                ITraceTrigger rasterTraceTrigger = raster.Trigger as ITraceTrigger;
                if (rasterTraceTrigger != null)
                {
                    if (rasterTraceTrigger.TriggerAddress != sourceAddress)
                    {
                        rasterTraceTrigger.TriggerAddress = sourceAddress;
                    }
                }
            }
        }

        /// <summary>
        /// Counts distinct timer trigger instances, compared with Equals, among enabled rasters;
        /// two rasters sharing one trigger count once.
        /// </summary>
        ushort IConfigRasters.GetTimerTriggerCount()
        {
            List<ITrigger> timerTrigger = new List<ITrigger>();
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Enabled && raster.Trigger is ITimerTrigger && !timerTrigger.Contains(raster.Trigger))
                    timerTrigger.Add(raster.Trigger);
            }
            return (ushort) timerTrigger.Count;
        }

        /// <summary>
        /// Same counting as GetTimerTriggerCount, for trace triggers.
        /// </summary>
        public ushort GetTraceTriggerCount()
        {
            List<ITrigger> traceTrigger = new List<ITrigger>();
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Enabled && raster.Trigger is ITraceTrigger && !traceTrigger.Contains(raster.Trigger))
                    traceTrigger.Add(raster.Trigger);
            }
            return (ushort) traceTrigger.Count;
        }

        bool IConfigRasters.Valid
        {
            get
            {
                // Also false while the collection-wide ErrorMessage is set, whatever m_valid says.
                return m_valid && string.IsNullOrEmpty(ErrorMessage);
            }
            set
            {
                m_valid = value;
            }
        }

        string IConfigRasters.CheckConfigDownloadValidity
        {
            get
            {
                // Returns the first raster download message in list order, then the DISTAB
                // configuration's message, or null when neither is set.
                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (!string.IsNullOrEmpty(raster.DownloadMessage))
                    {
                        return raster.DownloadMessage;
                    }
                }

                if (!string.IsNullOrEmpty(_distabConfig.DownloadMessage))
                {
                    return _distabConfig.DownloadMessage;
                }

                return null;
            }
        }

        /// <summary>
        /// Removes the raster bound to this exact project raster instance, marks modified and
        /// announces the removal. Unlike RemoveConfigRaster, it neither releases trigger ownership
        /// nor runs a check.
        /// </summary>
        void IConfigRasters.RemoveCorrespondingConfigRaster(IProjectRaster projectRaster)
        {
            foreach (IConfigRaster configRaster in m_configRasters)
            {
                if (configRaster.ProjectRaster == projectRaster)
                {
                    RemoveConfigRasterFromList(configRaster);
                    m_modificationController.Modified = true;
                    m_notificationController.Notify(this, new ConfigRasterEvents(EConfigRasterNotification.ConfigRastersRemoved, new List<IConfigRaster> { configRaster }));
                    // The break is required: the list was changed inside its own foreach, and
                    // going on would make the enumerator throw.
                    break;
                }
            }
        }

        /// <summary>
        /// Lists the rasters whose active hardware trigger is the dynamic one captured in
        /// AssignActiveTriggers; the result is empty when none was captured.
        /// </summary>
        IConfigRaster[] IConfigRasters.GetDynamicAssignedRaster()
        {
            List<IConfigRaster> dynamicAssigned = new List<IConfigRaster>();
            if (activeDynamicHwTrigger != null)
            {
                foreach (IConfigRaster raster in m_configRasters)
                {
                    if (activeDynamicHwTrigger == raster.ActiveHardwareTrigger)
                        dynamicAssigned.Add(raster);
                }
            }
            return dynamicAssigned.ToArray();
        }

        /// <summary>
        /// Returns the default trigger for new rasters
        /// </summary>
        /// <returns></returns>
        public ITrigger GetDefaultTrigger()
        {
            // Preference order for new rasters: the dynamic hardware trigger when active triggers
            // exist, else the first hardware, timer or trace trigger, else null.
            ITriggers triggers = this.ConfigData.Triggers;

            if (this.ConfigData.ActiveTriggers != null)
            {
                return triggers.GetDynamicHardwareTrigger();
            }
            
            if (triggers.HardwareTrigger.Count > 0)
            {
                return triggers.HardwareTrigger[0];
            }

            if (triggers.TimerTrigger.Count > 0)
            {
                return triggers.TimerTrigger[0];
            }

            if (triggers.TraceTrigger.Count > 0)
            {
                return  triggers.TraceTrigger[0];
            }
            return null;
        }
        #endregion

        #endregion

        #region IModifiable Members
        IModificationController IModifiable.ModificationController
        {
            get { return m_modificationController; }
        }

        #endregion

        #region INotifiable Members
        INotificationController INotifiable.NotificationController
        {
            get { return m_notificationController; }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Searches in the given ConfigRasters the one which points to the corresponding ProjectRaster
        /// </summary>
        /// <param name="configRasters"></param>
        /// <param name="projectRaster"></param>
        /// <returns></returns>
        private static IConfigRaster FindMatchingConfigRaster(IEnumerable<IConfigRaster> configRasters, IProjectRaster projectRaster)
        {
            // Matches by exact, case-sensitive name equality, not by reference, so the first
            // raster whose project raster has that name wins. A null project raster gives null.
            if (projectRaster == null)
            {
                return null;
            }

            foreach (IConfigRaster rasterEntry in configRasters)
            {
                if (rasterEntry.ProjectRaster.Name.Equals(projectRaster.Name))
                {
                    return rasterEntry;
                }
            }
            return null;
        }


        private static void AppendXETKSpecific(RASTERSRASTERQP_BLOB qpBlob, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            // The array returned by AppendElement is assigned back to the blob, so the blob holds
            // the new element from here on.
            qpBlob.ETK_XETK_SPECIFICS = FunctionLibrary.ArrayFunctions.AppendElement<RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC>(qpBlob.ETK_XETK_SPECIFICS, ohiXETK_SPECIFIC);
        }

        /// <summary>
        /// A dummy is built with the three-argument ConfigRaster constructor and only added and
        /// registered here; callers decide whether to notify or mark modified.
        /// </summary>
        private IConfigRaster CreateDummyRaster(IProjectRaster projectRaster)
        {
            ConfigRaster dummy = new ConfigRaster(this, projectRaster, modelData);
            AddConfigRasterToList(dummy);
            return dummy;
        }

        /// <summary>
        /// Adds this config raster to our internal list
        /// </summary>
        /// <param name="raster"></param>
        private void AddConfigRasterToList(IConfigRaster raster)
        {
            // Parents the raster's modification controller to this collection and subscribes to
            // its events before the raster joins the list.
            raster.ModificationController.Parent = this;
            RegisterConfigRaster(raster);
            m_configRasters.Add(raster);
        }

        /// <summary>
        /// Remvoves the config raster from our list
        /// </summary>
        /// <param name="raster"></param>
        private void RemoveConfigRasterFromList(IConfigRaster raster)
        {
            // Detaches the trigger-change handler, then takes the raster out of the list.
            UnregisterConfigRaster(raster);
            m_configRasters.Remove(raster);
        }

        /// <summary>
        /// Register the Config Raster
        /// </summary>
        /// <param name="raster"></param>
        private void RegisterConfigRaster(IConfigRaster raster)
        {
            // Trigger changes re-resolve the raster's active hardware trigger, and failed
            // validities are collected into the conflict lists.
            raster.AfterTriggerChanged += AfterTriggerChanged;
            raster.RasterValidityFailed += OnRasterValidityFailed;
        }

        private void OnRasterValidityFailed(IConfigRaster raster, string validityProperty, bool value)
        {
            // Adds the raster to the list of the reported property whatever the value argument is;
            // one raster can appear more than once in a list during one check.
            _overallValidity[validityProperty].Add(raster);
        }

        /// <summary>
        /// Checks if there are priority conflicts.
        /// </summary>
        /// <returns></returns>
        public bool HasPriorityConflicts()
        {
            // Based on the conflict lists of the last check, so this is stale after edits made
            // while checks were suppressed.
            return _overallValidity[PRIORITY_PROPERTY_NAME].Count > 0;
        }
        /// <summary>
        /// Checks if there are raster time conflicts.
        /// </summary>
        /// <returns></returns>
        public bool HasRasterMinTimeConflicts()
        {
            //Note: In case of errors in RasterMinTime the priority should be checked too
            //      as the user can solve the error over Priority
            return _overallValidity[RASTER_MIN_TIME_PROPERTY_NAME].Count > 0;
        }

        /// <summary>
        /// Unregisters the ConfigRaster
        /// </summary>
        /// <param name="raster"></param>
        private void UnregisterConfigRaster(IConfigRaster raster)
        {
            raster.AfterTriggerChanged -= AfterTriggerChanged;
        }

        /// <summary>
        /// event handler called if trigger of a config rater is changed
        /// </summary>
        /// <param name="regitry"></param>
        private void AfterTriggerChanged(IConfigRaster sender)
        {
            // Resolves only the sender's active hardware trigger; no check is run here.
            AssignActiveTrigger(sender);
        }

        /// <summary>
        /// Loops and checks the priorities in all the ConfigRasters
        /// </summary>
        /// <returns> success/Failure</returns>
        private bool CheckPriority()
        {
            // The value check gates the uniqueness check, and both gate the consistency check.
            // Consistency applies only with a model set and under fixed DISTAB usage or the
            // AssignPriorityToCell mapping algorithm.
            bool fixedUsage = ConfigData.ProjectData.DistabConfiguration.FixedUsage;

            //defines if there are problems which inhibit a consistency check
            bool isValid = CheckPriorityValue();
            if (isValid)
            {
                isValid = CheckPriorityUniqueness();
            }

            //The used McuType may not be defined at this moment, skip tests if not available
            if (isValid && this.ConfigData.Configuration.ModelData != null)
            {
                //in static mode only!
                if (fixedUsage || (this.ConfigData.Configuration.ModelData.TraceMappingAlgorithm == TraceMappingAlgorithm.AssignPriorityToCell))
                {
                    isValid = CheckPriorityConsistency();
                }
            }
            return isValid;
        }

        /// <summary>
        /// Checks for raster priority being zero or exceeding configured max priority.
        /// </summary>
        /// <returns>false, if the check failed</returns>
        private bool CheckPriorityValue()
        {
            // Every raster's priority validity is reset first. Enabled rasters fail with priority
            // 0 and, unless DISTAB 17 is active, with a priority above MaxRasterPriority. Example:
            // with a MaxRasterPriority of 7, a priority of 8 fails.
            bool isValid = true;
            foreach (IConfigRaster raster in m_configRasters)
            {
                raster.SetValidity(PRIORITY_PROPERTY_NAME, true);
                if (raster.Enabled)
                {
                    if (raster.ProjectRaster.Priority == 0)
                    {
                        raster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.PriorityIsZero"), raster.ProjectRaster.Name);
                        raster.ProjectRaster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        m_valid = false;
                        isValid = false;
                    }
                    else if (!Distab17Active && raster.ProjectRaster.Priority > modelData.VisualParameters.RasterLayout.MaxRasterPriority)
                    {
                        raster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.MaxPriorityExceeded"), raster.ProjectRaster.Name, modelData.VisualParameters.RasterLayout.MaxRasterPriority);
                        raster.ProjectRaster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        m_valid = false;
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Checks priority uniqueness of used raster.
        /// </summary>
        /// <returns>false, if the check failed</returns>
        private bool CheckPriorityUniqueness()
        {
            // Skips disabled and stim-event rasters. By-value trace rasters are tracked apart:
            // repeats among them go to conflictedRaster and are no error by themselves. The others
            // may share a priority only when EnableMulitpleRastersPerPrio is set; otherwise each
            // repeat is paired with the first raster that had that priority.
            bool isValid = true;
            IDictionary<UInt64, IConfigRaster> usedPriorities = new Dictionary<UInt64, IConfigRaster>();
            IDictionary<UInt64, IConfigRaster> usedTracePriorities = new Dictionary<UInt64, IConfigRaster>();
            IDictionary<UInt64, IConfigRaster> conflictedRaster = new Dictionary<UInt64, IConfigRaster>();
            UInt64 numOfConflictedRasters = 0;

            foreach (IConfigRaster raster in m_configRasters)
            {
                raster.SetValidity(PRIORITY_PROPERTY_NAME, true);

                if (raster.Enabled == false || raster.Trigger is IStimEvent)
                { continue; }

                bool isTraceTrigger = raster.Trigger is ITraceTrigger;
                bool traceTiggerByValue = isTraceTrigger && this.ConfigData.Triggers.TraceTriggerByValue;

                if (traceTiggerByValue)
                {
                    if (!usedTracePriorities.ContainsKey(raster.ProjectRaster.Priority))
                    {
                        usedTracePriorities.Add(raster.ProjectRaster.Priority, raster);
                    }
                    else
                    {
                        conflictedRaster.Add(numOfConflictedRasters, raster);
                        numOfConflictedRasters++;
                    }
                }
                else
                {
                    bool containsKey = usedPriorities.ContainsKey(raster.ProjectRaster.Priority);
                    if (containsKey && !modelData.VisualParameters.RasterLayout.EnableMulitpleRastersPerPrio)
                    {
                        usedPriorities[raster.ProjectRaster.Priority].SetValidity(PRIORITY_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.MultipleUseOfPrio"), usedPriorities[raster.ProjectRaster.Priority].ProjectRaster.Name, raster.ProjectRaster.Name);
                        raster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        usedPriorities[raster.ProjectRaster.Priority].ProjectRaster.ErrorMessage = error;
                        raster.ProjectRaster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        m_valid = false;
                        isValid = false;
                    }
                    else if (!containsKey)
                    {
                        usedPriorities.Add(raster.ProjectRaster.Priority, raster);
                    }
                }
            }


            // A priority used by both a non-trace raster and a by-value trace raster fails for
            // both, and so does each repeated by-value raster with that priority. Example: A
            // non-trace at 3, T1 and T2 by-value at 3: A and T1 are paired, then T2 gets an error
            // naming A.
            foreach (KeyValuePair<ulong, IConfigRaster> currenItem in usedPriorities)
            {
                foreach (KeyValuePair<ulong, IConfigRaster> currenTraceItem in usedTracePriorities)
                {
                    if (currenItem.Key == currenTraceItem.Key)
                    {
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.MultipleUseOfPrio"), currenItem.Value.ProjectRaster.Name, currenTraceItem.Value.ProjectRaster.Name);
                        usedPriorities[currenItem.Value.ProjectRaster.Priority].SetValidity(PRIORITY_PROPERTY_NAME, false);
                        usedTracePriorities[currenTraceItem.Value.ProjectRaster.Priority].SetValidity(PRIORITY_PROPERTY_NAME, false);
                        currenItem.Value.ProjectRaster.ErrorMessage = error;
                        currenTraceItem.Value.ProjectRaster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        foreach (KeyValuePair<ulong, IConfigRaster> currentConflictRaster in conflictedRaster)
                        {
                            currentConflictRaster.Value.SetValidity(PRIORITY_PROPERTY_NAME, true);
                            if (currenTraceItem.Key == currentConflictRaster.Value.ProjectRaster.Priority)
                            {
                                error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.MultipleUseOfPrio"), currentConflictRaster.Value.ProjectRaster.Name, currenItem.Value.ProjectRaster.Name);
                                currentConflictRaster.Value.SetValidity(PRIORITY_PROPERTY_NAME, false);
                                currentConflictRaster.Value.ProjectRaster.ErrorMessage = error;
                                ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                            }
                        }
                        m_valid = false;
                        isValid = false;
                    }
                }
            }
            return isValid;
        }


        /// <summary>
        /// Checks whether the priority value is consistent with priority value tables used for DISTAB.
        /// </summary>
        /// <returns>false, if the check failed</returns>
        private bool CheckPriorityConsistency()
        {
            // Works on HWPriority under DISTAB 17, otherwise on the project priority. It collects
            // the lowest and highest priority among enabled trace rasters and the priorities of
            // start-measurement rasters, then compares every enabled raster against them.
            bool isValid = true;
            Dictionary<uint, IConfigRaster> startMeasurements = new Dictionary<uint, IConfigRaster>(); // recently appearing start measurements
            Dictionary<uint, IConfigRaster> recentTraceRasters = new Dictionary<uint, IConfigRaster>(); // switch to trace used, copy whole list (raster/prio combination)
            uint maximumPriority = 0;
            uint minimumPriority = uint.MaxValue;
            uint priority = 0;
            IConfigRaster maximumPriorityTraceRaster = null;
            IConfigRaster minimumPriorityTraceRaster = null;

            foreach (IConfigRaster raster in m_configRasters)
            {
                raster.SetValidity(PRIORITY_PROPERTY_NAME, true);

                bool isTraceTrigger = raster.Trigger is ITraceTrigger;
                bool isStartMeasurement = raster.Trigger is IStartMeasurementEvent;
                if (raster.Enabled == false)
                {
                    continue;
                }

                if (!isTraceTrigger && !isStartMeasurement)
                {
                    continue;
                }

                if (this.Distab17Active)
                {
                    priority = raster.HWPriority;
                }
                else
                {
                    priority = raster.ProjectRaster.Priority;
                }

                if (isTraceTrigger)
                {
                    // collect all trace rasters by priority
                    if (recentTraceRasters.ContainsKey(priority))
                    {
                        // allow multiple assigned priority values in case of trace rasters by value
                        if (!(raster.Trigger is ITraceTrigger) || !this.ConfigData.Triggers.TraceTriggerByValue)
                        {
                            // Reached only when two enabled trace rasters share a priority while
                            // trace triggers are not by value; this aborts the whole check with an
                            // exception.
                            throw new ArgumentException();  // each raster priority may appear only once.
                        }
                    }
                    else
                    {
                        recentTraceRasters.Add(priority, raster);
                        // get minimum/maximum trace priority for priority validation
                        if (priority > maximumPriority)
                        {
                            maximumPriority = priority;
                            maximumPriorityTraceRaster = raster;
                        }
                        if (priority < minimumPriority)
                        {
                            minimumPriority = priority;
                            minimumPriorityTraceRaster = raster;
                        }
                    }
                }

                if (isStartMeasurement)
                {
                    // Start-measurement rasters are keyed by priority; each other enabled raster
                    // is compared against every key below.
                    startMeasurements.Add(priority, raster);
                }
            }

            // check for the special case where no trace raster exists
            if (minimumPriority == uint.MaxValue)
            {
                // Without trace rasters the minimum becomes 0. The tests below also require a
                // trace raster, so they do not fire in that case.
                minimumPriority = 0;
            }

            // all raster with AcquisitionControl type Start or Stop have to 
            // be handled with the same priority or a higher one than any trace raster.
            // If Raster is BIJ compatible, its priority should also be higher than the trace raster.
            // get the maximum priority value of any trace rasters.
            // The raster itself has to be checked:
            // the trace raster has to have the highest priority of any raster
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (this.Distab17Active)
                {
                    priority = raster.HWPriority;
                }
                else
                {
                    priority = raster.ProjectRaster.Priority;
                }

                if (raster.Enabled == false)
                    continue;

                bool isTraceTrigger = raster.Trigger is ITraceTrigger;

                // Non-trace rasters are compared with the trace rasters. Under
                // AssignMinimumPriorityScheme none may lie below the lowest trace priority; under
                // any other algorithm none may exceed the highest. Example: trace priorities 4 and
                // 6 with the maximum rule make a non-trace raster at 7 fail, paired with the trace
                // raster at 6.
                if (!isTraceTrigger)
                {
                    // The minimum Priority scheme compares the lowest prio against the currently used priority value.
                    // It has to be the smallest.
                    if ((modelData.TraceMappingAlgorithm == TraceMappingAlgorithm.AssignMinimumPriorityScheme) && priority < minimumPriority && minimumPriorityTraceRaster != null)
                    {
                        raster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        minimumPriorityTraceRaster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.Trace.InvalidPrioritiesLower"), raster.ProjectRaster.Name, minimumPriorityTraceRaster.ProjectRaster.Name);
                        raster.ProjectRaster.ErrorMessage = error;
                        minimumPriorityTraceRaster.ProjectRaster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        isValid = m_valid = false;
                    }
                    // In case of a maximum priority scheme the priority of the configuration is compared against the maximum priority allowed.
                    else if ((modelData.TraceMappingAlgorithm != TraceMappingAlgorithm.AssignMinimumPriorityScheme) && priority > maximumPriority && maximumPriorityTraceRaster != null)
                    {
                        raster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        maximumPriorityTraceRaster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.Trace.InvalidPriorities"), raster.ProjectRaster.Name, maximumPriorityTraceRaster.ProjectRaster.Name);
                        raster.ProjectRaster.ErrorMessage = error;
                        maximumPriorityTraceRaster.ProjectRaster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        isValid = m_valid = false;
                    }
                }

                bool isStartMeasurement = raster.Trigger is IStartMeasurementEvent;
                // Each non-start raster, trace rasters included, must have a priority no lower
                // than every start-measurement priority. Example: a start raster at 5 makes a
                // raster at 4 fail.
                if (!isStartMeasurement)
                {
                    foreach (KeyValuePair<uint, IConfigRaster> startMeasurement in startMeasurements)
                    {
                        if (priority < startMeasurement.Key)
                        {
                            raster.SetValidity(PRIORITY_PROPERTY_NAME, false);
                            startMeasurement.Value.SetValidity(PRIORITY_PROPERTY_NAME, false);
                            string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.Start.InvalidPriorities"), startMeasurement.Value.ProjectRaster.Name, raster.ProjectRaster.Name);
                            raster.ProjectRaster.ErrorMessage = error;
                            startMeasurement.Value.ProjectRaster.ErrorMessage = error;
                            ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                            isValid = m_valid = false;
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Loop through all raster in order to check if all raster have a trigger
        /// </summary>
        /// <returns>failure/success</returns>
        private void CheckTriggerAssignment()
        {
            // Every enabled raster needs a trigger. When the model says timer and hardware
            // triggers cannot be mixed and both kinds appear among enabled rasters, every raster
            // in the list, disabled ones included, gets the error.
            bool hasTimerTrigger = false;
            bool hasHwTrigger = false;
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Enabled == false)
                {
                    continue;
                }

                if (raster.Trigger == null)
                {
                    raster.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.TriggerNotSet"), raster.ProjectRaster.Name);
                    raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                    m_valid = false;
                }
                else
                {
                    if (raster.Trigger is ITimerTrigger)
                        hasTimerTrigger = true;
                    else if (raster.Trigger is IHardwareTrigger)
                        hasHwTrigger = true;
                }
            }
            // check for illegal combination of TimerTrigger and HardwareTrigger
            if (modelData != null && modelData.VisualParameters.TriggerLayout.TimerHardwareMixSupported == false && hasTimerTrigger && hasHwTrigger)
            {
                m_valid = false;
                string error = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.TimerAndHwTriggerMixed");
                ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                foreach (IConfigRaster raster in m_configRasters)
                {
                    raster.ErrorMessage = error;
                }
            }
        }

        /// <summary>
        /// Loop through all raster in order to check if they use unique triggers.
        /// </summary>
        /// <returns>failure/success</returns>
        private void CheckTriggerUniqueness()
        {
            // Finds rasters sharing one trigger. Mixed direct and indirect use of a trigger is
            // always an error. Two direct uses are an error, except on the dynamic hardware
            // trigger. Indirect uses may share a trigger if their trigger flags differ. Example:
            // two indirect rasters with flags 0x10 and 0x10 fail, and 0x10 with 0x20 pass.
            IDictionary<ITrigger, IConfigRaster> usedTriggers = new Dictionary<ITrigger, IConfigRaster>();
            IDictionary<UInt64, IConfigRaster> usedFlags = new Dictionary<UInt64, IConfigRaster>();
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Trigger == null || raster.Enabled == false)
                {
                    continue;
                }

                if (usedTriggers.ContainsKey(raster.Trigger))
                {
                    if (usedTriggers[raster.Trigger].TriggerType == raster.TriggerType)
                    {
                        if (raster.Trigger != this.ConfigData.Triggers.GetDynamicHardwareTrigger())
                        {
                            if (raster.TriggerType == ETriggerType.Indirect)
                            {
                                if (usedFlags.ContainsKey(raster.TriggerFlag))
                                {
                                    usedFlags[raster.TriggerFlag].SetValidity(TRIGGER_FLAG_PROPERTY_NAME, false);
                                    raster.SetValidity(TRIGGER_FLAG_PROPERTY_NAME, false);
                                    string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.MultipleUseOfTriggerFlagAddress"), raster.TriggerFlag.ToString("X"), usedFlags[raster.TriggerFlag].ProjectRaster.Name, raster.ProjectRaster.Name);
                                    usedFlags[raster.TriggerFlag].ErrorMessage = error;
                                    raster.ErrorMessage = error;
                                    ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                                    m_valid = false;
                                }
                                else
                                {
                                    // Flags are recorded only while no active triggers exist, so
                                    // with active triggers duplicate flags are not reported.
                                    if (this.ConfigData.ActiveTriggers == null)
                                    {
                                        usedFlags.Add(raster.TriggerFlag, raster);
                                    }
                                }
                            }
                            else
                            {
                                // Two direct uses of the same non-dynamic trigger: the trigger
                                // validity of both rasters is cleared and both get the message.
                                usedTriggers[raster.Trigger].SetValidity(TRIGGER_PROPERTY_NAME, false);
                                raster.SetValidity(TRIGGER_PROPERTY_NAME, false);
                                string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.MultipleUseOfDirectTrigger"), usedTriggers[raster.Trigger].ProjectRaster.Name, raster.ProjectRaster.Name);
                                usedTriggers[raster.Trigger].ErrorMessage = error;
                                raster.ErrorMessage = error;
                                ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                                m_valid = false;
                            }
                        }
                    }
                    else
                    {
                        usedTriggers[raster.Trigger].SetValidity(TRIGGER_TYPE_PROPERTY_NAME, false);
                        raster.SetValidity(TRIGGER_TYPE_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.TriggerUsedDirectAndIndirect"), usedTriggers[raster.Trigger].ProjectRaster.Name, raster.ProjectRaster.Name);
                        usedTriggers[raster.Trigger].ErrorMessage = error;
                        raster.ErrorMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Error);
                        m_valid = false;
                    }
                }
                else if (!(raster.Trigger is ITraceTrigger) || raster.Trigger != raster.Trigger.Triggers.GetDynamicTraceTrigger())
                {
                    // trace triggers can be used multiple if raster.Trigger is dynamic trace trigger.
                    usedTriggers.Add(raster.Trigger, raster);
                    // The dynamic trace trigger is never entered into usedTriggers, so any number
                    // of rasters can share it without error here.
                    if (raster.TriggerType == ETriggerType.Indirect)
                    {
                        if (!usedFlags.ContainsKey(raster.TriggerFlag))
                        {
                            if (this.ConfigData.ActiveTriggers == null)
                            {
                                usedFlags.Add(raster.TriggerFlag, raster);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// loops through all configrasters and checks the trigger properties
        /// </summary>
        private void CheckTriggerProperties()
        {
            List<ITimerTrigger> usedTimerIds = new List<ITimerTrigger>();
            foreach (IConfigRaster raster in m_configRasters)
            {
                if (raster.Enabled == false)
                { continue; }

                ITrigger trigger = raster.Trigger;

                if (trigger is ITraceTrigger)
                {
                    ITraceTrigger traceTrigger = trigger as ITraceTrigger;

                    // The result of the trace-window location test for the trigger address is
                    // stored on the trigger itself, so the editor can show it too; a failure gives
                    // the raster a message with the address in hex.
                    traceTrigger.TriggerAddressValid = this.ConfigData.CheckTraceWindowLocation(traceTrigger.TriggerAddress, 0);

                    if (!traceTrigger.TriggerAddressValid)
                    {
                        m_valid = false;
                        string format = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.TraceTrigger.InvalidTriggerAddress");
                        raster.ErrorMessage = string.Format(format, traceTrigger.TriggerAddress.ToString("X"));
                    }
                }

                else if (trigger is IStimEvent)
                {
                    IStimEvent stimEvent = trigger as IStimEvent;
                    if (!string.IsNullOrEmpty(stimEvent.ErrorMessage))
                    {
                        m_valid = false;
                        raster.ErrorMessage = stimEvent.ErrorMessage;
                    }
                }

                else if (trigger is ITimerTrigger)
                {
                    // Timer rules apply only on ML ECU devices: each timer trigger ID must lie
                    // between 1 and the timer layout's MaxLines, and TimerId must differ from
                    // those of the timer triggers seen earlier in the list.
                    if (modelData.XETK.IsMlEcuDevice)
                    {
                        ushort maxLines = modelData.VisualParameters.TriggerLayout.TimerTrigger.MaxLines;
                        ITimerTrigger timeTrigger = trigger as ITimerTrigger;

                        if (timeTrigger.ID < 1 || timeTrigger.ID > maxLines)
                        {
                            m_valid = false;
                            string format = ServiceProxy.ResourceService.LoadString("Text.Trigger.TimerTrigger.TimerIdOutOfBounds");
                            raster.ErrorMessage = string.Format(format, raster.ProjectRaster.Name, timeTrigger.ID, 1, maxLines);
                        }

                        if (usedTimerIds.Any(t => { return t.TimerId == timeTrigger.TimerId; }))
                        {
                            m_valid = false;
                            raster.ErrorMessage = ServiceProxy.ResourceService.LoadString("Text.Trigger.TimerTrigger.TimerIdMustBeUnique");
                        }

                        usedTimerIds.Add(timeTrigger);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the validity of the three given trigger properties
        /// </summary>
        /// <param name="triggerPropertyName"></param>
        /// <param name="triggerFlagPropertyName"></param>
        /// <param name="triggerTypePropertyName"></param>
        private void ResetTriggerValidity(string triggerPropertyName, string triggerFlagPropertyName, string triggerTypePropertyName)
        {
            // Resets the three trigger validities of every raster and sets m_valid to true;
            // PlausibilityCheck calls this before any check that can fail.
            foreach (IConfigRaster raster in m_configRasters)
            {
                raster.SetValidity(triggerPropertyName, true);
                raster.SetValidity(triggerFlagPropertyName, true);
                raster.SetValidity(triggerTypePropertyName, true);
            }
            m_valid = true;
        }

        /// <summary>
        /// Loops through all raster::Raster Time and checks if it is properly configured with respect to the priority.
        /// </summary>
        /// <returns>failure/success</returns>
        private void CheckRasterMinTime()
        {
            // 1. clear errors
            ResetRasterMinTimeValidity(m_configRasters);

            // 2. process 
            Array types = Enum.GetValues(typeof(ERasterType));
            // Each raster type is checked on its own list, ordered by
            // ConfigRasterDescendingPriorityComparer. A start-measurement raster appears in every
            // type's list but is skipped by the check.
            foreach (ERasterType type in types)
            {
                // 2a) sort by Raster Min Time
                List<IConfigRaster> sortedConfigRaster = GetSortedConfigRasters(type, new ConfigRasterDescendingPriorityComparer());
                // 2b) check
                if (sortedConfigRaster.Count > 0)
                {
                    SetRasterMinTimeValidity(sortedConfigRaster);
                }
            }
        }

        /// <summary>
        /// setzt die Validitäten der RasterMinTime für die IConfigRaster ohne Trace und Start
        /// </summary>
        /// <param name="sortedConfigRaster"></param>
        private void SetRasterMinTimeValidity(IEnumerable<IConfigRaster> sortedConfigRaster)
        {
            // Compares each enabled raster with the one before it in priority order, skipping
            // start-measurement and stim rasters. A raster later in the order must not have a
            // shorter time. Example: A first at 10 and B next at 1 mark both as time conflicts and
            // warn. Equal priorities in that order pass only when the device type name is "FETK".
            // The result is warnings, not errors.
            IConfigRaster configRasterToCheck = null;

            foreach (IConfigRaster configRaster in sortedConfigRaster)
            {
                if (!configRaster.Enabled || configRaster.Trigger is IStartMeasurementEvent || configRaster.Trigger is IStimEvent)
                {
                    continue;
                }

                if (configRasterToCheck == null)
                {
                    configRasterToCheck = configRaster;
                    continue;
                }

                if (configRaster.ProjectRaster.RasterMinTime < configRasterToCheck.ProjectRaster.RasterMinTime
                    && !(configRaster.Trigger is ITraceTrigger)
                    && !(configRasterToCheck.Trigger is ITraceTrigger))
                {
                    if (configRaster.ProjectRaster.Priority != configRasterToCheck.ProjectRaster.Priority || modelData.XETK.DeviceTypeName != "FETK")
                    {
                        // RasterTime/Priority mismatch detected
                        configRasterToCheck.SetValidity(RASTER_MIN_TIME_PROPERTY_NAME, false);
                        configRaster.SetValidity(RASTER_MIN_TIME_PROPERTY_NAME, false);
                        string error = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.WrongMinTimePrioAssignment"), configRaster.ProjectRaster.Name, configRasterToCheck.ProjectRaster.Name);
                        configRasterToCheck.ProjectRaster.WarningMessage = error;
                        configRaster.ProjectRaster.WarningMessage = error;
                        ServiceProxy.Logging.AddEntry(error, LoggingLevel.Warning);
                    }
                }

                // The comparison always moves on to the current raster, so only neighbours are
                // compared, not every pair.
                configRasterToCheck = configRaster;
            }
        }

        private static void ResetRasterMinTimeValidity(IEnumerable<IConfigRaster> sortedConfigRaster)
        {
            foreach (IConfigRaster configRaster in sortedConfigRaster)
            {
                // Resets the time validity of all rasters, disabled ones included.
                configRaster.SetValidity(RASTER_MIN_TIME_PROPERTY_NAME, true);
            }
        }

        /// <summary>
        /// checks the acquisition control data and their dependencies
        /// </summary>
        private void CheckAcquisitionControlData()
        {
            // Timer rasters must use SDXCP; SDValueTrace needs a trace trigger, and a trace
            // trigger needs SDValueTrace. A supplementary DISTAB requires DISTAB version 17; that
            // rule sets an error message but not the acquisition-control validity.
            foreach (IConfigRaster raster in m_configRasters)
            {
                raster.SetValidity(s_acquisitionControlPropertyName, true);
                if (raster.Enabled == false)
                { continue; }

                if (raster.Trigger is ITimerTrigger)
                {
                    if (raster.AcquisitionControlType != EAcquisitionControl.SDXCP)
                    {
                        raster.SetValidity(s_acquisitionControlPropertyName, false);
                        raster.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.WrongAcqControlForTimer"), raster.ProjectRaster.Name);
                        ServiceProxy.Logging.AddEntry(raster.ErrorMessage, LoggingLevel.Error);
                        m_valid = false;
                    }
                }

                if (raster.AcquisitionControlType == EAcquisitionControl.SDValueTrace)
                {
                    if (!(raster.Trigger is ITraceTrigger))
                    {
                        raster.SetValidity(s_acquisitionControlPropertyName, false);
                        raster.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.TraceUsedWithoutTraceTrigger"), raster.ProjectRaster.Name);
                        ServiceProxy.Logging.AddEntry(raster.ErrorMessage, LoggingLevel.Error);
                        m_valid = false;
                    }
                }
                else if (raster.Trigger is ITraceTrigger)
                {
                    raster.SetValidity(s_acquisitionControlPropertyName, false);
                    raster.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.WrongAcqControlForTrace"), raster.ProjectRaster.Name);
                    ServiceProxy.Logging.AddEntry(raster.ErrorMessage, LoggingLevel.Error);
                    m_valid = false;
                }

                bool isDistab17 = (this.ConfigData.Configuration.Project.ProjectData.DistabConfiguration.Version == 17);
                if (raster.IsSupplementaryDistabUsed() && isDistab17 == false)
                {
                    raster.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.SuppDistabUsedWithoutDistab"), raster.ProjectRaster.Name);
                    ServiceProxy.Logging.AddEntry(raster.ErrorMessage, LoggingLevel.Error);
                    m_valid = false;
                }
            }
        }

        /// <summary>
        /// check daq packed mode
        /// </summary>
        private void CheckDaqPackedMode()
        {
            foreach (IConfigRaster raster in m_configRasters)
            {
                // Packed-mode validity is reset and checked only when the model supports DAQ
                // packed mode; otherwise it keeps its last value.
                if (modelData.A2LExport.DaqPackedModeSupported)
                {
                    raster.SetValidity(s_daqPackedModePropertyName, true);
                    if (raster.Enabled && raster.ProjectRaster.DaqPackedModeEnabled)
                    {
                        // The sample count must lie between max(2, ceil(DaqTaskDuration /
                        // RasterMinTime)) and 30, which is the value Math.Min(30, 255) gives.
                        // Example: a duration of 25 and a time of 10 give ceil(2.5) = 3, so a
                        // count of 2 fails.
                        uint value = Convert.ToUInt32(Math.Ceiling(modelData.A2LExport.DaqTaskDuration / (double)raster.ProjectRaster.RasterMinTime));

                        uint minCount = Math.Max(2, value);
                        uint maxCount = Math.Min(30u, 255u);

                        if (raster.ProjectRaster.DaqPackedModeSampleCount < minCount || raster.ProjectRaster.DaqPackedModeSampleCount > maxCount)
                        {
                            raster.SetValidity(s_daqPackedModePropertyName, false);
                            raster.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.InvalidDaqPackedModeSampleCount"),
                                                                raster.ProjectRaster.Name, minCount, maxCount);
                            ServiceProxy.Logging.AddEntry(raster.ErrorMessage, LoggingLevel.Error);
                            m_valid = false;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gets a list of all raster of the given raster type sorted with the given comparer.
        /// </summary>
        /// <param name="rasterType"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        private List<IConfigRaster> GetSortedConfigRasters(ERasterType rasterType, IComparer<IConfigRaster> comparer)
        {
            // Returns the enabled rasters of the given type, sorted, followed by every enabled
            // start-measurement raster of any type in list order; trace rasters are left out
            // entirely.
            List<IConfigRaster> configRasters = new List<IConfigRaster>();
            List<IConfigRaster> rasterMeasurements = new List<IConfigRaster>();

            foreach (IConfigRaster configRaster in m_configRasters)
            {
                if (!configRaster.Enabled)
                {
                    continue;
                }

                if (configRaster.Trigger is ITraceTrigger)
                {
                    continue; // don't handle trace rasters at all.
                }

                if (configRaster.Trigger is IStartMeasurementEvent)
                {
                    rasterMeasurements.Add(configRaster);
                }
                else if (configRaster.RasterType == rasterType)
                {
                    configRasters.Add(configRaster);
                }
            }

            configRasters.Sort(comparer);
            configRasters.AddRange(rasterMeasurements);

            return configRasters;
        }

        #endregion

        #region Max Trace Trigger/Oder Lines Count management

        /// <summary>
        /// Sorts the config rasters with the given comparer
        /// </summary>
        public void Sort(IComparer<IConfigRaster> comparer)
        {
            // Reorders the list in place. That changes the order in which checks visit rasters,
            // and so which raster is reported first in duplicate and download-message results.
            m_configRasters.Sort(comparer);
        }
        #endregion
    }
}
