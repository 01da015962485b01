namespace DORSAVEL.XCT.BLC.Project
{
    using ArrayFunctions = global::FunctionLibrary.ArrayFunctions;
    using System.Collections.Generic;
    using System;
    using System.Collections;
    using DORSAVEL.XCT.ASC.Logging;
    using FunctionLibrary;

    /// <summary>
    /// Implementation for ConfigMemorySegments class.
    /// </summary>
    public class ConfigMemorySegments : MemorySegmentsBase<IConfigMemorySegment, IConfigData>, IConfigMemorySegments
    {
        #region Properties

        /// <summary>
        /// Gets or sets Memory Layout calculator.
        /// </summary>
        public IMemoryLayoutCalculator MemoryLayoutCalculator { get; set; }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the ConfigMemorySegments class with given owner.
        /// </summary>
        /// <param name="configData">Configuration data object.</param>
        public ConfigMemorySegments(IConfigData configData)
        : base(configData)
        {
            // Subscribing here means a change of the calibration handles re-runs the plausibility
            // check of all segments. The parameterless constructor does not subscribe.
            this.RegisterEvents();
        }

        /// <summary>
        /// Initializes a new instance of the ConfigMemorySegments class.
        /// </summary>
        public ConfigMemorySegments()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the plausibility check of all segments.
        /// </summary>
        public event FunctionLibrary.VoidEventHandler AfterPlausibilityChecked;
        #endregion

        #region Methods

        private void RegisterEvents()
        {
            // Both the project data and its calibration handles may still be null during
            // construction. In that case nothing is subscribed and no automatic recheck happens.
            if (this.Owner.ProjectData != null && this.Owner.ProjectData.CalibrationHandles != null)
            {
                this.Owner.ProjectData.CalibrationHandles.AfterLertVersionChanged += this.AfterLertVersionChanged;
            }
        }

        /// <summary>
        /// Override from base to set memory segment owner.
        /// </summary>
        /// <param name="segment">Memory segment.</param>
        protected override void SetOwningList(IConfigMemorySegment segment)
        {
            segment.Owner = this;
        }

        /// <summary>
        /// Maps a file access type to a segment access. RAM throws ArgumentException, and
        /// HandleAccess catches it and falls back to Serial with a warning. Any value not listed
        /// maps to Ignore.
        /// </summary>
        private MemorySegmentAccess Ohi2Access(global::xetkAccessType access)
        {
            switch (access)
            {
                case global::xetkAccessType.ETK_XETK_EMULATION_MEMORY:
                    throw new ArgumentException(access.ToString());
                case global::xetkAccessType.SERIAL_INTERFACE:
                    return MemorySegmentAccess.Serial;
                case global::xetkAccessType.NONE:
                default:
                    return MemorySegmentAccess.Ignore;
            }
        }

        private void AfterLertVersionChanged(ICalibrationHandles handles)
        {
            this.PlausibilityCheck();
        }

        /// <summary>
        /// This is the reverse of Ohi2Access, but only for Serial and Ignore. Every other access is
        /// written out as NONE.
        /// </summary>
        private global::xetkAccessType Access2Ohi(MemorySegmentAccess access)
        {
            switch (access)
            {
                case MemorySegmentAccess.Serial:
                    return global::xetkAccessType.SERIAL_INTERFACE;
                case MemorySegmentAccess.Ignore:
                    return global::xetkAccessType.NONE;
                default:
                    return global::xetkAccessType.NONE;
            }
        }

        /// <summary>
        /// Extract the Segments from MemorySegments to the XML file pOhi.
        /// </summary>
        /// <param name="pOhi">XML file.</param>
        /// <param name="index">Index in file.</param>
        /// <param name="deviceId">Device id to set the access for.</param>
        public void ExtractData(global::ETK_XETK_DATA pOhi, int index, int deviceId)
        {
            foreach (IConfigMemorySegment xctSegment in this.MemorySegment)
            {
                // Segments are matched by virtual address only, not by size. A project segment
                // with no segment at that address in the file is skipped silently.
                global::MEMORY_SEGMENT ohiSegment = this.FindOHIMemorySegment(pOhi, xctSegment);
                if (ohiSegment != null)
                {
                    this.ExtractMemorySegmentAccess(deviceId, ohiSegment, xctSegment);
                    this.ExtractTraceWindowsFromMemorySegment(deviceId, ohiSegment, xctSegment);
                }
            }

            // Set all other memory segments, that are not contained in current project
            // in pOhi to access ignore.
            this.SetUnusedProjectSegmentsToAccessIgnore(pOhi, index, deviceId);
        }

        /// <summary>
        /// Returns the first file segment whose ADDRESS equals the virtual address of the project
        /// segment, or null. When several file segments share that address, only the first one is
        /// used.
        /// </summary>
        private global::MEMORY_SEGMENT FindOHIMemorySegment(global::ETK_XETK_DATA pOhi, IConfigMemorySegment xctSegment)
        {
            foreach (global::MEMORY_SEGMENT segment in pOhi.MEMORY_SEGMENTS)
            {
                if (xctSegment.ProjectMemorySegment.VirtualAddress == segment.ADDRESS)
                {
                    return segment;
                }
            }

            return null;
        }

        private void ExtractMemorySegmentAccess(int deviceId, global::MEMORY_SEGMENT ohiSegment,
            IConfigMemorySegment xctSegment)
        {
            global::ETK_XETK_ACCESS xetkAccess = new global::ETK_XETK_ACCESS();
            xetkAccess.EMULATION_TYPE = this.Access2Ohi(xctSegment.Access);
            xetkAccess.PHYSICAL_ADDRESSSpecified = false;
            // The new access entry refers to exactly one device.
            xetkAccess.ETK_XETK_REF = new ulong[1];
            xetkAccess.ETK_XETK_REF[0] = (ulong)deviceId;

            // Set Physical address only in Serial mode.
            if (xctSegment.Access == MemorySegmentAccess.Serial && xctSegment.PhysicalAddress != 0)
            {
                xetkAccess.PHYSICAL_ADDRESSSpecified = true;
                xetkAccess.PHYSICAL_ADDRESS = xctSegment.PhysicalAddress;
            }

            // Appends to the existing access list rather than replacing it. Each call adds one
            // entry per device, so calling this twice for the same device produces two entries.
            ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS =
               global::FunctionLibrary.ArrayFunctions.AppendElement<global::ETK_XETK_ACCESS>(
               ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS, xetkAccess);
        }

        private void ExtractTraceWindowsFromMemorySegment(int deviceId, global::MEMORY_SEGMENT ohiSegment,
            IConfigMemorySegment xctSegment)
        {
            int numTraceWindowsInProject = this.Owner.TraceWindows.Count;
            int numTraceWindowsInSegment = xctSegment.TraceWindows.Count;
            ArrayList allTraceWindows = new ArrayList();
            // Existing windows from the file are collected first. That way an identical window
            // from another device is merged into the existing one, not duplicated.
            if (ohiSegment.IF_DATA_ETK_XETK != null && ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW != null)
            {
                allTraceWindows.AddRange(ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW);
            }

            // only need to check for trace windows if there are some in several segments -must be unset normally
            if (numTraceWindowsInProject > 0 && numTraceWindowsInSegment > 0)
            {
                // The freshly allocated TRACE_WINDOW array holds null entries, and these are
                // replaced on the first append.
                if (ohiSegment.IF_DATA_ETK_XETK == null)
                {
                    ohiSegment.IF_DATA_ETK_XETK = new global::IF_DATA_ETK_XETK();
                    ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW = new global::TRACE_WINDOW[numTraceWindowsInSegment];
                }

                for (int i = 0; i < numTraceWindowsInSegment; i++)
                {
                    ITraceWindow xctWindow = xctSegment.TraceWindows[i];
                    global::TRACE_WINDOW ohiWindow = new global::TRACE_WINDOW();
                    xctWindow.ExtractData(ohiWindow);
                    ohiWindow.ETK_XETK_REF = new ulong[1];
                    ohiWindow.ETK_XETK_REF[0] = (ulong)deviceId;
                    // Windows are equal when their address, size and every config pair in order
                    // are equal. The device reference does not take part in the comparison.
                    global::TRACE_WINDOW match = this.FindMatchingTraceWindow(allTraceWindows, ohiWindow);
                    if (match == null)
                    {
                        allTraceWindows.Add(ohiWindow);
                        // The whole array is rebuilt after every addition so that the file object
                        // always reflects allTraceWindows.
                        ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW = (global::TRACE_WINDOW[])allTraceWindows.ToArray(typeof(global::TRACE_WINDOW));
                    }
                    else
                    {
                        // When an equal window already exists, this device id is added to its
                        // references instead of adding a second window. For example, refs [1] plus
                        // device 2 become [1, 2].
                        ArrayList refs = new ArrayList();
                        refs.AddRange(match.ETK_XETK_REF);
                        refs.Add((ulong)deviceId);
                        match.ETK_XETK_REF = (ulong[])refs.ToArray(typeof(ulong));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first window in traceWindows that has the same start address, the same size,
        /// and pairwise equal PARAMETER/VALUE config pairs in the same order. Returns null if there
        /// is none.
        /// </summary>
        private global::TRACE_WINDOW FindMatchingTraceWindow(ArrayList traceWindows, global::TRACE_WINDOW ohiWindow)
        {
            foreach (global::TRACE_WINDOW window in traceWindows)
            {
                if (window.StartAddress == ohiWindow.StartAddress &&
                   window.Size == ohiWindow.Size &&
                   window.XETK_CONFIG_PAIRS.Length == ohiWindow.XETK_CONFIG_PAIRS.Length)
                {
                    bool match = true;
                    for (int m = 0; m < window.XETK_CONFIG_PAIRS.Length; m++)
                    {
                        global::TRACE_WINDOWCONFIG config1 = window.XETK_CONFIG_PAIRS[m];
                        global::TRACE_WINDOWCONFIG config2 = ohiWindow.XETK_CONFIG_PAIRS[m];
                        match = match && (config1.PARAMETER == config2.PARAMETER) && (config1.VALUE == config2.VALUE);
                        if (!match)
                        {
                            break;
                        }
                    }

                    if (match)
                    {
                        return window;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Every file segment still lacking an access entry at slot index gets a NONE entry for
        /// this device. This fills the slots of segments that the project does not contain. The
        /// access array must already be at least index+1 long.
        /// </summary>
        private void SetUnusedProjectSegmentsToAccessIgnore(global::ETK_XETK_DATA pOhi,
            int index, int deviceId)
        {
            foreach (global::MEMORY_SEGMENT segment in pOhi.MEMORY_SEGMENTS)
            {
                if (segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[index] == null)
                {
                    segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[index] = new global::ETK_XETK_ACCESS();
                    global::ETK_XETK_ACCESS access = segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[index];
                    access.EMULATION_TYPE = global::xetkAccessType.NONE;
                    access.ETK_XETK_REF = new ulong[1];
                    access.ETK_XETK_REF[0] = (ulong)deviceId;
                }
            }
        }

        /// <summary>
        /// Populate data from Ohi-File.
        /// </summary>
        /// <param name="projectData">Project data.</param>
        /// <param name="pOhi">Ohi data.</param>
        /// <param name="deviceId">Current device id.</param>
        /// <param name="overwriteProjectData">Whether project data may be overwritten.</param>
        public void Populate(IProjectData projectData, global::ETK_XETK_DATA pOhi, ulong deviceId, bool overwriteProjectData)
        {
            // Populate fully replaces the list. Segments from an earlier load are discarded before
            // the file is read.
            this.MemorySegment.Clear();

            if (pOhi.MEMORY_SEGMENTS != null && pOhi.MEMORY_SEGMENTS.Length > 0)
            {
                int numSegments = pOhi.MEMORY_SEGMENTS.Length;
                for (int i = 0; i < numSegments; i++)
                {
                    global::MEMORY_SEGMENT segment = pOhi.MEMORY_SEGMENTS[i];
                    ConfigMemorySegment configSegment = this.CreateMemorySegment(projectData, segment, overwriteProjectData);
                    this.HandleAccess(configSegment, segment, deviceId);
                }
            }

            // The list is sorted once after all segments are added, so insertion order from the
            // file does not matter.
            this.MemorySegment.Sort(new MemorySegmentComparer());
        }

        public ConfigMemorySegment CreateMemorySegment(IProjectData projectData, global::MEMORY_SEGMENT ohiSegment, bool overwriteProjectData)
        {
            // The project segment is found by address and size, or created when the project lacks
            // it (a configuration copied from another project); an existing one takes the file's
            // data only when overwriteProjectData is set.
            ProjectMemorySegment projectSegment = projectData.ProjectMemorySegments.CreateMemorySegment(
                ohiSegment, overwriteProjectData) as ProjectMemorySegment;
            ConfigMemorySegment configSegment = new ConfigMemorySegment(this, projectSegment);
            this.Add(configSegment);
            return configSegment;
        }

        private void HandleAccess(ConfigMemorySegment configSegment, global::MEMORY_SEGMENT ohiSegment,
            ulong deviceId)
        {
            try
            {
                // The defaults are applied first: Ignore access, and a physical address equal to
                // the virtual address. They remain in place when the file has no access entry for
                // this device.
                configSegment.SetAccessInternal(this.Ohi2Access(global::xetkAccessType.NONE));
                configSegment.PhysicalAddress = configSegment.ProjectMemorySegment.VirtualAddress;

                if (ohiSegment.IF_DATA_ETK_XETK != null)
                {
                    global::ETK_XETK_ACCESS xetkAccess = this.GetAccessData(ohiSegment, deviceId);
                    if (xetkAccess != null)
                    {
                        configSegment.SetAccessInternal(this.Ohi2Access(xetkAccess.EMULATION_TYPE));
                        this.HandleSerialAccessAddress(xetkAccess, configSegment);
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // An access type Ohi2Access rejects, such as RAM, is turned into Serial access,
                // and a warning naming the segment is logged.
                configSegment.SetAccessInternal(MemorySegmentAccess.Serial);
                string access = ServiceProxy.ResourceService.LoadString("Text.MemoryLayout.Access.Serial");
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.NotSupportedMemoryAccess", LoggingLevel.Warning, ex.Message, ohiSegment.NAME, access);
            }
        }

        /// <summary>
        /// An access entry with no device references applies to every device. It is returned as
        /// soon as it is reached, even if an entry listed later names the device explicitly.
        /// </summary>
        private global::ETK_XETK_ACCESS GetAccessData(global::MEMORY_SEGMENT ohiSegment, ulong deviceId)
        {
            if (ohiSegment.IF_DATA_ETK_XETK == null || ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null || ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS.Length == 0)
            {
                return null;
            }

            foreach (global::ETK_XETK_ACCESS xetkAccess in ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
            {
                if (xetkAccess.ETK_XETK_REF == null || xetkAccess.ETK_XETK_REF.Length == 0)
                {
                    return xetkAccess;
                }

                foreach (ulong refId in xetkAccess.ETK_XETK_REF)
                {
                    if (refId == deviceId)
                    {
                        return xetkAccess;
                    }
                }
            }

            return null;
        }

        private void HandleSerialAccessAddress(global::ETK_XETK_ACCESS access, ConfigMemorySegment xctSegment)
        {
            // A physical address from the file is used only for Serial access and only when it is
            // flagged as specified. Otherwise the default set in HandleAccess (the virtual
            // address) stays in place.
            if (xctSegment.Access != MemorySegmentAccess.Serial || !access.PHYSICAL_ADDRESSSpecified)
            {
                return;
            }

            xctSegment.SetPhysicalAddressInternal(access.PHYSICAL_ADDRESS);
        }

        /// <summary>
        /// Invoked to add a new provided Memory Segment.
        /// </summary>
        /// <param name="projectSegment">Project Memory Segment.</param>
        /// <returns>Created Config Memory Segment.</returns>
        public IConfigMemorySegment AddProjectMemorySegment(IProjectMemorySegment projectSegment)
        {
            ConfigMemorySegment segment = new ConfigMemorySegment(this, projectSegment as ProjectMemorySegment);
            this.Add(segment);
            return segment;
        }

        /// <summary>
        /// Check the given segment for plausibility.
        /// </summary>
        /// <param name="segment">The segment to check.</param>
        /// <returns>True if OK, false if there have been Errors (bad ranges, ...).</returns>
        public bool PlausibilityCheck(IConfigMemorySegment segment)
        {
            // While suppression is active, every check reports success without evaluating
            // anything.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return true;
            }

            using (new CategoryManager(Categories.LayoutCalculator))
            {
                if (this.MemoryLayoutCalculator == null)
                {
                    return true; // Has to be OK if there is none so far.
                }

                // The project segment is always checked. The non-short-circuit & ensures both
                // checks run, so each one can record its own status even when the other fails.
                bool projectSegmentValid = segment.ProjectMemorySegment.CheckPlausibility();
                return this.MemoryLayoutCalculator.CheckMemorySegment(segment) & projectSegmentValid;
            }
        }

        /// <summary>
        /// Check all Segments for Errors (memory usage). Invoked AfterPlausibilityChecked event after check is complete.
        /// </summary>
        /// <returns>True if OK without errors.</returns>
        public bool PlausibilityCheck()
        {
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return true;
            }

            using (new CategoryManager(Categories.LayoutCalculator))
            {
                // The event is raised after the check completes, whether the result is valid or
                // invalid. PlausibilityCheckInternal does not raise it.
                bool result = this.PlausibilityCheckInternal();
                this.AfterPlausibilityChecked?.Invoke();
                return result;
            }
        }

        /// <summary>
        /// Perform PlausibilityCheck without invoking AfterPlausibilityChecked event.
        /// </summary>
        /// <returns>True if OK without errors.</returns>
        public bool PlausibilityCheckInternal()
        {
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                // Error statuses set elsewhere (invalid addresses, size/alignment, calculator
                // conflict) are kept. Every other status, including Inconsistent from a previous
                // run, is reset to Ok before rechecking.
                if (segment.Status != MemorySegmentStatus.PhysicalAddressIsInvalid && segment.Status != MemorySegmentStatus.BaseAddressIsInvalid
                    && segment.Status != MemorySegmentStatus.ProjectSegmentSizeOrAlignmentCauseInvalidSegment
                    && segment.Status != MemorySegmentStatus.EndAddressMustBeGreaterThanBaseAddress
                    && segment.Status != MemorySegmentStatus.CalculatorReportedConflict)
                {
                    segment.Status = MemorySegmentStatus.Ok;
                }
            }

            bool valid = true;

            for (int i = 0; i < this.MemorySegment.Count; i++)
            {
                IConfigMemorySegment configSegment1 = this.MemorySegment[i];
                // Segments that an earlier pair in this loop already marked Inconsistent are not
                // checked individually. The pairwise test below still runs for them.
                if (configSegment1.Status != MemorySegmentStatus.Inconsistent)
                {
                    this.PlausibilityCheck(configSegment1);
                }

                for (int j = i + 1; j < this.MemorySegment.Count; j++)
                {
                    IConfigMemorySegment configSegment2 = this.MemorySegment[j];
                    // A relative order of 0 is treated as overlap, either of the config segments
                    // or of their project segments. Both segments of such a pair are marked
                    // Inconsistent and the result becomes false. Every pair is compared, so n
                    // segments give n(n-1)/2 comparisons.
                    if (configSegment1.GetRelativeOrder(configSegment2) == 0 || 
                        configSegment1.ProjectMemorySegment.GetRelativeOrder(configSegment2.ProjectMemorySegment) == 0)
                    {
                        configSegment1.Status = MemorySegmentStatus.Inconsistent;
                        configSegment2.Status = MemorySegmentStatus.Inconsistent;
                        valid = false;
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Calculates the memory segment address including a sensible mapped virtual address.
        /// </summary>
        /// <param name="startAddress">qualified address in PMEM.</param>
        /// <returns>Mapped address if applicable, otherwise startAddress.</returns>
        public ulong CreateMappedAddress(ulong startAddress)
        {
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                // Returns the first offset that actually changes the address. Segments later in
                // the list are not consulted after that.
                ulong mappedStartAddress = segment.CalculatePhysicalOffset(startAddress);
                if (mappedStartAddress != startAddress)
                {
                    return mappedStartAddress;
                }
            }

            return startAddress;
        }

        /// <summary>
        /// Replaces the memory segments by the default memory layout of the active MCU.
        /// </summary>
        public void LoadDefaultMemoryLayout()
        {
            // MemoryLayoutCalculator must not be null here. With no active MCU, nothing is changed
            // and no recheck is done.
            if (this.MemoryLayoutCalculator.ActiveMcu == null)
            {
                return;
            }

            IProjectData projectData = this.Owner.Configuration.Project.ProjectData;
            DORSAVEL.XCT.BLC.Model.IMcuMemoryConfig config = this.MemoryLayoutCalculator.ActiveMcu.McuMemoryConfig;
            if (config.DefaultMemoryLayout != null &&
                config.DefaultMemoryLayout.MemorySegments != null &&
                config.DefaultMemoryLayout.MemorySegments.Length > 0)
            {
                // Checks are suppressed while segments are removed and recreated, so half-built
                // layouts are not flagged. A full check follows below, after the suppressor is
                // disposed.
                using (PlausibilityCheckSuppressor suppress = new PlausibilityCheckSuppressor())
                {
                    // clear memory segments
                    List<IConfigMemorySegment> toRemove = new List<IConfigMemorySegment>();
                    toRemove.AddRange(this.MemorySegment);
                    foreach (IConfigMemorySegment segment in toRemove)
                    {
                        projectData.Project.RemoveMemorySegment(segment.ProjectMemorySegment);
                    }

                    foreach (global::MEMORY_SEGMENT segment in this.MemoryLayoutCalculator.ActiveMcu.McuMemoryConfig.DefaultMemoryLayout.MemorySegments)
                    {
                        IProjectMemorySegment pmem = projectData.ProjectMemorySegments.CreateMemorySegment(segment, true);
                        projectData.Project.CompletelyLinkMemorySegment(pmem);
                        foreach (IConfiguration configuration in projectData.Project.Configurations)
                        {
                            // Every configuration takes its access from the first access entry of
                            // the default segment. That entry must exist.
                            configuration.ConfigData.ConfigMemorySegments.ApplyMemorySegmentAccess(pmem, OhiXctDataConverter.Ohi2XctMemorySegmentAccess(segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE));
                        }
                    }
                }
            }

            // Runs even when no default layout exists. Every configuration is rechecked and marked
            // modified.
            foreach (IConfiguration configuration in projectData.Project.Configurations)
            {
                configuration.ConfigData.ConfigMemorySegments.PlausibilityCheck();
                configuration.ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// Check if the given memory range is completely within one of the current segments.
        /// </summary>
        /// <param name="address">Address of the memory range.</param>
        /// <param name="size">Size of the memory range.</param>
        /// <param name="usePhysicalAddress">If true, also take physical address into account.</param>
        /// <returns>The first segment found covering all of the given memory.</returns>
        public IConfigMemorySegment FindContainingSegment(ulong address, ulong size, bool usePhysicalAddress)
        {
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                if (segment.CoversRange(address, size, usePhysicalAddress))
                {
                    return segment;
                }
            }

            return null;
        }

        /// <summary>
        /// Check if the given memory range is completely within one of the current segments.
        /// </summary>
        /// <param name="address">Address of the memory range.</param>
        /// <param name="size">Size of the memory range.</param>
        /// <returns>The first segment found covering all of the given memory.</returns>
        public IConfigMemorySegment FindContainingSegment(ulong address, ulong size)
        {
            return this.FindContainingSegment(address, size, false);
        }

        /// <summary>
        /// Finds a segment that is not ignored and overlaps the given address space.
        /// </summary>
        /// <param name="address">Virtual address.</param>
        /// <param name="size">Size in bytes.</param>
        /// <returns>Corresponding segment for the range if found.</returns>
        public IConfigMemorySegment FindOverlappingSegment(ulong address, ulong size)
        {
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                // Ranges are inclusive. A size of 0 wraps address + size - 1, and so does a range
                // that ends at the top of the address space.
                if (segment.Access != MemorySegmentAccess.Ignore &&
                    RangeOperations.Overlap(address, address + size - 1, segment.ProjectMemorySegment.VirtualAddress, segment.ProjectMemorySegment.VirtualAddress + segment.ProjectMemorySegment.Size - 1))
                {
                    return segment;
                }
            }

            return null;
        }

        /// <summary>
        /// Check whether the given address space is usable for a specific memory segment type.
        /// </summary>
        /// <param name="address">Address of the memory range.</param>
        /// <param name="size">Size of the memory range.</param>
        /// <param name="type">Desired type of the memory range.</param>
        /// <returns>true if either nothing is segmented or the given range is in memory usable by the desired type.</returns>
        public bool CheckValidMemoryUsage(ulong address, ulong size, MemorySegmentType type)
        {

            // Only segments that are not ignored and match the given type count as usable memory.
            // The range must be fully covered by their union, so it may span several adjacent
            // segments.
            List<IAddressRange> segmentRanges = new List<IAddressRange>();
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                if (segment.Access == MemorySegmentAccess.Ignore)
                {
                    continue; // memory not directly accessible
                }

                if (segment.ProjectMemorySegment.Type != type)
                {
                    continue; // memory not usable by the specified type
                }

                segmentRanges.Add(new AddressRange(segment.ProjectMemorySegment.VirtualAddress,
                    segment.ProjectMemorySegment.VirtualAddress + segment.ProjectMemorySegment.Size - 1));
            }

            List<IAddressRange> range = new List<IAddressRange>();
            // Inclusive end address. For example, address 0x1000 with size 0x10 gives the range
            // 0x1000 to 0x100F.
            range.Add(new AddressRange(address, address + size - 1));

            List<IAddressRange> remaining;

            return AddressRange.RangeSetCompletelyCovered(segmentRanges, range, out remaining);
        }

        /// <summary>
        /// Find corresponding IConfigMemorySegment to IProjectMemorySegment.
        /// </summary>
        /// <param name="projectSegment">Project Segment.</param>
        /// <returns>Corresponding IConfigMemorySegment.</returns>
        public IConfigMemorySegment GetCorrespondingMemorySegment(IProjectMemorySegment projectSegment)
        {
            if (projectSegment != null)
            {
                foreach (IConfigMemorySegment segment in this.MemorySegment)
                {
                    if (segment.ProjectMemorySegment == projectSegment)
                    {
                        return segment;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Remove corresponding config memory segment to given project segment.
        /// </summary>
        /// <param name="projectSegment">Previously linked project segment.</param>
        public void RemoveCorrespondingMemorySegment(IProjectMemorySegment projectSegment)
        {
            IConfigMemorySegment found = null;
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                if (segment.ProjectMemorySegment == projectSegment)
                {
                    found = segment;
                    break;
                }
            }

            if (found != null)
            {
                // Only the first matching segment is removed, and no plausibility check follows.
                // RemoveLinkedMemorySegment does recheck.
                this.MemorySegment.Remove(found);
            }
        }

        /// <summary>
        /// Set the current memory config identifier of the memory layout calculator.
        /// </summary>
        /// <param name="identifier">New config ident.</param>
        public void SetMemoryConfigIdentifier(string identifier)
        {
            if (this.MemoryLayoutCalculator != null)
            {
                this.MemoryLayoutCalculator.SetMemoryConfigIdentifier(identifier);
            }
        }

        /// <summary>
        /// Apply memory segment access to all existing config memory segments.
        /// </summary>
        /// <param name="projectSegment">Project segment associated with the config memory segments.</param>
        /// <param name="access">Access to apply.</param>
        public void ApplyMemorySegmentAccess(IProjectMemorySegment projectSegment, DORSAVEL.XCT.BLC.Project.MemorySegmentAccess access)
        {
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                if (segment.ProjectMemorySegment == projectSegment)
                {
                    segment.Access = access;
                }
            }
        }

        /// <summary>
        /// For a given project memory segment, a config memory segment is created (if not already existent) and returned.
        /// </summary>
        /// <param name="projectSegment">the project memory segment.</param>
        /// <param name="modelData">model data - needed to determine initial access.</param>
        /// <returns>the existing config memory segment for the project segment.</returns>
        public IConfigMemorySegment CreateSpecificMemorySegment(IProjectMemorySegment projectSegment, DORSAVEL.XCT.BLC.Model.IModelData modelData)
        {
            // check if there already exists a corresponding config segment.
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                // Returns the existing segment unchanged. The access and address defaults below
                // apply only to a newly created segment.
                if (projectSegment == segment.ProjectMemorySegment)
                {
                    return segment;
                }
            }

            ConfigMemorySegment configSegment = new ConfigMemorySegment(this, projectSegment as ProjectMemorySegment);

            configSegment.SetPhysicalAddressInternal(projectSegment.VirtualAddress);
            // Ignore is the initial access. It becomes Serial only when model data is given and
            // reports that serial access is available.
            configSegment.SetAccessInternal(MemorySegmentAccess.Ignore);

            if (modelData != null)
            {
                // new: memory usage depends on model data - check if serial access is available -> then initial access is serial, otherwise ignore
                if (modelData.VisualParameters.MemoryLayout.Access.IsSerialAvailable)
                {
                    configSegment.SetAccessInternal(MemorySegmentAccess.Serial);
                }
            }

            this.Add(configSegment);
            this.PlausibilityCheck();

            return configSegment;
        }

        /// <summary>
        /// Remove link memory segment.
        /// </summary>
        /// <param name="projectSegment">Project segment associated with the config memory segments.</param>
        public void RemoveLinkedMemorySegment(IProjectMemorySegment projectSegment)
        {
            foreach (IConfigMemorySegment segment in this.MemorySegment)
            {
                if (segment.ProjectMemorySegment == projectSegment)
                {
                    // The method returns right after removing, so the loop does not continue over
                    // the modified list.
                    this.MemorySegment.Remove(segment);
                    this.PlausibilityCheck();
                    return;
                }
            }
        }

        /// <summary>
        /// Sorts the segments
        /// </summary>
        /// <param name="comparer">the comparer</param>
        public void Sort(IComparer<IConfigMemorySegment> comparer)
        {
            this.MemorySegment.Sort(comparer);
        }

        public void Sort()
        {
            this.MemorySegment.Sort(new MemorySegmentComparer());
        }
        #endregion
    }
}
