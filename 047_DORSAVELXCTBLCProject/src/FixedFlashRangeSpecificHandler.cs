/*
 * Checks and assigns the emulated addresses of calibration handles against a flash-range-specific
 * configuration. CheckPlausibility runs when the handle collection changes or when the
 * configuration raises its own PlausibilityChecked event. For each handle with an emulated
 * address, it finds the first configured flash-range handle whose emu ranges contain the handle's
 * original range, then tests the emulated address against that handle's target ranges.
 * AssignAllHandles merges adjacent Local and Shared memory segments, then places the fixed handles
 * found in each flash-range handle's emu ranges inside its target ranges, cluster handles before
 * global ones, with one shared list of taken ranges.
 */
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public class FixedFlashRangeSpecificHandler : IFixedFlashRangeSpecificHandler
    {
        /// <summary>
        /// Source of the flash-range handles; both its PlausibilityChecked event and the handle
        /// collection's change event re-run the check.
        /// </summary>
        private readonly IFlashRangeSpecificEmuConfigData          _flashRangeSpecificConfig;
        private readonly CalibrationHandles                        _calibrationHandles;

        /// <summary>
        /// Raised at the end of every check that is not suppressed.
        /// </summary>
        public event VoidEventHandler PlausibilityChecked;

        public FixedFlashRangeSpecificHandler(CalibrationHandles         calibrationHandles,
                                              IFlashRangeSpecificEmuConfigData flashRangeSpecificConfig)
        {
            _flashRangeSpecificConfig = flashRangeSpecificConfig;
            _flashRangeSpecificConfig.PlausibilityChecked += CheckPlausibility;

            _calibrationHandles = calibrationHandles;
            _calibrationHandles.AfterCalibrationHandlesChanged += CheckPlausibility;
        }

        public IFlashRangeSpecificEmuConfigData FlashRangeSpecificConfig => _flashRangeSpecificConfig;

        public ICalibrationHandles CalibrationHandles => _calibrationHandles;

        /// <summary>
        /// Valid only when both the handle collection and the configuration report valid.
        /// </summary>
        public bool IsValid => _calibrationHandles.Valid && _flashRangeSpecificConfig.IsValid;

        public void CheckPlausibility()
        {
            // When checks are suppressed, the method returns at once, so no handle status changes
            // and PlausibilityChecked is not raised.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            using (new CategoryManager(Categories.ProjectConfigCreator))
            {
                foreach (var handle in _calibrationHandles)
                {
                    // uint.MaxValue marks a handle without an emulated address; such handles are
                    // not checked. A handle that passes both tests keeps whatever status it
                    // already had.
                    if (handle.EmulatedAddress != uint.MaxValue)
                    {
                        // The lookup uses the original address and size, not the emulated address.
                        var flashRangeHandle = GetCorrespondingFlashRangeHandle(handle);

                        if (flashRangeHandle == null)
                        {
                            // emulated address is set, but it couldn't be found in any Fixed-Flash-Range
                            ServiceProxy.Logging.AddResourceEntry("Text.FlashRangeSpecific.Plausibility.Fixed.InvalidEmuRange",
                                                                  LoggingLevel.Error,
                                                                  "0x" + handle.OriginalAddress.ToString("X"),
                                                                  handle.Handle);
                            handle.Status = CalibrationHandleStatus.IcpCheckFailed;
                            // Skips the target-range test, because there is no flash-range handle
                            // to test against.
                            continue;
                        }

                        var memorRange = flashRangeHandle.TargetRanges as List<IMemoryRange>;
                        // Passes size 0, so only the emulated start address is tested, while the
                        // emu-range lookup passes the handle's full size.
                        var covered = memorRange.Find(r => r.CoversRange((uint)handle.EmulatedAddress, 0u));
                        if (covered == null)
                        {
                            // emulated address is set, but it isn't covered by any target range of the corresponding flash-range handle
                            ServiceProxy.Logging.AddResourceEntry("Text.FlashRangeSpecific.Plausibility.Fixed.InvalidClusterFlashRange",
                                                                  LoggingLevel.Error,
                                                                  "0x" + handle.OriginalAddress.ToString("X"),
                                                                  handle.Handle);
                            handle.Status = CalibrationHandleStatus.IcpCheckFailed;
                        }
                    }
                }
            }

            // Raised after all handles are processed, even when nothing failed or the collection
            // is empty.
            PlausibilityChecked?.Invoke();
        }

        /// <summary>
        /// Returns the first flash-range handle, in configuration order, that has any emu range
        /// covering the handle's whole original range; returns null when none does.
        /// </summary>
        private IFlashSpecificCalibrationHandle GetCorrespondingFlashRangeHandle(ICalibrationHandle handle)
        {
            foreach (var flashRangeHandle in _flashRangeSpecificConfig.CalibrationHandles)
            {
                var emuRanges = flashRangeHandle.EmuRanges as List<IMemoryRange>;
                var covered = emuRanges.Find(r => r.CoversRange((uint)handle.OriginalAddress, handle.Size));
                if (covered != null)
                {
                    return flashRangeHandle;
                }
            }

            return null;
        }

        /// <summary>
        /// Adapter matching the AfterCalibrationHandlesChanged signature; the handles argument is
        /// ignored because the check always walks the stored collection.
        /// </summary>
        private void CheckPlausibility(ICalibrationHandles handles)
        {
            CheckPlausibility();
        }

        public void AssignAllHandles(IProjectMemorySegments memorySegments)
        {
            // Get all DATA-Memory segments
            var  dataMemorySegments = memorySegments.MemorySegment.FindAll(m => m.Type == MemorySegmentType.Local || m.Type == MemorySegmentType.Shared);
            // FindAll returns a new list, so the sort inside CombineMemorySegments does not
            // reorder memorySegments.MemorySegment.
            var  coveredRanges      = CombineMemorySegments(dataMemorySegments);

            // Range coverage (already assigned ranges)
            var  localCoveredRanges = new List<AddressRange>();

            // All EmulatedAddress writes below happen inside this LongModification on the handle
            // collection's ModificationController.
            using (new LongModification(_calibrationHandles.ModificationController))
            {
                // Cluster-Handles
                var clusterFlashRangeSpecificHandles = _flashRangeSpecificConfig.CalibrationHandles.FindAll(h => h is ClusterCalibrationHandle);
                // Cluster handles run first, and their placed ranges go into localCoveredRanges,
                // so global handles are placed only in addresses the cluster handles left free.
                foreach (var flashRangeSpecificHandle in clusterFlashRangeSpecificHandles)
                {
                    AssignFlashRangeSpecificHandles(flashRangeSpecificHandle, coveredRanges, localCoveredRanges);
                }

                // Global-Handles
                var globalFlashRangeSpecificHandles = _flashRangeSpecificConfig.CalibrationHandles.FindAll(h => h is GlobalCalibrationHandle);
                foreach (var flashRangeSpecificHandle in globalFlashRangeSpecificHandles)
                {
                    AssignFlashRangeSpecificHandles(flashRangeSpecificHandle, coveredRanges, localCoveredRanges);
                }
            }
        }

        /// <summary>
        /// Sorts the segments by VirtualAddress and merges only exactly adjacent ones. For example,
        /// [0x1000,0x10FF] followed by a segment at 0x1100 of size 0x80 becomes [0x1000,0x117F].
        /// Overlapping or gapped segments start new ranges.
        /// </summary>
        private List<AddressRange> CombineMemorySegments(List<IProjectMemorySegment> dataMemorySegments)
        {
            // Sort the memorySegments by VirtualAddress
            dataMemorySegments.Sort((mem1, mem2) => mem1.VirtualAddress.CompareTo(mem2.VirtualAddress));

            // Build 'CombinedSections' -> Merge all memorySegments which start/ends in the Bound of an other memorySegment
            var emuRanges = new List<AddressRange>();

            foreach (IProjectMemorySegment memorySegment in dataMemorySegments)
            {
                var stored = emuRanges.Find(r => (r.EndAddress + 1) == memorySegment.VirtualAddress);
                if (stored != null)
                {
                    // EndAddress is inclusive, so adding Size keeps it inclusive: 0x10FF + 0x80 =
                    // 0x117F.
                    stored.EndAddress += memorySegment.Size;
                }
                else
                {
                    emuRanges.Add(new AddressRange(memorySegment.VirtualAddress, memorySegment.EndAddress));
                }
            }

            return emuRanges;
        }

        /// <summary>
        /// dataMemorySegments holds the merged ranges, and coveredRanges is the shared list of
        /// taken ranges, which this method extends.
        /// </summary>
        private void AssignFlashRangeSpecificHandles(IFlashSpecificCalibrationHandle     flashRangeSpecificHandle,
                                                     List<AddressRange> dataMemorySegments,
                                                     List<AddressRange> coveredRanges)
        {
            // Find each 'fixed' handles, which was declared within the emu-range of the requested 'flashRangeSpecificHandle'
            var fixedFlashRangeHandles = FindAllFixedFlashRangeHandles(flashRangeSpecificHandle);

            // Now loop over all ranges of the 'flashRangeSpecificHandle'
            foreach (var targetRange in flashRangeSpecificHandle.TargetRanges)
            {
                // Now intersect each target range with all MemorySegments
                var intersectedRange = IntersectWithMemoryLayout(targetRange, dataMemorySegments);

                // Let's alllocate the targeting to the fixed-flash-handles
                uint address = intersectedRange.Address;
                // rangeEnd is exclusive. An empty intersection gives address 0 and rangeEnd 0, so
                // the loop does not run.
                uint rangeEnd = address + intersectedRange.Size;

                // Stops when this target range is used up or every fixed handle has an address.
                // Handles left over keep their previous EmulatedAddress.
                while (address < rangeEnd && fixedFlashRangeHandles.Count > 0)
                {
                    // Jumps past taken ranges one at a time, adding the found range's Size to the
                    // address, until a free address or rangeEnd is reached.
                    for (var covered = FindCoveredRange(coveredRanges, address); covered != null && address < rangeEnd; address += (uint)covered.Size, covered = FindCoveredRange(coveredRanges, address))
                    {
                        // Nothing to do here (only increasing address)
                    }

                    if (address < rangeEnd)
                    {
                        // Get the next free-handle from the fixed-flash-range handle-list
                        var fixedFlashRangeHandle = fixedFlashRangeHandles[0];
                        // Handles are taken in list order, i.e., emu-range order and then
                        // ActiveCalibrationHandles order.
                        fixedFlashRangeHandles.RemoveAt(0);
                        // Assigned the corresponding emulatedAddress
                        fixedFlashRangeHandle.EmulatedAddress = address;
                        // Remember the start of the handle as well, because there is no possibility to import/export such information
                        coveredRanges.Add(new AddressRange(address, address + fixedFlashRangeHandle.Size - 1));
                        // Increment for next iteration
                        address += fixedFlashRangeHandle.Size;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the Layout due to removed memory sections-> The covered ranges are clipped/divided in partly covered memory ranges
        /// </summary>
        private IMemoryRange IntersectWithMemoryLayout(IMemoryRange targetRange, List<AddressRange> dataMemorySegments)
        {
            // Only the first merged range that overlaps is returned. Because the ranges are
            // sorted, a target range spanning several segments keeps only its lowest piece.
            foreach (var memSegment in dataMemorySegments)
            {
                var intersected = GetIntersection(targetRange, memSegment);
                if (intersected != null)
                {
                    return intersected;
                }
            }

            // No intersection -> return invalid (empty) range
            return new MemoryRange(0, 0);
        }

        /// <summary>
        /// Converts start/size to an inclusive range and back; Address 0x2000 with Size 0x100
        /// becomes [0x2000,0x20FF] before intersecting.
        /// </summary>
        private MemoryRange GetIntersection(IMemoryRange memoryRange, AddressRange memorySegment)
        {
            var range        = new AddressRange(memoryRange.Address, memoryRange.Address + memoryRange.Size - 1);
            var intersection = range.GetIntersection(memorySegment);
            if (intersection == null)
            {
                return null;
            }

            return new MemoryRange((uint)intersection.StartAddress, (uint)intersection.Size);
        }

        /// <summary>
        /// A handle qualifies if its original range lies fully inside an emu range. For emu range
        /// 0x8000 size 0x1000, end is 0x9000, so a handle at 0x8FF0 of size 0x10 fits but one of
        /// size 0x20 does not.
        /// </summary>
        private List<ICalibrationHandle> FindAllFixedFlashRangeHandles(IFlashSpecificCalibrationHandle flashRangeHandle)
        {
            var foundHandles = new List<ICalibrationHandle>();

            // Now loop over all emu-ranges of the specific flash-range handle
            foreach (var emuRange in flashRangeHandle.EmuRanges)
            {
                // Find all handles covered by the flash-range-handle
                var end = emuRange.Address + emuRange.Size;
                // Each emu range is searched separately, so a handle lying in two emu ranges is
                // added twice.
                foundHandles.AddRange(_calibrationHandles.ActiveCalibrationHandles.FindAll(c => c.OriginalAddress >= emuRange.Address && !(c.OriginalAddress + c.Size > end)));
            }

            return foundHandles;
        }

        private AddressRange FindCoveredRange(List<AddressRange> coveredRanges, uint address)
        {
            // Both bounds are inclusive; returns the first taken range containing the address, or
            // null.
            return coveredRanges.Find(r => r.StartAddress <= address && !(r.EndAddress < address));
        }
    }
}
