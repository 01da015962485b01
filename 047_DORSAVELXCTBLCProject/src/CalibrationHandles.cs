/*
 * Holds a project's calibration handles and uses a set of active LERT versions to decide which
 * calibration data is read from and written to an ETK_XETK_DATA object. Handles live in two lists,
 * one moveable and one non-moveable. activeCalibrationHandles points at the non-moveable list
 * while FIXED_SIZE_NON_MOVEABLE is active and at the moveable list otherwise; the indexer, Count,
 * enumeration and most checks use that active list. Populate fills the lists and versions from the
 * data object, and ExtractData writes them back version by version. Modifications, page switch
 * method checks and memory segment checks all lead to CheckPlausibility, which restamps every
 * handle status, recomputes Valid and raises AfterCalibrationHandlesChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.ErrorHandling;

namespace DORSAVEL.XCT.BLC.Project
{
    public partial class CalibrationHandles : ICalibrationHandles, ICollection<ICalibrationHandle>, IModifiable, IMemoryLayoutTableDependent
    {
        /// <summary>
        /// Raised at the end of every CheckPlausibility pass that is not suppressed, and at the end
        /// of SetMcu once a new MCU is in place.
        /// </summary>
        public event CalibrationHandlesEventHandler AfterCalibrationHandlesChanged;
        public event CalibrationHandlesEventHandler AfterLertVersionChanged;

        /// <summary>
        /// Holds the handles that Add(item, false) receives. It is the active list for FIXED_SIZE
        /// and FIXED_SIZE_FLASH_RANGE_SPECIFIC. It is readonly, so activeCalibrationHandles can
        /// alias it safely.
        /// </summary>
        private readonly CalibrationHandlesList fixedSizeMoveableHandles = new CalibrationHandlesList();
        /// <summary>
        /// Holds the handles that Add(item, true) receives. It becomes the active list whenever
        /// FIXED_SIZE_NON_MOVEABLE is in the active version set.
        /// </summary>
        private readonly CalibrationHandlesList fixedSizeNonMoveableHandles = new CalibrationHandlesList();
        private CalibrationHandlesList _nonHandlesHandels = new CalibrationHandlesList();

        /// <summary>
        /// Always aliases one of the two lists above, never a copy, so Clear, Add and Sort through
        /// this field change that underlying list directly.
        /// </summary>
        private CalibrationHandlesList activeCalibrationHandles;

        private readonly ProjectData projectData;
        private bool isValid = true;
        private readonly ModificationController modificationController;

        private readonly LertV3ConfigData activeLertV3ConfigData;
        private readonly LertV2ConfigData activeLertV2ConfigData;
        private readonly FlashRangeSpecificEmuConfigData activeFlashRangeEmuData;
        private FixedFlashRangeSpecificHandler _activeFixedFlashRangeHandler;
        /// <summary>
        /// Every method that clears this set refills it before returning, falling back to
        /// NOT_DEFINED, so ExtractData and the checks always find at least one entry.
        /// </summary>
        private HashSet<LertVersions> _activeLertVersions = new HashSet<LertVersions>();
        private IMcu activeMcu;

        private bool skipPlausiCheck;
        /// <summary>
        /// Maps each handle number to the first handle seen with it during one plausibility pass.
        /// It is cleared at the start of CheckPlausibility so duplicate detection starts fresh each
        /// time.
        /// </summary>
        private readonly Dictionary<uint, ICalibrationHandle> handleNumberMap = new Dictionary<uint, ICalibrationHandle>();
        private readonly List<uint> notLocatedHandles = new List<uint>();

        /// <summary>
        /// Remembers the last identifier passed to SetMemoryConfigIdentifier, so passing the same
        /// identifier again triggers no new check.
        /// </summary>
        private string memoryConfigIdentifier;
        /// <summary>
        /// Result of the last CheckFlashRangesCompletelyCovered run. UpdateValidity reads it only
        /// while FIXED_SIZE_NON_MOVEABLE is active, and it keeps its old value in passes where no
        /// coverage check runs.
        /// </summary>
        private bool _flashCompletelyCovered;
        /// <summary>
        /// This flag and the EBC flag below are set back to true at the start of each internal
        /// check. Only CheckforOmd and CheckforEbc clear them, and UpdateValidity turns a cleared
        /// flag into Valid == false.
        /// </summary>
        private bool _isCorrectConfigurationForOmd = true;
        private bool _isCorrectConfigurationForEbc = true;
        /// <summary>
        /// Conditional actions built from the MCU's single page configuration impact.
        /// CreateConditionalActions rebuilds this list from scratch each time.
        /// </summary>
        private readonly ConditionActionList _mcuRelatedConditionActions = new ConditionActionList();

        /// <summary>
        /// The moveable list and NOT_DEFINED are the starting state, and no MCU is set until
        /// ActiveMcu is assigned. Changes to this object lead to a full CheckPlausibility through
        /// OnModified, while changes to the LERT V3 and flash range data only recompute validity.
        /// Subscribing to configuration add and remove keeps the memory segment subscription in
        /// step with the project, and the loop covers configurations that already exist.
        /// </summary>
        public CalibrationHandles(ProjectData projectData, IPageSwitchMethod pageSwitchMethod)
        {
            this.projectData = projectData;

            activeCalibrationHandles = fixedSizeMoveableHandles;
            _activeLertVersions.Add(LertVersions.NOT_DEFINED);

            this.modificationController = new ModificationController();
            this.modificationController.Owner = this;
            this.modificationController.Parent = projectData;
            this.modificationController.OnModifiedEventHandler += this.OnModified;
            
            activeLertV3ConfigData = new LertV3ConfigData(this);
            // LERT V3 settings changes only rerun UpdateValidity on the current handle statuses;
            // they do not trigger a new handle check.
            activeLertV3ConfigData.ModificationController.OnModifiedEventHandler += OnLertSettingsModified;
            activeLertV2ConfigData = new LertV2ConfigData(this);
            activeFlashRangeEmuData = new FlashRangeSpecificEmuConfigData(this);
            activeFlashRangeEmuData.ProjectData = projectData;
            activeFlashRangeEmuData.ModificationController.OnModifiedEventHandler += OnLertSettingsModified;
            _activeFixedFlashRangeHandler = null;

            pageSwitchMethod.PlausibilityChecked += OnPageSwitcxhMethodPlausibilityChecked;
            projectData.Project.Configurations.AfterConfigurationAdded += AfterConfigurationAdded;
            projectData.Project.Configurations.AfterConfigurationRemoved += AfterConfigurationRemoved;

            foreach (var config in projectData.Project.Configurations)
            {
                config.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked += OnMemorySegmentsPlausibilityChecked;
            }
        }

        private void OnPageSwitcxhMethodPlausibilityChecked()
        {
            CheckPlausibility();
        }

        /// <summary>
        /// Each added configuration gets the same memory segment subscription that the constructor
        /// gave the existing ones, so its segment checks also recheck the handles.
        /// </summary>
        private void AfterConfigurationAdded(IConfiguration sender, EventArgs e)
        {
            sender.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked += OnMemorySegmentsPlausibilityChecked;
        }

        /// <summary>
        /// Unsubscribing on removal stops a removed configuration's segment checks from driving
        /// this object's plausibility.
        /// </summary>
        private void AfterConfigurationRemoved(IConfiguration sender, EventArgs e)
        {
            sender.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked -= OnMemorySegmentsPlausibilityChecked;
        }

        private void OnMemorySegmentsPlausibilityChecked()
        {
            if (!skipPlausiCheck)
            {
                CheckPlausibility();
            }
        }

        private void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            CheckPlausibility();
        }

        /// <summary>
        /// Recomputes Valid from the statuses already stamped on the handles and from the LERT
        /// data's own error state; handle statuses themselves are left untouched.
        /// </summary>
        private void OnLertSettingsModified(IModifiable sender, IModificationEventArgs e)
        {
            UpdateValidity();
        }

        #region interface ICalibrationHandles implementation
        public IProjectData ProjectData
        {
            get
            {
                return projectData;
            }
        }

        public bool Valid
        {
            get
            {
                return isValid;
            }
        }

        public string DownloadMessage { get; set; }

        /// <summary>
        /// Assigning the MCU that is already active does nothing. Assigning null reaches SetMcu,
        /// which returns without changing anything, so the previous MCU stays active.
        /// </summary>
        public IMcu ActiveMcu
        {
            get
            {
                return activeMcu;
            }
            set
            {
                if (activeMcu != value)
                {
                    SetMcu(value);
                }
            }
        }

        public HashSet<LertVersions> ActiveLertVersions
        {
            get { return _activeLertVersions; }
        }

        /// <summary>
        /// False only while FIXED_SIZE_FLASH_RANGE_SPECIFIC is active. New handles created then get
        /// EMULATION usage instead of AUTO.
        /// </summary>
        public bool SupportsDynamicHandles
        {
            get { return !_activeLertVersions.Contains(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC); }
        }

        public bool DataFlashCompletelyCovered
        {
            get { return _flashCompletelyCovered; }
        }

        public ILertV3ConfigData LertV3ConfigData
        {
            get
            {
                return activeLertV3ConfigData;
            }
        }

        public ILertV2ConfigData LertV2ConfigData
        {
            get
            {
                return activeLertV2ConfigData;
            }
        }

        public IFlashRangeSpecificEmuConfigData LertV4ConfigData
        {
            get
            {
                return activeFlashRangeEmuData;
            }
        }

        public IFixedFlashRangeSpecificHandler FixedFlashRangeSpecificHandler
        {
            get { return _activeFixedFlashRangeHandler; }
        }

        /// <summary>
        /// An index at or beyond Count yields null rather than throwing; a negative index is passed
        /// straight on to the list.
        /// </summary>
        public ICalibrationHandle this[int index]
        {
            get
            {
                return index < this.Count ? this.activeCalibrationHandles[index] : null;
            }
        }

        public CalibrationHandlesList ActiveCalibrationHandles
        {
            get { return this.activeCalibrationHandles; }
        }
        #endregion

        /// <summary>
        /// Each active version writes its own section, so a set like {FIXED_SIZE,
        /// RECONFIGURABLE_SIZE} fills both the handle array and the reconfigurable settings.
        /// Versions with nothing to write leave their sections of ohiData as they were.
        /// </summary>
        public void ExtractData(ETK_XETK_DATA ohiData, bool useForDownload)
        {
            foreach (LertVersions version in _activeLertVersions)
            {
                switch (version)
                {
                    case LertVersions.NOT_DEFINED:
                        break;

                    case LertVersions.FIXED_SIZE:
                        // An empty moveable list leaves any CALIBRATION_HANDLES already on ohiData
                        // untouched instead of writing an empty array.
                        if (fixedSizeMoveableHandles.Count > 0)
                        {
                            ohiData.CALIBRATION_HANDLES = ExtractCalibrationHandles(fixedSizeMoveableHandles);
                        }
                        else
                        {
                            //no change neccessary
                        }
                        break;

                    case LertVersions.RECONFIGURABLE_SIZE:
                        // For download with FIXED_SIZE also active, only the fixed handles are
                        // written. Example: {FIXED_SIZE, RECONFIGURABLE_SIZE} with useForDownload
                        // true skips this branch; with useForDownload false it writes both
                        // sections.
                        if (!useForDownload || !_activeLertVersions.Contains(LertVersions.FIXED_SIZE))
                        {
                            activeLertV3ConfigData.ExtractData(ohiData, useForDownload);
                        }
                        break;

                    case LertVersions.FLASH_RANGE_SPECIFIC:
                        activeFlashRangeEmuData.ExtractData(ohiData);
                        break;

                    case LertVersions.FIXED_SIZE_NON_MOVEABLE:
                        if (fixedSizeNonMoveableHandles.Count > 0)
                        {
                            ohiData.CALIBRATION_HANDLES_NON_MOVEABLE = ExtractCalibrationHandles(fixedSizeNonMoveableHandles);
                        }
                        else
                        {
                            //no change neccessary
                        }
                        break;

                    case LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC:
                        //Handles reside in CalibrationHandles and EmulationRanges in FlashRangeSpecificEmu
                        //Store handles to CalibrationHandles
                        ohiData.CALIBRATION_HANDLES = ExtractCalibrationHandles(fixedSizeMoveableHandles);

                        //Store emulation ranges to FlashRangeSpecificEmu
                        activeFlashRangeEmuData.ExtractData(ohiData);
                        break;

                    case LertVersions.OVERLAY_MANAGEMENT_DISABLED:
                        break;
                    case LertVersions.ECU_BUFFERED_CALIBRATION:
                        // Any non-null object marks the method as present; Populate reads a
                        // non-null ECU_BUFFERED_CALIBRATION_METHOD back as the
                        // ECU_BUFFERED_CALIBRATION version.
                        ohiData.ECU_BUFFERED_CALIBRATION_METHOD = new object();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handles with MODEL_CALIBRATION usage, and EMULATION handles whose emulated address is
        /// UInt32.MaxValue, are left out. The remaining handles fill the array from the start in
        /// list order, with usage converted to the data object's enumeration.
        /// </summary>
        private static CALIBRATION_HANDLE[] ExtractCalibrationHandles(CalibrationHandlesList handles)
        {
            CALIBRATION_HANDLE[] ohiHandles = new CALIBRATION_HANDLE[handles.Count];

            int i = 0;
            foreach (ICalibrationHandle handle in handles)
            {
                bool isTraceInRamDummy = handle.Usage == CalibrationHandleUsage.EMULATION && handle.EmulatedAddress == UInt32.MaxValue;
                bool isModelCalibrationOnly = handle.Usage == CalibrationHandleUsage.MODEL_CALIBRATION;

                if (!isModelCalibrationOnly && !isTraceInRamDummy)
                {
                    CALIBRATION_HANDLE ohiHandle = new CALIBRATION_HANDLE();
                    ohiHandle.HANDLE = handle.Handle;
                    ohiHandle.ORIGINAL_ADDRESS = handle.OriginalAddress;
                    ohiHandle.SIZE = handle.Size;
                    ohiHandle.EMULATED_ADDRESS = handle.EmulatedAddress;
                    ohiHandle.USAGE = OhiXctDataConverter.Xct2OhiCalibrationUsage(handle.Usage);
                    ohiHandles[i++] = ohiHandle;
                }
            }
            return ohiHandles;
        }

        /// <summary>
        /// Rebuilds the handle lists and the version set from which sections of ohiData are
        /// present, in a fixed order. Example: handles plus a flash range section give
        /// {FIXED_SIZE_FLASH_RANGE_SPECIFIC}; a flash range section alone gives
        /// {FLASH_RANGE_SPECIFIC}; only an ECU buffered section gives {ECU_BUFFERED_CALIBRATION};
        /// nothing at all gives {NOT_DEFINED}. The method runs no plausibility check.
        /// </summary>
        public void Populate(ETK_XETK_DATA ohiData)
        {
            // Both handle lists are emptied, so no handles from earlier data remain.
            fixedSizeMoveableHandles.Clear();
            fixedSizeNonMoveableHandles.Clear();
            _activeLertVersions.Clear();

            if (ohiData.CALIBRATION_HANDLES != null && ohiData.CALIBRATION_HANDLES.Length > 0)
            {
                _activeLertVersions.Add(LertVersions.FIXED_SIZE);
                // activeCalibrationHandles is reassigned only when a handle section is present.
                // Otherwise it keeps pointing at its earlier list, which has just been emptied.
                activeCalibrationHandles = fixedSizeMoveableHandles;

                foreach (CALIBRATION_HANDLE ohiHandle in ohiData.CALIBRATION_HANDLES)
                {
                    if (ohiHandle != null)
                    {
                        CalibrationHandle handle = new CalibrationHandle(this);
                        handle.HandleInternal = ohiHandle.HANDLE;
                        handle.OriginalAddressInternal = ohiHandle.ORIGINAL_ADDRESS;
                        handle.SetSizeInternal(ohiHandle.SIZE);
                        handle.EmulatedAddressInternal = ohiHandle.EMULATED_ADDRESS;
                        handle.UsageInternal = OhiXctDataConverter.Ohi2XctCalibrationHandleUsage(ohiHandle.USAGE);

                        // The masked alternative address can only be computed once an MCU is
                        // known. Without one it stays unset here, and SetMcu fills it in later
                        // through SetMaskedAddresses.
                        if (activeMcu != null)
                        {
                            handle.OriginalAddressAlternativeInternal = activeMcu.GetMaskedAddress(handle.OriginalAddress);
                        }

                        // Goes to the moveable list whatever list is active, and that list is
                        // re-sorted after each insertion.
                        this.Add(handle, false);
                    }
                }
            }

            if (ohiData.RECONFIGURABLE_CALIBRATION_METHOD != null && ohiData.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS != null)
            {
                _activeLertVersions.Add(LertVersions.RECONFIGURABLE_SIZE);
                activeLertV3ConfigData.Populate(ohiData.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS);
            }

            if (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD != null)
            {
                activeFlashRangeEmuData.Populate(ohiData);

                // With fixed handles already read, a flash range section collapses the whole set
                // to the single FIXED_SIZE_FLASH_RANGE_SPECIFIC version, which also drops a
                // RECONFIGURABLE_SIZE added above. The handler that combines both parts is created
                // here.
                if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE))
                {
                    _activeLertVersions.Clear();
                    _activeLertVersions.Add(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC);
                    _activeFixedFlashRangeHandler = new FixedFlashRangeSpecificHandler(this, activeFlashRangeEmuData);
                }
                else
                {
                    _activeLertVersions.Add(LertVersions.FLASH_RANGE_SPECIFIC);
                    _activeFixedFlashRangeHandler = null;
                }
            }
            if (ohiData.CALIBRATION_HANDLES_NON_MOVEABLE != null && ohiData.CALIBRATION_HANDLES_NON_MOVEABLE.Length > 0)
            {
                _activeLertVersions.Add(LertVersions.FIXED_SIZE_NON_MOVEABLE);
                // A non-moveable section makes the non-moveable list active even when fixed
                // moveable handles were read as well.
                activeCalibrationHandles = fixedSizeNonMoveableHandles;

                foreach (CALIBRATION_HANDLE ohiHandle in ohiData.CALIBRATION_HANDLES_NON_MOVEABLE)
                {
                    if (ohiHandle != null)
                    {                        
                        CalibrationHandle handle = new CalibrationHandle(this);
                        handle.HandleInternal = ohiHandle.HANDLE;
                        handle.OriginalAddressInternal = ohiHandle.ORIGINAL_ADDRESS;
                        handle.SetSizeInternal(ohiHandle.SIZE);
                        handle.EmulatedAddressInternal = ohiHandle.EMULATED_ADDRESS;
                        handle.UsageInternal = OhiXctDataConverter.Ohi2XctCalibrationHandleUsage(ohiHandle.USAGE);

                        if (activeMcu != null)
                        {
                            handle.OriginalAddressAlternativeInternal = activeMcu.GetMaskedAddress(handle.OriginalAddress);
                        }

                        this.Add(handle, true);
                    }
                }
            }

            if (ohiData.ECU_BUFFERED_CALIBRATION_METHOD != null)
            {
                _activeLertVersions.Add(LertVersions.ECU_BUFFERED_CALIBRATION);
            }

            if (_activeLertVersions.Count == 0)
            {
                //Default (NOT_DEFINED) LERT V1 version with all optional lert config elements not available
                _activeLertVersions.Add(LertVersions.NOT_DEFINED);
            }
        }

        /// <summary>
        /// Incompatible versions replace the whole set. Example: {FIXED_SIZE} plus
        /// RECONFIGURABLE_SIZE gives both, while {FIXED_SIZE} plus FLASH_RANGE_SPECIFIC gives
        /// {FLASH_RANGE_SPECIFIC}. An active NOT_DEFINED is always replaced. Afterwards the active
        /// list is re-chosen, but no plausibility check runs.
        /// </summary>
        public void ActivateLertVersion(LertVersions version)
        {
            if (!_activeLertVersions.Contains(version))
            {
                if (!IsCompatibleWithActiveVersions(version))
                {
                    //overlap not possible any more
                    _activeLertVersions.Clear();
                }
                _activeLertVersions.Add(version);
                SetActiveCalibrationHandles();
            }
        }

        /// <summary>
        /// The non-moveable handles are the active list while that version is active, else the moveable ones.
        /// </summary>
        private void SetActiveCalibrationHandles()
        {
            activeCalibrationHandles = _activeLertVersions.Contains(LertVersions.FIXED_SIZE_NON_MOVEABLE)
                ? fixedSizeNonMoveableHandles
                : fixedSizeMoveableHandles;
        }

        /// <summary>
        /// Removing the last version leaves {NOT_DEFINED}, keeping the set non-empty. The active
        /// list is re-chosen, so deactivating FIXED_SIZE_NON_MOVEABLE switches back to the moveable
        /// list.
        /// </summary>
        public void DeactivateLertVersion(LertVersions version)
        {
            if (_activeLertVersions.Contains(version))
            {
                _activeLertVersions.Remove(version);
                if (_activeLertVersions.Count == 0)
                {
                    _activeLertVersions.Add(LertVersions.NOT_DEFINED);
                }
                SetActiveCalibrationHandles();
            }
        }

        /// <summary>
        /// Linear search for an exact original address match in the chosen list. It returns the
        /// first match, or null when none exists.
        /// </summary>
        public ICalibrationHandle GetCalibrationHandle(ulong originalAddress, bool nonMoveable)
        {
            CalibrationHandlesList tmpHandles = nonMoveable ? fixedSizeNonMoveableHandles : fixedSizeMoveableHandles;
            foreach (ICalibrationHandle handle in tmpHandles)
            {
                if (handle.OriginalAddress == originalAddress)
                {
                    return handle;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the inclusive emulated range. Example: emulated address 0x1000 with size 0x100
        /// covers 0x1000 through 0x10FF, so 0x10FF matches and 0x1100 does not. MODEL_CALIBRATION
        /// handles are never returned.
        /// </summary>
        public ICalibrationHandle GetContainingActiveCalibrationHandle(ulong address)
        {
            foreach (ICalibrationHandle handle in activeCalibrationHandles)
            {
                if (handle.Usage != CalibrationHandleUsage.MODEL_CALIBRATION)
                {
                    ulong handleStartAddress = handle.EmulatedAddress;
                    ulong handleEndAddress = handleStartAddress + handle.Size - 1u;

                    if (handleStartAddress <= address && handleEndAddress >= address)
                    {
                        return handle;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This public overload never enables features, so moveable handles it creates get
        /// MODEL_CALIBRATION usage rather than AUTO.
        /// </summary>
        public void FillUpWithModelData(IFixedOverlaySegment[] modelHandles, bool nonMoveable)
        {
            FillUpWithModelData(modelHandles, false, nonMoveable);
        }

        /// <summary>
        /// Each model segment is matched to an existing handle by original address, falling back to
        /// the alternative address; a new handle is created when neither matches. The loop runs
        /// between BeginModification and EndModification on this object's controller.
        /// </summary>
        private void FillUpWithModelData(IFixedOverlaySegment[] modelHandles, bool enableFeatures, bool nonMoveable)
        {
            this.ModificationController.BeginModification();
            foreach (IFixedOverlaySegment modelHandle in modelHandles)
            {
                ICalibrationHandle handle = GetCalibrationHandle(modelHandle, nonMoveable);
                
                bool handleCreated = false;
                if (handle == null)
                {
                    //handle doesn't match to original address => create new CalibrationHandle
                    handle = new CalibrationHandle(this);
                    handle.Size = modelHandle.Size;
                    if (nonMoveable)
                    {
                        handle.Usage = CalibrationHandleUsage.EMULATION;
                        // A new non-moveable handle copies the model's emulated address unless
                        // that address is 0xFFFFFFFF, in which case the handle keeps its own
                        // default.
                        if (modelHandle.EmulatedAddress != 0xFFFFFFFF)
                        {
                            handle.EmulatedAddress = modelHandle.EmulatedAddress;
                        }
                    }
                    else
                    {
                        // enableFeatures is true only when called from LoadDefaultHandles, so
                        // default moveable handles get AUTO usage and handles merged from other
                        // model data get MODEL_CALIBRATION.
                        handle.Usage = enableFeatures ? CalibrationHandleUsage.AUTO : CalibrationHandleUsage.MODEL_CALIBRATION;
                    }
                    
                    handleCreated = true;
                }
                //fill up with Model data
                if (handle is CalibrationHandle)
                {
                    ((CalibrationHandle)handle).NameInternal = modelHandle.Name;
                    ((CalibrationHandle)handle).OriginalAddressInternal = modelHandle.Address;
                    ((CalibrationHandle)handle).OriginalAddressAlternativeInternal = modelHandle.AlternativeAddress;                    
                }
                else
                {
                    handle.Name = modelHandle.Name;
                    handle.OriginalAddress = modelHandle.Address;
                    handle.OriginalAddressAlternative = modelHandle.AlternativeAddress;
                }
                // Existing and new handles alike take the model's handle number, overwriting
                // whatever number an existing handle had.
                handle.Handle = modelHandle.Handle;

                if(handleCreated)
                {
                    // Only newly created handles are added; matched handles already sit in the
                    // list chosen by nonMoveable.
                    this.Add(handle, nonMoveable);
                }
                if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE))
                {

                    // New handles were given modelHandle.Size when created, so this correction
                    // mainly applies to matched existing handles whose stored size differs from
                    // the model.
                    if (handle.Size != modelHandle.Size)
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.CalibrationHandles.InvalidSize", LoggingLevel.WARNING, modelHandle.Handle, handle.Size, modelHandle.Size);
                        handle.Size = modelHandle.Size; //correct invalid model data
                    }
                }
            }
            
            this.ModificationController.EndModification();
        }

        private ICalibrationHandle GetCalibrationHandle(IFixedOverlaySegment modelHandle, bool nonMoveable)
        {
            ICalibrationHandle handle = GetCalibrationHandle(modelHandle.Address, nonMoveable);
            // The alternative address is searched only when it is set, that is, not
            // UInt32.MaxValue.
            if (handle == null && modelHandle.AlternativeAddress != UInt32.MaxValue)
            {
                handle = GetCalibrationHandle(modelHandle.AlternativeAddress, nonMoveable);
            }
            return handle;
        }

        /// <summary>
        /// Returns true without checking anything while plausibility checks are suppressed, and
        /// false only without project data. Otherwise each configuration checks the handles against
        /// its memory layout, and the result is true whatever those checks find.
        /// </summary>
        public bool CheckAgainstConfigurationModels()
        {
            if(!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return true;
            }

            if (projectData == null)
            {
                return false;
            }

            //check if handles are relocated according to memlayout data
            foreach (IConfiguration config in projectData.Project.Configurations)
            {
                config.CheckCalibrationHandles(this); 
            }

            return true;
        }

        /// <summary>
        /// Statuses are reset to OK and the per-pass maps cleared before the internal check, so
        /// neither old errors nor handle numbers from an earlier pass carry over. The event is
        /// raised even when the internal check stops early.
        /// </summary>
        public void CheckPlausibility()
        {
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            if (projectData == null)
            {
                return;
            }

            using (new CategoryManager(Categories.Calibration))
            {
                ResetAllHandleStates();
                handleNumberMap.Clear();
                notLocatedHandles.Clear();
                CheckPlausibilityInternal();

                if (AfterCalibrationHandlesChanged != null)
                {
                    AfterCalibrationHandlesChanged(this);
                }
            }
        }

        /// <summary>
        /// Runs the checks in this order: MCU fixed layout, per-handle checks, reporting of handles
        /// not located, flash coverage for the active version, OMD and EBC rules, and finally
        /// validity.
        /// </summary>
        private void CheckPlausibilityInternal()
        {
            _isCorrectConfigurationForOmd = true;
            _isCorrectConfigurationForEbc = true;

            //check handles against MCU memory config
            if (!CheckAgainstFixedLayout())
            {
                // When the fixed layout check fails, the method returns here, so no later step
                // runs in this pass, including UpdateValidity.
                return;
            }

            // Cleared so that only a message set by CheckforOmd or CheckforEbc in this pass
            // remains for CheckConfigDownloadValidity.
            DownloadMessage = null;
            IProjectMemorySegments projectSegments = projectData.ProjectMemorySegments;

            // HandleOverlappingWithMemoryLayout marks overlapping segments again in each pass, so
            // the marks from the previous pass are removed first.
            ResetMemorySegmentOverlaps();

            uint dummyAddressForTraceInRam = 0xFFFFFFFF;

            // Each handle goes through a chain of checks, and the first check that fails sets a
            // status and moves on to the next handle. Checks between pairs of handles only compare
            // with later indexes, so each pair is examined once.
            for (int handleCounter = 0; handleCounter < this.Count; handleCounter++)
            {
                ICalibrationHandle handle = this.activeCalibrationHandles[handleCounter];
                // Stopping here on size zero also keeps the remainder operations by handle.Size
                // further down from dividing by zero.
                if (handle.Size == 0)
                {
                    handle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                    continue;
                }

                // ERROR may already have been set in this pass by a pair check started from an
                // earlier handle, because all statuses were reset to OK at the start.
                if (handle.Status == CalibrationHandleStatus.ERROR || handle.Usage == CalibrationHandleUsage.MODEL_CALIBRATION)
                {
                    continue;
                }

                CheckCommonPlausibility(handle, handleCounter);
                
                // Only trace-to-RAM projects with FIXED_SIZE active check handles against the MCU
                // trace buffers. Example: a buffer at 0x2000 with size 0x100 is logged as 2000 to
                // 20FF.
                if (projectData.Project.IsTrace2Ram &&
                    _activeLertVersions.Contains(LertVersions.FIXED_SIZE))
                {
                    ITraceBufferContainer traceBuffers = activeMcu.McuMemoryConfig.TraceBuffers;
                    ITraceBuffer overlapingBuffer = traceBuffers.FirstOverlapingBuffer(handle.OriginalAddress, handle.Size);
                    if (overlapingBuffer != null)
                    {
                        //cal.handle is within trace buffer! -> error
                        handle.Status = CalibrationHandleStatus.ERROR;
                        ulong traceBufAreaEndAddress = overlapingBuffer.Address + overlapingBuffer.Size - 1;
                        ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.OverlappingWithTraceBuffer", LoggingLevel.ERROR, handle.Handle, overlapingBuffer.Address.ToString("X"), traceBufAreaEndAddress.ToString("X"));
                    }
                }
                
                //check if handle is inside a project memory segment
                if (!HandleOverlappingWithMemoryLayout(handle))
                {
                    // A handle that overlaps a configuration memory segment has already been
                    // marked ERROR and logged, so it gets no further checks.
                    continue;
                }

                // memory layout dummy handle
                if (handle.Usage == CalibrationHandleUsage.AUTO && handle.EmulatedAddress == dummyAddressForTraceInRam)
                {
                    // An AUTO handle still at emulated address 0xFFFFFFFF is turned from OK into
                    // INFO, and any error status it already has is kept. UpdateValidity treats
                    // INFO like OK.
                    if (handle.Status == CalibrationHandleStatus.OK)
                    {
                        handle.Status = CalibrationHandleStatus.INFO;
                    }
                    continue;
                }

                // The emulated address must be a multiple of the handle size unless handles are
                // non-moveable. Example: size 0x100 at 0x1080 leaves 0x80, so the handle is
                // NOT_ALIGNED, while 0x1100 passes. No log entry is written while the emulated
                // address is still 0xFFFFFFFF.
                if (!_activeLertVersions.Contains(LertVersions.FIXED_SIZE_NON_MOVEABLE) && handle.EmulatedAddress % handle.Size != 0)
                {
                    handle.Status = CalibrationHandleStatus.NOT_ALIGNED;
                    if (handle.EmulatedAddress != 0xFFFFFFFF)
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.Unaligned", LoggingLevel.ERROR,
                            handle.EmulatedAddress.ToString("X"), handle.Handle, handle.Size.ToString("X"));
                    }
                    continue;
                }

                // A null result means the handle is in no project segment.
                // CheckHandleLocatedCorrectlyInMemoryLayout has already set a status or run its
                // own overlap check, so the loop moves on.
                IProjectMemorySegment containingSegment = CheckHandleLocatedCorrectlyInMemoryLayout(handleCounter, projectSegments);
                if (containingSegment == null)
                {
                    //no need to check different handles, if there is already an error
                    continue;
                }

                // Every configuration must access the segment that contains the handle; otherwise
                // the handle is marked SEGMENT_NOT_ACCESSED and skipped.
                if (!CheckMemorySegmentIsAccessedWithinProject(handle, containingSegment))
                {
                    continue;
                }

                //check if handle doesn't overlap with other handles
                for (int i = handleCounter + 1; i < this.Count; i++)
                {
                    // Both handles of an overlapping pair are marked ERROR, so the later one is
                    // skipped when its own turn comes at the status check above.
                    ICalibrationHandle otherHandle = this.activeCalibrationHandles[i];
                    if (ActiveHandlesOverlap(handle, otherHandle))
                    {
                        handle.Status = CalibrationHandleStatus.ERROR;
                        otherHandle.Status = CalibrationHandleStatus.ERROR;
                        ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.Overlapping", LoggingLevel.ERROR, handle.Handle, otherHandle.Handle);
                    }
                }
            }

            if (notLocatedHandles.Count > 0)
            {
                // Joins the handle numbers into one message. Example: [3, 7] builds "3, 7, " and
                // the Substring drops the trailing ", ", leaving "3, 7".
                StringBuilder sb = new StringBuilder();
                foreach (uint handleNr in notLocatedHandles)
                {
                    sb.Append(handleNr);
                    sb.Append(", ");
                }
                string errorText = sb.ToString();
                errorText = errorText.Substring(0, errorText.Length - 2);

                ServiceProxy.Logging.AddResourceEntry("Text.CalHandle.NotLocatedInEmuRam", LoggingLevel.ERROR, errorText);
            }

            // At most one coverage check runs, chosen by the first matching version in this order.
            // Only the non-moveable check logs at ERROR level; the others log WARNING.
            if (IsLertVersionActive(LertVersions.FIXED_SIZE_NON_MOVEABLE))
            {
                CheckFlashRangesCompletelyCovered(fixedSizeNonMoveableHandles, LoggingLevel.ERROR);
            }
            else if (IsLertVersionActive(LertVersions.FLASH_RANGE_SPECIFIC))
            {
                activeFlashRangeEmuData.CheckPlausibility();
            }
            else if (IsLertVersionActive(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC))
            {
                _activeFixedFlashRangeHandler.CheckPlausibility();
                CheckFlashRangesCompletelyCovered(fixedSizeMoveableHandles, LoggingLevel.WARNING);
            }
            else if (IsLertVersionActive(LertVersions.FIXED_SIZE))
            {
                // Coverage is checked only when at least one handle has EMULATION usage. Otherwise
                // earlier coverage warnings are removed from the segments by matching the same
                // resource text.
                if (IsFixedConfiguration())
                {
                    CheckFlashRangesCompletelyCovered(fixedSizeMoveableHandles, LoggingLevel.WARNING);
                }
                else
                {
                    var correspondingResourceString = ServiceProxy.ResourceService.LoadString("Text.CalHandles.MemoryNotFullyEmulated");
                    foreach (IProjectMemorySegment projectMemSegment in projectData.ProjectMemorySegments.MemorySegment)
                    {
                        if (projectMemSegment.WarningMessage == correspondingResourceString)
                        {
                            projectMemSegment.WarningMessage = string.Empty;
                        }
                    }
                }
            }

            // CheckforOmd returns early when ECU_BUFFERED_CALIBRATION is active, and CheckforEbc
            // acts only when it is, so at most one of them sets DownloadMessage in a pass.
            CheckforOmd();
            CheckforEbc();

            UpdateValidity();
        }

        /// <summary>
        /// Runs only when the page switch method has an Omd and a handle or range based version is
        /// active. Example: FIXED_SIZE where every handle is MODEL_CALIBRATION and the PSM version
        /// is defined gives OmdWithNoHandlesNotPossible. Handles present with an undefined PSM
        /// version give PsmVersionMustBeDefinedForOmdHandles.
        /// </summary>
        private void CheckforOmd()
        {
            if (IsLertVersionActive(LertVersions.NOT_DEFINED) ||
                IsLertVersionActive(LertVersions.ECU_BUFFERED_CALIBRATION) ||
                IsLertVersionActive(LertVersions.OVERLAY_MANAGEMENT_DISABLED) ||
                projectData.PageSwitchMethod?.Omd == null)
            {
                return;
            }

            // Only selects which wording the message uses, handles or emulation ranges; the
            // conditions below are the same either way.
            bool handleBasedCalibrationMethod = IsLertVersionActive(LertVersions.FIXED_SIZE) || IsLertVersionActive(LertVersions.FIXED_SIZE_NON_MOVEABLE) || IsLertVersionActive(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC);
            bool atLeastOneHandleOrEmuRange = AtLeastOneHandleOrEmuRange();
            string resourceMessageId = String.Empty;
            if (!atLeastOneHandleOrEmuRange && projectData.PageSwitchMethod.Version != PsmVersion.NOT_DEFINED)
            {
                resourceMessageId = handleBasedCalibrationMethod ? "Text.CalHandle.OmdWithNoHandlesNotPossible" : "Text.CalHandle.OmdWithNoEmuRangeNotPossible";
            }
            else if (atLeastOneHandleOrEmuRange && projectData.PageSwitchMethod.Version == PsmVersion.NOT_DEFINED)
            {
                resourceMessageId = handleBasedCalibrationMethod ? "Text.CalHandle.PsmVersionMustBeDefinedForOmdHandles" : "Text.CalHandle.PsmVersionMustBeDefinedForOmdEmuRanges";
            }
            else if(projectData.PageSwitchMethod.Version == PsmVersion.BUFFERED_CALIBRATION)
            {
                resourceMessageId = "Text.CalHandle.PsmVersionEbcNotSupportedForCalibrationMethod";
            }

            if (!String.IsNullOrEmpty(resourceMessageId))
            {
                DownloadMessage = ServiceProxy.ResourceService.LoadString(resourceMessageId);
                ServiceProxy.Logging.AddEntry(DownloadMessage, LoggingLevel.ERROR);
                _isCorrectConfigurationForOmd = false;
            }
        }

        /// <summary>
        /// ECU buffered calibration requires the page switch method version BUFFERED_CALIBRATION;
        /// any other version stores and logs the message and marks the EBC configuration as
        /// incorrect.
        /// </summary>
        private void CheckforEbc()
        {
            string resourceMessageId = String.Empty;
            if (IsLertVersionActive(LertVersions.ECU_BUFFERED_CALIBRATION) && projectData.PageSwitchMethod.Version != PsmVersion.BUFFERED_CALIBRATION)
            {
                resourceMessageId = "Text.CalHandle.PsmVersionEbcRequired";
            }

            if (!String.IsNullOrEmpty(resourceMessageId))
            {
                DownloadMessage = ServiceProxy.ResourceService.LoadString(resourceMessageId);
                ServiceProxy.Logging.AddEntry(DownloadMessage, LoggingLevel.ERROR);
                _isCorrectConfigurationForEbc = false;
            }
        }

        /// <summary>
        /// The three fixed versions all test the same active list, counting every handle whose
        /// usage is not MODEL_CALIBRATION. RECONFIGURABLE_SIZE tests the LERT V3 emulation ranges,
        /// and FLASH_RANGE_SPECIFIC tests whether any flash specific handle has ranges. Other
        /// versions add nothing, so a set of only such versions yields false.
        /// </summary>
        private bool AtLeastOneHandleOrEmuRange()
        {
            bool atLeastOneHandleOrEmuRange = false;
            foreach (var activeLertVersion in _activeLertVersions)
            {
                switch (activeLertVersion)
                {
                    case LertVersions.FIXED_SIZE:
                    case LertVersions.FIXED_SIZE_NON_MOVEABLE:
                    case LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC:
                        // Each version found adds to the flag, so one active version with handles
                        // or ranges is enough.
                        atLeastOneHandleOrEmuRange |= activeCalibrationHandles.Any(handle => handle.Usage != CalibrationHandleUsage.MODEL_CALIBRATION);
                        break;
                    case LertVersions.RECONFIGURABLE_SIZE:
                        atLeastOneHandleOrEmuRange |= activeLertV3ConfigData.EmuRanges.Count > 0;
                        break;
                    case LertVersions.FLASH_RANGE_SPECIFIC:
                        atLeastOneHandleOrEmuRange |= activeFlashRangeEmuData.CalibrationHandles.Any(handle => handle.EmuRanges.Count > 0);
                        break;
                }
            }
            return atLeastOneHandleOrEmuRange;
        }

        /// <summary>
        /// A null or empty message is returned as null.
        /// </summary>
        public string CheckConfigDownloadValidity()
        {
            if (!String.IsNullOrEmpty(DownloadMessage))
            {
                return DownloadMessage;
            }
            return null;
        }

        /// <summary>
        /// Only the IS_OVERLAPPING status is reset, on both the configuration segment and its
        /// project segment. Other segment statuses are left alone.
        /// </summary>
        private void ResetMemorySegmentOverlaps()
        {
            foreach (IConfiguration config in this.projectData.Project.Configurations)
            {
                foreach (IConfigMemorySegment configSegment in config.ConfigData.ConfigMemorySegments.MemorySegment)
                {
                    if (configSegment.Status == MemorySegmentStatus.IS_OVERLAPPING)
                    {
                        configSegment.Status = MemorySegmentStatus.OK;
                        configSegment.ProjectMemorySegment.Status = MemorySegmentStatus.OK;
                    }
                }
            }
        }

        /// <summary>
        /// Without an MCU this check passes. For FIXED_SIZE on an MCU without the new calibration
        /// handling, the handles must match the MCU's predefined overlay segments. For
        /// FIXED_SIZE_NON_MOVEABLE, at most one handle is allowed, and it must be numbered 0.
        /// </summary>
        private bool CheckAgainstFixedLayout()
        {
            if (activeMcu == null)
            {
                return true;
            }

            bool mcuSupportsNewCalibrationHandling = activeMcu.SupportsNewCalibrationHandling() || activeMcu.SupportsNewCalibrationHandlingV2();

            if (IsLertVersionActive(LertVersions.FIXED_SIZE) &&
                activeMcu != null &&
                !mcuSupportsNewCalibrationHandling)
            {
                bool matching = true;
                bool hasPredefinedHandles = activeMcu.McuMemoryConfig.OverlaySegments != null && activeMcu.McuMemoryConfig.OverlaySegments.Length > 0;
                if (activeCalibrationHandles.Count == 0 && !hasPredefinedHandles)
                {
                    //everything ok
                    matching = true;
                }
                else if ((activeCalibrationHandles.Count == 0) ^ !hasPredefinedHandles)
                {
                    //not including or not predefined corresponding to each other
                    matching = false;
                }
                else if (activeCalibrationHandles.Count != activeMcu.McuMemoryConfig.OverlaySegments.Length ||
                    activeCalibrationHandles[0].Size != activeMcu.McuMemoryConfig.OverlaySegments[0].Size ||
                    activeCalibrationHandles[0].OriginalAddress != activeMcu.McuMemoryConfig.OverlaySegments[0].Address)
                {
                    matching = false;
                }


                // On a mismatch every handle is marked SIZE_NOT_CORRECT, and the false result
                // stops the rest of the plausibility pass.
                if (!matching)
                {
                    foreach (ICalibrationHandle handle in activeCalibrationHandles)
                    {
                        handle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                    }
                    ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.NotMatchingActiveCpu", LoggingLevel.ERROR);
                    return false;
                }
            }
            else if (IsLertVersionActive(LertVersions.FIXED_SIZE_NON_MOVEABLE))
            {
                if (activeCalibrationHandles.Count > 1)
                {
                    foreach (ICalibrationHandle handle in activeCalibrationHandles)
                    {
                        handle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                    }
                    ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.OnlyOneAccepted", LoggingLevel.ERROR);
                    return false;
                }

                // With the single handle allowed, the highest valid number is 0. Example: one
                // handle numbered 2 is marked and logged with the Single message variant.
                uint maxHandleNumber = (uint)activeCalibrationHandles.Count - 1;
                string errorMessage = maxHandleNumber == 0 ? "Text.CalHandles.InvalidHandleNumberSingle" : "Text.CalHandles.InvalidHandleNumber";
                bool valid = true;
                foreach (ICalibrationHandle handle in activeCalibrationHandles)
                {
                    if (handle.Handle > maxHandleNumber)
                    {
                        handle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                        ServiceProxy.Logging.AddResourceEntry(errorMessage, LoggingLevel.ERROR, handle.Handle, maxHandleNumber);
                        valid = false;
                    }
                }
                return valid;
            }

            return true;
        }

        /// <summary>
        /// Handles a duplicate handle number first: both handles are marked and the other checks
        /// are skipped. FIXED_SIZE applies MCU-specific size uniqueness and range checks plus the
        /// power-of-two size rule, and RECONFIGURABLE_SIZE alone applies the LERT V3 limits.
        /// Original-address overlap and alignment are checked last. Example: original address
        /// 0x80000040 with size 0x80 leaves 0x40, so the handle is NOT_ALIGNED.
        /// </summary>
        private void CheckCommonPlausibility(ICalibrationHandle handle, int i)
        {
            //if handles have the same handle number => error
            if (handleNumberMap.ContainsKey(handle.Handle))
            {
                ICalibrationHandle otherHandle = handleNumberMap[handle.Handle];
                otherHandle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                handle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                //Handle with handle number {0} exists more than once.
                ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.DuplicatedHandle", LoggingLevel.ERROR, handle.Handle);
                return;
            }
            else
            {
                // The map keeps the first handle with a number, so a third duplicate still finds
                // and marks that first one.
                handleNumberMap.Add(handle.Handle, handle);
            }

            if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE))
            {
                if (activeMcu != null)
                {
                    if (activeMcu.SupportsNewCalibrationHandlingV2())
                    {
                        if (!CheckUniqueHandleSizeV2(handle, i))
                        {
                            return;
                        }

                        CheckHandleAgainstLertV2Settings(handle);
                    }
                    else
                    {
                        // MCUs with the new calibration handling skip the uniqueness test and go
                        // to CheckHandleAgainstMcuSettings, which only checks ranges while
                        // RECONFIGURABLE_SIZE is also active.
                        if (!activeMcu.SupportsNewCalibrationHandling() &&
                            !CheckUniqueHandleSize(handle, i))
                        {
                            return;
                        }
                        CheckHandleAgainstMcuSettings(handle);
                    }
                    
                }

                // Runs for every FIXED_SIZE handle that gets this far, even without an MCU.
                CheckHandleSizeAlignment(handle);
            }
            else if (_activeLertVersions.Contains(LertVersions.RECONFIGURABLE_SIZE))
            {
                CheckHandleAgainstLertV3Settings(handle);
            }

            for (int j = i + 1; j < this.Count; j++)
            {
                ICalibrationHandle otherHandle = this.activeCalibrationHandles[j];
                CheckHandlesOverlappingOriginalAddress(handle, otherHandle);
            }

            if (!_activeLertVersions.Contains(LertVersions.FIXED_SIZE_NON_MOVEABLE) &&
                handle.OriginalAddress % handle.Size != 0)
            {
                handle.Status = CalibrationHandleStatus.NOT_ALIGNED;
                if (handle.EmulatedAddress != 0xFFFFFFFF)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.UnalignedOrigianlAddress", LoggingLevel.ERROR, 
                        handle.OriginalAddress.ToString("X"), handle.Handle, handle.Size.ToString("X"));
                }
            }
        }

        /// <summary>
        /// Compares with later handles only. The first size mismatch whose two handles are not yet
        /// marked marks both, logs once and returns false. Example: sizes [0x100, 0x100, 0x200]:
        /// index 0 and index 2 get marked, and at index 1 the already-marked index 2 produces no
        /// second log entry.
        /// </summary>
        private bool CheckUniqueHandleSize(ICalibrationHandle handle, int i)
        {
            for(int j = i + 1; j < this.Count; j++)
            {
                ICalibrationHandle otherHandle = this.activeCalibrationHandles[j];
                if(otherHandle.Size != handle.Size && otherHandle.Status != CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE && handle.Status != CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE)
                {
                    handle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                    otherHandle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                    ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.DifferentSize", LoggingLevel.ERROR, handle.Handle, otherHandle.Handle);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks number and size against the MCU HandleGroup limits only when the MCU supports the
        /// new handling and RECONFIGURABLE_SIZE is active; otherwise it returns true.
        /// </summary>
        private bool CheckHandleAgainstMcuSettings(ICalibrationHandle handle)
        {
            //check range
            if (activeMcu != null && activeMcu.SupportsNewCalibrationHandling() && IsLertVersionActive(LertVersions.RECONFIGURABLE_SIZE))
            {
                if (!HandleValid_NumberRange(handle, activeMcu.McuMemoryConfig.HandleGroup.LowerHandleRange, activeMcu.McuMemoryConfig.HandleGroup.UpperHandleRange))
                {
                    return false;
                }
                if (!HandleValid_SizeRange(handle, activeMcu.McuMemoryConfig.HandleGroup.LowerHandleSize, activeMcu.McuMemoryConfig.HandleGroup.UpperHandleSize))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckHandleAgainstLertV2Settings(ICalibrationHandle handle)
        {
            //check range
            if (activeMcu != null && activeMcu.SupportsNewCalibrationHandlingV2())
            {
                // The upper bound for the number is the handle count, not the MCU upper limit.
                // Example: four handles with a lower limit of 0 accept numbers 0 through 4.
                if (!HandleValid_NumberRange(handle, activeMcu.McuMemoryConfig.HandleGroupV2.LowerHandleRange, Convert.ToUInt64(Count)))
                {
                    return false;
                }
                if (!HandleValid_SizeRange(handle, activeMcu.McuMemoryConfig.HandleGroupV2.LowerHandleSize, activeMcu.McuMemoryConfig.HandleGroupV2.UpperHandleSize))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckHandleAgainstLertV3Settings(ICalibrationHandle handle)
        {
            if (!HandleValid_NumberRange(handle, activeLertV3ConfigData.MinimumHandleRange, activeLertV3ConfigData.MaximumHandleRange))
            {
                return false;
            }
            if (!HandleValid_SizeRange(handle, activeLertV3ConfigData.MinimumHandleSize, activeLertV3ConfigData.MaximumHandleSize))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits the list at Count / 2 and compares each handle only with later handles in its own
        /// half, so the two halves may use different sizes. Example: with Count 6 the split is 3;
        /// indexes 0 to 2 compare up to index 2, indexes 3 to 5 up to index 5. Index 3 meets both
        /// conditions, but its first loop is empty.
        /// </summary>
        private bool CheckUniqueHandleSizeV2(ICalibrationHandle handle, int i)
        {
            if (i >= 0 && i <= this.Count / 2) //First half of list
            { 
                for(int j = i + 1; j < this.Count / 2; j++)
                {
                    ICalibrationHandle otherHandle = this.activeCalibrationHandles[j];
                    if (otherHandle.Size != handle.Size && otherHandle.Status != CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE && handle.Status != CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE)
                    {
                        handle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                        otherHandle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                        ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.DifferentSize", LoggingLevel.ERROR, handle.Handle, otherHandle.Handle);
                        return false;
                    }
                }
            }

            if (i >= this.Count / 2 && i <= this.Count) // Second half of list
            { 
                for (int j = i + 1; j < this.Count; j++)
                {
                    ICalibrationHandle otherHandle = this.activeCalibrationHandles[j];
                    if (otherHandle.Size != handle.Size && otherHandle.Status != CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE && handle.Status != CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE)
                    {
                        handle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                        otherHandle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                        ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.DifferentSize", LoggingLevel.ERROR, handle.Handle, otherHandle.Handle);
                        return false;
                    }
                }
            }

            return true;
        }

        private void CheckHandleSizeAlignment(ICalibrationHandle handle)
        {
            // A size must be a power of two of at least 32. Example: 16 fails the lower bound, 48
            // is not a power of two, and 64 passes.
            if (handle.Size < 32 || !StaticAlgorithmHelper.Is2powN(handle.Size))
            {
                handle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.NotAlignedSize", LoggingLevel.ERROR, handle.Handle);
            }
        }

        private bool HandleValid_NumberRange(ICalibrationHandle handle, ulong minRange, ulong maxRange)
        {
            // Both limits are inclusive. A number out of range is marked SIZE_NOT_CORRECT, whereas
            // a size out of range below gets HANDLE_SIZE_NOT_UNIQUE.
            if (handle.Handle < minRange || handle.Handle > maxRange)
            {
                handle.Status = CalibrationHandleStatus.SIZE_NOT_CORRECT;
                ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.HandleOutOfRange", LoggingLevel.ERROR,
                    handle.Handle, minRange, maxRange);
                return false;
            }
            return true;
        }

        private bool HandleValid_SizeRange(ICalibrationHandle handle, ulong minRange, ulong maxRange)
        {
            // Inclusive limits. The size and both limits are logged as hexadecimal.
            if (handle.Size < minRange || handle.Size > maxRange)
            {
                handle.Status = CalibrationHandleStatus.HANDLE_SIZE_NOT_UNIQUE;
                ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.SizeOutOfRange", LoggingLevel.ERROR,
                    handle.Size.ToString("X"), minRange.ToString("X"), maxRange.ToString("X"));
                return false;
            }
            return true;
        }

        private void CheckHandlesOverlappingOriginalAddress(ICalibrationHandle handle, ICalibrationHandle other)
        {
            // A zero size on either side never counts as an overlap of original addresses.
            if (handle.Size > 0 && 
                other.Size > 0 &&
                RangeOperations.OverlapWithSize(handle.OriginalAddress, handle.Size, other.OriginalAddress, other.Size))
            {
                handle.Status = CalibrationHandleStatus.ERROR;
                other.Status = CalibrationHandleStatus.ERROR;
                ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.OverlappingOriginal", LoggingLevel.ERROR, handle.Handle, other.Handle);
            }
        }

        /// <summary>
        /// The first configuration that lacks the segment, or sets its access to Ignore, fails the
        /// handle. With no configurations at all the check passes.
        /// </summary>
        private bool CheckMemorySegmentIsAccessedWithinProject(ICalibrationHandle handle, IProjectMemorySegment containingSegment)
        {
            IConfiguration notAccessingConfig = null;
            foreach (IConfiguration config in projectData.Project.Configurations)
            {
                if (!IsAccessedByConfiguration(containingSegment, config))
                {
                    notAccessingConfig = config;
                    break;
                }
            }
            if (notAccessingConfig != null)
            {
                handle.Status = CalibrationHandleStatus.SEGMENT_NOT_ACCESSED;
                ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.InvalidLocated.NoAccess", LoggingLevel.ERROR, 
                    handle.EmulatedAddress.ToString("X"), handle.Handle, containingSegment.Name, notAccessingConfig.Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When no project segment contains the handle, handles on the MCU checked by
        /// IsValidEmuReg_AesEtk still get an overlap check against later handles. All other handles
        /// are marked SEGMENT_NOT_ACCESSED. The null result makes the caller skip its own overlap
        /// loop.
        /// </summary>
        private IProjectMemorySegment CheckHandleLocatedCorrectlyInMemoryLayout(int index, IProjectMemorySegments projectSegments)
        {
            ICalibrationHandle handle = this.activeCalibrationHandles[index];
            
            IProjectMemorySegment containingSegment = projectSegments.GetMatchingSegment(handle);
            if (containingSegment == null)
            {
                if (IsValidEmuReg_AesEtk(handle))
                {
                    //check if handle doesn't overlap with other handles
                    for (int i = index + 1; i < this.Count; i++)
                    {
                        ICalibrationHandle otherHandle = this.activeCalibrationHandles[i];
                       
                        if (ActiveHandlesOverlap(handle, otherHandle))
                        {
                            handle.Status = CalibrationHandleStatus.ERROR;
                            otherHandle.Status = CalibrationHandleStatus.ERROR;
                            ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.Overlapping", LoggingLevel.ERROR, handle.Handle, otherHandle.Handle);
                        }
                    }
                }
                else 
                {
                    handle.Status = CalibrationHandleStatus.SEGMENT_NOT_ACCESSED;
                    ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.InvalidLocated.NoFlash", LoggingLevel.ERROR, 
                        handle.EmulatedAddress.ToString("X"), handle.Handle);
                }
            }
            
            return containingSegment;
        }

        private bool HandleOverlappingWithMemoryLayout(ICalibrationHandle handle)
        {
            // Overlap with configuration memory only counts when the handle has an emulated
            // address other than 0xFFFFFFFF or has AUTO usage.
            bool checkOverlapWithMemorySegcecks = handle.EmulatedAddress != 0xFFFFFFFF || handle.Usage == CalibrationHandleUsage.AUTO;
            foreach (IConfiguration config in projectData.Project.Configurations)
            {
                // Each configuration is searched by the original address first, then by the
                // alternative address when that is not 0xFFFFFFFF. The first hit marks the project
                // segment IS_OVERLAPPING and ends the check; ResetMemorySegmentOverlaps clears
                // that mark at the start of the next pass.
                IConfigMemorySegment passiveSegment = config.ConfigData.ConfigMemorySegments.FindOverlappingSegment(handle.OriginalAddress, handle.Size);
                if (passiveSegment == null && handle.OriginalAddressAlternative != 0xFFFFFFFF)
                {
                    passiveSegment = config.ConfigData.ConfigMemorySegments.FindOverlappingSegment(handle.OriginalAddressAlternative, handle.Size);
                }
                if (passiveSegment != null && checkOverlapWithMemorySegcecks)
                {
                    passiveSegment.ProjectMemorySegment.Status = MemorySegmentStatus.IS_OVERLAPPING;
                    handle.Status = CalibrationHandleStatus.ERROR;
                    ServiceProxy.Logging.AddResourceEntry("Text.CalHandles.OverlappingWithMemory", LoggingLevel.ERROR, 
                        handle.Handle, passiveSegment.ProjectMemorySegment.Name);
                    return false;
                }
            }
            return true;
        }

        private void ResetAllHandleStates()
        {
            foreach (ICalibrationHandle handle in activeCalibrationHandles)
            {
                handle.Status = CalibrationHandleStatus.OK;
            }
        }

        /// <summary>
        /// Handle statuses count only while FIXED_SIZE is active, and OK and INFO both pass. Each
        /// active version then adds its own condition: LERT V3 errors, flash range data validity,
        /// full coverage for non-moveable handles, and the combined handler's validity. Failed OMD
        /// or EBC rules also make the result invalid.
        /// </summary>
        private void UpdateValidity()
        {
            isValid = true;
            //if one handle is not okay -> not valid
            foreach (ICalibrationHandle calibrationHandle in activeCalibrationHandles)
            {
                if (calibrationHandle.Status != CalibrationHandleStatus.OK &&
                    _activeLertVersions.Contains(LertVersions.FIXED_SIZE) && calibrationHandle.Status != CalibrationHandleStatus.INFO)
                {
                    isValid = false;
                    // Returning here skips the version conditions below, which would only confirm
                    // the false result.
                    return;
                }
            }
            if(_activeLertVersions.Contains(LertVersions.RECONFIGURABLE_SIZE) && activeLertV3ConfigData.ErrorMessages.Count > 0)
            {
                isValid = false;
            }

            if (_activeLertVersions.Contains(LertVersions.FLASH_RANGE_SPECIFIC) && !activeFlashRangeEmuData.IsValid)
            {
                isValid = false;
            }

            if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE_NON_MOVEABLE) && !_flashCompletelyCovered)
            {
                isValid = false;
            }

            bool fixedSizeFlashRangeSpecificIsValid = _activeFixedFlashRangeHandler != null && _activeFixedFlashRangeHandler.IsValid;
            if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC) && !fixedSizeFlashRangeSpecificIsValid)
            {
                isValid = false;
            }

            if (!_isCorrectConfigurationForOmd || !_isCorrectConfigurationForEbc)
            {
                isValid = false;
            }
        }

        /// <summary>
        /// A segment counts as accessed only if the configuration has a corresponding segment whose
        /// access is not Ignore.
        /// </summary>
        private bool IsAccessedByConfiguration(IProjectMemorySegment projectSegment, IConfiguration configuration)
        {
            IConfigMemorySegment configSegment = configuration.ConfigData.ConfigMemorySegments.GetCorrespondingMemorySegment(projectSegment);
            if (configSegment != null && configSegment.Access != MemorySegmentAccess.Ignore)
            { 
                return true;
            }
            return false;
        }

        #region auto assign functionality
        /// <summary>
        /// Delegates to the handle itself and starts no plausibility check.
        /// </summary>
        public void ResetHandle(ICalibrationHandle handle)
        {
            handle.Reset();
        }

        /// <summary>
        /// Concrete handles are reset through ResetInternal(false), other implementations through
        /// Reset. One full check then follows, and the object is marked modified.
        /// </summary>
        public void ResetAllHandles()
        {
            foreach (ICalibrationHandle handle in activeCalibrationHandles)
            {
                CalibrationHandle xctHandle = handle as CalibrationHandle;
                if (xctHandle != null)
                {
                    xctHandle.ResetInternal(false);
                }
                else 
                {
                    handle.Reset();
                }
            }            
            CheckPlausibility();
            modificationController.Modified = true;
        }

        /// <summary>
        /// Assignment runs inside a PlausibilityCheckSuppressor scope, and one full check runs
        /// after the scope ends. With no handles or no project data the method returns before that
        /// check. In the combined flash range version, nothing is assigned unless
        /// fixedConfiguration is true, but the check still runs.
        /// </summary>
        public void AutoAssignHandles(bool fixedConfiguration)
        {
            using(new PlausibilityCheckSuppressor())
            {
                if (this.Count == 0 || projectData == null)
                {
                    return;
                }

                if (IsLertVersionActive(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC))
                {   
                    if(fixedConfiguration)
                    {
                        _activeFixedFlashRangeHandler.AssignAllHandles(projectData.ProjectMemorySegments);
                    }
                }
                else
                {
                    AssignAllHandles(fixedConfiguration);
                }
            }
            CheckPlausibility();
        }

        /// <summary>
        /// Walks flash segments in ascending virtual address and packs the active handles into them
        /// in list order, aligning each start to the handle size. The virtual addresses must be
        /// distinct, since SortedList.Add throws ArgumentException on a duplicate key.
        /// </summary>
        private void AssignAllHandles(bool fixedConfiguration)
        {
            IProjectMemorySegments projectSegments = this.ProjectData.ProjectMemorySegments;

            var allFlashSegments = new SortedList<ulong, IProjectMemorySegment>();

            //Get list of all flash segments
            foreach (IProjectMemorySegment segment in projectSegments.MemorySegment)
            {
                //Add only those segments to the list that belong to the FLASH Memory region
                if (segment.Type == MemorySegmentType.Flash)
                {
                    allFlashSegments.Add(segment.VirtualAddress, segment);
                }
            }

            int handleCount = 0;
            ICalibrationHandle currentHandle = null;
            ICalibrationHandle lastHandle = null;
            foreach (var flashSegment in allFlashSegments.Values)
            {
                ulong start = flashSegment.VirtualAddress;
                while (start < flashSegment.EndAddress)
                {
                    // A new handle is taken only when the current one received an emulated
                    // address. A handle still at UInt32.MaxValue is reused at the next position,
                    // and MODEL_CALIBRATION handles are skipped on the way.
                    if (currentHandle == null || currentHandle.EmulatedAddress != UInt32.MaxValue)
                    {
                        lastHandle = currentHandle;
                        currentHandle = this.activeCalibrationHandles[handleCount++];
                        while (currentHandle.Usage == CalibrationHandleUsage.MODEL_CALIBRATION && handleCount < this.Count)
                        {
                            currentHandle = this.activeCalibrationHandles[handleCount++];
                        }
                    }

                    // Landing on a MODEL_CALIBRATION handle here means no assignable handle
                    // remains, so assignment stops.
                    if (currentHandle.Usage == CalibrationHandleUsage.MODEL_CALIBRATION)
                    {
                        return;
                    }

                    //enlarge start of current handle to align with handle to fill size
                    ulong offset = (start % currentHandle.Size);
                    // Rounds the start down to a multiple of the handle size. Example: start
                    // 0x1234 with size 0x100 gives offset 0x34 and start 0x1200.
                    if (offset != 0)
                    {
                        start -= offset;
                    }

                    // Rounding down may move the start back into the previous handle, so the start
                    // is pushed to that handle's end instead.
                    if (lastHandle != null && lastHandle.EmulatedAddress + lastHandle.Size > start)
                    {
                        //match only at the nearest memory segment not overlapped  by another handle
                        start = lastHandle.EmulatedAddress + lastHandle.Size;
                    }

                    // The handle gets this address only if its window touches the segment.
                    // Example: a segment at 0x1000 with size 0x800 and 0x400 handles yields
                    // addresses 0x1000 and 0x1400.
                    if (RangeOperations.OverlapWithSize(start, currentHandle.Size, flashSegment.VirtualAddress, flashSegment.Size))
                    {
                        currentHandle.EmulatedAddress = start;
                        currentHandle.Usage = fixedConfiguration ? CalibrationHandleUsage.EMULATION : CalibrationHandleUsage.AUTO;
                    }

                    start += currentHandle.Size;
                    // Stops as soon as the last handle has been taken, even if flash space
                    // remains.
                    if (handleCount == this.Count)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The new handle gets the minimum size for the active version and the first free handle
        /// number. The list is re-sorted by the comparer and the object is marked modified.
        /// </summary>
        public ICalibrationHandle CreateNewCalibrationHandle()
        {
            CalibrationHandle handle = CreateNewCalibrationHandleWithDefaultValues();

            this.activeCalibrationHandles.Add(handle);
            handle.SetSizeInternal(GetMinimumSize());
            handle.HandleInternal = GetFreeHandleNumber();

            this.activeCalibrationHandles.Sort(new CalibrationHandlesComparer());
            this.ModificationController.Modified = true;
            return handle;
        }

        /// <summary>
        /// New handles start with no name, UInt32.MaxValue as the alternative and emulated address,
        /// and INFO status, so they count as valid before they are placed.
        /// </summary>
        private CalibrationHandle CreateNewCalibrationHandleWithDefaultValues()
        {
            CalibrationHandle handle = new CalibrationHandle(this);
            handle.OriginalAddressAlternativeInternal = UInt32.MaxValue;
            handle.NameInternal = String.Empty;
            handle.EmulatedAddress = UInt32.MaxValue;
            handle.Status = CalibrationHandleStatus.INFO;

            handle.Usage = this.SupportsDynamicHandles ? CalibrationHandleUsage.AUTO : CalibrationHandleUsage.EMULATION;

            return handle;
        }

        /// <summary>
        /// Expects ActiveMcu to be set. Without the new calibration handling the result is 0.
        /// Otherwise it is the lowest unused number in the inclusive range: from the MCU handle
        /// group with FIXED_SIZE, else from the LERT V3 data. Example: range 1 to 4 with 1 and 2
        /// used returns 3, and a full range returns 0.
        /// </summary>
        private uint GetFreeHandleNumber()
        {
            if(!activeMcu.SupportsNewCalibrationHandling())
            {
                return 0;
            }

            uint lowerHandleRange;
            uint upperHandleRange;
            if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE))
            {
                if (activeMcu.SupportsNewCalibrationHandlingV2())
                {
                    lowerHandleRange = (uint)activeMcu.McuMemoryConfig.HandleGroupV2.LowerHandleRange;
                    upperHandleRange = (uint)activeMcu.McuMemoryConfig.HandleGroupV2.UpperHandleRange;
                }
                else
                {
                    lowerHandleRange = (uint)activeMcu.McuMemoryConfig.HandleGroup.LowerHandleRange;
                    upperHandleRange = (uint)activeMcu.McuMemoryConfig.HandleGroup.UpperHandleRange;
                }
            }
            else
            {
                lowerHandleRange = (uint)activeLertV3ConfigData.MinimumHandleRange;
                upperHandleRange = (uint)activeLertV3ConfigData.MaximumHandleRange;
            }
            for (uint i = lowerHandleRange; i <= upperHandleRange; i++)
            {
                if (GetCalibrationHandleWithHandle(i) == null)
                {
                    return i;
                }
            }
            return 0;
        }

        private object GetCalibrationHandleWithHandle(uint i)
        {
            foreach (ICalibrationHandle handle in activeCalibrationHandles)
            {
                if (handle.Handle == i)
                {
                    return handle;
                }
            }
            return null;
        }

        /// <summary>
        /// Checked in this order: V2 handle group for FIXED_SIZE, then LERT V3 minimum, then V1
        /// handle group for FIXED_SIZE. Anything else gives 0.
        /// </summary>
        private uint GetMinimumSize()
        {
            if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE) && activeMcu.SupportsNewCalibrationHandlingV2())
            {
                return (uint)activeMcu.McuMemoryConfig.HandleGroupV2.LowerHandleSize;
            }
            else if (_activeLertVersions.Contains(LertVersions.RECONFIGURABLE_SIZE))
            {
                return (uint)activeLertV3ConfigData.MinimumHandleSize;
            }
            else if (_activeLertVersions.Contains(LertVersions.FIXED_SIZE) && activeMcu.SupportsNewCalibrationHandling())
            {
                return (uint)activeMcu.McuMemoryConfig.HandleGroup.LowerHandleSize;
            }
            return 0;
        }

        /// <summary>
        /// Removes only from the active list, and marks the object modified only when something was
        /// actually removed.
        /// </summary>
        public bool RemoveCalibrationHandle(ICalibrationHandle handle)
        {
            if (this.activeCalibrationHandles.Contains(handle))
            {
                this.activeCalibrationHandles.Remove(handle);
                this.ModificationController.Modified = true;
                return true;
            }
            return false;
        }

        public void SortByHandle()
        {
            activeCalibrationHandles.Sort(new CalibrationHandlesComparer());
        }

        /// <summary>
        /// Does nothing without an MCU. Otherwise it clears the active list and prefers the MCU's
        /// default layout handles, in which case no version is activated. Failing that, it fills
        /// defaults for the requested version and activates it. Handles present while NOT_DEFINED
        /// is still active switch the set to FIXED_SIZE.
        /// </summary>
        public void LoadDefaultHandles(LertVersions defaultVersion)
        {
            if (activeMcu != null)
            {
                activeCalibrationHandles.Clear();
                if (activeMcu.McuMemoryConfig.DefaultMemoryLayout?.CalibrationHandles != null && activeMcu.McuMemoryConfig.DefaultMemoryLayout.CalibrationHandles.Length > 0)
                {
                    foreach (var modelHandle in activeMcu.McuMemoryConfig.DefaultMemoryLayout.CalibrationHandles)
                    {
                        CalibrationHandle handle = CreateNewCalibrationHandleWithDefaultValues();
                        handle.HandleInternal = modelHandle.Handle;
                        handle.OriginalAddressInternal = modelHandle.OriginalAddress;
                        handle.SetSizeInternal((uint)modelHandle.Size);
                        handle.OriginalAddressAlternativeInternal = activeMcu.GetMaskedAddress(modelHandle.OriginalAddress);
                        activeCalibrationHandles.Add(handle);
                    }
                    modificationController.Modified = true;
                }
                else
                {
                    switch (defaultVersion)
                    {
                        case LertVersions.FIXED_SIZE:
                            if (activeMcu.McuMemoryConfig.OverlaySegments != null && activeMcu.McuMemoryConfig.OverlaySegments.Length > 0)
                            {
                                FillUpWithModelData(activeMcu.McuMemoryConfig.OverlaySegments, true, false);
                            }
                            break;
                        case LertVersions.RECONFIGURABLE_SIZE:
                            if (activeLertV3ConfigData != null && activeMcu.McuMemoryConfig.OverlaySegmentBlocks != null && activeMcu.McuMemoryConfig.OverlaySegmentBlocks.Length > 0)
                            {
                                activeLertV3ConfigData.CreateDefaultEmuRanges();
                            }
                            break;
                        case LertVersions.FIXED_SIZE_NON_MOVEABLE:
                            if (activeMcu.McuMemoryConfig.DefaultFixedSizeNonMoveableOverlay != null && activeMcu.McuMemoryConfig.DefaultFixedSizeNonMoveableOverlay.Length > 0)
                            {
                                FillUpWithModelData(activeMcu.McuMemoryConfig.DefaultFixedSizeNonMoveableOverlay, true, true);
                            }
                            break;
                        case LertVersions.FLASH_RANGE_SPECIFIC:
                            if (activeFlashRangeEmuData != null && activeFlashRangeEmuData.IsValid)
                            {
                                activeFlashRangeEmuData.LoadDefaultHandles();
                            }
                            break;
                    }
                    ActivateLertVersion(defaultVersion);
                }
                if (activeCalibrationHandles.Count > 0 && _activeLertVersions.Contains(LertVersions.NOT_DEFINED))
                {
                    ActivateLertVersion(LertVersions.FIXED_SIZE);
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces the LERT V3 emulation ranges with fixed handles of one average size, clamped to
        /// the V3 size limits. Example: handle range 0 to 7 allows 8 handles, and ranges totalling
        /// 0x8000 give an average of 0x1000. If alignment keeps 0x1000, a 0x3000 range yields three
        /// handles, numbered on from the previous range.
        /// </summary>
        public void ConvertLertV3EmuRangesToFixedSize()
        {
            modificationController.BeginModification();

            ulong handleSizeMin = activeLertV3ConfigData.MinimumHandleSize;
            ulong handleSizeMax = activeLertV3ConfigData.MaximumHandleSize;
            ulong handleCountMax = activeLertV3ConfigData.MaximumHandleRange - activeLertV3ConfigData.MinimumHandleRange + 1;

            //distribute all emulation ranges with as many handles as possible (if not possible: distribute all handles)
            ulong handleNr = activeLertV3ConfigData.MinimumHandleRange;
            ulong fullSize = 0;
            foreach (IMemoryRange emuRange in activeLertV3ConfigData.EmuRanges)
            {
                fullSize += emuRange.Size;
            }
            ulong avgSize = fullSize / handleCountMax; //full bytes
            avgSize = StaticAlgorithmHelper.AlignWith2powN(avgSize);

            // FIXED_SIZE is compatible with an active RECONFIGURABLE_SIZE, so both stay active and
            // the moveable list becomes the active list before it is cleared.
            ActivateLertVersion(LertVersions.FIXED_SIZE);

            activeCalibrationHandles.Clear();

            uint emuRangeNr = 0;
            foreach (IMemoryRange emuRange in activeLertV3ConfigData.EmuRanges)
            {
                uint curHandleSize = (uint)avgSize;
                if (curHandleSize > handleSizeMax)
                {
                    curHandleSize = (uint)handleSizeMax;
                }
                else if (curHandleSize < handleSizeMin)
                {
                    // When the average is below the minimum, a range whose own size fits the
                    // limits becomes one handle of exactly that size; otherwise the minimum is
                    // used.
                    if (emuRange.Size >= handleSizeMin && emuRange.Size <= handleSizeMax)
                    {
                        curHandleSize = emuRange.Size;
                    }
                    else
                    {
                        curHandleSize = (uint)handleSizeMin;
                    }
                }
                // Integer division: any remainder of the range smaller than one handle gets no
                // handle.
                uint curHandleCount = emuRange.Size / curHandleSize;

                for (uint i = 0; i < curHandleCount; i++)
                {
                    ICalibrationHandle newHandle = new CalibrationHandle(this);
                    newHandle.Size = curHandleSize;
                    newHandle.Usage = CalibrationHandleUsage.AUTO;
                    newHandle.Name = "EMU Range " + emuRangeNr + " Region " + i.ToString();
                    newHandle.OriginalAddress = emuRange.Address + (i * curHandleSize);
                    newHandle.Handle = (uint)handleNr;
                    handleNr++;
                    this.Add(newHandle, false);
                }

                emuRangeNr++;
            }
            modificationController.EndModification();
        }

        /// <summary>
        /// Only acts while FLASH_RANGE_SPECIFIC is active. It rebuilds the moveable list from the
        /// flash specific handles and switches the set to the single
        /// FIXED_SIZE_FLASH_RANGE_SPECIFIC version, since that version is incompatible with the
        /// others. Cluster handles are split before global ones because global splitting reuses the
        /// size of handles already created.
        /// </summary>
        public void ConvertFlashRangeSpecificToFixedSize()
        {
            if (!_activeLertVersions.Contains(LertVersions.FLASH_RANGE_SPECIFIC))
            {
                //nothing to convert
                return;
            }

            using (new LongModification(modificationController))
            {
                fixedSizeMoveableHandles.Clear();
                _activeFixedFlashRangeHandler = new FixedFlashRangeSpecificHandler(this, activeFlashRangeEmuData);

                ActivateLertVersion(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC);

                List<IFlashSpecificCalibrationHandle> clusterCalibrationHandles = activeFlashRangeEmuData.CalibrationHandles.FindAll(h => h is ClusterCalibrationHandle);
                foreach (IFlashSpecificCalibrationHandle handle in clusterCalibrationHandles)
                {
                    SplitIntoFixedCalibrationHandles(handle as ClusterCalibrationHandle);
                }

                List<IFlashSpecificCalibrationHandle> globalCalibrationHandles = activeFlashRangeEmuData.CalibrationHandles.FindAll(h => h is GlobalCalibrationHandle);
                foreach (IFlashSpecificCalibrationHandle handle in globalCalibrationHandles)
                {
                    SplitIntoFixedCalibrationHandles(handle as GlobalCalibrationHandle);
                }

                activeCalibrationHandles.Sort(new CalibrationHandlesComparer());
            }
        }

        /// <summary>
        /// Reuses the size of the first existing handle when there is one, so all handles share one
        /// size. Otherwise it divides the total range size by handle.Count and clamps the result to
        /// the page size limits. Example: 0x3000 over 3 handles gives 0x1000, raised to 0x2000 if
        /// MinPageSize is 0x2000.
        /// </summary>
        private void SplitIntoFixedCalibrationHandles(GlobalCalibrationHandle handle)
        {
            uint handleSize;
            if (this.activeCalibrationHandles.Count > 0)
            {
                //use other handle sizes
                handleSize = this.activeCalibrationHandles[0].Size;
            }
            else
            {
                uint handlesSize = 0;
                foreach (IMemoryRange emuRange in handle.EmuRanges)
                {
                    handlesSize += emuRange.Size;
                }
                handleSize = handlesSize / handle.Count;
                
                //respect the Minimum_pagesize and Maximum_pagesize
                if (handleSize < handle.MinPageSize)
                {
                    handleSize = (uint) handle.MinPageSize;
                }
                else if (handleSize > handle.MaxPageSize)
                {
                    handleSize = (uint) handle.MaxPageSize;
                }

            }

            SplitFlashRangeEmuRanges(handle.EmuRanges, handle.Count, handleSize, 0, handle.StartIndex);
        }

        private void SplitIntoFixedCalibrationHandles(ClusterCalibrationHandle handle)
        {
            // The gap between handles is spacing minus page size. Example: spacing 0x1000 and page
            // size 0x400 give an offset of 0xC00, so the handles start 0x1000 apart.
            ulong offsetBetweenHandles = handle.Spacing - handle.PageSize;
            SplitFlashRangeEmuRanges(handle.EmuRanges, handle.Count, (uint)handle.PageSize, offsetBetweenHandles, handle.StartIndex);
        }

        /// <summary>
        /// Numbers handles consecutively from startIndex across all ranges. The total count is
        /// capped by maxHandleCount, and within a range a handle is placed only while its start
        /// plus handleSize stays below the range end.
        /// </summary>
        private void SplitFlashRangeEmuRanges(IList<IMemoryRange> emuRanges, uint maxHandleCount, uint handleSize, ulong addressOffset, uint startIndex)
        {
            uint handleCount = 0;
            uint nextIndex = startIndex;

            foreach (IMemoryRange emuRange in emuRanges)
            {
                for (ulong curAddress = emuRange.Address, endAddress = emuRange.Address + emuRange.Size;
                    curAddress + handleSize < endAddress && handleCount < maxHandleCount;
                    curAddress += (handleSize + addressOffset), handleCount++)
                {
                    CalibrationHandle handle = new CalibrationHandle(this);
                    handle.Size = handleSize;
                    handle.UsageInternal = CalibrationHandleUsage.EMULATION;
                    handle.Name = string.Format("EMU Range {0}", nextIndex);
                    handle.OriginalAddress = curAddress;
                    handle.Handle = nextIndex++;
                    this.Add(handle, false);
                }
            }
        }

        /// <summary>
        /// Copies the MCU HandleGroup limits into the LERT V3 data only when all four V3 limits are
        /// still zero. The copy runs with plausibility checks suppressed and inside one
        /// modification bracket.
        /// </summary>
        private void InitiallySetDefaultLertData(IMcu mcu)
        {
            //set the min/max handle ranges and sizes
            if (activeLertV3ConfigData.MinimumHandleRange == 0 && activeLertV3ConfigData.MaximumHandleRange == 0 &&
                activeLertV3ConfigData.MinimumHandleSize == 0 && activeLertV3ConfigData.MaximumHandleSize == 0
                && mcu.McuMemoryConfig.HandleGroup != null)
            {

                using (new PlausibilityCheckSuppressor())
                {
                    activeLertV3ConfigData.ModificationController.BeginModification();
#pragma warning disable 618
                    activeLertV3ConfigData.MinimumHandleRange = mcu.McuMemoryConfig.HandleGroup.LowerHandleRange;
#pragma warning restore 618

#pragma warning disable 618
                    activeLertV3ConfigData.MaximumHandleRange = mcu.McuMemoryConfig.HandleGroup.UpperHandleRange;
#pragma warning restore 618

                    activeLertV3ConfigData.MinimumHandleSize = mcu.McuMemoryConfig.HandleGroup.LowerHandleSize;
                    activeLertV3ConfigData.MaximumHandleSize = mcu.McuMemoryConfig.HandleGroup.UpperHandleSize;
                    activeLertV3ConfigData.ModificationController.EndModification();
                }
            }
        }

        /// <summary>
        /// Switching from an earlier MCU resets the set to NOT_DEFINED, so the FIXED_SIZE-dependent
        /// V2 populate below only happens on the first MCU after Populate. Unsupported versions are
        /// then adjusted and default V3 limits set. The V3 and flash range data get the MCU, and
        /// the masked alternative addresses are recomputed before the event is raised.
        /// </summary>
        private void SetMcu(IMcu mcu)
        {
            if (mcu == null)
            {
                return;
            }

            if (activeMcu != null)
            {
                _activeLertVersions.Clear();
                _activeLertVersions.Add(LertVersions.NOT_DEFINED);
            }
            activeMcu = mcu;

            if (activeMcu.SupportsNewCalibrationHandlingV2() &&
                _activeLertVersions.Contains(LertVersions.FIXED_SIZE))
            {
                activeLertV2ConfigData.Populate(activeMcu);
            }

            ApplyLertVersion();
            InitiallySetDefaultLertData(mcu);

            activeLertV3ConfigData.Mcu = mcu;
            activeFlashRangeEmuData.Mcu = mcu;
            SetMaskedAddresses();

            if (AfterCalibrationHandlesChanged != null)
            {
                AfterCalibrationHandlesChanged(this);
            }
        }

        /// <summary>
        /// Registers two sets of actions: the Active impact applies while
        /// OVERLAY_MANAGEMENT_DISABLED is active, and the Inactive impact applies while it is not.
        /// </summary>
        private void CreateSinglePageConditionalActions()
        {
            if (activeMcu == null || activeMcu.McuMemoryConfig == null || activeMcu.McuMemoryConfig.OverlaySettings == null ||
                !activeMcu.McuMemoryConfig.OverlaySettings.SinglePageSupported)
            {
                return;
            }

            ISinglePageCalibration singlePageMethod = activeMcu.McuMemoryConfig.OverlaySettings.SinglePageCalibration;
            if (singlePageMethod.ConfigurationImpact == null)
            {
                //no action necessary
                return;
            }

            CreateConditionalActions(singlePageMethod.ConfigurationImpact.Active, () => _activeLertVersions.Contains(LertVersions.OVERLAY_MANAGEMENT_DISABLED));
            CreateConditionalActions(singlePageMethod.ConfigurationImpact.Inactive, () => !_activeLertVersions.Contains(LertVersions.OVERLAY_MANAGEMENT_DISABLED));
        }

        private void CreateConditionalActions(IConfigurationImpactData impactData, Func<bool> condition)
        {
            var relevantConfigFeatures = GetRelevantConfigFeatures(impactData);
            foreach (var impactFeature in impactData.ConfigFeatures)
            {
                var sameConfigKeys = relevantConfigFeatures.Where(f => f.Key == impactFeature.Key);
                foreach (var feature in sameConfigKeys)
                {
                    // Each action writes the impact value into one matching project feature when
                    // its condition holds. C# foreach gives each lambda its own feature and
                    // impactFeature.
                    _mcuRelatedConditionActions.Add(new ConditionalAction(this, condition, () => feature.Value = impactFeature.Value));
                }
            }
        }

        private IEnumerable<IConfigFeature> GetRelevantConfigFeatures(IConfigurationImpactData impactData)
        {
            List<string> relevantKeys = new List<string>(impactData.ConfigFeatures.Select(c => c.Key));
            // Flattens the features of all configurations and keeps those whose key appears in the
            // impact data. The query is lazy and is re-evaluated each time it is enumerated.
            return projectData.Project.Configurations.SelectMany(c => c.ConfigData.ConfigFeatures.ConfigFeature).Where(f => relevantKeys.Contains(f.Key));
        }

        /// <summary>
        /// The else-if chain fixes at most one unsupported version per call. An unsupported
        /// FIXED_SIZE turns into the combined flash range version when the MCU supports flash range
        /// calibration, with default flash handles and a warning; otherwise it is deactivated.
        /// Single page mode is then considered when every configuration's model supports it.
        /// </summary>
        private void ApplyLertVersion()
        {
            IMcuMemoryConfig cfg = activeMcu.McuMemoryConfig;

            if (IsLertVersionActive(LertVersions.FIXED_SIZE) && !cfg.FixedSizeCalibrationSupported)
            {
                if (cfg.OverlaySettings.FlashRangeSpecificSupported)
                {
                    ActivateLertVersion(LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC);
                    _activeFixedFlashRangeHandler = new FixedFlashRangeSpecificHandler(this, activeFlashRangeEmuData);
                    activeFlashRangeEmuData.Mcu = activeMcu;
                    activeFlashRangeEmuData.LoadDefaultHandles();
                    ServiceProxy.Logging.AddResourceEntry("Text.FlashRangeSpecific.Upload.DefaultConfigCreated", LoggingLevel.WARNING);
                }
                else
                {
                    DeactivateLertVersion(LertVersions.FIXED_SIZE);
                }
            }
            else if (IsLertVersionActive(LertVersions.RECONFIGURABLE_SIZE) && !cfg.ReconfigurableSizeCalibrationSuported)
            {
                DeactivateLertVersion(LertVersions.RECONFIGURABLE_SIZE);
            }
            else if (IsLertVersionActive(LertVersions.FIXED_SIZE_NON_MOVEABLE) && !cfg.OverlaySettings.FixedSizeNonMoveableSupported)
            {
                DeactivateLertVersion(LertVersions.FIXED_SIZE_NON_MOVEABLE);
            }
            else if (IsLertVersionActive(LertVersions.FLASH_RANGE_SPECIFIC) && !cfg.OverlaySettings.FlashRangeSpecificSupported)
            {
                DeactivateLertVersion(LertVersions.FLASH_RANGE_SPECIFIC);
            }
            else if (IsLertVersionActive(LertVersions.OVERLAY_MANAGEMENT_DISABLED) && !cfg.OverlaySettings.SinglePageSupported)
            {
                DeactivateLertVersion(LertVersions.OVERLAY_MANAGEMENT_DISABLED);
            }
            else if (IsLertVersionActive(LertVersions.ECU_BUFFERED_CALIBRATION) && !cfg.OverlaySettings.EcuBufferedCalibrationSupported)
            {
                DeactivateLertVersion(LertVersions.ECU_BUFFERED_CALIBRATION);
            }
            
            if (SinglePageSupportedByAllConfigurations())
            {
                CheckForSinglePage();
            }
        }

        private bool SinglePageSupportedByAllConfigurations()
        {
            foreach (IConfiguration config in projectData.Project.Configurations)
            {
                // Configurations without model data do not count against single page support.
                if (config.ModelData != null)
                {
                    if (!config.ModelData.VisualParameters.OverlayLayout.SupportsCalibrationMethod(LertVersions.OVERLAY_MANAGEMENT_DISABLED.ToString()))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Activates OVERLAY_MANAGEMENT_DISABLED only when every project feature named in the
        /// Active impact already holds the impact's value. Activating it replaces every other
        /// active version, because no version is compatible with it.
        /// </summary>
        private void CheckForSinglePage()
        {
            if (activeMcu.McuMemoryConfig.OverlaySettings.SinglePageSupported &&
                activeMcu.McuMemoryConfig.OverlaySettings.SinglePageCalibration.ConfigurationImpact != null)
            {
                IConfigurationImpactData impactData = activeMcu.McuMemoryConfig.OverlaySettings.SinglePageCalibration.ConfigurationImpact.Active;
                var relevantConfigFeatures = GetRelevantConfigFeatures(impactData);
                foreach (var impactFeature in impactData.ConfigFeatures)
                {
                    var sameConfigKeys = relevantConfigFeatures.Where(f => f.Key == impactFeature.Key);
                    foreach (var feature in sameConfigKeys)
                    {
                        if (feature.Value != impactFeature.Value)
                        {
                            return;
                        }
                    }
                }
                ActivateLertVersion(LertVersions.OVERLAY_MANAGEMENT_DISABLED);
            }
        }

        /// <summary>
        /// Recomputes each concrete handle's alternative address by masking its original address
        /// with the current MCU.
        /// </summary>
        private void SetMaskedAddresses()
        {
            if (activeMcu != null)
            {
                foreach (ICalibrationHandle handle in activeCalibrationHandles)
                {
                    CalibrationHandle xctCalibrationHandle = (handle as CalibrationHandle);
                    if (xctCalibrationHandle != null)
                    {
                        xctCalibrationHandle.OriginalAddressAlternativeInternal = activeMcu.GetMaskedAddress(xctCalibrationHandle.OriginalAddress);
                    }
                }
            }
        }

        private LertV3ConfigData CreateNewLertV3DataFor(IMcu mcu)
        {
            LertV3ConfigData lertv3ConfigData = new LertV3ConfigData(this);
            lertv3ConfigData.Mcu = mcu;
            return lertv3ConfigData;

        }

        #region interface ICollection<CalibrationHandle> implementation
        /// <summary>
        /// Adds to whichever list is active, sets the handle's parent and its modification parent
        /// to this object, then re-sorts the whole list.
        /// </summary>
        public void Add(ICalibrationHandle item)
        {
            item.Parent = this;
            item.ModificationController.Parent = this;
            this.activeCalibrationHandles.Add(item);
            this.activeCalibrationHandles.Sort(new CalibrationHandlesComparer());
        }

        /// <summary>
        /// Picks the list by nonMoveable, not by the active version, so handles can be added to the
        /// list that is not currently active.
        /// </summary>
        public void Add(ICalibrationHandle item, bool nonMoveable)
        {
            item.Parent = this;
            item.ModificationController.Parent = this;
            if (nonMoveable)
            {
                this.fixedSizeNonMoveableHandles.Add(item);
                this.fixedSizeNonMoveableHandles.Sort(new CalibrationHandlesComparer());
            }
            else
            {
                this.fixedSizeMoveableHandles.Add(item);
                this.fixedSizeMoveableHandles.Sort(new CalibrationHandlesComparer());
            }
        }

        /// <summary>
        /// Clears only the active list; the other list keeps its handles.
        /// </summary>
        public void Clear()
        {
            this.activeCalibrationHandles.Clear();
        }

        public bool Contains(ICalibrationHandle item)
        {
            return this.activeCalibrationHandles.Contains(item);
        }

        public void CopyTo(ICalibrationHandle[] array, int arrayIndex)
        {
            this.activeCalibrationHandles.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.activeCalibrationHandles.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(ICalibrationHandle item)
        {
            return this.activeCalibrationHandles.Remove(item);
        }
        #endregion

        #region interface IEnumerable<CalibrationHandle> implementation
        public IEnumerator<ICalibrationHandle> GetEnumerator()
        {
            return this.activeCalibrationHandles.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.activeCalibrationHandles.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Compares emulated ranges; original addresses are checked separately in
        /// CheckHandlesOverlappingOriginalAddress.
        /// </summary>
        private bool ActiveHandlesOverlap(ICalibrationHandle handle1, ICalibrationHandle handle2)
        {
            if (RangeOperations.OverlapWithSize(handle1.EmulatedAddress, handle1.Size, handle2.EmulatedAddress, handle2.Size))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies only to an MCU with this exact type name. It looks for a non-register memory
        /// descriptor that intersects the handle's emulated range. Example: a segment at 0x1000
        /// with size 0x100 and a handle at 0x1080 with size 0x100 give start 0x1080 and end 0x10FF,
        /// which counts.
        /// </summary>
        private bool IsValidEmuReg_AesEtk(ICalibrationHandle handle)
        {
            bool isValidEmuRegByAesEtk = false;
            if (activeMcu != null && activeMcu.Type.Name == "uPD704012_SPC")
            {
                //this is a uPD704012_SPC MCU
                foreach (var segment in activeMcu.McuMemoryConfig.MemoryDescriptors)
                {
                    if (!segment.Type.Contains(MemoryDescriptorType.REGISTER))
                    {
                        ulong start = segment.Address > handle.EmulatedAddress ? segment.Address : handle.EmulatedAddress;
                        ulong end = segment.Address + segment.Size - 1 < handle.EmulatedAddress + handle.Size - 1 ? segment.Address + segment.Size - 1 : handle.EmulatedAddress + handle.Size - 1;
                        if (start < end)
                        {
                            //handle overlaps with segment: additional Emuram not available
                            isValidEmuRegByAesEtk = true;
                            break;
                        }
                    }
                }
            }
            return isValidEmuRegByAesEtk;
        }

        /// <summary>
        /// Searches the non-moveable list while that version is active and the moveable list
        /// otherwise.
        /// </summary>
        public ICalibrationHandle GetCalibrationHandle(ulong originalAddress)
        {
            return GetCalibrationHandle(originalAddress, IsLertVersionActive(LertVersions.FIXED_SIZE_NON_MOVEABLE));
        }

        /// <summary>
        /// New handles go into the non-moveable list while that version is active, into the
        /// moveable list otherwise.
        /// </summary>
        public void FillUpWithModelData(IFixedOverlaySegment[] modelHandles)
        {
            FillUpWithModelData(modelHandles, IsLertVersionActive(LertVersions.FIXED_SIZE_NON_MOVEABLE));
        }

        public IModificationController ModificationController
        {
            get { return modificationController; }
        }

        /// <summary>
        /// Ignored without an MCU or when the identifier is unchanged. With RECONFIGURABLE_SIZE
        /// active, the LERT V3 data is checked too and validity recomputed, so that check's result
        /// is included.
        /// </summary>
        public void SetMemoryConfigIdentifier(string identifier)
        {
            if (activeMcu != null && identifier != memoryConfigIdentifier)
            {
                memoryConfigIdentifier = identifier;
                CheckPlausibility();
                if (_activeLertVersions.Contains(LertVersions.RECONFIGURABLE_SIZE))
                {
                    this.LertV3ConfigData.CheckPlausibility();
                    UpdateValidity();
                }
            }
        }

        /// <summary>
        /// Stale coverage warnings are cleared from every segment first. Each flash segment becomes
        /// an inclusive range tagged with its segment, and each handle becomes its inclusive
        /// emulated range. Uncovered parts for which IsSeizedOnce holds mark their segment with the
        /// warning and add its name to one log entry. Example: flash 0x0 to 0xFFFF with handles
        /// covering 0x0 to 0x7FFF is not covered.
        /// </summary>
        private void CheckFlashRangesCompletelyCovered(CalibrationHandlesList handles, LoggingLevel logLevel)
        {
            List<IAddressRange> progFlashMemSegs = new List<IAddressRange>();
            List<IAddressRange> emuRanges = new List<IAddressRange>();
            List<IAddressRange> notCovered;

            string notCoveredMemSegsMsg = ServiceProxy.ResourceService.LoadString("Text.CalHandles.MemoryNotFullyEmulated");

            foreach (IProjectMemorySegment projectMemSegment in projectData.ProjectMemorySegments.MemorySegment)
            {
                if (projectMemSegment.WarningMessage == notCoveredMemSegsMsg)
                {
                    projectMemSegment.WarningMessage = string.Empty;
                }

                if (projectMemSegment.Type != MemorySegmentType.Flash)
                {
                    continue;
                }
                var segmentRange = new AddressRange(projectMemSegment.VirtualAddress, projectMemSegment.VirtualAddress + projectMemSegment.Size - 1);
                segmentRange.AddSeizure(projectMemSegment);
                progFlashMemSegs.Add(segmentRange);
            }

            foreach (ICalibrationHandle handle in handles)
            {
                emuRanges.Add(new AddressRange(handle.EmulatedAddress, handle.EmulatedAddress + handle.Size - 1));
            }

            bool covered = AddressRange.RangeSetCompletelyCovered(progFlashMemSegs, emuRanges, out notCovered);

            if (!covered)
            {
                List<string> notCoveredMemSegNames = new List<string>();
                foreach (var r in notCovered)
                {
                    if (r.IsSeizedOnce)
                    {
                        IProjectMemorySegment seg = (IProjectMemorySegment)r.Seizures[0];
                        notCoveredMemSegNames.Add(seg.Name);
                        seg.WarningMessage = notCoveredMemSegsMsg;
                    }
                }

                string notCompletelyCoveredText = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.FlashRangesNotCovered");
                string text = String.Format(notCompletelyCoveredText, string.Join(",", notCoveredMemSegNames));
                ServiceProxy.Logging.AddEntry(text, logLevel);
            }

            _flashCompletelyCovered = covered;
        }

        /// <summary>
        /// True when a fixed version is active and at least one active handle has EMULATION usage.
        /// Every other case, including an empty list, gives false.
        /// </summary>
        public bool IsFixedConfiguration()
        {
            bool isFixedConfiguration = false;

            var fixedLertVersions = new[]{LertVersions.FIXED_SIZE, LertVersions.FIXED_SIZE_NON_MOVEABLE, LertVersions.FIXED_SIZE_FLASH_RANGE_SPECIFIC};
            if (fixedLertVersions.Any(v => _activeLertVersions.Contains(v)))
            {
                foreach (ICalibrationHandle currentCalHandle in activeCalibrationHandles)
                {
                    isFixedConfiguration |= (currentCalHandle.Usage == CalibrationHandleUsage.EMULATION);
                }
            }

            return isFixedConfiguration;
        }

        public bool IsLertVersionActive(LertVersions version)
        {
            return _activeLertVersions.Contains(version);
        }

        /// <summary>
        /// Discards the old actions, rebuilds them for the current MCU and fires them at once.
        /// </summary>
        public void CreateConditionalActions()
        {
            _mcuRelatedConditionActions.Clear();

            CreateSinglePageConditionalActions();

            _mcuRelatedConditionActions.TriggerActions();
        }

        public void Sort(IComparer<ICalibrationHandle> comparer)
        {
            activeCalibrationHandles.Sort(comparer);
        }

        /// <summary>
        /// Only FIXED_SIZE and RECONFIGURABLE_SIZE may be active together. Any other active
        /// version, NOT_DEFINED included, makes every new version incompatible. Example:
        /// {FIXED_SIZE} accepts RECONFIGURABLE_SIZE and rejects FIXED_SIZE_NON_MOVEABLE.
        /// </summary>
        private bool IsCompatibleWithActiveVersions(LertVersions versionToCheck)
        {
            if (ActiveLertVersions.Contains(versionToCheck))
            {
                return true;
            }

            bool isCompatibleWithActiveVersions = true;
            foreach (LertVersions activeVersion in ActiveLertVersions)
            {
                switch (activeVersion)
                {
                    case LertVersions.FIXED_SIZE:
                        if (versionToCheck != LertVersions.RECONFIGURABLE_SIZE)
                        {
                            isCompatibleWithActiveVersions = false;
                        }
                        break;
                    case LertVersions.RECONFIGURABLE_SIZE:
                        if (versionToCheck != LertVersions.FIXED_SIZE)
                        {
                            isCompatibleWithActiveVersions = false;
                        }
                        break;
                    default:
                        isCompatibleWithActiveVersions = false;
                        break;
                }
            }
            return isCompatibleWithActiveVersions;
        }
    }
}
