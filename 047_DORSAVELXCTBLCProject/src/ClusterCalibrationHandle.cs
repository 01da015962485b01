/*
 * Describes a clustered overlay calibration handle on flash memory. It holds a handle count and
 * start index, the spacing, group size and page size of the handles, and lists of target and
 * emulation address ranges. ExtractData copies these into a new ClusterOverlay record, and
 * Populate reads one back into the inherited properties and range lists. Each of the three setters
 * declared here reruns CheckPlausibility. That method runs the base checks, then adds a localized,
 * debug-logged message to errorMessages for every cluster rule that fails, so one value can
 * produce several messages.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// A calibration handle on a flash type memory.
    /// </summary>
    internal class ClusterCalibrationHandle : FlashRangeSpecificCalibrationHandle, IClusterCalibrationHandle
    {
        public ClusterCalibrationHandle()
            : base()
        {
        }

        #region IClusterCalibrationHandle Members

        public ulong Spacing
        {
            get { return m_Spacing; }
            set
            {
                if (m_Spacing != value)
                {
                    // The field is assigned before the check because CheckPlausibility reads the
                    // properties, not the incoming value.
                    m_Spacing = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong GroupSize
        {
            get { return m_GroupSize; }
            set
            {
                if (m_GroupSize != value)
                {
                    m_GroupSize = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong PageSize
        {
            get { return m_PageSize; }
            set
            {
                if (m_PageSize != value)
                {
                    m_PageSize = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ClusterOverlay ExtractData()
        {
            ClusterOverlay clustOverlay = new ClusterOverlay();
            clustOverlay.HANDLE_COUNT = Count;
            // Spacing is stored in the record as the handle alignment.
            clustOverlay.HANDLE_ALIGNMENT = m_Spacing;
            clustOverlay.HANDLE_GROUP_SIZE = m_GroupSize;
            clustOverlay.HANDLE_PAGE_SIZE = m_PageSize;
            clustOverlay.HANDLE_START_INDEX = StartIndex;
            // Each range array is written together with its count, so the count equals the array
            // length; the target count is a ulong while the emulation count is a uint.
            clustOverlay.TARGET_RANGE_COUNT = (ulong)TargetRanges.Count;
            clustOverlay.TARGET_RANGES = new RangePair[TargetRanges.Count];
            for (int i = 0; i < TargetRanges.Count; i++)
            {
                clustOverlay.TARGET_RANGES[i] = new RangePair();
                clustOverlay.TARGET_RANGES[i].START_ADDRESS = TargetRanges[i].Address;
                clustOverlay.TARGET_RANGES[i].SIZE = TargetRanges[i].Size;
            }
            clustOverlay.EMULATION_RANGE_COUNT = (uint)EmuRanges.Count;
            clustOverlay.EMULATION_RANGES = new RangePair[EmuRanges.Count];
            for (int i = 0; i < EmuRanges.Count; i++)
            {
                clustOverlay.EMULATION_RANGES[i] = new RangePair();
                clustOverlay.EMULATION_RANGES[i].START_ADDRESS = EmuRanges[i].Address;
                clustOverlay.EMULATION_RANGES[i].SIZE = EmuRanges[i].Size;
            }
            return clustOverlay;
        }

        public void Populate(ClusterOverlay ohiData)
        {
            // The three fields declared here are set directly, skipping their setters, so loading
            // does not run the cluster checks for them or set the modified flag through them.
            Count                   = ohiData.HANDLE_COUNT;
            m_Spacing               = ohiData.HANDLE_ALIGNMENT;
            m_GroupSize             = ohiData.HANDLE_GROUP_SIZE;
            StartIndex              = ohiData.HANDLE_START_INDEX;
            m_PageSize              = ohiData.HANDLE_PAGE_SIZE;
            // A missing array leaves that list as it is, and ranges read here are added to
            // whatever the list already holds.
            if (ohiData.TARGET_RANGES != null)
            {
                foreach (RangePair targetRange in ohiData.TARGET_RANGES)
                {
                    IMemoryRange range = new MemoryRange();
                    // The casts to uint keep only the low 32 bits of each address and size.
                    range.Address = (uint)targetRange.START_ADDRESS;
                    range.Size = (uint)targetRange.SIZE;
                    TargetRanges.Add(range);
                }
            }

            if (ohiData.EMULATION_RANGES != null)
            {
                foreach (RangePair emuRange in ohiData.EMULATION_RANGES)
                {
                    IMemoryRange range = new MemoryRange();
                    range.Address = (uint)emuRange.START_ADDRESS;
                    range.Size = (uint)emuRange.SIZE;
                    EmuRanges.Add(range);
                }
            }
        }

        #endregion


        public override void CheckPlausibility()
        {
            if (!FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled)
            { return; }
            using (FunctionLibrary.CategoryManager catMan = new FunctionLibrary.CategoryManager(FunctionLibrary.Categories.ParseHex))
            {
                // Base rules run first, and the cluster rules below then add their own messages to
                // the same list.
                base.CheckPlausibility();
                // Rule 5 - Group size check
                if (GroupSize > 4096 || GroupSize < 1)
                {
                    // The group size must lie between 1 and 4096 inclusive; e.g. 0 and 4097 both
                    // fail.
                    string msg = LoadErrorMessage("GroupSizeOutOfRange");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
                if (GroupSize > Count)
                {
                    // A group may not be larger than the handle count; e.g. Count 3 with GroupSize
                    // 4 fails here even though 4 is within range.
                    string msg = LoadErrorMessage("AtLeastOneGroup");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
                // Rule 6 - Memory usage out of bounds
                if (PageSize > 16777216)
                {
                    // 16777216 is 2^24 bytes, that is 16 MiB, the largest page size accepted.
                    string msg = LoadErrorMessage("Overlay16MbLimit");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
                // PLT-212493 - XETK/XCP3: Overlay size must be a power of 2
                if (!IsPowerOfTwo(PageSize))
                {
                    string msg = LoadErrorMessage("OverlaySizeNotPowerOfTwo");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
                // Rule 7 - Spacing check
                if (Spacing >= 0x80000000)
                {
                    // 0x80000000 is 2^31, so the spacing must stay below it.
                    string msg = LoadErrorMessage("SpacingTooLarge");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
                // PLT-19928 - XETK/XCP3: Overlay Spacing must be a power of 2
                if (!IsPowerOfTwo(Spacing))
                {
                    string msg = LoadErrorMessage("SpacingNotPowerOfTwo");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
                // PLT-31201 - XCPonCAN: Spacing is bigger than Overlay size
                if (Spacing < PageSize)
                {
                    // The spacing must be at least the page size; e.g. spacing 0x800 with page
                    // size 0x1000 fails, while equal values pass.
                    string msg = LoadErrorMessage("SpacingSmallerThanOverlay");
                    errorMessages.Add(msg);
                    ServiceProxy.Logging.AddEntry(msg, LoggingLevel.Debug);
                }
            }
        }


        #region Private fields

        private ulong m_Spacing;
        private ulong m_GroupSize;
        private ulong m_PageSize;
        #endregion
    }
}
