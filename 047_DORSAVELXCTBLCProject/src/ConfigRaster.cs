/*
 * Holds one project raster's settings within one configuration: enabled state, raster type,
 * trigger with its type and flag, acquisition control data (a DISTAB, a TDM or none), bypass, ECU
 * property and a lower-cased string feature dictionary. An instance is built either as a default
 * entry (FillDummyConfigRaster) or from an ohi RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC element plus
 * TP_BLOB (Fill). ExtractData later writes the state back into an element of the same type.
 * Initialize must run before either fill path, since both rely on m_configRasters, ProjectRaster
 * and ecuProperty. Most setters mark the ModificationController modified and ask the owning
 * ConfigRasters for a plausibility check, while fill paths assign fields directly and skip both.
 */
namespace DORSAVEL.XCT.BLC.Project {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Solrolin.Framework.Core;
    using FunctionLibrary;
    using DORSAVEL.XCT.ASC.Logging;
    using DORSAVEL.XCT.BLC.Model;


    /// <summary>
    /// Implements IConfigRaster and IModifiable; the validity map, keyed by property name, records
    /// which properties last passed a plausibility check.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ConfigRaster : IConfigRaster, IModifiable {
        // public members:
        public ConfigRaster(IConfigRasters configRasters, IProjectRaster projectRaster, IModelData model) {
            // With any null argument the constructor returns before Initialize, so no modification
            // controller, ecuProperty, validity entries or default trigger are set up.
            if(configRasters == null || projectRaster == null || model == null)
                return;

            modelData = model;

            Initialize(configRasters, projectRaster);

            FillDummyConfigRaster(false);
        }

        /// <summary>
        /// Unlike the first constructor this one does no null check, and the raster starts enabled
        /// or disabled as requested.
        /// </summary>
        public ConfigRaster(IConfigRasters configRasters, IProjectRaster projectRaster, IModelData model, bool enabled) {
            modelData = model;

            Initialize(configRasters, projectRaster);

            FillDummyConfigRaster(enabled);
        }

        /// <summary>
        /// Builds the raster from file data; Fill always sets Enabled to true.
        /// </summary>
        public ConfigRaster(IConfigRasters configRasters,
                            IProjectRaster projectRaster,
                            IModelData model,
                            RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiConfigRaster,
                            TP_BLOB ohiTpBlob,
                            UInt64 deviceID) {
            modelData = model;

            Initialize(configRasters, projectRaster);

            Fill(ohiConfigRaster, ohiTpBlob, deviceID);
        }

        /// <summary>
        /// Raised by the Trigger setter after the field has been replaced but before the new
        /// trigger gets this raster as owner.
        /// </summary>
        public event ConfigRasterEventHandler AfterTriggerChanged;

        /// <summary>
        /// Raised by SetValidity only when a known name is set to false, and again on every such
        /// call even if it was already false.
        /// </summary>
        public event RasterValidityDelegate RasterValidityFailed;

        public IConfigRasters ConfigRasters {
            get {
                return this.m_configRasters;
            }
        }

        public IAcquisitionControlData AcquisitionControlData {
            get {
                return this.m_acquisitionControlData;
            }
        }

        /// <summary>
        /// Replacing the bypass marks the raster modified but runs no plausibility check.
        /// </summary>
        public IBypass Bypass {
            get {
                return this.m_bypass;
            }

            // Reference comparison: assigning the same instance again changes nothing.
            set {
                if(this.m_bypass != value) {
                    this.m_bypass = value;
                    this.m_modificationController.Modified = true;
                }
            }
        }

        public IRasterEcuProperty EcuProperty {
            get {
                return this.ecuProperty;
            }
        }

        public IProjectRaster ProjectRaster { get; set; }

        /// <summary>
        /// Replacing the trigger keeps owner bookkeeping consistent: the old trigger drops this
        /// raster as owner, the new one adds it.
        /// </summary>
        public ITrigger Trigger {
            get {
                return this.m_trigger;
            }

            set {
                // FillTrigger sets this flag around CreateTimerTrigger and CreateTraceTrigger,
                // which receive this raster, so any assignment they make here skips owner
                // bookkeeping, the event, Modified and the plausibility check.
                if(this.m_ignoreTriggerModification) {
                    // Avoid plausibilitycheck and modified
                    this.m_trigger = value;
                    return;
                }

                // Setting null detaches the old trigger and raises the event, but does not mark
                // the raster modified or run a plausibility check.
                if(this.m_trigger != value) {
                    if(m_trigger != null) {
                        m_trigger.RemoveOwner(this);
                    }

                    m_trigger = value;

                    if(this.AfterTriggerChanged != null) {
                        this.AfterTriggerChanged(this);
                    }

                    if(m_trigger != null) {
                        m_trigger.AddOwner(this);
                        // Runs after m_trigger holds the new value, so the recursive updates it
                        // causes in other configurations see this raster as already using the
                        // trigger and skip it.
                        EnsureTimerTriggerUniqueness(value);
                        this.m_modificationController.Modified = true;

                        if(m_trigger is IStimEvent) {
                            // A stim event trigger forces the project raster's priority to 1,
                            // which applies to every configuration sharing that project raster.
                            ProjectRaster.Priority = 1;
                        }

                        // When the SAF node disallows indirect trace triggers, the type is forced
                        // to Direct without going through the TriggerType setter.
                        if(m_trigger is ITraceTrigger && SAF.HasNode("XCT.BLC.TraceTrigger.DisallowIndirect")) {
                            this.m_triggerType = ETriggerType.Direct;
                        }

                        m_configRasters.PlausibilityCheck();
                    }
                }
            }
        }

        /// <summary>
        /// A non-empty error message from the project raster takes precedence; setting only stores
        /// the local message, which the getter hides while the project raster reports one.
        /// </summary>
        public string ErrorMessage {
            get {
                string projectRasterErrorMessage = ProjectRaster.ErrorMessage;
                if(!string.IsNullOrEmpty(projectRasterErrorMessage)) {
                    return projectRasterErrorMessage;
                }

                return m_errorMessage;
            }
            set {
                m_errorMessage = value;
            }
        }

        /// <summary>
        /// Same precedence as ErrorMessage: the project raster's warning wins when non-empty.
        /// </summary>
        public string WarningMessage {
            get {
                string projectRasterWarningMessage = ProjectRaster.WarningMessage;
                if (!string.IsNullOrEmpty(projectRasterWarningMessage)) {
                    return projectRasterWarningMessage;
                }

                return m_warningMessage;
            }
            set {
                m_warningMessage = value;
            }
        }

        public string DownloadMessage {
            get {
                return m_downloadMessage;
            }
            set {
                m_downloadMessage = value;
            }
        }

        public IDictionary<string, string> RasterFeatures {
            get {
                return this.rasterFeatures;
            }
        }

        /// <summary>
        /// The setter marks the raster modified even when the value is unchanged;
        /// ExtractDistabMemId turns this value into the LOCAL_DISTAB_AREA_ID feature.
        /// </summary>
        public EDistabMemId DistabMemId {
            get {
                return this.m_distabMemId;
            }

            set {
                this.m_distabMemId = value;
                this.m_modificationController.Modified = true;
            }
        }

        /// <summary>
        /// In case of timer trigger create trigger with new trigger id
        /// to avoid confusion between setting same value in spinner box
        /// generate new time trigger id.
        /// </summary>
        /// <param name="trigger"> ITrigger object</param>
        /// 
        private void EnsureTimerTriggerUniqueness(ITrigger trigger) {
            // Only timer triggers are propagated; other trigger kinds leave the other
            // configurations untouched.
            if(!(trigger is ITimerTrigger)) {
                return;
            }

            IConfigList configurations = m_configRasters.ConfigData.ProjectData.Project.Configurations;

            // The raster's own configuration is skipped, so other rasters in it that share the
            // same project raster are not changed here.
            foreach(IConfiguration configuration in configurations) {
                if(configuration == m_configRasters.ConfigData.Configuration) {
                    continue;
                }

                // Each matching raster in another configuration with a different timer trigger is
                // logged and switched to this trigger. The assignment runs that raster's Trigger
                // setter, which repeats this scan from its own configuration. The recursion ends
                // because rasters already holding the trigger fail the != test.
                foreach(IConfigRaster cRaster in configuration.ConfigData.ConfigRasters.ConfigRaster) {
                    if(cRaster.ProjectRaster == ProjectRaster
                        && cRaster.Trigger is ITimerTrigger
                        && cRaster.Trigger != trigger) {
                        ServiceProxy.Logging.AddResourceEntry("Text.Trigger.TimerTrigger.ReUsage", LoggingLevel.High,
                            cRaster.Trigger.Name, trigger.Name, ProjectRaster.Name, modelData.ModelName);
                        cRaster.Trigger = trigger;
                    }
                }
            }
        }

        /// <summary>
        /// Changing the flag marks the raster modified and triggers a plausibility check;
        /// ExtractTriggerData writes it only for indirect triggering.
        /// </summary>
        public ulong TriggerFlag {
            get {
                return this.m_triggerFlag;
            }
            set {
                if(value != this.m_triggerFlag) {
                    this.m_triggerFlag = value;
                    this.m_modificationController.Modified = true;
                    this.m_configRasters.PlausibilityCheck();
                }
            }
        }

        /// <summary>
        /// Plain storage with no modification tracking or plausibility check.
        /// </summary>
        public bool TriggerFlagValid {
            get;
            set;
        }

        /// <summary>
        /// Attaching an active hardware trigger hands ownership over and copies its TriggerType
        /// into m_triggerType directly, so TriggerType changes without Modified.
        /// </summary>
        public IActiveHardwareTrigger ActiveHardwareTrigger {
            get {
                return activeHwTrigger;
            }

            set {
                if(activeHwTrigger != value) {
                    if(activeHwTrigger != null) {
                        activeHwTrigger.RemoveOwner(this);
                    }

                    activeHwTrigger = value;
                    if(activeHwTrigger != null) {
                        activeHwTrigger.AddOwner(this);
                        // The ECU property's availability is recomputed from the current features
                        // and acquisition control type.
                        UpdateEcuPropertyAvailability();
                        if(this.m_triggerType != activeHwTrigger.TriggerType) {
                            this.m_triggerType = activeHwTrigger.TriggerType;
                        }
                    } else {
                        // The AcquisitionControlType setter called below runs
                        // UpdateEcuPropertyAvailability, which recomputes Enabled, so this false
                        // stands only if that recomputation also yields false.
                        ecuProperty.Enabled = false;
                        using(new PlausibilityCheckSuppressor()) {
                            // Reassigning the stored type rebuilds the acquisition control data
                            // now that the getter no longer short-circuits on an active hardware
                            // trigger.
                            AcquisitionControlType = m_acquisitionControlType;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// No modification tracking or plausibility check on this value.
        /// </summary>
        public uint HWPriority {
            get {
                return this.m_HWPriority;
            }

            set {
                if(this.m_HWPriority != value) {
                    this.m_HWPriority = value;
                }
            }
        }

        /// <summary>
        /// Reconciles the acquisition control data with the use_supplementary_distab feature, then
        /// derives whether the ECU property is active.
        /// </summary>
        private void UpdateEcuPropertyAvailability() {
            bool useSupplDistab = GetRasterFeature("use_supplementary_distab") == "true";
            // Without the feature, an AUTO raster drops any DISTAB it holds; with it, an AUTO or
            // CONFIGURED raster without data gets a fresh DISTAB.
            if(!useSupplDistab
              && this.m_acquisitionControlType == EAcquisitionControl.AUTO
              && this.m_acquisitionControlData is IDISTAB) {
                this.m_acquisitionControlData = null;
            } else if(useSupplDistab
              && (this.m_acquisitionControlType == EAcquisitionControl.AUTO || this.m_acquisitionControlType == EAcquisitionControl.CONFIGURED)
              && m_acquisitionControlData == null) {
                this.m_acquisitionControlData = new DISTAB(this);
            }

            // Reads the DISTAB version through ProjectRaster rather than through m_configRasters.
            uint distabVersion = ProjectRaster.ProjectRasters.ProjectData.DistabConfiguration.Version;
            // Example: version 17 with type NONE enables the ECU property even without the
            // feature; the same raster with version 16 leaves it disabled unless
            // use_supplementary_distab is "true".
            bool ecuPropertyUsed14 = distabVersion == 17 && this.m_acquisitionControlType == EAcquisitionControl.NONE;
            // On the other side LPD and global event list 
            // are always used in the devices, so no need
            // to check for them.
            ecuProperty.Enabled = useSupplDistab || ecuPropertyUsed14;
        }

        /// <summary>
        /// Any real change marks the raster modified and reruns the configuration's plausibility
        /// check.
        /// </summary>
        public ETriggerType TriggerType {
            get {
                return this.m_triggerType;
            }

            set {
                if(value != this.m_triggerType) {
                    this.m_triggerType = value;
                    this.m_modificationController.Modified = true;
                    this.m_configRasters.PlausibilityCheck();
                }
            }
        }

        /// <summary>
        /// A change reruns the plausibility check of all project rasters, not only this
        /// configuration's, before marking the raster modified.
        /// </summary>
        public bool Enabled {
            get {
                return this.m_enabled;
            }

            set {
                if(this.m_enabled != value) {
                    this.m_enabled = value;
                    m_configRasters.ConfigData.ProjectData.ProjectRasters.PlausibilityCheck();
                    this.m_modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Switching to BYPASS creates an empty Bypass if none exists; switching away keeps the
        /// bypass object, but ExtractRasterType only writes it for BYPASS rasters.
        /// </summary>
        public ERasterType RasterType {
            get {
                return this.m_rasterType;
            }

            set {
                if(this.m_rasterType != value) {
                    this.m_rasterType = value;
                    if(value == ERasterType.BYPASS && this.m_bypass == null) {
                        this.m_bypass = new Bypass();
                    }
                    this.m_modificationController.Modified = true;
                    this.m_configRasters.PlausibilityCheck();
                }
            }
        }

        /// <summary>
        /// Without an active hardware trigger, the getter derives the type from the data object and
        /// writes it back to the field, so reading can change m_acquisitionControlType.
        /// </summary>
        public EAcquisitionControl AcquisitionControlType {
            get {
                if(this.activeHwTrigger != null) {
                    return this.m_acquisitionControlType;
                }

                // TDM maps to DYNAMIC; DISTAB maps to CONFIGURED with use_supplementary_distab,
                // otherwise NONE; no data maps to AUTO unless the stored type is already
                // CONFIGURED, which is kept.
                if(this.m_acquisitionControlData is ITDM) {
                    this.m_acquisitionControlType = EAcquisitionControl.DYNAMIC;
                } else if(this.m_acquisitionControlData is IDISTAB) {
                    if(this.IsSupplementaryDistabUsed()) {
                        this.m_acquisitionControlType = EAcquisitionControl.CONFIGURED;
                    } else {
                        this.m_acquisitionControlType = EAcquisitionControl.NONE;
                    }
                } else if (this.m_acquisitionControlType != EAcquisitionControl.CONFIGURED) {
                    this.m_acquisitionControlType = EAcquisitionControl.AUTO;
                }

                return this.m_acquisitionControlType;
            }
            set {
                // The setter runs its full path even when the value is unchanged, so it always
                // marks Modified and runs the plausibility check.
                this.m_acquisitionControlType = value;
                switch(value) {
                    case EAcquisitionControl.NONE:
                        // NONE needs a DISTAB: an existing DISTAB is kept, and a TDM is converted
                        // with its header address carried over as the DISTAB address.
                        if(this.m_acquisitionControlData == null) {
                            this.m_acquisitionControlData = new DISTAB(this);
                        } else if(this.m_acquisitionControlData is TDM) {
                            IDISTAB newAcquisitionControlData = new DISTAB(this);
                            newAcquisitionControlData.Address = ((ITDM)this.m_acquisitionControlData).HeaderAddress;
                            this.m_acquisitionControlData = newAcquisitionControlData;
                        }

                        break;
                    case EAcquisitionControl.DYNAMIC:
                        // DYNAMIC mirrors the NONE case: a DISTAB is converted to a TDM whose
                        // header address takes the DISTAB address.
                        if(this.m_acquisitionControlData == null) {
                            this.m_acquisitionControlData = new TDM(this);
                        } else if(this.m_acquisitionControlData is IDISTAB) {
                            ITDM acquisitionControlData = new TDM(this);
                            acquisitionControlData.HeaderAddress = ((IDISTAB)this.m_acquisitionControlData).Address;
                            this.m_acquisitionControlData = acquisitionControlData;
                        }

                        break;
                    default:
                        // undefined. No acquisition control
                        this.m_acquisitionControlData = null;
                        break;
                }

                this.m_modificationController.Modified = true;
                UpdateEcuPropertyAvailability();
                this.m_configRasters.PlausibilityCheck();
            }
        }


        /// <summary>
        /// Only the exact stored text "true" counts; since stored values are lower-cased, "TRUE"
        /// set via SetRasterFeature also qualifies, while a missing feature yields null and
        /// therefore false.
        /// </summary>
        public bool IsSupplementaryDistabUsed() {
            return GetRasterFeature("use_supplementary_distab") == "true";
        }

        /// <summary>
        /// A conflict means the PRIORITY_PROPERTY_NAME entry in the validity map is false;
        /// Initialize seeds it as true.
        /// </summary>
        public bool HasPriorityConflicts() {
            return !GetValidity(global::DORSAVEL.XCT.BLC.Project.ConfigRasters.PRIORITY_PROPERTY_NAME);
        }

        public bool HasRasterMinTimeConflicts() {
            return !GetValidity(global::DORSAVEL.XCT.BLC.Project.ConfigRasters.RASTER_MIN_TIME_PROPERTY_NAME);
        }

        /// <summary>
        /// Writes this raster into the given element; a disabled raster leaves the element
        /// untouched.
        /// </summary>
        public void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC,
                                int index,
                                int deviceId,
                                uint distabVersion) {
            if(!this.m_enabled) {
                return;
            }

            // The order matters: ExtractRasterType first clears QP_DISTAB, BYPASS and the reserved
            // setup element before rewriting them, and the ECU property writes last.
            ExtractXETKREF(ohiXETK_SPECIFIC, deviceId);
            ExtractRasterType(ohiXETK_SPECIFIC, distabVersion);
            ExtractTriggerData(ohiXETK_SPECIFIC);
            ExtractConfigFeatures(ohiXETK_SPECIFIC);
            ecuProperty.ExtractData(ohiXETK_SPECIFIC);
        }

        /// <summary>
        /// FixedUsage is only ever ORed to true here and never cleared, so one raster meeting the
        /// condition fixes it for the whole project.
        /// </summary>
        private void UpdateDistabFixedUsage(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            var distabConfiguration = m_configRasters.ConfigData.Configuration.Project.ProjectData.DistabConfiguration;

            // When the decision for the DISTAB usage should be static, the distab version has to be 1.7
            // and the distab layout needs to be used.              
            if(distabConfiguration == null)
                return;

            bool ecuPropertyUsed = IsEcuPropertyPresent(ohiXETK_SPECIFIC);
            bool distabLayoutUsed = IsDistabLayoutPresent(ohiXETK_SPECIFIC);

            // With both ECU property and DISTAB present, an active upload use case or a non-zero
            // DISTAB address fixes usage; with only a DISTAB, the version must also be 17.
            if(ecuPropertyUsed && distabLayoutUsed) {
                distabConfiguration.FixedUsage |= UploadUseCase.Active || IsDistabLayoutDefined(ohiXETK_SPECIFIC);
            } else if(distabLayoutUsed && distabConfiguration.Version == 17) {
                distabConfiguration.FixedUsage |= IsDistabLayoutDefined(ohiXETK_SPECIFIC);
            }
        }

        private static bool IsEcuPropertyPresent(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohi) {
            return ohi.ECU_PROPERTY != null;
        }

        private static bool IsDistabLayoutPresent(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohi) {
            return ohi.QP_DISTAB != null;
        }

        /// <summary>
        /// Assumes QP_DISTAB is non-null; both callers reach it only after IsDistabLayoutPresent
        /// returned true.
        /// </summary>
        private static bool IsDistabLayoutDefined(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohi) {
            return ohi.QP_DISTAB.ADDRESS != 0;
        }

        /// <summary>
        /// Unknown names report false, that is invalid.
        /// </summary>
        public bool GetValidity(string name) {
            return m_validityMap.ContainsKey(name) && m_validityMap[name];
        }

        /// <summary>
        /// Names not seeded by Initialize are ignored rather than added, so GetValidity keeps
        /// reporting them invalid.
        /// </summary>
        public void SetValidity(string name, bool valid) {
            if(m_validityMap.ContainsKey(name)) {
                m_validityMap[name] = valid;
                if(!valid) {
                    RasterValidityFailed?.Invoke(this, name, valid);
                }
            }
        }

        /// <summary>
        /// Re-runs the full fill. Fields the element does not mention, such as an existing bypass
        /// or the active hardware trigger, keep their current values. If FillTrigger fails, the
        /// previous trigger also stays.
        /// </summary>
        public void ApplyValues(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiConfigRaster, TP_BLOB ohiTpBlob, ulong deviceID) {
            Fill(ohiConfigRaster, ohiTpBlob, deviceID);
        }

        /// <summary>
        /// Keys are lower-cased as in every other feature method; the raster is marked modified
        /// only when something was actually removed.
        /// </summary>
        public void RemoveRasterFeature(string key) {
            key = key.ToLower();
            if(this.rasterFeatures.ContainsKey(key)) {
                this.rasterFeatures.Remove(key);
                this.m_modificationController.Modified = true;
            }
        }

        /// <summary>
        /// Sets a raster feature with the specified key to the specified value
        /// </summary>
        /// <param name="key">The features key. Will be converted in lower case </param>
        /// <param name="value">The value of the raster feature. Will be converted in lower case </param>
        /// <param name="doPlausiCheck">True if a project plausibility check should be performed</param>
        public void SetRasterFeature(string key, string value, bool doPlausiCheck) {
            // Both key and value are lower-cased, so "Use_Supplementary_Distab"/"TRUE" is stored
            // as "use_supplementary_distab"/"true".
            key = key.ToLower();
            value = value.ToLower();
            if(rasterFeatures.ContainsKey(key)) {
                // Setting the stored value again returns without Modified, without the ECU
                // property update and without a plausibility check.
                if(this.rasterFeatures[key] == value) {
                    return;
                }
                rasterFeatures[key] = value;
            } else {
                rasterFeatures.Add(key, value);
            }

            // Any feature change may concern use_supplementary_distab, so the acquisition control
            // data and ECU property availability are reconciled after every change.
            this.UpdateEcuPropertyAvailability();
            this.ModificationController.Modified = true;
            if(doPlausiCheck)
                m_configRasters.PlausibilityCheck();
        }

        /// <summary>
        /// A missing key is inserted with the lower-cased default and no Modified, so a plain read
        /// adds a feature that ExtractConfigFeatures later writes out; for example
        /// GetRasterFeature("Foo", "Bar") stores "foo" -&gt; "bar".
        /// </summary>
        public string GetRasterFeature(string key, string defaultValue) {
            key = key.ToLower();
            defaultValue = defaultValue.ToLower();
            if(!this.rasterFeatures.ContainsKey(key)) {
                rasterFeatures.Add(key, defaultValue);
            }
            return rasterFeatures[key];
        }

        /// <summary>
        /// Unlike the two-argument overload, a missing key returns null and leaves the dictionary
        /// unchanged.
        /// </summary>
        public string GetRasterFeature(string key) {
            key = key.ToLower();
            if(rasterFeatures.ContainsKey(key)) {
                return rasterFeatures[key];
            }

            return null;
        }

        public IModificationController ModificationController {
            get {
                return this.m_modificationController;
            }
        }

        /// <summary>
        /// Must run exactly once per instance, before anything reads the controller, the validity
        /// map or ecuProperty.
        /// </summary>
        private void Initialize(IConfigRasters configRasters, IProjectRaster projectRaster) {
            this.m_modificationController = new ModificationController();
            this.m_modificationController.Owner = this;

            this.m_configRasters = configRasters;
            this.ProjectRaster = projectRaster;
            this.ecuProperty = new RasterEcuProperty(this);

            // GetType() returns the runtime type, so a derived class's properties are seeded too.
            var propertyInfos = this.GetType().GetProperties(System.Reflection.BindingFlags.Instance
                                                                  | System.Reflection.BindingFlags.Public
                                                                  | System.Reflection.BindingFlags.NonPublic);
            foreach(var propertyInfo in propertyInfos) {
                // Every property of the instance starts valid.
                m_validityMap.Add(propertyInfo.Name, true);
            }
            // Dictionary.Add throws on a duplicate key, so these three constant names must differ
            // from every property name of the runtime type.
            m_validityMap.Add(global::DORSAVEL.XCT.BLC.Project.ConfigRasters.RASTER_MIN_TIME_PROPERTY_NAME, true);
            m_validityMap.Add(global::DORSAVEL.XCT.BLC.Project.ConfigRasters.PRIORITY_PROPERTY_NAME, true);
            m_validityMap.Add(global::DORSAVEL.XCT.BLC.Project.ConfigRasters.EVENT_NUMBER_PROPERTY_NAME, true);
        }

        /// <summary>
        /// Defaults are written to fields directly, so a new default raster is not marked modified
        /// and triggers no plausibility check.
        /// </summary>
        private void FillDummyConfigRaster(bool enabled) {
            this.m_enabled = enabled;
            this.m_rasterType = ERasterType.NORMAL;
            this.m_acquisitionControlType = EAcquisitionControl.AUTO;
            this.m_acquisitionControlData = null;
            SetDefaultTrigger();
        }

        private void SetDefaultTrigger() {
            // The default trigger may be null, in which case the raster has no trigger and
            // ExtractTriggerData writes nothing for it.
            this.m_trigger = m_configRasters.GetDefaultTrigger();
            if(this.m_trigger != null) {
                this.m_trigger.AddOwner(this);
            }
        }

        /// <summary>
        /// The fill order matters: FillDISTAB clears and rebuilds the data before FillEcuProperty
        /// looks at it, and features must be loaded before the supplementary-DISTAB adjustment.
        /// FillTrigger returning early on a missing trigger does not stop the later steps.
        /// </summary>
        private void Fill(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiConfigRaster,
                          TP_BLOB ohiTpBlob,
                          UInt64 deviceID) {
            this.m_enabled = true;

            SetRasterType(ohiConfigRaster);
            FillTrigger(ohiConfigRaster, ohiTpBlob, deviceID);
            FillDISTAB(ohiConfigRaster.QP_DISTAB);
            FillEcuProperty(ohiConfigRaster);
            FillBypass(ohiConfigRaster.BYPASS);
            ecuProperty.Populate(ohiConfigRaster);
            FillConfigFeatures(ohiConfigRaster.XETK_CONFIG_PAIRS);

            // With use_supplementary_distab, data is guaranteed non-null and the ECU property
            // enabled. A DISTAB or NONE raster becomes CONFIGURED; for example, ECU_PROPERTY
            // present gives DISTAB/NONE in FillEcuProperty and ends as CONFIGURED here.
            if(this.IsSupplementaryDistabUsed()) {
                if(this.m_acquisitionControlData == null) {
                    this.m_acquisitionControlData = new DISTAB(this);
                }
                if(ecuProperty != null) {
                    ecuProperty.Enabled = true;
                }
                if(this.m_acquisitionControlData is IDISTAB || this.m_acquisitionControlType == EAcquisitionControl.NONE) {
                    this.m_acquisitionControlType = EAcquisitionControl.CONFIGURED;
                }
            }
            // Runs last, after the raster's features and acquisition data are settled.
            UpdateDistabFixedUsage(ohiConfigRaster);
        }

        /// <summary>
        /// Later checks override earlier ones, so precedence is STIM over RESERVED over BYPASS over
        /// NORMAL: an element with BYPASS and STIM_EVENT 3 becomes STIM.
        /// </summary>
        private void SetRasterType(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiConfigRaster) {
            this.m_rasterType = ERasterType.NORMAL;
            if(ohiConfigRaster.BYPASS != null) {
                this.m_rasterType = ERasterType.BYPASS;
            }
            if(ohiConfigRaster.RESERVED_RASTER_DISTAB_IGNORE_XETK != null
              || ohiConfigRaster.RESERVED_RASTER_DISTAB_SETUP_XETK != null) {
                this.m_rasterType = ERasterType.RESERVED;
            }
            // -1 is the value for no stim event.
            if(ohiConfigRaster.STIM_EVENT != -1) {
                this.m_rasterType = ERasterType.STIM;
            }
        }

        /// <summary>
        /// Sources are tried in this order: timer id, trace trigger id, stim event, start
        /// measurement event, then the hardware trigger number. Each failure is logged and returns
        /// before m_trigger and m_triggerFlag are assigned, so both keep their previous values.
        /// </summary>
        private void FillTrigger(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiConfigRaster,
                                TP_BLOB ohiTpBlob,
                                UInt64 deviceID) {
            ITrigger newTrigger;
            ITriggers triggers = m_configRasters.ConfigData.Triggers;
            // A null TP_BLOB yields null timer configurations, and the device check below is
            // skipped.
            TP_BLOBTIMER_CFG[] ohiTimerCfgs = ohiTpBlob?.TIMER_CFG;

            if(global::DORSAVEL.XCT.BLC.Project.Trigger.IsValidTriggerId(ohiConfigRaster.TIMER)) {
                m_ignoreTriggerModification = true;
                // The timer trigger is created with the project raster's minimum raster time, then
                // fetched by id, since the create call returns nothing used here.
                triggers.CreateTimerTrigger(this, (ulong)ohiConfigRaster.TIMER, ProjectRaster.RasterMinTime, false);
                m_ignoreTriggerModification = false;
                newTrigger = triggers.GetTimerTrigger((ulong)ohiConfigRaster.TIMER);
                if(newTrigger == null) {
                    ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TimerTrigger.NotAvailable"),
                                                                ohiConfigRaster.TIMER,
                                                                ProjectRaster.Name),
                        LoggingLevel.High);
                    return;
                }
                // Only the first timer configuration's device list is checked against this device.
                if(ohiTimerCfgs != null && ohiTimerCfgs.Length > 0 && !ContainsDevice(ohiTimerCfgs[0], deviceID)) {
                    ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TimerTrigger.NotValid"),
                                                                ProjectRaster.Name,
                                                                deviceID.ToString(),
                                                                ohiConfigRaster.TIMER),
                        LoggingLevel.High);
                    return;
                }
                // When the SAF node disallows indirect timer triggers, the type is forced to
                // Direct and an indirect request from the file is logged as unsupported.
                if(!SAF.HasNode("XCT.BLC.TimerTrigger.DisallowIndirect")) {
                    m_triggerType = ohiConfigRaster.TRIGGER_TYPE == triggerType.DIRECT ? ETriggerType.Direct : ETriggerType.Indirect;
                } else {
                    m_triggerType = ETriggerType.Direct;
                    if(ohiConfigRaster.TRIGGER_TYPE == triggerType.INDIRECT) {
                        ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TimerTrigger.NotSupported"),
                                                                    ohiConfigRaster.TIMER,
                                                                    ProjectRaster.Name),
                            LoggingLevel.High);
                    }
                }
            }
            else if(global::DORSAVEL.XCT.BLC.Project.Trigger.IsValidTraceTriggerId(ohiConfigRaster.TRACE_TRIGGER)) {
                TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER ohiTraceTrigger = TraceTrigger.GetTraceTriggerDefinition(ohiTpBlob,
                                                                                                                ohiConfigRaster.TRACE_TRIGGER,
                                                                                                                deviceID);
                // Lookup failures were already logged inside GetTraceTriggerDefinition, so this
                // path returns silently.
                if(ohiTraceTrigger == null) {
                    // Read problem came before, so the info has been logged already.
                    return;
                }

                // All collected. Create new trace trigger. 
                IDictionary<string, string> configurationData = TraceTrigger.ExtractTraceTriggerConfiguration(ohiTraceTrigger);
                m_ignoreTriggerModification = true;
                // Create with ECU ID only when not defined by value
                UInt64? ecuId = null;
                // The ECU id is passed only when trace triggers are not defined by value and the
                // element carries an ECU_ID; otherwise null goes to CreateTraceTrigger.
                if(!triggers.TraceTriggerByValue && ohiTraceTrigger.ECU_ID != null) {
                    ecuId = ohiTraceTrigger.ECU_ID.ECU_ID_VALUE;
                }
                triggers.CreateTraceTrigger(this, (ulong)ohiConfigRaster.TRACE_TRIGGER, ohiTraceTrigger.ADDRESS, configurationData, ecuId, false);
                m_ignoreTriggerModification = false;
                newTrigger = triggers.GetTraceTrigger((ulong)ohiConfigRaster.TRACE_TRIGGER);
                if(newTrigger == null) {
                    ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TraceTrigger.NotAvailable"),
                                                                ohiConfigRaster.TRACE_TRIGGER,
                                                                ProjectRaster.Name),
                        LoggingLevel.High);
                    return;
                }
                if(!SAF.HasNode("XCT.BLC.TraceTrigger.DisallowIndirect")) {
                    m_triggerType = ohiConfigRaster.TRIGGER_TYPE == triggerType.DIRECT ? ETriggerType.Direct : ETriggerType.Indirect;
                } else {
                    m_triggerType = ETriggerType.Direct;
                    if(ohiConfigRaster.TRIGGER_TYPE == triggerType.INDIRECT) {
                        ServiceProxy.Logging.AddResourceEntry("Text.Trigger.TraceTrigger.NotSupported",
                            LoggingLevel.High,
                            ohiConfigRaster.TRACE_TRIGGER,
                            ProjectRaster.Name);
                    }
                }
            }
            else if(global::DORSAVEL.XCT.BLC.Project.Trigger.IsEventExisting(ohiConfigRaster.STIM_EVENT)) {
                newTrigger = triggers.GetStimEvent((uint)ohiConfigRaster.STIM_EVENT);
                if(newTrigger == null) {
                    ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.StimEvent.NotAvailable"),
                                                                ohiConfigRaster.TRIGGER_NO,
                                                                ProjectRaster.Name),
                        LoggingLevel.High);
                    return;
                }
                // Existing triggers fetched from the collection get this raster as owner
                // explicitly; the timer and trace paths pass this to their create calls instead.
                newTrigger.AddOwner(this);
                m_triggerType = ohiConfigRaster.TRIGGER_TYPE == triggerType.DIRECT ? ETriggerType.Direct : ETriggerType.Indirect;
            }
            else if(global::DORSAVEL.XCT.BLC.Project.Trigger.IsEventExisting(ohiConfigRaster.START_MEASUREMENT_EVENT)) {
                newTrigger = triggers.GetStartMeasurementEvent((uint)ohiConfigRaster.START_MEASUREMENT_EVENT);
                if(newTrigger == null) {
                    ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.StartMeasurementEvent.NotAvailable"),
                                                                ohiConfigRaster.TRIGGER_NO,
                                                                ProjectRaster.Name),
                        LoggingLevel.High);
                    return;
                }
                newTrigger.AddOwner(this);
                m_triggerType = ohiConfigRaster.TRIGGER_TYPE == triggerType.DIRECT ? ETriggerType.Direct : ETriggerType.Indirect;
            }
            else {
                // Fallback when no other trigger source is valid: TRIGGER_NO is looked up as a
                // hardware trigger.
                newTrigger = triggers.GetHardwareTrigger((ulong)ohiConfigRaster.TRIGGER_NO);
                if(newTrigger == null) {
                    ServiceProxy.Logging.AddEntry(String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.HardwareTrigger.NotAvailable"),
                                                                ohiConfigRaster.TRIGGER_NO,
                                                                ProjectRaster.Name),
                        LoggingLevel.High);
                    return;
                }
                newTrigger.AddOwner(this);
                m_triggerType = ohiConfigRaster.TRIGGER_TYPE == triggerType.DIRECT ? ETriggerType.Direct : ETriggerType.Indirect;
            }

            // A flag absent from the file becomes 0.
            m_triggerFlag = ohiConfigRaster.TRIGGER_FLAGSpecified ? ohiConfigRaster.TRIGGER_FLAG : 0;
            // Assigned to the field directly, bypassing the Trigger setter, so no event, Modified
            // or plausibility check occurs and no previous trigger's owner is removed.
            this.m_trigger = newTrigger;
        }

        /// <summary>
        /// A timer configuration without an ETK_XETK_REF list applies to every device.
        /// </summary>
        private static bool ContainsDevice(TP_BLOBTIMER_CFG ohiTimerCfg, ulong deviceID) {
            if(ohiTimerCfg.ETK_XETK_REF == null) {
                return true;
            }

            foreach(var xETKRef in ohiTimerCfg.ETK_XETK_REF) {
                if(xETKRef.Equals(deviceID)) {
                    return true;
                }
            }

            return false;
        }

        #region Acqisition Control
        /// <summary>
        /// Always clears the current data first, so a later FillEcuProperty sees null whenever no
        /// DISTAB or TDM is built here.
        /// </summary>
        public void FillDISTAB(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB ohiDISTAB) {
            this.m_acquisitionControlData = null;
            if(ohiDISTAB == null) {
                // undefined, no acquisition control
                return;
            }

            // An element whose four fields are all zero counts as undefined, the same as a missing
            // one.
            if(ohiDISTAB.LENGTH == 0 && ohiDISTAB.OUTPUT_ADDRESS == 0 && ohiDISTAB.OUTPUT_LENGTH == 0 && ohiDISTAB.ADDRESS == 0) {
                // undefined, no acquisition control
                return;
            }

            // If the model supports no DISTAB at all, the entry is logged and ignored; a null
            // modelData skips this check.
            if(this.modelData != null && !this.modelData.VisualParameters.Distab.AtLeastOneDistabSupported) {
                ServiceProxy.Logging.AddResourceEntry("Text.Raster.ConfigRaster.DistabNotSupported",
                    LoggingLevel.High,
                    this.ProjectRaster.Name,
                    this.m_configRasters.ConfigData.Configuration.Identifier);
                return;
            }

            // TDM when LENGTH is 0 and the output is either absent or exactly 8 long, otherwise
            // DISTAB. Example: LENGTH 0, OUTPUT_ADDRESS 0x100, OUTPUT_LENGTH 8 gives a TDM; LENGTH
            // 0 with OUTPUT_LENGTH 4 gives a DISTAB.
            if(ohiDISTAB.LENGTH == 0 && ((ohiDISTAB.OUTPUT_ADDRESS == 0 && ohiDISTAB.OUTPUT_LENGTH == 0) || ohiDISTAB.OUTPUT_LENGTH == 8)) {
                this.m_acquisitionControlData = new TDM(this, ohiDISTAB);
            } else {
                this.m_acquisitionControlData = new DISTAB(this, ohiDISTAB);
            }
        }

        /// <summary>
        /// Only acts when FillDISTAB produced no data, then picks the data and type from what the
        /// element does contain.
        /// </summary>
        private void FillEcuProperty(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rasterSpecific) {
            if(this.m_acquisitionControlData == null) {
                RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTY ohiEcuProperty = rasterSpecific.ECU_PROPERTY;
                // Precedence: ECU_PROPERTY gives DISTAB/NONE, a hardware trigger number other than
                // -1 gives TDM/DYNAMIC, a trace trigger gives no data with CONFIGURED, and
                // anything else gives AUTO.
                if(ohiEcuProperty != null) {
                    this.m_acquisitionControlData = new DISTAB(this);
                    this.m_acquisitionControlType = EAcquisitionControl.NONE;
                } else if(rasterSpecific.TRIGGER_NO != -1) {
                    this.m_acquisitionControlData = new TDM(this);
                    this.m_acquisitionControlType = EAcquisitionControl.DYNAMIC;
                } else if(rasterSpecific.TRACE_TRIGGER != -1) {
                    this.m_acquisitionControlData = null; // indirect triggering uses ECU id instead of TDM header address
                    this.m_acquisitionControlType = EAcquisitionControl.CONFIGURED;
                } else {
                    // undefined, no acquisition control
                    this.m_acquisitionControlData = null;
                    this.m_acquisitionControlType = EAcquisitionControl.AUTO;
                }
            }
        }
        #endregion

        /// <summary>
        /// A missing bypass element keeps any existing bypass object instead of clearing it.
        /// </summary>
        private void FillBypass(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS ohiBYPASS) {
            if(ohiBYPASS == null) {
                return;
            }

            // The new bypass reports to this raster as its modification parent.
            this.m_bypass = new Bypass(ohiBYPASS);
            ((IModifiable)this.m_bypass).ModificationController.Parent = this;
        }

        private void FillConfigFeatures(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG[] ohiConfigFeatures) {
            //OHI can give us: NULL, a valid pointer to a list, or an list with zero entries
            rasterFeatures.Clear();
            if(ohiConfigFeatures != null) {
                foreach(var item in ohiConfigFeatures) {
                    // Features from the file replace all previous ones without Modified or an ECU
                    // property update. Keys differing only in case, such as "Foo" and "FOO",
                    // collide after lower-casing and make Add throw.
                    rasterFeatures.Add(item.PARAMETER.ToLower(), item.VALUE.ToLower());
                }
            }

            // Must follow loading the features, because the memory id is read from them.
            FillDistabMemId();
        }

        /// <summary>
        /// Fills the Distab Ram/Flash member ID into the corresponding member
        /// variable. An invalid value is removed from the raster features.
        /// </summary>
        private void FillDistabMemId() {
            // GetRasterFeature lower-cases the key, so the upper-case name matches the stored
            // lower-case key.
            String memIdString = GetRasterFeature("LOCAL_DISTAB_AREA_ID");
            if(memIdString == null) {
                this.m_distabMemId = EDistabMemId.DEFAULT;
                return;
            }

            // An unassigned value is read back as 4294967295 or 0xffffffff            
            if(memIdString == "4294967295" || memIdString == "0xffffffff") {                
                // When invalid value has been read we register the MemID to DEFAULT and possibly revert the modified state
                RemoveRasterFeature("LOCAL_DISTAB_AREA_ID");
                this.m_distabMemId = EDistabMemId.DEFAULT;             
            } else {
                // If the string is convertible, we assume the variable is intentionally set and set it to the given value
                int intVal = int.Parse(memIdString);
                this.m_distabMemId = (EDistabMemId)intVal;
            } 
        }
        #region Raster extract

        /// <summary>
        /// Ensures this device appears in the element's reference list: a null list becomes
        /// [deviceId], and [5, 7] with device 9 becomes [5, 7, 9]; an existing entry leaves the
        /// list unchanged.
        /// </summary>
        private static void ExtractXETKREF(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC, int deviceId) {
            if(ohiXETK_SPECIFIC.ETK_XETK_REF == null) {
                ohiXETK_SPECIFIC.ETK_XETK_REF = new ulong[1];
                ohiXETK_SPECIFIC.ETK_XETK_REF[0] = (UInt64)deviceId;
            } else {
                var found = false;
                foreach(ulong xetkRef in ohiXETK_SPECIFIC.ETK_XETK_REF) {
                    if(xetkRef == (ulong)deviceId) {
                        found = true;
                        break;
                    }
                }
                if(!found) {
                    // Arrays cannot grow, so a copy one element longer replaces the list.
                    ulong[] newData = new ulong[ohiXETK_SPECIFIC.ETK_XETK_REF.Length + 1];
                    ohiXETK_SPECIFIC.ETK_XETK_REF.CopyTo(newData, 0);
                    newData[newData.Length - 1] = (ulong)deviceId;
                    ohiXETK_SPECIFIC.ETK_XETK_REF = newData;
                }
            }
        }

        /// <summary>
        /// Clearing these first removes values written for an earlier raster type;
        /// RESERVED_RASTER_DISTAB_IGNORE_XETK is not cleared here.
        /// </summary>
        private void ExtractRasterType(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC, uint distabVersion) {
            ohiXETK_SPECIFIC.QP_DISTAB = null;
            ohiXETK_SPECIFIC.BYPASS = null;
            ohiXETK_SPECIFIC.RESERVED_RASTER_DISTAB_SETUP_XETK = null;

            switch(m_rasterType) {
                case ERasterType.RESERVED:
                    ExtractReserved(ohiXETK_SPECIFIC);
                    break;
                case ERasterType.NORMAL:
                    // only DISTAB/TDM related. The only fields that should be set in a normal raster
                    if(distabVersion >= 13 && distabVersion <= 17) {
                        ExtractDISTAB(ohiXETK_SPECIFIC);
                    }
                    break;
                case ERasterType.BYPASS:
                    ExtractBypass(ohiXETK_SPECIFIC);
                    break;
                case ERasterType.STIM:
                    ExtractStim(ohiXETK_SPECIFIC);
                    break;
                default:
                    // Any raster type value outside the four handled ones stops extraction with an
                    // exception.
                    throw new NotSupportedException("Rastertype '" + m_rasterType.ToString() + "' is not supported!");
            }
        }

        /// <summary>
        /// An empty setup element suffices for SetRasterType on reading, which treats its mere
        /// presence as RESERVED, so the type survives a round trip.
        /// </summary>
        private static void ExtractReserved(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            ohiXETK_SPECIFIC.RESERVED_RASTER_DISTAB_SETUP_XETK = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICRESERVED_RASTER_DISTAB_SETUP_XETK();  // Needed for compatibility with old versions of the adapter
        }

        /// <summary>
        /// Delegates to whichever data object is held, a DISTAB or a TDM; without one nothing is
        /// written.
        /// </summary>
        private void ExtractDISTAB(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            if(m_acquisitionControlData == null) {
                return;
            }
            this.m_acquisitionControlData.ExtractData(ohiXETK_SPECIFIC);
        }

        /// <summary>
        /// Bypass rasters write their acquisition control data as well as the bypass itself.
        /// </summary>
        private void ExtractBypass(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            ExtractDISTAB(ohiXETK_SPECIFIC);
            if(m_bypass == null) {
                return;
            }
            this.m_bypass.ExtractData(ohiXETK_SPECIFIC);
        }

        private void ExtractStim(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            ExtractDISTAB(ohiXETK_SPECIFIC);
        }

        /// <summary>
        /// Without a trigger the element gets neither trigger type nor flag.
        /// </summary>
        private void ExtractTriggerData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            if(this.m_trigger == null) {
                // fatal error should not happen
                return;
            }

            // With an active hardware trigger both type and flag are marked unspecified, so the
            // file omits them.
            if(activeHwTrigger != null) {
                ohiXETK_SPECIFIC.TRIGGER_TYPESpecified = false;
                ohiXETK_SPECIFIC.TRIGGER_FLAGSpecified = false;
            } else {
                ohiXETK_SPECIFIC.TRIGGER_TYPESpecified = true;
                if(m_triggerType == ETriggerType.Indirect) {
                    ohiXETK_SPECIFIC.TRIGGER_FLAGSpecified = true;
                    ohiXETK_SPECIFIC.TRIGGER_TYPE = triggerType.INDIRECT;
                    // Only indirect triggering writes a real flag; direct triggering stores
                    // InvalidTriggerFlag but marks it unspecified.
                    ohiXETK_SPECIFIC.TRIGGER_FLAG = m_triggerFlag;
                } else {
                    ohiXETK_SPECIFIC.TRIGGER_FLAGSpecified = false;
                    ohiXETK_SPECIFIC.TRIGGER_TYPE = triggerType.DIRECT;
                    ohiXETK_SPECIFIC.TRIGGER_FLAG = InvalidTriggerFlag;

                }
            }
            // The trigger itself writes its own identifying data last.
            m_trigger.ExtractData(ohiXETK_SPECIFIC);
        }

        /// <summary>
        /// The memory id is synced into the features first so that it is included in the pairs.
        /// </summary>
        private void ExtractConfigFeatures(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {
            ExtractDistabMemId();

            List<RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG> configs = new List<RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG>();
            if(rasterFeatures != null) {
                foreach(var keyvalue in rasterFeatures) {
                    RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG item = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG();
                    item.PARAMETER = keyvalue.Key;
                    item.VALUE = keyvalue.Value;
                    configs.Add(item);
                }
            }
            // The pairs are always replaced, and an empty feature set yields an empty array rather
            // than null.
            ohiXETK_SPECIFIC.XETK_CONFIG_PAIRS = configs.ToArray();
        }

        /// <summary>
        /// The feature is removed and re-added, so each extraction with a non-default id marks the
        /// raster modified and reruns UpdateEcuPropertyAvailability through SetRasterFeature. The
        /// id is stored as the decimal text of its integer value, without a plausibility check.
        /// </summary>
        private void ExtractDistabMemId() {
            RemoveRasterFeature("LOCAL_DISTAB_AREA_ID");
            if(m_distabMemId != EDistabMemId.DEFAULT) {
                SetRasterFeature("LOCAL_DISTAB_AREA_ID", ((int)m_distabMemId).ToString(), false);
            }
        }
        #endregion

        // readonly
        private const UInt64 InvalidTriggerFlag = 0xFFFFFFFF;
        private const UInt64 DefaultTraceTriggerAddress = 0;

        // private members
        private bool m_ignoreTriggerModification;

        /// <summary>
        /// Null, a DISTAB or a TDM; the AcquisitionControlType getter derives the type from which
        /// one is held.
        /// </summary>
        private IAcquisitionControlData m_acquisitionControlData;
        private IBypass m_bypass;
        private IRasterEcuProperty ecuProperty;
        private IConfigRasters m_configRasters;
        private bool m_enabled;
        private ModificationController m_modificationController;
        /// <summary>
        /// Keys are seeded once by Initialize; SetValidity never adds new ones.
        /// </summary>
        private readonly IDictionary<string, bool> m_validityMap = new Dictionary<string, bool>();
        private ERasterType m_rasterType;
        private ITrigger m_trigger;
        private IActiveHardwareTrigger activeHwTrigger;
        private UInt64 m_triggerFlag;
        private ETriggerType m_triggerType;
        private string m_errorMessage;
        private string m_warningMessage;
        private string m_downloadMessage;

        /// <summary>
        /// AUTO until a fill path or setter changes it.
        /// </summary>
        private EAcquisitionControl m_acquisitionControlType = EAcquisitionControl.AUTO;

        private UInt32 m_HWPriority;

        /// <summary>
        /// Every write path in this class stores keys and values in lower case, which lookups rely
        /// on.
        /// </summary>
        private Dictionary<string, string> rasterFeatures = new Dictionary<string, string>();

        /// <summary>
        /// DEFAULT means no LOCAL_DISTAB_AREA_ID feature is written on extraction.
        /// </summary>
        private EDistabMemId m_distabMemId = EDistabMemId.DEFAULT;
        private DORSAVEL.XCT.BLC.Model.IModelData modelData;
    }
}
