/*
 * Holds a LERT v3 calibration configuration: handle range and handle size limits plus a list of
 * emulation ranges, read from and written to the reconfigurable calibration section of
 * ETK_XETK_DATA. Each OnModified event from its controller reruns CheckPlausibility. When LERT v3
 * is active, that check validates the limits against each other and against the MCU HandleGroup.
 * It then checks each emulation range against MCU trace memory, trace buffers and project memory
 * segments. Results go into ErrorMessages, the per-range ErrorMessages and Status (None, Warning
 * or Error), and conflicting memory segments are marked with an error status.
 */
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.ASC;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public class LertV3ConfigData : Modifiable, ILertV3ConfigData
    {
        /// <summary>
        /// Public event used to indicate that the plausibility check has been performed.
        /// </summary>
        public event VoidEventHandler PlausibilityChecked;

        #region Class Members

        /// <summary>
        /// Contains a reference to all calibration handles to allow access
        /// to the project data.
        /// </summary>
        private readonly ICalibrationHandles m_calibrationHandles;

        /// <summary>
        /// Contains the list of all emulation ranges.
        /// </summary>
        private readonly List<IMemoryRange> m_emuRanges;

        /// <summary>
        /// Contains the error messages of the last plausibility check.
        /// </summary>
        private readonly HashSet<string> errorMessages;

        /// <summary>
        /// The maximum handle range.
        /// </summary>
        private ulong maximumHandleRange;

        /// <summary>
        /// The maximum handle size.
        /// </summary>
        private ulong maximumHandleSize;

        /// <summary>
        /// The minimum handle range.
        /// </summary>
        private ulong minimumHandleRange;

        /// <summary>
        /// The minimum handle size.
        /// </summary>
        private ulong minimumHandleSize;

        /// <summary>
        /// Store the MCU configuration.
        /// </summary>
        private IMcu mcu;

        /// <summary>
        /// Result of the last completed internal check; reset to None when a check starts, and left
        /// unchanged while checks are suppressed.
        /// </summary>
        private LertV3StatusType _status;
        #endregion

        public LertV3ConfigData(ICalibrationHandles parent)
        {
            // initialize modification controller
            ModificationController.Owner = this;
            ModificationController.Parent = parent; // register parent to forward modification events

            // Kept as the parent calibration handles object; the check uses it for the LERT
            // version test and to reach the project data behind the trace and memory layout rules.
            m_calibrationHandles = parent;
            m_emuRanges = new List<IMemoryRange>();
            errorMessages = new HashSet<string>();

            // The value setters below do not call CheckPlausibility themselves; the check runs for
            // them only through this handler when the controller raises its event.
            ModificationController.OnModifiedEventHandler += OnModified;

            _status = LertV3StatusType.None;
        }

        /// <summary>
        /// Performs the plausibility check whenever the object is modified.
        /// </summary>
        private void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            CheckPlausibility();
        }

        /// <summary>
        /// Reflects the last internal check. It is Error for a broken limit, or for an emulation
        /// range outside MCU trace memory or overlapping a trace buffer. It is Warning for a range
        /// in conflict with a project memory segment. Otherwise, or when LERT v3 is inactive, it is
        /// None.
        /// </summary>
        public LertV3StatusType Status { get { return _status; } }

        /// <summary>
        /// Gets the list of all emulation ranges.
        /// </summary>
        public IList<IMemoryRange> EmuRanges
        {
            get
            {
                return m_emuRanges;
            }
        }

        /// <summary>
        /// Gets or sets the maximum handle range.
        /// </summary>
        public ulong MaximumHandleRange
        {
            get
            {
                return maximumHandleRange;
            }

            set
            {
                if (maximumHandleRange != value)
                {
                    maximumHandleRange = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum handle size.
        /// </summary>
        public ulong MaximumHandleSize
        {
            get
            {
                return maximumHandleSize;
            }

            set
            {
                if (maximumHandleSize != value)
                {
                    maximumHandleSize = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum handle range.
        /// </summary>
        public ulong MinimumHandleRange
        {
            get
            {
                return minimumHandleRange;
            }

            set
            {
                if (minimumHandleRange != value)
                {
                    minimumHandleRange = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum handle size.
        /// </summary>
        public ulong MinimumHandleSize
        {
            get
            {
                return minimumHandleSize;
            }
            set
            {
                if (minimumHandleSize != value)
                {
                    minimumHandleSize = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Mcu Configuration for all LERT v3 Configs.
        /// </summary>
        public IMcu Mcu
        {
            get { return this.mcu; }
            set
            {
                // Unlike the value setters, replacing the MCU calls CheckPlausibility directly and
                // does not set Modified.
                if (this.mcu != value)
                {
                    this.mcu = value;
                    CheckPlausibility();
                }
            }
        }

        /// <summary>
        /// Gets the error messages.
        /// </summary>
        public ICollection<string> ErrorMessages
        {
            get
            {
                // Returns the live set, which each check clears and refills; because it is a
                // HashSet, identical texts from several ranges appear only once.
                return errorMessages;
            }
        }

        /// <summary>
        /// Populate the object with the data from the ETK_XETK_DATA from the project file.
        /// </summary>
        /// <param name="ohiData">The ETK_XETK_DATA assigned to the object with the project data.</param>
        public void Populate(ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS ohiData)
        {
            // A null argument changes nothing. The limits go straight into the fields and ranges
            // are appended to the existing list without clearing it; this method itself sets no
            // Modified and runs no check.
            if (null != ohiData)
            {
                minimumHandleRange = ohiData.HANDLE_RANGE_LOWER;
                maximumHandleRange = ohiData.HANDLE_RANGE_UPPER;
                minimumHandleSize = ohiData.PAGE_SIZE_MIN;
                maximumHandleSize = ohiData.PAGE_SIZE_MAX;

                foreach (ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE range in ohiData.RANGES)
                {
                    IMemoryRange memoryRange = new MemoryRange();
                    memoryRange.Address = (uint)range.START_ADDRESS;
                    memoryRange.Size = (uint)range.SIZE;
                    // Each range gets this object as its parent, like the ranges created by
                    // AddNewEmuRange and CreateDefaultEmuRanges.
                    memoryRange.ModificationController.Parent = this;
                    EmuRanges.Add(memoryRange);
                }
            }
        }

        /// <summary>
        /// Extract all data from the object into the ETK_XETK_DATA object.
        /// </summary>
        /// <param name="ohiData">The ETK_XETK_DATA where the receiving the project data.</param>
        /// <param name="useForDownload">If true, the emulation ranges are not extracted.</param>
        public void ExtractData(ETK_XETK_DATA ohiData, bool useForDownload)
        {
            // Missing RECONFIGURABLE_CALIBRATION_METHOD and CALIBRATION_SETTINGS sections are
            // created; existing ones are reused and only the fields set below are overwritten.
            if (ohiData.RECONFIGURABLE_CALIBRATION_METHOD == null)
            {
                ohiData.RECONFIGURABLE_CALIBRATION_METHOD = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD();
            }

            if (ohiData.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS == null)
            {
                ohiData.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS();
            }

            ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS configData = ohiData.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS;

            configData.HANDLE_RANGE_LOWER = minimumHandleRange;
            configData.HANDLE_RANGE_UPPER = maximumHandleRange;
            configData.PAGE_SIZE_MIN = minimumHandleSize;
            configData.PAGE_SIZE_MAX = maximumHandleSize;

            // On the download path, RANGES and RANGES_COUNT keep whatever the target object
            // already held.
            if (useForDownload)
            {
                return;
            }

            configData.RANGES_COUNT = (uint)m_emuRanges.Count();
            configData.RANGES = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE[configData.RANGES_COUNT];

            // Ranges are copied into new RANGE elements in list order, and the array length equals
            // RANGES_COUNT.
            int index = 0;
            foreach (IMemoryRange range in m_emuRanges)
            {
                configData.RANGES[index] = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE();
                configData.RANGES[index].START_ADDRESS = range.Address;
                configData.RANGES[index].SIZE = range.Size;
                index++;
            }
        }

        /// <summary>
        /// Perform a plausibility check on itself.
        /// </summary>
        public void CheckPlausibility()
        {
            // While checks are suppressed, neither the internal check nor PlausibilityChecked
            // runs, so ErrorMessages and Status keep the previous results.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            // The internal check and the event both run inside the PG_FullEmuConfig
            // CategoryManager, which is disposed afterwards even if either of them throws.
            using (new CategoryManager(Categories.PG_FullEmuConfig))
            {
                CheckPlausibilityInternal();
                if (null != PlausibilityChecked)
                {
                    PlausibilityChecked();
                }
            }
        }


        private void CheckPlausibilityInternal()
        {
            // Starting from an empty set and None means that a passing check leaves ErrorMessages
            // empty and Status None; an inactive LERT v3 returns with exactly that result.
            errorMessages.Clear();
            _status = LertV3StatusType.None;

            // With LERT v3 inactive nothing else is checked. The min/max consistency rules that
            // follow run before the MCU test, so they still apply with no MCU assigned, e.g. a
            // minimum size of 0x800 against a maximum of 0x400.
            if (!this.m_calibrationHandles.IsLertVersionActive(DORSAVEL.XCT.BLC.Model.LertVersions.Version3))
            {
                return;
            }

            // Performing LERT plausibility check only (LERT v3)
            if (maximumHandleSize < minimumHandleSize)
            {
                // Every early return below that adds an error message sets Status to Error first.
                string errorMessage = LoadErrorMessage("MaximumHandleSizeSmallerMinimum");
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                _status = LertV3StatusType.Error;
                return;
            }
            else if (maximumHandleRange < minimumHandleRange)
            {
                // With a single string argument, the LoadErrorMessage overload without params is
                // chosen, so the resource text is returned unformatted.
                string errorMessage = LoadErrorMessage("MaximumHandleRangeSmallerMinimum");
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                _status = LertV3StatusType.Error;
                return;
            }

            // Without an MCU or a HandleGroup the check ends here, which skips the MCU limit rules
            // and all emulation range checks.
            if (null == mcu || mcu.McuMemoryConfig.HandleGroup == null)
            {
                return;
            }

            // check handle range
            if (minimumHandleRange < mcu.McuMemoryConfig.HandleGroup.LowerHandleRange)
            {
                // The MCU rules run in a fixed order and the first violation ends the check, so at
                // most one limit message is recorded. Range messages use decimal values and size
                // messages use hexadecimal.
                string errorMessage = LoadErrorMessage("MinimumHandleRange", minimumHandleRange, mcu.McuMemoryConfig.HandleGroup.LowerHandleRange);
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                _status = LertV3StatusType.Error;
                return;
            }
            else if (maximumHandleRange > mcu.McuMemoryConfig.HandleGroup.UpperHandleRange)
            {
                string errorMessage = LoadErrorMessage("MaximumHandleRange", maximumHandleRange, mcu.McuMemoryConfig.HandleGroup.UpperHandleRange);
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                _status = LertV3StatusType.Error;
                return;
            }

            // check handle size
            if (minimumHandleSize < mcu.McuMemoryConfig.HandleGroup.LowerHandleSize)
            {
                string errorMessage = LoadErrorMessageHex("MinimumHandleSize", minimumHandleSize, mcu.McuMemoryConfig.HandleGroup.LowerHandleSize);
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                _status = LertV3StatusType.Error;
                return;
            }
            else if (maximumHandleSize > mcu.McuMemoryConfig.HandleGroup.UpperHandleSize)
            {
                string errorMessage = LoadErrorMessageHex("MaximumHandleSize", maximumHandleSize, mcu.McuMemoryConfig.HandleGroup.UpperHandleSize);
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                _status = LertV3StatusType.Error;
                return;
            }

            _status = errorMessages.Count > 0 ? LertV3StatusType.Error : _status;

            // Each range's own messages are cleared just before it is checked. The loop stops at
            // the first failing range, so later ranges are not examined and keep the messages from
            // earlier checks.
            foreach (IMemoryRange r in this.m_emuRanges)
            {
                r.ErrorMessages.Clear();

                // An MCU placement or trace buffer failure counts as an Error and is tested before
                // the memory layout, so a range failing both reports only the MCU message.
                if (!CheckEmuRangeLocationAgainstMcu(r))
                {
                    _status = LertV3StatusType.Error;
                    return;
                }

                if (!CheckEmuRangeLocationAgainstMemoryLayout(r))
                {
                    // A memory segment conflict only turns None into Warning and leaves an
                    // existing Error in place.
                    _status = _status == LertV3StatusType.None ? LertV3StatusType.Warning : _status;
                    return;
                }
            }
        }

        /// <summary>
        /// Passes when the MCU has no memory descriptors. Otherwise FindMemoryDescriptor must
        /// return a TraceMemory descriptor for the range's address and size, and in a Trace2Ram
        /// project the range must also not overlap any trace buffer.
        /// </summary>
        private bool CheckEmuRangeLocationAgainstMcu(IMemoryRange emuRange)
        {
            // find a memory segment that is same or bigger
            if (mcu.McuMemoryConfig.MemoryDescriptors != null)
            {
                ITraceBufferContainer tc = mcu.McuMemoryConfig.TraceBuffers;

                if (mcu.McuMemoryConfig.FindMemoryDescriptor(emuRange.Address, emuRange.Size, MemoryDescriptorType.TraceMemory) == null)
                {
                    // Despite its name, this holds the last byte address: an Address of 0x80000000
                    // with a Size of 0x1000 gives 0x80000FFF, and both addresses go into the
                    // message as hex.
                    uint startAddress = emuRange.Address + emuRange.Size - 1;
                    string errorMessage = LoadErrorMessage("InvalidEmuRangeLocation", emuRange.Address.ToString("X"), startAddress.ToString("X"));
                    emuRange.ErrorMessages.Add(errorMessage);
                    errorMessages.Add(errorMessage);
                    ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                    return false;
                }
                else if (m_calibrationHandles.ProjectData.Project.IsTrace2Ram)
                {
                    // Only the first overlapping buffer is reported; its end address is computed
                    // the same way, start plus size minus one.
                    ITraceBuffer overlappingBuffer = tc.FirstOverlapingBuffer(emuRange.Address, emuRange.Size);
                    if (overlappingBuffer != null)
                    {
                        ulong endOverlappingBufferAddress = overlappingBuffer.Address + overlappingBuffer.Size - 1;
                        string errorMessage = LoadErrorMessage("OverlapsWithTraceBuffer",
                            emuRange.Address.ToString("X"), overlappingBuffer.Address.ToString("X"), endOverlappingBufferAddress.ToString("X"));
                        emuRange.ErrorMessages.Add(errorMessage);
                        errorMessages.Add(errorMessage);
                        ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Asks the project memory segments for one that FindContainingSegment returns for the
        /// range. If there is one, that segment and every configuration memory segment referring to
        /// the same instance are set to ERROR, and a message naming the segment is added to the
        /// range and to this object.
        /// </summary>
        private bool CheckEmuRangeLocationAgainstMemoryLayout(IMemoryRange emuRange)
        {
            IProjectData projectData = m_calibrationHandles.ProjectData;

            IProjectMemorySegment conflictingProjectSegment =
                projectData.ProjectMemorySegments.FindContainingSegment(emuRange.Address, emuRange.Size);

            // conflict detected!
            if (null != conflictingProjectSegment)
            {
                conflictingProjectSegment.Status = MemorySegmentStatus.ERROR;

                IProject project = projectData.Project;

                // Matches by reference to the conflicting project segment, across the memory
                // segments of every configuration.
                IConfigMemorySegment[] allConfigMemorySegments = project.Configurations
                    .SelectMany(c => c.ConfigData.ConfigMemorySegments.MemorySegment)
                    .Where(s => s.ProjectMemorySegment == conflictingProjectSegment)
                    .ToArray();

                foreach (var mem in allConfigMemorySegments)
                {
                    // invalidate the segment in all configurations
                    mem.Status = MemorySegmentStatus.ERROR;
                }

                // report warning in the range dialog box
                string errorMessage = LoadErrorMessage("OverlapsWithMemorySegment",
                    emuRange.Address.ToString("X"), conflictingProjectSegment.Name);
                emuRange.ErrorMessages.Add(errorMessage);
                errorMessages.Add(errorMessage);
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves "Text.LertV3.Plausibility." plus the rule name through
        /// ServiceProxy.ResourceService and formats the given arguments into its placeholders in
        /// order.
        /// </summary>
        private string LoadErrorMessage(string errorString, params object[] args)
        {
            var resourceName = string.Format("Text.LertV3.Plausibility.{0}", errorString);
            var result = ServiceProxy.ResourceService.LoadString(resourceName);
            result = string.Format(result, args);

            return result;
        }

        /// <summary>
        /// Used when there is nothing to format: the text is returned as loaded, so braces in it
        /// are not interpreted.
        /// </summary>
        private string LoadErrorMessage(string errorString)
        {
            var resourceName = string.Format("Text.LertV3.Plausibility.{0}", errorString);
            var result = ServiceProxy.ResourceService.LoadString(resourceName);

            return result;
        }

        /// <summary>
        /// Formats both values as uppercase hexadecimal without a prefix, e.g. 65536 as "10000".
        /// </summary>
        private string LoadErrorMessageHex(string errorString, ulong objectValue, ulong mcuValue)
        {
            var resourceName = string.Format("Text.LertV3.Plausibility.{0}", errorString);
            var result = ServiceProxy.ResourceService.LoadString(resourceName);
            result = string.Format(result, objectValue.ToString("X"), mcuValue.ToString("X"));

            return result;
        }

        public void AddNewEmuRange()
        {
            // The new range keeps the MemoryRange defaults, and the Modified flag is set only
            // after it is already in the list, so the check that follows sees it.
            var memoryRange = new MemoryRange();
            memoryRange.ModificationController.Parent = this;
            m_emuRanges.Add(memoryRange);
            ModificationController.Modified = true;
        }

        public void RemoveEmuRange(IMemoryRange range)
        {
            // Marks the object modified even when the range was not in the list and nothing was
            // removed.
            m_emuRanges.Remove(range);
            ModificationController.Modified = true;
        }

        public void CreateDefaultEmuRanges()
        {
            // Existing ranges are removed even when the MCU has no overlay blocks; in that case
            // the list stays empty and a modification is raised. A null mcu throws here.
            m_emuRanges.Clear(); // clear the existing ranges

            // Define the amount of emulation ranges that needs to be defined, defined by the MCU family.
            IFixedOverlaySegment[] blocks = mcu.McuMemoryConfig.OverlaySegmentBlocks;

            if (blocks == null || blocks.Length == 0)
            {
                ModificationController.Modified = true;
                return;
            }

            // The range additions sit between BeginModification and EndModification of this
            // object's controller, whereas the empty-block path sets Modified directly.
            ModificationController.BeginModification();

            // Creates one range per MCU overlay block, in block order, with this object as parent
            // and the block's address (cast to uint) and size.
            foreach (IFixedOverlaySegment block in blocks)
            {
                var emuRange = new MemoryRange();
                emuRange.ModificationController.Parent = this;
                emuRange.Address = (uint)block.Address;
                emuRange.Size = block.Size;
                m_emuRanges.Add(emuRange);
            }

            ModificationController.EndModification();
        }

        public void ConvertEmuRangesToFixedSize()
        {
            // Delegates entirely to ConvertLertV3EmuRangesToFixedSize on the parent calibration
            // handles object.
            m_calibrationHandles.ConvertLertV3EmuRangesToFixedSize();
        }
    }
}
