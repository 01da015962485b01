/*
 * Keeps the list of cluster and global flash-range calibration handles for a project and checks
 * them against the active MCU's memory descriptors and the project's memory segments. Handles are
 * added by Populate from ETK_XETK_DATA, by CreateCalibrationHandle, or by LoadDefaultHandles from
 * the MCU defaults, and ExtractData writes them back. CheckPlausibility runs when the MCU changes,
 * on modification events, and after a handle is created or deleted. It runs a chain of checks
 * whose results are ANDed into isValid, while each failing check attaches messages to the handles
 * or ranges involved and logs an error. Most checks read activeMcu, and the coverage check reads
 * projectData, so Mcu and ProjectData must be set before a check runs.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.ASC.Logging;
    using DORSAVEL.XCT.BLC.Model;
    using FunctionLibrary;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Modifiable supplies the ModificationController whose modification events are routed to
    /// OnModified in the constructor.
    /// </summary>
    internal class FlashRangeSpecificEmuConfigData : Modifiable, IFlashRangeSpecificEmuConfigData, IMemoryLayoutTableDependent
    {
        /// <summary>
        /// Handles in insertion order; the checks walk this list and write their messages onto
        /// these handle objects and their ranges.
        /// </summary>
        private List<IFlashSpecificCalibrationHandle> m_calibHandles;
        /// <summary>
        /// Source of the memory segments used by FlashRangesCompletelyCovered; it can only be set
        /// through the write-only ProjectData property.
        /// </summary>
        private IProjectData projectData;
        private HashSet<string> errorMessages;
        /// <summary>
        /// MCU whose memory descriptors and overlay settings the checks compare against; it is
        /// changed only through Mcu, which reruns the check.
        /// </summary>
        private IMcu activeMcu;
        /// <summary>
        /// Owner that CheckPlausibility queries for whether BINSUITE is active; no check runs while
        /// it reports false.
        /// </summary>
        private ICalibrationHandles parent;

        /// <summary>
        /// Raised at the end of LoadDefaultHandles, and by Populate when the data contains a
        /// flash-range section, so listeners can rebuild from the new handle list.
        /// </summary>
        public event VoidEventHandler HandlesInitialized;

        /// <summary>
        /// Outcome of the last check run that was not skipped. It starts true and keeps its old
        /// value while checks are suppressed or BINSUITE is inactive.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// The handle list starts empty and projectData starts null until the ProjectData setter is
        /// used.
        /// </summary>
        public FlashRangeSpecificEmuConfigData(ICalibrationHandles handles)
        {
            this.isValid = true;
            this.m_calibHandles = new List<IFlashSpecificCalibrationHandle>();
            this.errorMessages = new HashSet<string>();
            this.projectData = null;
            // From here on, any modification this object's controller reports reruns
            // CheckPlausibility through OnModified.
            base.ModificationController.OnModifiedEventHandler += new ModificationEventHandler(this.OnModified);
            this.parent = handles;
        }

        public IProjectData ProjectData
        {
            set
            {
                this.projectData = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. Adding to it directly skips the parent link and the
        /// plausibility run that CreateCalibrationHandle performs.
        /// </summary>
        public List<IFlashSpecificCalibrationHandle> CalibrationHandles
        {
            get
            {
                return this.m_calibHandles;
            }
        }

        /// <summary>
        /// Backed by a HashSet, so adding the same text twice keeps one entry.
        /// </summary>
        public ICollection<string> ErrorMessages
        {
            get
            {
                return this.errorMessages;
            }
        }

        public IMcu Mcu
        {
            get
            {
                return this.activeMcu;
            }
            set
            {
                // Interface operands compare by reference, so assigning the MCU that is already
                // set does not rerun the check.
                if (this.activeMcu != value)
                {
                    this.activeMcu = value;
                    this.CheckPlausibility();
                }
            }
        }

        /// <summary>
        /// Returns early, leaving isValid unchanged and not raising PlausibilityChecked, when
        /// PlausiCheckEnabled is false or the parent reports BINSUITE inactive. Otherwise it runs
        /// the check chain and raises the event inside a CategoryManager scope for
        /// Categories.Project, and that scope is disposed only after the subscribers return.
        /// </summary>
        public void CheckPlausibility()
        {
            if (!FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            if (!this.parent.IsLertVersionActive(LertVersions.BINSUITE))
            {
                return;
            }

            using (new FunctionLibrary.CategoryManager(Categories.Project))
            {
                this.CheckPlausibilityInternal();

                if (this.PlausibilityChecked != null)
                {
                    this.PlausibilityChecked();
                }
            }
        }

        /// <summary>
        /// Resets isValid to true, lets every handle run its own check, and marks the collection
        /// invalid if any handle then holds messages. Only after that do the collection-level
        /// checks run, so their messages are added to the handles after each handle's own check.
        /// </summary>
        private void CheckPlausibilityInternal()
        {
            this.isValid = true;
            foreach (IFlashSpecificCalibrationHandle fhandle in this.CalibrationHandles)
            {
                fhandle.CheckPlausibility();
                if (fhandle.ErrorMessages.Count != 0)
                {
                    isValid = false;
                }
            }

            // Non-short-circuit &= on bool means every check below runs and adds its messages even
            // after an earlier one has already failed.
            isValid &= AtLeastOneHandleExists();
            isValid &= OverlayNumberSupported();
            isValid &= AreIndexesNonOverlapping();
            isValid &= AreEmuRangesNonOverlapping();
            isValid &= AreEmuRangesValid();
            isValid &= AreFlashRangesValid();
            isValid &= AreTargetFlashRangesNonOverlapping();
            isValid &= FlashRangesValidForCluster();
            isValid &= FlashRangesCompletelyCovered();
        }

        /// <summary>
        /// An empty list fails. The message is only logged because there is no handle to attach it
        /// to.
        /// </summary>
        private bool AtLeastOneHandleExists()
        {
            if (this.CalibrationHandles.Count == 0)
            {
                var message = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.NoHandles");
                ServiceProxy.Logging.AddEntry(message, LoggingLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expands each handle into the indexes StartIndex to StartIndex+Count-1 and adds them to a
        /// single set. All stops at the first index that is already present. Example: handle A with
        /// StartIndex 0 and Count 4 claims 0–3. Handle B with StartIndex 2 collides at 2, so B, the
        /// later handle in list order, gets the message, and the method returns false without
        /// checking the remaining handles. A handle with Count 0 claims no index.
        /// </summary>
        private bool AreIndexesNonOverlapping()
        {
            HashSet<UInt32> indexList = new HashSet<uint>();
            foreach (var handle in CalibrationHandles)
            {
                var currentRange = Enumerable.Range((int)handle.StartIndex, (int)handle.Count).Select(i => (UInt32)i).ToList();
                if (!currentRange.All(x => indexList.Add(x)))
                {
                    var plausiMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.IndexesNotUnique");
                    handle.ErrorMessages.Add(plausiMessage);

                    ServiceProxy.Logging.AddEntry(plausiMessage, LoggingLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pools the emulation ranges of all handles, sorts them by start address, and sweeps the
        /// list while keeping maxAddr, the last byte of the previous range in sorted order. A range
        /// that starts at or below that byte overlaps it. Example: 0x1000 with size 0x100 ends at
        /// 0x10FF, so a next range at 0x10FF is flagged and one at 0x1100 is not. Only the later
        /// range of each pair and its owning handle get the message.
        /// </summary>
        private bool AreEmuRangesNonOverlapping()
        {
            bool retval = true;

            List<IMemoryRange> emuRangeList = new List<IMemoryRange>();
            // Maps each range object back to the handle that owns it, so the handle can be flagged
            // together with the range.
            Dictionary<IMemoryRange, IFlashSpecificCalibrationHandle> emuRangeHandleAssigment = new Dictionary<IMemoryRange, IFlashSpecificCalibrationHandle>();

            foreach (var handle in CalibrationHandles)
            {
                foreach (var range in handle.EmuRanges)
                {
                    emuRangeList.Add(range);
                    emuRangeHandleAssigment[range] = handle;
                }
            }

            // List.Sort is not stable, so when two ranges share a start address, which one is
            // treated as the later one is unspecified.
            emuRangeList.Sort((i1, i2) => i1.Address < i2.Address ? -1 : i1.Address > i2.Address ? 1 : 0);
            long? maxAddr = null;
            foreach (var emuRange in emuRangeList)
            {
                if (maxAddr != null && emuRange.Address <= maxAddr)
                {
                    var plausibiltyMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.OverlappingEmulationRanges");
                    emuRange.ErrorMessages.Add(plausibiltyMessage);
                    emuRangeHandleAssigment[emuRange].ErrorMessages.Add(plausibiltyMessage);

                    ServiceProxy.Logging.AddEntry(plausibiltyMessage, LoggingLevel.Error);
                    retval = false;
                }
                // Inclusive end, for example 0x2000 + 0x400 - 1 = 0x23FF.
                maxAddr = emuRange.Address + emuRange.Size - 1;
            }

            return retval;
        }

        /// <summary>
        /// Builds two allowed sets from the MCU descriptors: Emulation descriptors for cluster
        /// handles and Shared descriptors for global handles. Because of the else, a descriptor
        /// typed as both counts only as Emulation. Each emulation range of a handle must lie fully
        /// inside the union of its allowed set. Otherwise a message naming the range and the
        /// allowed ranges goes to the range, the handle and the log, and the loop continues.
        /// </summary>
        private bool AreEmuRangesValid()
        {
            bool retval = true;
            const string rangeFormat = "0x{0:X8}-0x{1:X8}";
            List<IAddressRange> emuRanges = new List<IAddressRange>();
            List<IAddressRange> globalEmuRanges = new List<IAddressRange>();

            // Descriptor ranges are inclusive on both ends, matching how the handle ranges are
            // built below.
            foreach (IMemoryDescriptor mem in activeMcu.McuMemoryConfig.MemoryDescriptors)
            {
                if (mem.Type.Contains(MemoryDescriptorType.Emulation))
                {
                    var start = mem.Address;
                    var end = mem.Address + mem.Size - 1;
                    emuRanges.Add(new AddressRange(start, end));
                }

                else if (mem.Type.Contains(MemoryDescriptorType.Shared))
                {
                    var start = mem.Address;
                    var end = mem.Address + mem.Size - 1;
                    globalEmuRanges.Add(new AddressRange(start, end));
                }
            }

            // With neither kind described there is nothing to compare against, so the check
            // passes. If only one kind is missing, handles of that kind are compared against an
            // empty list.
            if(globalEmuRanges.Count == 0 && emuRanges.Count == 0)
            {
                return true;
            }

            foreach(var handle in CalibrationHandles)
            {
                foreach(var emuRange in handle.EmuRanges)
                {
                    List<IAddressRange> eRange = new List<IAddressRange>();
                    eRange.Add(new AddressRange(emuRange.Address, emuRange.Address + emuRange.Size - 1));
                    List<IAddressRange> notCoveredRanges;
                    List<IAddressRange> validRanges = new List<IAddressRange>();

                    // A handle that implements neither interface keeps the empty validRanges
                    // created above.
                    if (handle is IClusterCalibrationHandle)
                    {
                        validRanges = emuRanges;
                    }
                    else if (handle is IGlobalCalibrationHandle)
                    {
                        validRanges = globalEmuRanges;
                    }

                    // notCoveredRanges is not used here; only the pass or fail result matters.
                    if (!AddressRange.RangeSetCompletelyCovered(eRange,validRanges,out notCoveredRanges))
                    {
                        string plausibiltyMessage = null;
                        if (handle is IClusterCalibrationHandle)
                        {
                            plausibiltyMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.ClusterEmulationRangeInvalid");
                        }
                        else if (handle is IGlobalCalibrationHandle)
                        {
                            plausibiltyMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.GlobalEmulationRangeInvalid");

                        }
                        // X8 pads to eight hex digits, so address 0x200000 with size 0x1000 prints
                        // as 0x00200000-0x00200FFF.
                        string addrRange = string.Format(rangeFormat, emuRange.Address, emuRange.Address + emuRange.Size - 1);
                        List<string> flashRangeStrings = new List<string>();
                        validRanges.ForEach(r => flashRangeStrings.Add(string.Format(rangeFormat, r.StartAddress, r.EndAddress)));

                        // The offending range is format argument 0, and the comma-joined allowed
                        // ranges are argument 1.
                        var message = string.Format(plausibiltyMessage, addrRange, string.Join(",", flashRangeStrings));
                        emuRange.ErrorMessages.Add(message);
                        handle.ErrorMessages.Add(message);

                        ServiceProxy.Logging.AddEntry(message, LoggingLevel.Error);
                        retval = false;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Every target range of every handle, cluster or global, must lie fully inside the union
        /// of the Flash-typed descriptors. A failing range and its handle get a message carrying
        /// the range text, and the loop goes on with the remaining ranges.
        /// </summary>
        private bool AreFlashRangesValid()
        {
            bool retval = true;
            const string rangeFormat = "0x{0:X8}-0x{1:X8}";
            List<IAddressRange> flashRanges = new List<IAddressRange>();

            foreach (IMemoryDescriptor mem in activeMcu.McuMemoryConfig.MemoryDescriptors)
            {
                if (mem.Type.Contains(MemoryDescriptorType.Flash))
                {
                    var start = mem.Address;
                    var end = mem.Address + mem.Size - 1;
                    flashRanges.Add(new AddressRange(start, end));
                }
            }

            foreach (var handle in CalibrationHandles)
            {
                foreach (var flashRange in handle.TargetRanges)
                {
                    List<IAddressRange> fRange = new List<IAddressRange>();
                    fRange.Add(new AddressRange(flashRange.Address, flashRange.Address + flashRange.Size - 1));
                    List<IAddressRange> notCoveredRanges;
                    // An MCU without Flash descriptors yields an empty list, so every target range
                    // is tested against nothing.
                    if (!AddressRange.RangeSetCompletelyCovered(fRange, flashRanges, out notCoveredRanges))
                    {
                        var plausibiltyMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.TargetFlashRangeInvalid");
                        var addrRange = string.Format(rangeFormat, flashRange.Address, flashRange.Address + flashRange.Size - 1);
                        var message = string.Format(plausibiltyMessage, addrRange);
                        flashRange.ErrorMessages.Add(message);
                        handle.ErrorMessages.Add(message);

                        ServiceProxy.Logging.AddEntry(message, LoggingLevel.Error);
                        retval = false;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Uses the same sorted sweep as AreEmuRangesNonOverlapping, but only over the target
        /// ranges of cluster handles. Target ranges of global handles are left out, so they are
        /// never reported as overlapping here.
        /// </summary>
        private bool AreTargetFlashRangesNonOverlapping()
        {
            bool retval = true;

            List<IMemoryRange> flashRangeList = new List<IMemoryRange>();
            Dictionary<IMemoryRange, IFlashSpecificCalibrationHandle> flashRangeHandleAssigment = new Dictionary<IMemoryRange, IFlashSpecificCalibrationHandle>();

            foreach (var handle in CalibrationHandles)
            {
                if (handle is IClusterCalibrationHandle)
                {
                    foreach (var range in handle.TargetRanges)
                    {
                        flashRangeList.Add(range);
                        flashRangeHandleAssigment[range] = handle;
                    }
                }
            }

            flashRangeList.Sort((i1, i2) => i1.Address < i2.Address ? -1 : i1.Address > i2.Address ? 1 : 0);
            long? maxAddr = null;
            foreach (var emuRange in flashRangeList)
            {
                if (maxAddr != null && emuRange.Address <= maxAddr)
                {
                    var plausibiltyMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.OverlappingTargetFlashRanges");
                    emuRange.ErrorMessages.Add(plausibiltyMessage);
                    flashRangeHandleAssigment[emuRange].ErrorMessages.Add(plausibiltyMessage);

                    ServiceProxy.Logging.AddEntry(plausibiltyMessage, LoggingLevel.Error);
                    retval = false;
                }
                maxAddr = emuRange.Address + emuRange.Size - 1;
            }

            return retval;
        }

        /// <summary>
        /// Counts handles by concrete class and compares the counts with the controller limits in
        /// the MCU overlay settings. When FlashRangeSpecificSupported is false, both limits stay 0,
        /// so any handle of either kind fails. When a limit is exceeded, every handle of that kind
        /// gets the message, formatted with the limit as argument 0 and the actual count as
        /// argument 1. For example, 3 cluster handles against a limit of 2 flags all 3.
        /// </summary>
        private bool OverlayNumberSupported()
        {
            uint nrOfClusters = 0;
            uint nrOfGlobalHandles = 0;
            uint nrOfClustersSupported = 0;
            uint nrOfGlobalControllersSupported = 0;
            bool retval = true;
            if (this.activeMcu.McuMemoryConfig.OverlaySettings.FlashRangeSpecificSupported)
            {
                nrOfClustersSupported = this.activeMcu.McuMemoryConfig.OverlaySettings.FlashRangeSettings.NumClusterControllersSupported;
                nrOfGlobalControllersSupported = this.activeMcu.McuMemoryConfig.OverlaySettings.FlashRangeSettings.NumGlobalControllersSupported;
            }

            foreach (IFlashSpecificCalibrationHandle handle in CalibrationHandles)
            {
                if (handle is ClusterCalibrationHandle)
                {
                    nrOfClusters++;
                }
                else if (handle is GlobalCalibrationHandle)
                {
                    nrOfGlobalHandles++;
                }
            }

            // Cluster and global limits are tested independently, so both messages can be produced
            // in one run.
            if (nrOfClusters > nrOfClustersSupported)
            {
                var plausimessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.TooManyClusterOverlaysDefined");
                plausimessage = string.Format(plausimessage, nrOfClustersSupported, nrOfClusters);

                foreach (IFlashSpecificCalibrationHandle handle in CalibrationHandles)
                {
                    if (handle is ClusterCalibrationHandle)
                    {
                        ((handle as ClusterCalibrationHandle).ErrorMessages).Add(plausimessage);
                    }
                }

                retval = false;
                ServiceProxy.Logging.AddEntry(plausimessage, ASC.Logging.LoggingLevel.Error);
            }

            if (nrOfGlobalHandles > nrOfGlobalControllersSupported)
            {
                var plausimessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.TooManyGlobalOverlaysDefined");
                plausimessage = string.Format(plausimessage, nrOfGlobalControllersSupported, nrOfGlobalHandles);

                foreach (IFlashSpecificCalibrationHandle handle in CalibrationHandles)
                {
                    if (handle is GlobalCalibrationHandle)
                    {
                        ((handle as GlobalCalibrationHandle).ErrorMessages).Add(plausimessage);
                    }
                }

                retval = false;
                ServiceProxy.Logging.AddEntry(plausimessage, ASC.Logging.LoggingLevel.Error);
            }

            return retval;
        }

        /// <summary>
        /// Maps the Flash and Emulation descriptors that belong to a cluster to their cluster
        /// number. For each cluster handle it gathers the cluster numbers of all descriptors that
        /// its emulation or target ranges intersect. Example: an emulation range in cluster 1 and a
        /// target range in cluster 2 give {1, 2}, which fails. Intersecting only cluster 1, or no
        /// clustered descriptor at all, passes.
        /// </summary>
        protected bool FlashRangesValidForCluster()
        {
            bool retval = true;

            var flashRange2join = new Dictionary<IAddressRange, ulong>();
            var emuRanges2join = new Dictionary<IAddressRange, ulong>();

            foreach (IMemoryDescriptor mem in activeMcu.McuMemoryConfig.MemoryDescriptors)
            {
                // UInt64.MaxValue marks a descriptor without a cluster, so it cannot add a cluster
                // number to any handle's set.
                if (mem.ClusterNumber == UInt64.MaxValue)
                {
                    continue; // not atached to any cluster
                }

                if (mem.Type.Contains(MemoryDescriptorType.Flash))
                {
                    var start = mem.Address;
                    var end = mem.Address + mem.Size - 1;
                    flashRange2join.Add(new AddressRange(start, end), mem.ClusterNumber);
                }
                else if (mem.Type.Contains(MemoryDescriptorType.Emulation))
                {
                    var start = mem.Address;
                    var end = mem.Address + mem.Size - 1;
                    emuRanges2join.Add(new AddressRange(start, end), mem.ClusterNumber);
                }
            }

            foreach (var handle in CalibrationHandles)
            {
                // Global handles are exempt from this check.
                if (handle is IGlobalCalibrationHandle)
                {
                    continue;
                }

                HashSet<UInt64> clustersUsedByHandle = new HashSet<ulong>();

                foreach (var emuRange in handle.EmuRanges)
                {
                    AddressRange range = new AddressRange(emuRange.Address, emuRange.Address + emuRange.Size - 1);
                    foreach (var pair in emuRanges2join)
                    {
                        if (pair.Key.Intersects(range))
                        {
                            clustersUsedByHandle.Add(pair.Value);
                        }
                    }
                }

                foreach (var flashRange in handle.TargetRanges)
                {
                    AddressRange range = new AddressRange(flashRange.Address, flashRange.Address + flashRange.Size - 1);
                    foreach (var pair in flashRange2join)
                    {
                        if (pair.Key.Intersects(range))
                        {
                            clustersUsedByHandle.Add(pair.Value);
                        }
                    }
                }

                // check if the ranges overlap with ranges of different clusters. overlapping with 0 ranges allowed;
                if (clustersUsedByHandle.Count > 1)
                {
                    retval = false;
                    var plausibiltyMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.ClusteredEmulationFlashMismatch");
                    handle.ErrorMessages.Add(plausibiltyMessage);
                    ServiceProxy.Logging.AddEntry(plausibiltyMessage, LoggingLevel.Error);
                }
            }

            return retval;
        }

        /// <summary>
        /// Turns every Code, Data and VALIDATION segment into an inclusive range tagged with its
        /// segment and requires the union of all handles' target ranges to cover them. Uncovered
        /// pieces that are seized exactly once contribute their segment's name. The joined names
        /// fill a single message that goes to every handle. projectData is dereferenced directly,
        /// so ProjectData must be set first.
        /// </summary>
        protected bool FlashRangesCompletelyCovered()
        {
            List<IAddressRange> memSegmentRanges = new List<IAddressRange>();
            List<IAddressRange> definedFlashRanges = new List<IAddressRange>();

            // collect all read addresses
            foreach (IProjectMemorySegment memSegment in projectData.ProjectMemorySegments.MemorySegment)
            {
                if (memSegment.Type == MemorySegmentType.Code ||
                    memSegment.Type == MemorySegmentType.Data ||
                    memSegment.Type == MemorySegmentType.VALIDATION)
                {
                    IAddressRange tmprange = new AddressRange(memSegment.VirtualAddress, memSegment.VirtualAddress + memSegment.Size - 1);
                    // The segment attached here is read back below to name the segment in the
                    // message.
                    tmprange.AddSeizure(memSegment);
                    memSegmentRanges.Add(tmprange);
                }
            }

            // add all Target Ranges of the handles
            foreach (var handle in this.CalibrationHandles)
            {
                foreach (var targetRange in handle.TargetRanges)
                {
                    definedFlashRanges.Add(new AddressRange(targetRange.Address, targetRange.Address + targetRange.Size - 1));
                }
            }

            // RangeSetCompletelyCovered fills notcoveredRanges with the pieces of the segment
            // ranges that the target ranges do not cover.
            bool retval = AddressRange.RangeSetCompletelyCovered(memSegmentRanges, definedFlashRanges, out List<IAddressRange> notcoveredRanges);
            if (!retval)
            {
                var inputFilesWithErrors = new List<string>();
                foreach(IAddressRange range in notcoveredRanges)
                {
                    // we also want to report the segments that are partially uncovered
                    if (range.IsSeizedOnce)
                    {
                        // Seizures[0] is the segment attached by the AddSeizure call above. Pieces
                        // that are not seized exactly once add no name, so the name list can be
                        // empty.
                        var segment = (IProjectMemorySegment)(range.Seizures[0]);
                        inputFilesWithErrors.Add(segment.Name);
                    }
                }
                var plausibilityMessage = ServiceProxy.ResourceService.LoadString("Text.FlashRangeSpecific.Plausibility.FlashRangesNotCovered");
                var message = string.Format(plausibilityMessage, string.Join(",", inputFilesWithErrors));
                // The gap cannot be pinned on a single handle, so every handle gets the message.
                foreach (var handle in this.CalibrationHandles) {
                    handle.ErrorMessages.Add(message);
                }
                ServiceProxy.Logging.AddEntry(message, LoggingLevel.Error);
            }

            return retval;
        }

        /// <summary>
        /// Raised at the end of every check run that was not skipped, after isValid has been
        /// updated.
        /// </summary>
        public event VoidEventHandler PlausibilityChecked;
        #region IPortableConfigFile implementation

        /// <summary>
        /// Writes the handles only when at least one exists and the flash-range section is still
        /// null. An existing section is left as it is, and with no handles no section is created.
        /// Handles are split by concrete class into cluster and global arrays, each in list order.
        /// </summary>
        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            if (this.CalibrationHandles.Count > 0 && ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD == null)
            {
                ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD = new ETK_XETK_DATAFLASHRANGE_SPECIFIC_CALIBRATION_METHOD();

                List<ClusterOverlay> clusterOverlays = new List<ClusterOverlay>();
                List<GlobalOverlay> globalOverlays = new List<GlobalOverlay>();

                foreach (IFlashSpecificCalibrationHandle handle in this.CalibrationHandles)
                {
                    if (handle is ClusterCalibrationHandle)
                    {
                        clusterOverlays.Add((handle as ClusterCalibrationHandle).ExtractData());
                    }
                    else if (handle is GlobalCalibrationHandle)
                    {
                        globalOverlays.Add((handle as GlobalCalibrationHandle).ExtractData());
                    }
                }

                ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.CLUSTER_OVERLAY = clusterOverlays.ToArray();
                ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.GLOBAL_OVERLAY = globalOverlays.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// A handle that is not in the list is ignored. After removal, the remaining handles
        /// re-check themselves and then the collection check runs, subject to its gates. Removing
        /// the last handle makes that run fail AtLeastOneHandleExists.
        /// </summary>
        public void DeleteCalibrationHandle(IFlashSpecificCalibrationHandle handle)
        {
            if (this.CalibrationHandles.Contains(handle))
            {
                this.CalibrationHandles.Remove(handle);
                foreach (IFlashSpecificCalibrationHandle h in this.CalibrationHandles)
                {
                    h.CheckPlausibility();
                }
                CheckPlausibility();
            }
        }

        /// <summary>
        /// Appends rather than replaces. Handles built from cluster overlays are added first, then
        /// those from global overlays, after any handles already in the list. No plausibility check
        /// runs here.
        /// </summary>
        public void Populate(ETK_XETK_DATA ohiData)
        {
            if (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD != null)
            {
                if (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.CLUSTER_OVERLAY != null)
                {
                    foreach (ClusterOverlay clusterOverlay in ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.CLUSTER_OVERLAY)
                    {
                        ClusterCalibrationHandle handle = new ClusterCalibrationHandle();
                        handle.Populate(clusterOverlay);
                        CalibrationHandles.Add(handle);
                    }
                }

                if (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.GLOBAL_OVERLAY != null)
                {
                    foreach (GlobalOverlay globalOverlay in ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.GLOBAL_OVERLAY)
                    {
                        GlobalCalibrationHandle handle = new GlobalCalibrationHandle();
                        handle.Populate(globalOverlay);
                        CalibrationHandles.Add(handle);
                    }
                }
                // Fires only when the flash-range section exists, even if both overlay arrays are
                // null.
                HandlesInitialized?.Invoke();
            }
        }

        /// <summary>
        /// Links the new handle's ModificationController to this object, appends the handle, runs
        /// the collection check, then lets every handle re-check itself, and finally marks this
        /// object modified. The handle is returned with default settings and no ranges; callers
        /// such as LoadDefaultHandles fill them in afterwards.
        /// </summary>
        public IFlashSpecificCalibrationHandle CreateCalibrationHandle(FlashRangeSpecificHandleType type)
        {
            IFlashSpecificCalibrationHandle flashRangeSpecificCalibrationHandle = null;
            switch (type)
            {
                case FlashRangeSpecificHandleType.Cluster:
                    flashRangeSpecificCalibrationHandle = new ClusterCalibrationHandle();
                    break;
                case FlashRangeSpecificHandleType.Global:
                    flashRangeSpecificCalibrationHandle = new GlobalCalibrationHandle();
                    break;
            }

            flashRangeSpecificCalibrationHandle.ModificationController.Parent = this;
            this.CalibrationHandles.Add(flashRangeSpecificCalibrationHandle);
            // The collection check runs before the loop below, so this run's first pass already
            // includes the new handle.
            CheckPlausibility();
            foreach (IFlashSpecificCalibrationHandle handle in CalibrationHandles)
            {
                handle.CheckPlausibility();
            }
            this.ModificationController.Modified = true;
            return flashRangeSpecificCalibrationHandle;
        }

        /// <summary>
        /// Reruns the check on every modification event from this object's controller, under the
        /// same suppression and BINSUITE gates.
        /// </summary>
        private void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            CheckPlausibility();
        }

        /// <summary>
        /// Clears the list first, so without an MCU, a memory config or default handles, the result
        /// is an empty list. Each default model handle becomes a handle through
        /// CreateCalibrationHandle, its settings are copied, and copies of its emulation and target
        /// ranges are added. The whole process is bracketed by BeginModification and
        /// EndModification, and HandlesInitialized fires in every case.
        /// </summary>
        public void LoadDefaultHandles()
        {
            this.m_calibHandles.Clear();
            this.ModificationController.BeginModification();

            if (this.activeMcu != null && this.activeMcu.McuMemoryConfig != null && this.activeMcu.McuMemoryConfig.DefaultFlashRangeSpecificHandles != null)
            {
                // Opens a PlausibilityCheckSuppressor scope, the class whose PlausiCheckEnabled
                // flag CheckPlausibility consults, so the checks triggered inside
                // CreateCalibrationHandle do not assess handles whose settings and ranges are not
                // copied yet.
                using (new FunctionLibrary.PlausibilityCheckSuppressor())
                {
                    foreach (IFlashRangeSpecificModelHandle handle in this.activeMcu.McuMemoryConfig.DefaultFlashRangeSpecificHandles)
                    {
                        FlashRangeSpecificCalibrationHandle newHandle = null;

                        if (handle is IClusterCalibrationModelHandle)
                        {
                            var clusterHandle = handle as IClusterCalibrationModelHandle;
                            // The cast holds because CreateCalibrationHandle builds a
                            // ClusterCalibrationHandle for the Cluster type; the same applies to
                            // Global below.
                            var cHandle = (ClusterCalibrationHandle)this.CreateCalibrationHandle(FlashRangeSpecificHandleType.Cluster);
                            cHandle.Count = clusterHandle.Count;
                            cHandle.GroupSize = clusterHandle.GroupSize;
                            cHandle.PageSize = clusterHandle.PageSize;
                            cHandle.Spacing = clusterHandle.Spacing;
                            cHandle.StartIndex = clusterHandle.StartIndex;
                            newHandle = cHandle;
                        }
                        else if (handle is IGlobalCalibrationModelHandle)
                        {
                            var globalHandle = handle as IGlobalCalibrationModelHandle;
                            var cHandle = (GlobalCalibrationHandle)this.CreateCalibrationHandle(FlashRangeSpecificHandleType.Global);
                            cHandle.Count = globalHandle.Count;
                            cHandle.MaxPageSize = globalHandle.MaxPageSize;
                            cHandle.MinPageSize = globalHandle.MinPageSize;
                            cHandle.StartIndex = globalHandle.StartIndex;
                            newHandle = cHandle;
                        }

                        // A model handle of neither kind produces no new handle, and its ranges
                        // are dropped.
                        if (newHandle != null)
                        {
                            foreach (var emuRange in handle.EmuRanges)
                            {
                                // A fresh MemoryRange is built from Address and Size, so the new
                                // handle never holds the model's range objects.
                                var mr = new MemoryRange();
                                mr.Address = emuRange.Address;
                                mr.Size = emuRange.Size;
                                newHandle.AddNewEmuRange(mr);
                            }
                            foreach (var targetRange in handle.TargetRanges)
                            {
                                var mr = new MemoryRange();
                                mr.Address = targetRange.Address;
                                mr.Size = targetRange.Size;
                                newHandle.AddNewFlashRange(mr);
                            }
                        }
                    }
                }

                // Runs after the suppressor scope is disposed, so this one run sees the complete
                // default set.
                this.CheckPlausibility();
            }

            this.ModificationController.EndModification();

            HandlesInitialized?.Invoke();
        }

        /// <summary>
        /// Reports the result of the last check run that was not skipped. A value set here lasts
        /// until the next run resets it.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
            set
            {
                this.isValid = value;
            }
        }

        public void SetMemoryConfigIdentifier(string identifier)
        {
        }
    }
}
