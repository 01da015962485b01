/*
 * Holds a global overlay calibration handle. It keeps the minimum and maximum page sizes itself,
 * and uses the handle count, start index, target ranges and emulation ranges held by the base
 * class. Populate fills it from a GlobalOverlay record, and ExtractData builds a new GlobalOverlay
 * from the current values. The page size setters rerun the plausibility check and mark the object
 * modified.
 */
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class holds all data related to a global calibration handle.
    /// </summary>
    internal class GlobalCalibrationHandle : FlashRangeSpecificCalibrationHandle, IGlobalCalibrationHandle
    {
        private ulong m_MinPageSize;
        private ulong m_MaxPageSize;

        public GlobalCalibrationHandle()
            : base()
        {

        }

        public ulong MaxPageSize
        {
            get
            {
                return m_MaxPageSize;
            }

            set
            {
                // No equality check: assigning the same value still reruns CheckPlausibility and
                // then sets Modified, in that order, and MinPageSize behaves the same way.
                m_MaxPageSize = value;
                CheckPlausibility();
                this.ModificationController.Modified = true;
            }
        }

        public ulong MinPageSize
        {
            get
            {
                return m_MinPageSize;
            }

            set
            {
                m_MinPageSize = value;
                CheckPlausibility();
                this.ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// Extracts the OverlayCalibrationHandle.
        /// </summary>
        /// <returns>An instance of GlobalOverlay.</returns>
        public GlobalOverlay ExtractData()
        {
            // A fresh GlobalOverlay is built on each call, and the ranges are copied into new
            // RangePair elements in list order, so the result shares no RangePair with this
            // handle.
            var ohiData = new GlobalOverlay();

            ohiData.HANDLE_COUNT = Count;
            ohiData.HANDLE_MIN_PAGE_SIZE = m_MinPageSize;
            ohiData.HANDLE_MAX_PAGE_SIZE = m_MaxPageSize;
            ohiData.HANDLE_START_INDEX = StartIndex;

            // TargetRanges
            ohiData.TARGET_RANGE_COUNT = (ulong)TargetRanges.Count;
            // TARGET_RANGE_COUNT is stored as a ulong and EMULATION_RANGE_COUNT as a uint, each
            // equal to the length of its array.
            ohiData.TARGET_RANGES = new RangePair[TargetRanges.Count];
            for (int i = 0; i < TargetRanges.Count; i++)
            {
                ohiData.TARGET_RANGES[i] = new RangePair();
                ohiData.TARGET_RANGES[i].START_ADDRESS = TargetRanges[i].Address;
                ohiData.TARGET_RANGES[i].SIZE = TargetRanges[i].Size;
            }

            // EmuRanges
            ohiData.EMULATION_RANGE_COUNT = (uint)EmuRanges.Count;
            ohiData.EMULATION_RANGES = new RangePair[EmuRanges.Count];
            for (int i = 0; i < EmuRanges.Count; i++)
            {
                ohiData.EMULATION_RANGES[i] = new RangePair();
                ohiData.EMULATION_RANGES[i].START_ADDRESS = EmuRanges[i].Address;
                ohiData.EMULATION_RANGES[i].SIZE = EmuRanges[i].Size;
            }

            return ohiData;
        }

        public void Populate(GlobalOverlay ohiData)
        {
            // The page sizes are written to the fields directly, so Populate neither runs the
            // plausibility check for them nor flags their modification.
            Count = ohiData.HANDLE_COUNT;
            m_MaxPageSize = ohiData.HANDLE_MAX_PAGE_SIZE;
            m_MinPageSize = ohiData.HANDLE_MIN_PAGE_SIZE;
            StartIndex = ohiData.HANDLE_START_INDEX;

            // Ranges are appended to the existing TargetRanges and EmuRanges lists without
            // clearing them first, so populating twice doubles the entries.
            foreach (RangePair pair in ohiData.TARGET_RANGES)
            {
                IMemoryRange range = new MemoryRange();
                range.Address = (uint)pair.START_ADDRESS;
                range.Size = (uint)pair.SIZE;
                TargetRanges.Add(range);
            }

            foreach (RangePair pair in ohiData.EMULATION_RANGES)
            {
                IMemoryRange range = new MemoryRange();
                range.Address = (uint)pair.START_ADDRESS;
                range.Size = (uint)pair.SIZE;
                EmuRanges.Add(range);
            }
        }

        public override void CheckPlausibility()
        {
            // The CategoryManager is created before the base check and disposed when that check
            // ends, even if it throws, so the base check runs while this PG_FullEmuConfig instance
            // is alive.
            using (new CategoryManager(Categories.PG_FullEmuConfig))
            {
                base.CheckPlausibility();
            }
        }
    }
}
