/*
 * Validates a parsed ETK_XETK_DATA model against a long list of consistency rules, and reports the
 * first violation by throwing the error built by ErrorManager.CreateA2LError. RunChecks runs a
 * fixed sequence of common checks and then the subclass hook RunSpecificChecks; an exception stops
 * the run at the first failing rule. All checks read the shared dataModel.
 * CheckEcuDefinedErrorcodes and CheckTimerTrigger also change it, by sorting the error codes and
 * merging the timer blocks, so checks that run later see the changed model. Helper methods collect
 * device ID sets, resolve trace windows through DataModelAnalyser and match reference lists
 * against the declared devices. Non-fatal findings go into a warnings list that callers read
 * through Warnings.
 */
namespace Dorsavel.ETKA2LHandler
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Abstract base for model checkers. A subclass adds its own rules in RunSpecificChecks, and it
    /// can also call the public checks that RunCommonChecks does not include, such as CheckEcuIds,
    /// CheckTraceTriggerValues or CheckUniqueDirectTriggerUsage.
    /// </summary>
    public abstract class DataModelChecker
    {
        /// <summary>
        /// The model under test. The constructor guarantees it is non-null, and it is shared by
        /// every check. CheckTimerTrigger replaces TP_BLOB.TIMER_CFG and CheckEcuDefinedErrorcodes
        /// reorders ECU_DEFINED_ERRORCODES in place, so later readers see those changes.
        /// </summary>
        protected ETK_XETK_DATA dataModel;
        /// <summary>
        /// Null when the one-argument constructor is used. It is protected so that subclasses can
        /// reach it.
        /// </summary>
        protected MeasurementList measurements;
        /// <summary>
        /// Filled only through AddWarning and never cleared, so running the checks twice on the
        /// same instance appends the warnings a second time.
        /// </summary>
        protected List<string> warnings = new List<string>();

        /// <summary>
        /// Rejects a null model at once with an A2LException, so no check needs to test dataModel
        /// itself. The measurements argument is stored without any check.
        /// </summary>
        public DataModelChecker(ETK_XETK_DATA data, MeasurementList measurements)
        {
            if (data == null)
            {
                throw new A2LException("The passed ETK_XETK_DATA structure is null!");
            }

            this.dataModel = data;
            this.measurements = measurements;
        }

        /// <summary>
        /// Convenience overload for checkers that need no measurement list; it passes null for
        /// measurements.
        /// </summary>
        public DataModelChecker(ETK_XETK_DATA data)
            : this(data, null)
        {
        }

        /// <summary>
        /// Returns the live list object rather than a copy, so callers see warnings added later and
        /// can modify the list themselves.
        /// </summary>
        public List<string> Warnings { get { return warnings; } }

        /// <summary>
        /// Called by RunChecks after every common check has passed. Any A2L error it throws
        /// propagates out of RunChecks in the same way.
        /// </summary>
        protected abstract void RunSpecificChecks();

        /// <summary>
        /// Returns the trigger's maximum trigger value when the trigger uses the by-value method,
        /// and 0 otherwise, so callers treat 0 as "not by value". The by-value method is recognised
        /// only when the trigger has exactly one config pair and that pair's PARAMETER equals
        /// Constants.MAX_TRIGGER_VALUE, ignoring case. A null trigger also yields 0.
        /// </summary>
        protected uint TraceByValueConfigured(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER traceTrigger)
        {
            if (traceTrigger == null)
            {
                return 0;
            }

            // Exactly one pair is required, so a trigger that carries the max-value pair plus any
            // other pair counts as not by value and returns 0.
            if (traceTrigger.XETK_CONFIG_PAIRS != null && traceTrigger.XETK_CONFIG_PAIRS.Length == 1 &&
                traceTrigger.XETK_CONFIG_PAIRS[0].PARAMETER.Equals(Constants.MAX_TRIGGER_VALUE, StringComparison.OrdinalIgnoreCase))
            {
                string value = traceTrigger.XETK_CONFIG_PAIRS[0].VALUE;
                uint maxValue;
                // Decimal is tried first, so "200" gives 200. If that fails, everything after the
                // first 'x' is parsed as hex: "0x1F" gives an IndexOf of 1, the substring "1F" and
                // the value 31. With no 'x' at all, IndexOf returns -1 and the whole string is
                // parsed as hex, so "FF" gives 255. Text that is not hex makes uint.Parse throw.
                if (!uint.TryParse(value, out maxValue))
                {
                    int prefixEnd = value.IndexOf("x", StringComparison.CurrentCultureIgnoreCase);
                    maxValue = uint.Parse(value.Substring(prefixEnd + 1), System.Globalization.NumberStyles.HexNumber);
                }

                return maxValue;
            }

            return 0;
        }

        /// <summary>
        /// A memory segment may carry at most one ADDRESS_MAPPING, and that mapping must not name
        /// any devices. A null or empty ETK_XETK_REF passes, and any ID in it raises NoDeviceRef.
        /// MEMORY_SEGMENTS is iterated without a null guard, so it must be set.
        /// </summary>
        public void CheckAddressMappings()
        {
            foreach (MEMORY_SEGMENT seg in dataModel.MEMORY_SEGMENTS)
            {
                if (seg.IF_DATA_ETK_XETK != null)
                {
                    if (seg.IF_DATA_ETK_XETK.ADDRESS_MAPPING != null)
                    {
                        if (seg.IF_DATA_ETK_XETK.ADDRESS_MAPPING.Length > 1)
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.AddressMappings.TooMany");
                        }

                        // Because of the length check above, this loop runs at most once per
                        // segment.
                        foreach (ADDRESS_MAPPING addressMapping in seg.IF_DATA_ETK_XETK.ADDRESS_MAPPING)
                        {
                            if (addressMapping.ETK_XETK_REF != null)
                            {
                                // Only a non-empty reference list is rejected, so null and an
                                // empty array are both accepted.
                                if (addressMapping.ETK_XETK_REF.Length != 0)
                                {
                                    throw ErrorManager.CreateA2LError("Text.Check.AddressMapping.NoDeviceRef");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enforces two rules. When the page switch method defines CODE_CHK_PATTERN_WP, a CODE_CHK
        /// block must also exist. A CODE_CHK block's DATA_LENGTH must not exceed 32: a length of 33
        /// raises MaximumPatternSizeExceeded with the arguments 32 and 33. TP_BLOB must be
        /// non-null.
        /// </summary>
        public void CheckAdvancedCodeCheck()
        {
            if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD != null)
            {
                if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.CODE_CHK_PATTERN_WP != null)
                {
                    if (dataModel.TP_BLOB.CODE_CHK == null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.CodeCheck.Incomplete");
                    }
                }
            }

            // This runs whether or not a page switch method exists, so the size limit applies to
            // every CODE_CHK block.
            if (dataModel.TP_BLOB.CODE_CHK != null)
            {
                if (dataModel.TP_BLOB.CODE_CHK.DATA_LENGTH > 32)
                {
                    throw ErrorManager.CreateA2LError("Text.Check.CodeCheck.MaximumPatternSizeExceeded",
                                                      32,
                                                      dataModel.TP_BLOB.CODE_CHK.DATA_LENGTH);
                }
            }
        }

        /// <summary>
        /// CAL_WAKEUP is optional. When it is present, every device it references must be declared;
        /// a null reference list counts as valid in CheckValidDeviceIDs.
        /// </summary>
        public void CheckCalWakeup()
        {
            if (dataModel.TP_BLOB.CAL_WAKEUP == null)
            {
                return;
            }

            if (!this.CheckValidDeviceIDs(dataModel.TP_BLOB.CAL_WAKEUP.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
            {
                throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefs", "CAL_WAKEUP");
            }
        }

        /// <summary>
        /// Same pattern as CheckCalWakeup, applied to the CODE_CHK block and reported under the
        /// label "CODE_CHK".
        /// </summary>
        public void CheckCodeChk()
        {
            TP_BLOBCODE_CHK codeCheck = dataModel.TP_BLOB.CODE_CHK;

            if (codeCheck == null)
            {
                return;
            }

            if (!this.CheckValidDeviceIDs(codeCheck.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
            {
                throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefs", "CODE_CHK");
            }
        }

        /// <summary>
        /// Reports the first ERROR_NUMBER that occurs more than once. Sorting first makes equal
        /// numbers adjacent, so one pass that compares neighbours finds any duplicate: [5, 3, 5]
        /// sorts to [3, 5, 5], and index 2 then matches index 1, which reports 5. The sort is done
        /// in place, so the model keeps the new order after the check.
        /// </summary>
        public void CheckEcuDefinedErrorcodes()
        {
            if (dataModel.TP_BLOB.ECU_DEFINED_ERRORCODES == null)
            {
                return;
            }

            EcuDefinedErrorcodesComparer comparer = new EcuDefinedErrorcodesComparer();
            Array.Sort(dataModel.TP_BLOB.ECU_DEFINED_ERRORCODES, comparer);
            // For a one-dimensional array GetLength(0) equals Length. An empty or single-entry
            // array skips the loop and passes.
            int count = dataModel.TP_BLOB.ECU_DEFINED_ERRORCODES.GetLength(0);

            for (int index = 1; index < count; index++)
            {
                if (dataModel.TP_BLOB.ECU_DEFINED_ERRORCODES[index - 1].ERROR_NUMBER == dataModel.TP_BLOB.ECU_DEFINED_ERRORCODES[index].ERROR_NUMBER)
                {
                    throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.ECU_DEFINED_ERRORCODES.EcuDefinedErrorNumberDublicate", dataModel.TP_BLOB.ECU_DEFINED_ERRORCODES[index].ERROR_NUMBER);
                }
            }
        }

        /// <summary>
        /// Checks that the cold start pattern references only declared devices. The error label is
        /// "COLDSTART_HANDSHAKE" rather than the field name.
        /// </summary>
        public void CheckColdStartHandshake()
        {
            if (dataModel.TP_BLOB.COLDSTART_PATTERN == null)
            {
                return;
            }

            if (!this.CheckValidDeviceIDs(dataModel.TP_BLOB.COLDSTART_PATTERN.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
            {
                throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefs", "COLDSTART_HANDSHAKE");
            }
        }

        /// <summary>
        /// Every raster's CSE_UNIT must belong to the set accepted by IsValidCseUnit. The error
        /// reports the value and the raster name. RASTERS must be non-null.
        /// </summary>
        public void CheckCseUnits()
        {
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                uint cseUnit = raster.CSE_UNIT;

                if (!IsValidCseUnit(cseUnit))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Rasters.InvalidCseUnit", cseUnit, raster.RASTER_NAME);
                }
            }
        }

        /// <summary>
        /// The accepted values are 0 to 10, 100 to 103, 999 and 1000, all inclusive. For example 10
        /// and 103 pass, while 11, 104 and 998 fail.
        /// </summary>
        private bool IsValidCseUnit(uint cseUnit)
        {
            if ((0 <= cseUnit) && (cseUnit <= 10))
            {
                return true;
            }
            if ((100 <= cseUnit) && (cseUnit <= 103))
            {
                return true;
            }
            if ((cseUnit == 999) || (cseUnit == 1000))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Device IDs must be unique across all six device lists together, not only within each
        /// list. One idList is shared by all six calls, so a clash between lists is reported with
        /// the error key of the list where the second occurrence appears. An ETK with ID 7 followed
        /// by an XETK with ID 7 raises XEtkIdNotUnique. The order of the calls below therefore
        /// decides which key is used.
        /// </summary>
        public void CheckDeviceList()
        {
            // ETK_XETK_DEVICES must be non-null here, because its list properties are read without
            // a guard.
            ETK_XETK_DEVICES devices = dataModel.ETK_XETK_DEVICES;
            List<ulong> idList = new List<ulong>();

            // Takes Object[] so that each typed device array can be passed through array
            // covariance. DEVICE_ID is then read through dynamic at run time, because the device
            // types share no common type in this code.
            Action<Object[], string> func = (devs, errorRef) =>
                {
                    // A null device list is skipped, so an absent category contributes no IDs.
                    if (devs != null)
                    {
                        foreach (dynamic device in devs)
                        {
                            ulong deviceId = device.DEVICE_ID;

                            // List.Contains is a linear search, so the whole check grows
                            // quadratically with the total number of devices. That is acceptable
                            // for short device lists.
                            if (idList.Contains(deviceId))
                            {
                                throw ErrorManager.CreateA2LError(errorRef, deviceId);
                            }

                            idList.Add(deviceId);
                        }
                    }
                };

            func(devices.ETKS, "Text.Check.Device.EtkIdNotUnique");
            func(devices.XETKS, "Text.Check.Device.XEtkIdNotUnique");
            func(devices.FETKS, "Text.Check.Device.FEtkIdNotUnique");
            func(devices.XETKMS, "Text.Check.Device.XEtkMIdNotUnique");
            func(devices.FETKMS, "Text.Check.Device.FEtkMIdNotUnique");
            func(devices.METKS, "Text.Check.Device.MEtkIdNotUnique");
        }

        /// <summary>
        /// Each entry in ETKS must be configured in exactly one way, either through ETK_CONFIG or
        /// through XETK_CONFIG_PAIRS. When pairs are used, they must include the parameters EtkId,
        /// EtkSubId and HardwAdvId, compared case-sensitively. ETKS, ETK_CONFIG and
        /// XETK_CONFIG_PAIRS are read without null guards.
        /// </summary>
        public void CheckEtkConfigurationSettings()
        {
            ETK_XETK_DEVICES devices = dataModel.ETK_XETK_DEVICES;
            // Indexing with a ulong counter against LongLength is legal in C#, and it visits the
            // elements exactly as an int loop would.
            for (ulong index = 0; index < (ulong)devices.ETKS.LongLength; index++)
            {
                ETK_XETK_DEVICESETK etk = devices.ETKS[index];
                // Having both forms empty, or both forms filled, is the same error. The else
                // branch therefore handles only the pairs-only case; the ETK_CONFIG-only case
                // needs no further check.
                if ((etk.ETK_CONFIG.Length == 0 && etk.XETK_CONFIG_PAIRS.Length == 0)
                    || (etk.ETK_CONFIG.Length != 0 && etk.XETK_CONFIG_PAIRS.Length != 0))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Device.EtkConfigurationError", etk.DEVICE_ID);
                }
                else if (etk.XETK_CONFIG_PAIRS.Length != 0)
                {
                    bool idFound = false;
                    bool advIdFound = false;
                    bool subIdFound = false;
                    // Each flag only goes from false to true, so the order of the pairs and any
                    // repeated parameter do not matter.
                    foreach (ETK_XETK_DEVICESETKCONFIG config in etk.XETK_CONFIG_PAIRS)
                    {
                        if (!idFound && config.PARAMETER.Equals("EtkId"))
                        {
                            idFound = true;
                        }

                        if (!subIdFound && config.PARAMETER.Equals("EtkSubId"))
                        {
                            subIdFound = true;
                        }

                        if (!advIdFound && config.PARAMETER.Equals("HardwAdvId"))
                        {
                            advIdFound = true;
                        }
                    }

                    if (!idFound)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Device.EtkConfigurationIdMissing", etk.DEVICE_ID);
                    }

                    if (!subIdFound)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Device.EtkConfigurationSubIdMissing", etk.DEVICE_ID);
                    }

                    // A missing HardwAdvId is reported with the general EtkConfigurationError key,
                    // while the other two missing parameters have their own keys.
                    if (!advIdFound)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Device.EtkConfigurationError", etk.DEVICE_ID);
                    }
                }
            }
        }

        /// <summary>
        /// DISTAB_CFG is mandatory, and its VERSION must be 12, 13, 15, 16 or 17. For example, 14
        /// raises InvalidVersion with 14. When the block is missing, the text "'-'" is reported in
        /// place of a version. Later common checks read DISTAB_CFG.VERSION without a guard and
        /// depend on this check having passed.
        /// </summary>
        public void CheckDistab()
        {
            TP_BLOB tp = dataModel.TP_BLOB;

            uint version = 0;
            if (tp.DISTAB_CFG != null)
            {
                version = tp.DISTAB_CFG.VERSION;
            }
            else
            {
                throw ErrorManager.CreateA2LError("Text.Check.Distab.InvalidVersion","'-'");
            }

            if ((version != 12) && (version != 13) && (version != 15) &&
                (version != 16) && (version != 17))
            {
                throw ErrorManager.CreateA2LError("Text.Check.Distab.InvalidVersion", version);
            }
        }

        /// <summary>
        /// For every trace-triggered device, the event config output area that applies to it must
        /// not straddle trace windows: its first byte and its last byte must fall into the same
        /// window, or both must fall outside every window that applies to that device. Devices that
        /// also use the supplementary distab must have the area inside a window. The check runs
        /// only when DISTAB_CFG exists and there are output areas. RunCommonChecks does not call
        /// it.
        /// </summary>
        public void CheckDistabOutputRegardingTraceWindows()
        {
            HashSet<ulong> XFMEtks = GetDeviceIdsOfTracingEtks();
            HashSet<ulong> sDistabEtks = GetDeviceIdsOfTracingSDistabEtks();

            if (dataModel.TP_BLOB != null && dataModel.TP_BLOB.DISTAB_CFG != null && dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA != null && dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.Length != 0)
            {
                foreach (ulong etk in XFMEtks)
                {
                    // If no area matches the device, this newly constructed object stays in place,
                    // and the window lookups below use its address and size values.
                    TP_BLOBEVENT_CONFIG_OUTPUT_AREA outputTable = new TP_BLOBEVENT_CONFIG_OUTPUT_AREA();
                    foreach (TP_BLOBEVENT_CONFIG_OUTPUT_AREA ot in dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA)
                    {
                        // The first area in array order wins. It is either a global area, meaning
                        // one with no references, or an area that lists this device. A global area
                        // placed before a device-specific one therefore takes precedence over it.
                        if ((ot.ETK_XETK_REF == null) || (ot.ETK_XETK_REF.Length == 0))
                        {
                            outputTable = ot;
                            break;
                        }

                        HashSet<ulong> tableEtks = new HashSet<ulong>(ot.ETK_XETK_REF);
                        if (tableEtks.Contains(etk))
                        {
                            outputTable = ot;
                            break;
                        }
                    }

                    // A new analyser is built for each device. It receives only the model, so
                    // every device gets the same lookups.
                    DataModelAnalyser dma = new DataModelAnalyser(dataModel);
                    List<TRACE_WINDOW> listOfTableStart = dma.GetTraceWindows(outputTable.START_OUTPUTAREA_ADDRESS);
                    // The end address is the last byte of the area, start plus size minus 1. For
                    // example, start 0x1000 with size 0x100 gives 0x10FF.
                    List<TRACE_WINDOW> listOfTableEnd = dma.GetTraceWindows(outputTable.START_OUTPUTAREA_ADDRESS + outputTable.OUTPUTAREA_SIZE - 1);
                    TRACE_WINDOW startWindow = null;
                    TRACE_WINDOW endWindow = null;

                    // The window is chosen by the same rule as the area: the first global window,
                    // or the first window listing the device, in the order the analyser returns
                    // them.
                    if (listOfTableStart != null)
                    {
                        foreach (TRACE_WINDOW winStart in listOfTableStart)
                        {
                            if ((winStart.ETK_XETK_REF == null) || (winStart.ETK_XETK_REF.Length == 0))
                            {
                                startWindow = winStart;
                                break;
                            }

                            HashSet<ulong> winEtks = new HashSet<ulong>(winStart.ETK_XETK_REF);
                            if (winEtks.Contains(etk))
                            {
                                startWindow = winStart;
                                break;
                            }
                        }
                    }

                    if (listOfTableEnd != null)
                    {
                        foreach (TRACE_WINDOW winEnd in listOfTableEnd)
                        {
                            if ((winEnd.ETK_XETK_REF == null) || (winEnd.ETK_XETK_REF.Length == 0))
                            {
                                endWindow = winEnd;
                                break;
                            }

                            HashSet<ulong> winEtks = new HashSet<ulong>(winEnd.ETK_XETK_REF);
                            if (winEtks.Contains(etk))
                            {
                                endWindow = winEnd;
                                break;
                            }
                        }
                    }

                    // This compares object references. Both null passes, because the whole area
                    // lies outside any window for the device. One null and one set, or two
                    // different windows, means the area crosses a window boundary.
                    if (startWindow != endWindow)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Distab.OutputAreaRegardingTraceWindows", outputTable.START_OUTPUTAREA_ADDRESS.ToString("X"), outputTable.OUTPUTAREA_SIZE.ToString("X"));
                    }

                    // For devices using the supplementary distab, "outside every window" is not
                    // allowed. This test needs startWindow only, because the equality check above
                    // has already made endWindow match it.
                    if (sDistabEtks.Contains(etk))
                    {
                        if (startWindow == null)
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.Distab.OutputTableMustBeLocatedInTraceWindow");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Within each DATA_ACQUISITION block, no two priority ranges may overlap. Ranges are
        /// closed intervals, and a range with MINIMUM greater than MAXIMUM is ignored entirely. For
        /// example, [1..5] and [5..9] overlap because they share 5, while [1..4] and [5..9] do not.
        /// PRIORITY_RANGE must be non-null, because ToArray is called on it directly.
        /// </summary>
        public void CheckDataAcquisitionConsistency()
        {
            var dataAcquisitions = dataModel.TP_BLOB.DATA_ACQUISITION;
            if (dataAcquisitions == null)
            {
                return;
            }

            foreach (TP_BLOBDATA_ACQUISITION dataAcquisition in dataAcquisitions)
            {
                var priorityRanges = dataAcquisition.PRIORITY_RANGE.ToArray();
                bool overlapping = false;
                // Every pair is compared once, with the second index always after the first. The
                // outer loop stops as soon as one overlap is found.
                for (int first = 0; first < priorityRanges.Length && !overlapping; first++)
                {
                    var firstRange = priorityRanges[first];
                    if (firstRange.MINIMUM > firstRange.MAXIMUM)
                    {
                        continue;
                    }

                    for (int second = first + 1; second < priorityRanges.Length; second++)
                    {
                        var secondRange = priorityRanges[second];
                        // The second range is tested for being well-formed here, because only the
                        // first range is filtered by the continue above. The two remaining
                        // conditions are the standard closed-interval overlap test.
                        if (secondRange.MINIMUM <= secondRange.MAXIMUM &&
                            firstRange.MINIMUM <= secondRange.MAXIMUM &&
                            secondRange.MINIMUM <= firstRange.MAXIMUM)
                        {
                            overlapping = true;
                            break;
                        }
                    }
                }

                // The error key depends on the block's device references. A null list gives the
                // generic message, one ID names that device, and several IDs report the first ID
                // together with the count.
                if (overlapping)
                {
                    // at least one range overlaps with another one
                    if (dataAcquisition.ETK_XETK_REF == null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.DataAcquisition.PriorityRanges.Overlapping");
                    }
                    else if (dataAcquisition.ETK_XETK_REF.Length == 1)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.DataAcquisition.PriorityRanges.DeviceRef.Overlapping", dataAcquisition.ETK_XETK_REF[0]);
                    }
                    else
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.DataAcquisition.PriorityRanges.DeviceRefList.Overlapping", dataAcquisition.ETK_XETK_REF[0], dataAcquisition.ETK_XETK_REF.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Every mailbox must reference only declared devices, and the error reports a 1-based
        /// mailbox index. When there is more than one mailbox, each must list its devices
        /// explicitly, and no device may belong to two mailboxes. MAILBOXES must be non-null.
        /// </summary>
        public void CheckFlashMailboxes()
        {
            uint mailboxnr = 0;
            foreach (TP_BLOBMAILBOX mailbox in dataModel.TP_BLOB.MAILBOXES)
            {
                // The counter is incremented before the test, so the index is 1-based: a bad
                // reference in the third mailbox reports 3.
                mailboxnr++;
                if (!this.CheckValidDeviceIDs(mailbox.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefsIndex", mailboxnr, "MAILBOX");
                }
            }

            if (dataModel.TP_BLOB.MAILBOXES.Length > 1)
            {
                // Referenced IDs are tracked in a set, so they need not be 1..N.
                HashSet<ulong> assignedIds = new HashSet<ulong>();

                if (dataModel.TP_BLOB.MAILBOXES.Length > 1)
                {
                    // A single mailbox may leave its references empty. With several mailboxes, an
                    // empty list is rejected because it would not assign the mailbox to any
                    // device.
                    foreach (TP_BLOBMAILBOX mailbox in dataModel.TP_BLOB.MAILBOXES)
                    {
                        if (mailbox.ETK_XETK_REF == null || mailbox.ETK_XETK_REF.Length == 0)
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.Mailbox.DeviceRefsMissing");
                        }
                        else
                        {
                            foreach (ulong id in mailbox.ETK_XETK_REF)
                            {
                                // HashSet.Add returns false when the ID is already present. This
                                // also catches the same ID listed twice inside one mailbox. For
                                // example, mailbox 1 with [1, 2] and mailbox 2 with [2] fails on
                                // 2.
                                if (!assignedIds.Add(id))
                                {
                                    throw ErrorManager.CreateA2LError("Text.Check.Mailbox.DeviceRefsNotDisjointed");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Memory segment names must be unique. List.Contains uses ordinary string equality, which
        /// is case-sensitive, so "RAM" and "ram" both pass. A missing segment array is accepted.
        /// </summary>
        public void CheckMemorySegmentsNames()
        {
            MEMORY_SEGMENT[] memory_segments = dataModel.MEMORY_SEGMENTS;

            if (memory_segments == null)
            {
                return;
            }

            var names = new List<string>();
            foreach (MEMORY_SEGMENT ms in memory_segments)
            {
                var name = ms.NAME;
                if (names.Contains(name))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.MemorySegments.NameAlreadyExists", name);
                }

                names.Add(name);
            }
        }

        /// <summary>
        /// The WRITE_AT_DATA_UPDATE setting is allowed only on segments whose PRG_TYPE is RESERVED.
        /// The test uses the Specified flag rather than the setting's value, so any explicit
        /// setting counts.
        /// </summary>
        public void CheckWriteAtDataUpdateUsage()
        {
            MEMORY_SEGMENT[] memory_segments = dataModel.MEMORY_SEGMENTS;

            if (memory_segments == null)
            {
                return;
            }

            foreach (MEMORY_SEGMENT ms in memory_segments)
            {
                if (ms.IF_DATA_ETK_XETK != null)
                {
                    if (ms.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATESpecified)
                    {
                        if (ms.PRG_TYPE != prgType.RESERVED)
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.MemorySegments.WriteAtDataUpdateUsedForNonReserved", ms.NAME);
                        }
                    }
                }
            }
        }

        // returns all known device ids
        protected HashSet<ulong> GetDeviceIds()
        {
            // Collects the union of the IDs from all six device lists. IDs that appear in several
            // lists collapse to one entry. A missing device container gives an empty set.
            HashSet<ulong> devIDs = new HashSet<ulong>();

            if (dataModel.ETK_XETK_DEVICES == null)
            {
                return devIDs;
            }

            if (dataModel.ETK_XETK_DEVICES.ETKS != null)
            {
                foreach (ETK_XETK_DEVICESETK etk in dataModel.ETK_XETK_DEVICES.ETKS)
                {
                    devIDs.Add(etk.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.XETKS != null)
            {
                foreach (ETK_XETK_DEVICESXETK xetk in dataModel.ETK_XETK_DEVICES.XETKS)
                {
                    devIDs.Add(xetk.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.FETKS != null)
            {
                foreach (ETK_XETK_DEVICESFETK fetk in dataModel.ETK_XETK_DEVICES.FETKS)
                {
                    devIDs.Add(fetk.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.XETKMS != null)
            {
                foreach (ETK_XETK_DEVICESXETKM xetkm in dataModel.ETK_XETK_DEVICES.XETKMS)
                {
                    devIDs.Add(xetkm.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.FETKMS != null)
            {
                foreach (ETK_XETK_DEVICESFETKM fetkm in dataModel.ETK_XETK_DEVICES.FETKMS)
                {
                    devIDs.Add(fetkm.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.METKS != null)
            {
                foreach (ETK_XETK_DEVICESMETK metk in dataModel.ETK_XETK_DEVICES.METKS)
                {
                    devIDs.Add(metk.DEVICE_ID);
                }
            }

            return devIDs;
        }

        /// <summary>
        /// Returns the devices that are trace-triggered in at least one raster, meaning a specifics
        /// block with TRACE_TRIGGER other than -1. Such a block with no references stands for every
        /// device returned by FindAllEtks; otherwise its listed IDs are added as given, whether or
        /// not they are declared. Missing devices or rasters give an empty set, and every
        /// trace-related check then has no devices to visit.
        /// </summary>
        protected HashSet<ulong> GetDeviceIdsOfTracingEtks()
        {
            HashSet<ulong> XFMEtks = new HashSet<ulong>();

            if (dataModel.ETK_XETK_DEVICES == null)
            {
                return XFMEtks;
            }

            // This set stands in for "all devices" when a block has no references. FindAllEtks
            // reads ETK_XETK_DEVICES without a guard, so the null test above must come first.
            HashSet<ulong> allEtks = FindAllEtks();

            if (dataModel.RASTERS == null)
            {
                return XFMEtks;
            }

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC xetkSpecifics in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (xetkSpecifics.TRACE_TRIGGER != -1)
                        {
                            // triggered by trace
                            if ((xetkSpecifics.ETK_XETK_REF == null) || (xetkSpecifics.ETK_XETK_REF.Length == 0))
                            {
                                // all etk's traced
                                foreach (ulong etk in allEtks)
                                {
                                    XFMEtks.Add(etk);
                                }
                            }
                            else
                            {
                                // only some etk's use primary distab to trace memory
                                foreach (ulong etk in xetkSpecifics.ETK_XETK_REF)
                                {
                                    XFMEtks.Add(etk);
                                }
                            }
                        }
                    }
                }
            }

            return XFMEtks;
        }

        /// <summary>
        /// Unions the IDs of the XETKS, FETKS and METKS lists only, so devices in ETKS, XETKMS and
        /// FETKMS are never added as implied members. The caller must ensure that ETK_XETK_DEVICES
        /// is non-null.
        /// </summary>
        private HashSet<ulong> FindAllEtks()
        {
            HashSet<ulong> allEtks = new HashSet<ulong>();

            if (dataModel.ETK_XETK_DEVICES.XETKS != null)
            {
                foreach (ETK_XETK_DEVICESXETK xetK in dataModel.ETK_XETK_DEVICES.XETKS)
                {
                    allEtks.Add(xetK.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.FETKS != null)
            {
                foreach (ETK_XETK_DEVICESFETK fetK in dataModel.ETK_XETK_DEVICES.FETKS)
                {
                    allEtks.Add(fetK.DEVICE_ID);
                }
            }

            if (dataModel.ETK_XETK_DEVICES.METKS != null)
            {
                foreach (ETK_XETK_DEVICESMETK metK in dataModel.ETK_XETK_DEVICES.METKS)
                {
                    allEtks.Add(metK.DEVICE_ID);
                }
            }

            return allEtks;
        }

        /// <summary>
        /// Walks the same blocks as GetDeviceIdsOfTracingEtks, but keeps only those devices whose
        /// trace-triggered specifics block enables use_supplementary_distab. The returned set is
        /// therefore a subset of the tracing devices.
        /// </summary>
        protected HashSet<ulong> GetDeviceIdsOfTracingSDistabEtks()
        {
            HashSet<ulong> sDistabEtks = new HashSet<ulong>();

            if (dataModel.ETK_XETK_DEVICES == null)
            {
                return sDistabEtks;
            }

            HashSet<ulong> allEtks = FindAllEtks(); 

            if (dataModel.RASTERS == null)
            {
                return sDistabEtks;
            }

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC xetkSpecifics in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (xetkSpecifics.TRACE_TRIGGER != -1)
                        {
                            // The result is merged, so every trace-triggered specifics block
                            // across all rasters contributes to the set.
                            sDistabEtks.UnionWith(AddSDistabTraceEtks(xetkSpecifics, allEtks));
                        }
                    }
                }
            }

            return sDistabEtks;
        }

        /// <summary>
        /// Decides per block: if any config pair has PARAMETER "use_supplementary_distab" and VALUE
        /// "true", ignoring case, then every candidate device is added; otherwise none is. The
        /// candidates are the block's own references, or the passed set when the block has none.
        /// For example, references [3, 4] with the pair ("USE_SUPPLEMENTARY_DISTAB", "True") give
        /// {3, 4}.
        /// </summary>
        private HashSet<ulong> AddSDistabTraceEtks(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkXetkSpecifics, HashSet<ulong> XFMEtks)
        {
            HashSet<ulong> sDistabEtks = new HashSet<ulong>();

            // triggered by trace
            if ((etkXetkSpecifics.ETK_XETK_REF == null) || (etkXetkSpecifics.ETK_XETK_REF.Length == 0))
            {
                // all etk's traced
                foreach (ulong etk in XFMEtks)
                {
                    if (etkXetkSpecifics.XETK_CONFIG_PAIRS != null)
                    {
                        foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG config in etkXetkSpecifics.XETK_CONFIG_PAIRS)
                        {
                            // ToLower uses the current culture. Adding a device several times is
                            // harmless, because the result is a set.
                            if (config.PARAMETER.ToLower().Equals("use_supplementary_distab") && config.VALUE.ToLower().Equals("true"))
                            {
                                sDistabEtks.Add(etk);
                            }
                        }
                    }
                }
            }
            else
            {
                // only some etk's use primary distab to trace memory
                foreach (ulong etk in etkXetkSpecifics.ETK_XETK_REF)
                {
                    if (etkXetkSpecifics.XETK_CONFIG_PAIRS != null)
                    {
                        foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG config in etkXetkSpecifics.XETK_CONFIG_PAIRS)
                        {
                            if (config.PARAMETER.ToLower().Equals("use_supplementary_distab") && config.VALUE.ToLower().Equals("true"))
                            {
                                sDistabEtks.Add(etk);
                            }
                        }
                    }
                }
            }

            return sDistabEtks;
        }

        /// <summary>
        /// A missing or empty list is accepted. Otherwise every pattern's device references must
        /// all be declared.
        /// </summary>
        public void CheckPresencePatterns()
        {
            if (dataModel.TP_BLOB.PRESENCE_PATTERNS == null || dataModel.TP_BLOB.PRESENCE_PATTERNS.Length == 0)
            {
                return;
            }

            foreach (TP_BLOBPRESENCE_PATTERN presencePattern in dataModel.TP_BLOB.PRESENCE_PATTERNS)
            {
                if (!CheckValidDeviceIDs(presencePattern.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefs", "PRESENCE_PATTERN");
                }
            }
        }

        /// <summary>
        /// Same as CheckFlashMailboxes for reserved memories, with a 1-based index in the error.
        /// RESERVED_MEMORIES must be non-null.
        /// </summary>
        public void CheckReservedMemories()
        {
            int index = 0;
            foreach (TP_BLOBRESERVED_MEMORY memory in dataModel.TP_BLOB.RESERVED_MEMORIES)
            {
                index++;
                if (!this.CheckValidDeviceIDs(memory.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefsIndex", index, "RESERVED_MEMORY");
                }
            }
        }

        /// <summary>
        /// A segment that has address mappings may not be accessed through the serial interface.
        /// The check applies only when both the mapping list and the access list are non-empty. The
        /// first serial access found raises the error, naming the segment.
        /// </summary>
        public void CheckSerialAddressMappings()
        {
            MEMORY_SEGMENT[] memory_segments = dataModel.MEMORY_SEGMENTS;

            if (memory_segments == null)
            {
                return;
            }

            foreach (MEMORY_SEGMENT ms in memory_segments)
            {
                if (ms.IF_DATA_ETK_XETK != null)
                {
                    if ((ms.IF_DATA_ETK_XETK.ADDRESS_MAPPING != null) && (ms.IF_DATA_ETK_XETK.ADDRESS_MAPPING.Length != 0) &&
                        (ms.IF_DATA_ETK_XETK.ETK_XETK_ACCESS != null) && (ms.IF_DATA_ETK_XETK.ETK_XETK_ACCESS.Length != 0))
                    {
                        foreach (ETK_XETK_ACCESS access in ms.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
                        {
                            if (access.EMULATION_TYPE == xetkAccessType.SERIAL_INTERFACE)
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.MemorySegment.SerialAccessedContainsAddressMappings", ms.NAME);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An access that sets PHYSICAL_ADDRESS to a value different from the segment's ADDRESS is
        /// rejected when that access concerns an ETKS device. It concerns one either because it has
        /// no references and at least one ETK exists, or because a reference matches an ETK's
        /// DEVICE_ID. For example, a segment at 0x8000 with a physical address of 0x9000 and
        /// references [2] fails if ETKS contains ID 2. An equal physical address always passes.
        /// </summary>
        public void CheckPhysicalAddressForEtk()
        {
            MEMORY_SEGMENT[] memory_segments = dataModel.MEMORY_SEGMENTS;

            if (memory_segments == null)
            {
                return;
            }

            foreach (MEMORY_SEGMENT ms in memory_segments)
            {
                if (ms.IF_DATA_ETK_XETK != null)
                {
                    if (ms.IF_DATA_ETK_XETK.ETK_XETK_ACCESS != null)
                    {
                        foreach (ETK_XETK_ACCESS access in ms.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
                        {
                            if (access.PHYSICAL_ADDRESSSpecified)
                            {
                                if (access.PHYSICAL_ADDRESS != ms.ADDRESS)
                                {
                                    bool foundPhyAccess = false;
                                    if ((access.ETK_XETK_REF == null) || (access.ETK_XETK_REF.Length == 0))
                                    {
                                        if (dataModel.ETK_XETK_DEVICES.ETKS != null && dataModel.ETK_XETK_DEVICES.ETKS.Length != 0)
                                        {
                                            foundPhyAccess = true;
                                        }
                                    }

                                    // References to devices in the other lists do not set the
                                    // flag, so only ETKS devices are affected by this rule. ETKS
                                    // must be non-null whenever references are given.
                                    if (access.ETK_XETK_REF != null)
                                    {
                                        foreach (ulong refId in access.ETK_XETK_REF)
                                        {
                                            foreach (ETK_XETK_DEVICESETK etk in dataModel.ETK_XETK_DEVICES.ETKS)
                                            {
                                                if (etk.DEVICE_ID == refId)
                                                {
                                                    foundPhyAccess = true;
                                                }
                                            }
                                        }
                                    }

                                    if (foundPhyAccess)
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.MemorySegments.PhysicalNotAllowedForEtk", ms.NAME);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A segment that carries a SOFTWARE_REVISION must be of type CODE, and the revision
        /// address must lie inside the segment. The segment end is ADDRESS plus SIZE minus 1: with
        /// ADDRESS 0x1000 and SIZE 0x100 the end is 0x10FF, so 0x10FF passes and 0x1100 fails.
        /// MEMORY_SEGMENTS must be non-null.
        /// </summary>
        public void CheckSoftwareRevisionMemorySegment()
        {
            foreach (MEMORY_SEGMENT ms in dataModel.MEMORY_SEGMENTS)
            {
                if (ms.IF_DATA_ETK_XETK != null && ms.IF_DATA_ETK_XETK.SOFTWARE_REVISION != null)
                {
                    if (ms.PRG_TYPE != prgType.CODE)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.SoftwareRevision.InvalidSegmentType", ms.NAME);
                    }

                    var softwareRevision = ms.IF_DATA_ETK_XETK.SOFTWARE_REVISION;
                    var segmentEnd = ms.ADDRESS + ms.SIZE - 1;

                    if (softwareRevision.Address < ms.ADDRESS || softwareRevision.Address > segmentEnd)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.SoftwareRevision.InvalidAddress", ms.NAME);
                    }
                }
            }
        }

        /// <summary>
        /// Every trace trigger address must lie inside trace windows that, taken together, cover
        /// every device the trigger's configuration applies to. A configuration with null
        /// references applies to all tracing devices, and a window with null references covers all
        /// of them. For example, configuration references {1, 2} with windows at the address
        /// covering only {1} raise InvalidAddressLocation. RunCommonChecks does not call this
        /// method.
        /// </summary>
        public void CheckTraceTriggerCfgDefinitions()
        {
            HashSet<ulong> TraceTriggerCfgIDs = GetDeviceIdsOfTracingEtks();
            if (TraceTriggerCfgIDs.Count == 0)
            {
                // no etk tracing detected > no additional checking
                return;
            }

            if (dataModel.TP_BLOB == null ||
                dataModel.TP_BLOB.TRACE_TRIGGER_CFG == null)
            {
                return;
            }

            DataModelAnalyser dma = new DataModelAnalyser(dataModel);

            foreach (TP_BLOBTRACE_TRIGGER_CFG cfg in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
            {
                HashSet<ulong> refEtks = new HashSet<ulong>();
                if (cfg.ETK_XETK_REF == null)
                {
                    // refEtks now refers to the same set object as TraceTriggerCfgIDs, not to a
                    // copy.
                    refEtks = TraceTriggerCfgIDs;
                }
                else
                {
                    foreach (ulong refId in cfg.ETK_XETK_REF)
                    {
                        refEtks.Add(refId);
                    }
                }

                // TRACE_TRIGGER is iterated without a guard, so every configuration must have a
                // trigger array.
                foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerCfg in cfg.TRACE_TRIGGER)
                {
                    List<TRACE_WINDOW> windows = dma.GetTraceWindows(triggerCfg.ADDRESS);
                    HashSet<ulong> windowEtks = new HashSet<ulong>();
                    // When no window is found at the address, windowEtks stays empty, and any
                    // non-empty refEtks fails the subset test. An empty reference array is a
                    // subset of any set, so such a configuration always passes.
                    if (windows != null)
                    {
                        foreach (TRACE_WINDOW window in windows)
                        {
                            if (window.ETK_XETK_REF == null)
                            {
                                windowEtks = TraceTriggerCfgIDs;
                            }
                            else
                            {
                                foreach (ulong etk in window.ETK_XETK_REF)
                                {
                                    windowEtks.Add(etk);
                                }
                            }
                        }
                    }

                    if (!refEtks.IsSubsetOf(windowEtks))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.InvalidAddressLocation", triggerCfg.ADDRESS.ToString("X"), triggerCfg.TRACE_TRIGGER_ID);
                    }
                }
            }
        }

        /// <summary>
        /// Applies three rules for each declared device. In the trace trigger configurations that
        /// apply to the device, ECU_ID must be set on all triggers or on none. ECU IDs must not
        /// repeat between trace triggers and each hardware trigger configuration. When both kinds
        /// of trigger are present, they must agree on using ECU IDs. RunCommonChecks does not call
        /// this method.
        /// </summary>
        public void CheckEcuIds()
        {
            // For all defined ETK's, check the usage of ecu ids:
            // ecu ids must occur for all or for none

            foreach (ulong devId in GetDeviceIds())
            {
                // Each flag has three states: -1 means no trigger has been seen yet, 0 means
                // triggers without an ECU ID, and 1 means triggers with an ECU ID.
                int etkIdUsageTrace = -1;
                int etkIdUsageHw = -1;
                // Collects every ECU ID reserved by this device's trace triggers, including the
                // ranges of by-value triggers. Each hardware configuration starts its uniqueness
                // check from a copy of this list.
                List<ulong> traceEcuIDs = new List<ulong>();

                if (dataModel.TP_BLOB.TRACE_TRIGGER_CFG != null)
                {
                    foreach (TP_BLOBTRACE_TRIGGER_CFG cfg in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
                    {
                        // A null reference list means the configuration applies to every device.
                        // Array.IndexOf returns -1 when devId is absent.
                        if ((cfg.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(cfg.ETK_XETK_REF, devId)))
                        {
                            if (cfg.TRACE_TRIGGER != null)
                            {
                                foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER trg in cfg.TRACE_TRIGGER)
                                {
                                    if (trg.ECU_ID != null)
                                    {
                                        // The trace flag is never reset between configurations.
                                        // All trace triggers of the device, across every
                                        // applicable configuration, must therefore agree; for
                                        // example, one trigger with an ECU ID followed by one
                                        // without fails.
                                        if (etkIdUsageTrace == 0)
                                        {
                                            throw ErrorManager.CreateA2LError("Text.Check.EcuIds.TraceTrigger.AllOrNone");
                                        }

                                        etkIdUsageTrace = 1;

                                        // Check that no ecu id is used more than once globally.
                                        CheckTraceEcuIdUniqueness(trg, traceEcuIDs);
                                    }
                                    else if (trg.ECU_ID == null)
                                    {
                                        if (etkIdUsageTrace == 1)
                                        {
                                            throw ErrorManager.CreateA2LError("Text.Check.EcuIds.TraceTrigger.AllOrNone");
                                        }

                                        etkIdUsageTrace = 0;
                                    }
                                }
                            }
                        }
                    }
                }

                if (dataModel.TP_BLOB.TRIGGER_CFG != null)
                {
                    foreach (TP_BLOBTRIGGER_CFG cfg in dataModel.TP_BLOB.TRIGGER_CFG)
                    {
                        if ((cfg.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(cfg.ETK_XETK_REF, devId)))
                        {
                            if (cfg.TRIGGER != null)
                            {
                                // The copy keeps the IDs of one hardware configuration from
                                // counting against the next. Each configuration is still checked
                                // against all trace IDs and against itself.
                                List<ulong> ecuIDs = new List<ulong>();
                                ecuIDs.AddRange(traceEcuIDs);

                                // Unlike the trace flag, the hardware flag is reset for each
                                // configuration, so all-or-none applies per hardware
                                // configuration. The comparison below uses the state left by the
                                // last applicable configuration.
                                etkIdUsageHw = -1;
                                foreach (TP_BLOBTRIGGER_CFGTRIGGER trg in cfg.TRIGGER)
                                {
                                    if (trg.ECU_ID != null)
                                    {
                                        if (etkIdUsageHw == 0)
                                        {
                                            throw ErrorManager.CreateA2LError("Text.Check.EcuIds.HwTrigger.AllOrNone");
                                        }

                                        etkIdUsageHw = 1;

                                        if (ecuIDs.Contains(trg.ECU_ID.ECU_ID_VALUE))
                                        {
                                            throw ErrorManager.CreateA2LError("Text.Check.EcuIds.NotUnique", trg.ECU_ID.ECU_ID_VALUE);
                                        }
                                        else
                                        {
                                            ecuIDs.Add(trg.ECU_ID.ECU_ID_VALUE);
                                        }
                                    }
                                    else if (trg.ECU_ID == null)
                                    {
                                        if (etkIdUsageHw == 1)
                                        {
                                            throw ErrorManager.CreateA2LError("Text.Check.EcuIds.HwTrigger.AllOrNone");
                                        }

                                        etkIdUsageHw = 0;
                                    }
                                }
                            }
                        }
                    }
                }

                // The comparison runs only when both kinds of trigger were seen. For example,
                // trace triggers all with an ECU ID (1) and hardware triggers all without (0)
                // raise HardwareAndTrace.AllOrNone.
                if (etkIdUsageTrace != -1 && etkIdUsageHw != -1)
                {
                    if (etkIdUsageTrace != etkIdUsageHw)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.EcuIds.HardwareAndTrace.AllOrNone");
                    }
                }
            }
        }

        /// <summary>
        /// Reserves the ECU IDs used by one trace trigger in ecuIDs and throws NotUnique on the
        /// first ID that is already taken. A by-value trigger reserves the range from ECU_ID + 1 to
        /// ECU_ID + count: ECU_ID 10 with a max value of 3 reserves 11, 12 and 13, but not 10
        /// itself. Any other trigger reserves its own ECU_ID only.
        /// </summary>
        private void CheckTraceEcuIdUniqueness(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER trg, List<ulong> ecuIDs)
        {
            ulong triggerByValCount = 0;
            if (this.IsTriggerByValue(trg, out triggerByValCount))
            {
                // check for triggerValue ecu id
                for (ulong i = trg.ECU_ID.ECU_ID_VALUE + 1; i <= trg.ECU_ID.ECU_ID_VALUE + triggerByValCount; i++)
                {
                    if (ecuIDs.Contains(i))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.EcuIds.NotUnique", i);
                    }
                    else
                    {
                        ecuIDs.Add(i);
                    }
                }
            }
            else
            {
                if (ecuIDs.Contains(trg.ECU_ID.ECU_ID_VALUE))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.EcuIds.NotUnique", trg.ECU_ID.ECU_ID_VALUE);
                }
                else
                {
                    ecuIDs.Add(trg.ECU_ID.ECU_ID_VALUE);
                }
            }
        }

        /// <summary>
        /// Finds the first config pair whose PARAMETER lowercases to "maxtriggervalue" and parses
        /// its VALUE: "0x10" gives 16 and "16" gives 16. Only a lowercase "0x" prefix selects hex.
        /// Unlike TraceByValueConfigured, the trigger may have any number of pairs. When no pair
        /// matches, the method returns false and the out value remains 0xFFFFFFFF.
        /// </summary>
        private bool IsTriggerByValue(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER trg, out ulong triggerByValCount)
        {
            triggerByValCount = 0xFFFFFFFF;
            if (trg.XETK_CONFIG_PAIRS != null)
            {
                foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG config in trg.XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER.ToLower().Equals("maxtriggervalue"))
                    {
                        if (config.VALUE.StartsWith("0x"))
                        {
                            triggerByValCount = UInt64.Parse(config.VALUE.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber);
                        }
                        else
                        {
                            triggerByValCount = UInt64.Parse(config.VALUE);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies only to tracing devices whose applicable trace configuration uses the by-value
        /// method on its first trigger. For those devices, a raster with TRACE_TRIGGER 0 is
        /// rejected unless DISTAB version 17 is in use, and each positive value may be claimed by
        /// only one raster. For example, rasters A and B both using 2 raise ValueNotUnique naming
        /// A, B and 2. RunCommonChecks does not call this method.
        /// </summary>
        public void CheckTraceTriggerValues()
        {
            if ((dataModel.RASTERS == null) || (dataModel.RASTERS.Length == 0) || (dataModel.TP_BLOB == null) || (dataModel.TP_BLOB.TRACE_TRIGGER_CFG == null) || (dataModel.TP_BLOB.TRACE_TRIGGER_CFG.Length == 0))
            {
                // no device defined
                // no trace config defined
                // nothing to check
                return;
            }

            foreach (ulong devId in this.GetDeviceIdsOfTracingEtks())
            {
                foreach (TP_BLOBTRACE_TRIGGER_CFG traceCfg in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
                {
                    if ((traceCfg.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(traceCfg.ETK_XETK_REF, devId)))
                    {
                        // Only the first trigger decides whether the by-value method is used, so
                        // TRACE_TRIGGER must contain at least one element.
                        uint maxTrigger = this.TraceByValueConfigured(traceCfg.TRACE_TRIGGER[0]);
                        // The map is rebuilt for each device and configuration, so uniqueness is
                        // checked per device rather than globally.
                        Dictionary<long, RASTERSRASTER> traceTriggerList = new Dictionary<long, RASTERSRASTER>();
                        bool isTraceWindowUsed = (dataModel.TP_BLOB != null) && (dataModel.TP_BLOB.DISTAB_CFG != null) && (dataModel.TP_BLOB.DISTAB_CFG.VERSION == 17);

                        if (maxTrigger > 0)
                        {
                            // ListTraceTriggers
                            foreach (RASTERSRASTER raster in dataModel.RASTERS)
                            {
                                // QP_BLOB is dereferenced without a guard here, so every raster
                                // must have one.
                                if (raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                                {
                                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkConfig in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                                    {
                                        if ((etkConfig.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(etkConfig.ETK_XETK_REF, devId)))
                                        {
                                            if (etkConfig.TRACE_TRIGGER == 0 && !(isTraceWindowUsed))
                                            {
                                                throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.ZeroValueError", raster.RASTER_NAME);
                                            }
                                            else if (etkConfig.TRACE_TRIGGER > 0)
                                            {
                                                if (traceTriggerList.ContainsKey(etkConfig.TRACE_TRIGGER))
                                                {
                                                    // The same raster using the same value again, for
                                                    // example in two of its specifics blocks, is
                                                    // allowed; only a different raster clashes.
                                                    if (traceTriggerList[etkConfig.TRACE_TRIGGER] != raster)
                                                    {
                                                        throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.ValueNotUnique", traceTriggerList[etkConfig.TRACE_TRIGGER].RASTER_NAME, raster.RASTER_NAME, etkConfig.TRACE_TRIGGER);
                                                    }
                                                }
                                                else
                                                {
                                                    traceTriggerList.Add(etkConfig.TRACE_TRIGGER, raster);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trace trigger IDs must be unique within each configuration. The list is rebuilt for each
        /// configuration, so the same ID in two configurations passes.
        /// </summary>
        public void CheckTraceTriggerIdUniqueness()
        {
            if (dataModel.TP_BLOB == null)
            {
                return;
            }

            if (dataModel.TP_BLOB.TRACE_TRIGGER_CFG == null)
            {
                return;
            }

            foreach (TP_BLOBTRACE_TRIGGER_CFG traceCfg in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
            {
                if (traceCfg.TRACE_TRIGGER != null)
                {
                    List<ulong> existingIDs = new List<ulong>();
                    foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER traceTrig in traceCfg.TRACE_TRIGGER)
                    {
                        if (existingIDs.Contains(traceTrig.TRACE_TRIGGER_ID))
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.IdNotUnique", traceTrig.TRACE_TRIGGER_ID);
                        }
                        else
                        {
                            existingIDs.Add(traceTrig.TRACE_TRIGGER_ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each tracing device, checks that every raster trace trigger refers to something
        /// defined. A by-value trigger with max m adds the values 1 to m-1 to the list; any other
        /// trigger adds its TRACE_TRIGGER_ID. The raster test then depends on maxTrigger as the
        /// last trigger processed left it: if it is 0, the value must be in the list; if it is
        /// positive, the value must not exceed it. For example, with m = 4 the value 4 passes and 5
        /// fails.
        /// </summary>
        public void CheckTraceTriggerRefs()
        {
            foreach (ulong devId in GetDeviceIdsOfTracingEtks())
            {
                uint maxTrigger = 0;
                List<long> traceTriggerRefs = new List<long>();

                if (dataModel.TP_BLOB.TRACE_TRIGGER_CFG != null)
                {
                    foreach (TP_BLOBTRACE_TRIGGER_CFG trTrCfg in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
                    {
                        if ((trTrCfg.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(trTrCfg.ETK_XETK_REF, devId)))
                        {
                            // TRACE_TRIGGER is iterated without a guard. maxTrigger is overwritten
                            // for every trigger, so the final mode is decided by the last trigger
                            // of the last applicable configuration.
                            foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER trgCfg in trTrCfg.TRACE_TRIGGER)
                            {
                                maxTrigger = TraceByValueConfigured(trgCfg);
                                if (maxTrigger != 0)
                                {
                                    for (uint index = 1; index < maxTrigger; index++)
                                    {
                                        traceTriggerRefs.Add(index);
                                    }
                                }
                                else
                                {
                                    // Normal method
                                    traceTriggerRefs.Add((long)trgCfg.TRACE_TRIGGER_ID);
                                }
                            }
                        }
                    }
                }

                // RASTERS, each QP_BLOB and each ETK_XETK_SPECIFICS are used without null guards,
                // so this check requires them all to be present.
                foreach (RASTERSRASTER raster in dataModel.RASTERS)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rSp in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (((rSp.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(rSp.ETK_XETK_REF, devId)))
                            && (rSp.TRACE_TRIGGER != -1))
                        {
                            //// Check if the trace trigger actually exists as trace trigger
                            if ((maxTrigger == 0) && (!traceTriggerRefs.Contains(rSp.TRACE_TRIGGER)))
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.RefDoesNotExist", rSp.TRACE_TRIGGER, raster.RASTER_NAME);
                            }

                            if ((maxTrigger > 0) && (rSp.TRACE_TRIGGER > maxTrigger))
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.TraceValueError", rSp.TRACE_TRIGGER, raster.RASTER_NAME, maxTrigger);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The by-value method may not be mixed with other triggers: a configuration with more than
        /// one trigger must not contain the max-trigger-value pair on any of them. The reported
        /// number is the pair's 1-based position within its trigger, so a match at index 1 reports
        /// 2. Configurations with a single trigger are not examined.
        /// </summary>
        public void CheckTraceTriggerMethodExclusion()
        {
            if (dataModel.TP_BLOB.TRACE_TRIGGER_CFG == null ||
                dataModel.TP_BLOB.TRACE_TRIGGER_CFG.Length == 0)
            {
                return;
            }

            foreach (TP_BLOBTRACE_TRIGGER_CFG tConfiguration in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
            {
                if (tConfiguration.TRACE_TRIGGER != null &&
                    tConfiguration.TRACE_TRIGGER.Length > 1)
                {
                    foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER traceTrigger in tConfiguration.TRACE_TRIGGER)
                    {
                        if (traceTrigger.XETK_CONFIG_PAIRS != null)
                        {
                            for (int count = 0; count < traceTrigger.XETK_CONFIG_PAIRS.Length; count++)
                            {
                                if (traceTrigger.XETK_CONFIG_PAIRS[count].PARAMETER.Equals(Constants.MAX_TRIGGER_VALUE, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.MethodsMixedUp", count + 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For trace-triggered rasters whose first specifics block has TRIGGER_TYPE INDIRECT, the
        /// TRIGGER_FLAG address must lie inside a trace window. Other specifics blocks are not
        /// examined, and RASTERS must be non-null. RunCommonChecks does not call this method.
        /// </summary>
        public void CheckTraceTriggerFlags()
        {
            DataModelAnalyser dmh = new DataModelAnalyser(dataModel);

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (this.GetTriggerType(raster) == RasterTriggerType.Trace)
                {
                    RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC qpBlock = raster.QP_BLOB.ETK_XETK_SPECIFICS[0];
                    if ((qpBlock.TRIGGER_TYPE == triggerType.INDIRECT) && (dmh.GetTraceWindow(qpBlock.TRIGGER_FLAG) == null))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.InvalidFlagLocation", qpBlock.TRIGGER_FLAG.ToString("X"), raster.RASTER_NAME);
                    }
                }
            }
        }

        /// <summary>
        /// Classifies a raster by its first specifics block only, where -1 means a field is unset.
        /// The precedence is hardware, then timer, then trace. For example, TRIGGER_NO -1, TIMER 5
        /// and TRACE_TRIGGER 3 give Timer. A missing QP_BLOB, an empty specifics list, or all three
        /// fields at -1 give None.
        /// </summary>
        private RasterTriggerType GetTriggerType(RASTERSRASTER raster)
        {
            RasterTriggerType type = RasterTriggerType.None;

            if (raster.QP_BLOB == null)
            {
                return type;
            }

            if ((raster.QP_BLOB.ETK_XETK_SPECIFICS == null) ||
                (raster.QP_BLOB.ETK_XETK_SPECIFICS.Length == 0))
            {
                return type;
            }

            RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC qpBlock = raster.QP_BLOB.ETK_XETK_SPECIFICS[0];
            if (qpBlock.TRIGGER_NO != -1)
            {
                return RasterTriggerType.Hardware;
            }

            if (qpBlock.TIMER != -1)
            {
                return RasterTriggerType.Timer;
            }

            if (qpBlock.TRACE_TRIGGER != -1)
            {
                return RasterTriggerType.Trace;
            }

            return RasterTriggerType.None;
        }

        /// <summary>
        /// Unless DISTAB version 17 is in use, every trace-triggered raster must have a
        /// RASTER_PRIORITY at least as high as the highest hardware- or timer-triggered raster. For
        /// example, a hardware raster with priority 5 and a trace raster with priority 4 fail,
        /// while equal priorities pass. With no hardware or timer rasters the maximum stays 0, and
        /// nothing fails. RunCommonChecks does not call this method.
        /// </summary>
        public void CheckTraceTriggeredRastersPriority()
        {

            if (dataModel.TP_BLOB != null && dataModel.TP_BLOB.DISTAB_CFG != null && dataModel.TP_BLOB.DISTAB_CFG.VERSION == 17)
            {
                return;    
            }

            uint highestNonTracePrio = 0;
            string highestNonTraceRasterName = null;
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                RasterTriggerType type = this.GetTriggerType(raster);

                if (type == RasterTriggerType.Hardware || type == RasterTriggerType.Timer)
                {
                    // The comparison is strictly greater, so the first raster that reaches the
                    // maximum is the one named in the error.
                    if (raster.QP_BLOB.RASTER_PRIORITY > highestNonTracePrio)
                    {
                        highestNonTracePrio = raster.QP_BLOB.RASTER_PRIORITY;
                        highestNonTraceRasterName = raster.RASTER_NAME;
                    }
                }
            }

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                // for all traceted rasters
                if (GetTriggerType(raster) == RasterTriggerType.Trace)
                {
                    if (raster.QP_BLOB.RASTER_PRIORITY < highestNonTracePrio)
                    {
                        // check that raster has higher prio than all other non tracing rasters
                        throw ErrorManager.CreateA2LError("Text.Check.TraceWindows.NonTraceRasterHasHigherPrio", highestNonTraceRasterName, raster.RASTER_NAME);
                    }
                }
            }
        }

        /// <summary>
        /// Groups trace windows through GetMatchingTraceWindows and tests every pair within a group
        /// for overlap when the pair could apply to the same device. Windows already placed in a
        /// group are skipped, so each group is tested once. The error reports the start addresses
        /// of both windows in hex.
        /// </summary>
        public void CheckTraceWindowLocationRespectType()
        {
            DataModelAnalyser dma = new DataModelAnalyser(dataModel);
            List<TRACE_WINDOW> windows = dma.GetAllTraceWindows();
            List<TRACE_WINDOW> windowsCheckedLocation = new List<TRACE_WINDOW>();

            foreach (TRACE_WINDOW window in windows)
            {
                if (!windowsCheckedLocation.Contains(window))
                {
                    List<TRACE_WINDOW> matchingWindows = dma.GetMatchingTraceWindows(window, true);
                    windowsCheckedLocation.AddRange(matchingWindows);

                    // Compares each unordered pair once: the inner index always starts after the
                    // outer one.
                    for (int windowIndex = 0; windowIndex < matchingWindows.Count - 1; windowIndex++)
                    {
                        //// additional overlap check
                        TRACE_WINDOW window1 = matchingWindows[windowIndex];
                        for (int windowIndex2 = windowIndex + 1; windowIndex2 < matchingWindows.Count; windowIndex2++)
                        {
                            TRACE_WINDOW window2 = matchingWindows[windowIndex2];
                            HashSet<ulong> window1Ids = null;
                            if (window1.ETK_XETK_REF != null)
                            {
                                window1Ids = new HashSet<ulong>(window1.ETK_XETK_REF);
                            }

                            HashSet<ulong> window2Ids = null;
                            if (window2.ETK_XETK_REF != null)
                            {
                                window2Ids = new HashSet<ulong>(window2.ETK_XETK_REF);
                            }

                            // A null reference list means the window applies to every device, so
                            // the overlap test always runs for it. An empty but non-null list
                            // never overlaps anything, so such a pair is skipped.
                            if (window1Ids == null || window2Ids == null || window1Ids.Overlaps(window2Ids))
                            {
                                if (dma.TraceWindowOverlap(window1, window2))
                                {
                                    throw ErrorManager.CreateA2LError("Text.Check.TraceWindows.SameTypeOverlap", window1.StartAddress.ToString("X"), window2.StartAddress.ToString("X"));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every specifics block that has a QP_DISTAB, finds the memory segment holding its
        /// OUTPUT_ADDRESS and the windows there. For each window relevant to the block's devices,
        /// the output must end at or before the window's last byte. For example, a window at 0x2000
        /// with size 0x100 ends at 0x20FF; output at 0x2080 with length 0x100 ends at 0x217F, which
        /// fails. RunCommonChecks does not call this method.
        /// </summary>
        public void CheckTraceWindowDistabLocations()
        {
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null && raster.QP_BLOB.ETK_XETK_SPECIFICS.Length != 0)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB distab = specific.QP_DISTAB;
                        if (distab != null)
                        {
                            // The analyser is created for each distab block. An output address
                            // outside every segment skips the check.
                            DataModelAnalyser dma = new DataModelAnalyser(dataModel);

                            MEMORY_SEGMENT segment = dma.GetMemorySegment(distab.OUTPUT_ADDRESS);
                            if (segment != null)
                            {
                                List<TRACE_WINDOW> windows = dma.GetTraceWindows(segment, distab.OUTPUT_ADDRESS);
                                if (windows != null)
                                {
                                    foreach (TRACE_WINDOW window in windows)
                                    {
                                        // A null reference list on either side means "all
                                        // devices", so the pair is treated as relevant.
                                        if ((window.ETK_XETK_REF == null) || (specific.ETK_XETK_REF == null) ||
                                            (new HashSet<ulong>(window.ETK_XETK_REF).Overlaps(new HashSet<ulong>(specific.ETK_XETK_REF))))
                                        {
                                            ulong winEnd = window.StartAddress + window.Size - 1;
                                            if ((distab.OUTPUT_ADDRESS + distab.OUTPUT_LENGTH - 1) > winEnd)
                                            {
                                                throw ErrorManager.CreateA2LError("Text.Check.TraceWindow.DistabOutputOverlap", raster.RASTER_NAME, window.StartAddress.ToString("X"), segment.NAME);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every trace window must lie entirely inside the segment that declares it. For example, a
        /// segment at 0x1000 with size 0x1000 ends at 0x1FFF; a window at 0x1F00 with size 0x200
        /// ends at 0x20FF, so it fails. RunCommonChecks does not call this method.
        /// </summary>
        public void CheckTraceWindowLocation()
        {
            if ((dataModel.MEMORY_SEGMENTS == null) || (dataModel.MEMORY_SEGMENTS.Length == 0))
            {
                // no memory segments defined > address 0 invalid
                return;
            }

            foreach (MEMORY_SEGMENT segment in dataModel.MEMORY_SEGMENTS)
            {
                if (segment.IF_DATA_ETK_XETK != null &&
                    segment.IF_DATA_ETK_XETK.TRACE_WINDOW != null &&
                    segment.IF_DATA_ETK_XETK.TRACE_WINDOW.Length != 0)
                {
                    foreach (TRACE_WINDOW window in segment.IF_DATA_ETK_XETK.TRACE_WINDOW)
                    {
                        ulong segEnd = segment.ADDRESS + segment.SIZE - 1;
                        ulong winEnd = window.StartAddress + window.Size - 1;
                        if ((window.StartAddress < segment.ADDRESS) || (winEnd > segEnd))
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.TraceWindows.Overlap", window.StartAddress.ToString("X"), segment.NAME);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A segment that declares trace windows needs an access list. Every device covered by any
        /// of its windows must also be covered by a serial-interface or trace-interface access. A
        /// null reference list on either side expands to all declared devices. For example, windows
        /// covering {1, 2} with a serial access for {1} fail. RunCommonChecks does not call this
        /// method.
        /// </summary>
        public void CheckTraceWindowSerialAccess()
        {
            if ((dataModel.MEMORY_SEGMENTS == null) || (dataModel.MEMORY_SEGMENTS.Length == 0))
            {
                // no segments defined > any windows invalid
                return;
            }

            foreach (MEMORY_SEGMENT segment in dataModel.MEMORY_SEGMENTS)
            {
                if (segment.IF_DATA_ETK_XETK != null &&
                    segment.IF_DATA_ETK_XETK.TRACE_WINDOW != null)
                {
                    if (segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null)
                    {
                        // no access defined, but traces > invalid
                        throw ErrorManager.CreateA2LError("Text.Check.TraceWindows.MemorySegmentNotSerialAccessed", segment.NAME);
                    }

                    // Recomputed for each segment; it expands the null reference lists on both
                    // sides.
                    HashSet<ulong> allDevices = GetDeviceIds();

                    HashSet<ulong> serialDevices = new HashSet<ulong>();
                    HashSet<ulong> traceDevices = new HashSet<ulong>();

                    foreach (ETK_XETK_ACCESS access in segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
                    {
                        if (access.EMULATION_TYPE == xetkAccessType.SERIAL_INTERFACE ||
                            access.EMULATION_TYPE == xetkAccessType.TRACE_INTERFACE)
                        {
                            if (access.ETK_XETK_REF == null)
                            {
                                serialDevices.UnionWith(allDevices);
                            }
                            else
                            {
                                serialDevices.UnionWith(new HashSet<ulong>(access.ETK_XETK_REF));
                            }
                        }
                    }

                    foreach (TRACE_WINDOW window in segment.IF_DATA_ETK_XETK.TRACE_WINDOW)
                    {
                        if (window.ETK_XETK_REF == null)
                        {
                            traceDevices.UnionWith(allDevices);
                        }
                        else
                        {
                            traceDevices.UnionWith(new HashSet<ulong>(window.ETK_XETK_REF));
                        }
                    }

                    //// compare trace window and serial interface list
                    if (!traceDevices.IsSubsetOf(serialDevices))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.TraceWindows.MemorySegmentNotSerialAccessed", segment.NAME);
                    }
                }
            }
        }

        /// <summary>
        /// Timer IDs must be unique across all timer configurations, and each TIMER_PERIOD must lie
        /// between 10 and 1000000 inclusive. After validation, TIMER_CFG is replaced by one block
        /// that has null references and holds every timer in its original order; blocks [T1, T2]
        /// and [T3] become [T1, T2, T3]. Any device references found are dropped with a single
        /// warning. Later checks in RunCommonChecks depend on this merged form.
        /// </summary>
        public void CheckTimerTrigger()
        {
            if ((dataModel.TP_BLOB == null) || (dataModel.TP_BLOB.TIMER_CFG == null) || (dataModel.TP_BLOB.TIMER_CFG.Length == 0))
            {
                // no device defined
                // no timer config defined
                // nothing to check
                return;
            }

            List<ulong> timerIDs = new List<ulong>();
            bool ignoreDevBlock = false;

            TP_BLOBTIMER_CFG combinedContainer = new TP_BLOBTIMER_CFG();
            combinedContainer.ETK_XETK_REF = null;
            int timerCount = 0;
            foreach (TP_BLOBTIMER_CFG timerCfg in dataModel.TP_BLOB.TIMER_CFG)
            {
                if (timerCfg.TIMER != null)
                {
                    // A counting pass sizes the merged array exactly, so the filling pass below
                    // cannot run past its end.
                    timerCount += timerCfg.TIMER.Length;
                }
            }

            combinedContainer.TIMER = new TP_BLOBTIMER_CFGTIMER[timerCount];
            timerCount = 0;

            foreach (TP_BLOBTIMER_CFG timerCfg in dataModel.TP_BLOB.TIMER_CFG)
            {
                if (timerCfg.TIMER != null)
                {
                    foreach (TP_BLOBTIMER_CFGTIMER timer in timerCfg.TIMER)
                    {
                        if (timerIDs.Contains(timer.TIMER_ID))
                        {
                            // timer duplicate
                            throw ErrorManager.CreateA2LError("Text.Check.TimerTrigger.IdNotUnique", timer.TIMER_ID);
                        }
                        else
                        {
                            timerIDs.Add(timer.TIMER_ID);
                        }

                        // The replacement of TIMER_CFG happens only at the end. If an error is
                        // thrown midway, the model keeps its separate blocks, although references
                        // already cleared on earlier blocks stay cleared.
                        combinedContainer.TIMER[timerCount++] = timer;

                        // 9 fails and 10 passes, and 1000000 passes while 1000001 fails. The error
                        // reports the timer, its period and both limits.
                        if ((timer.TIMER_PERIOD < 10ul) || (timer.TIMER_PERIOD > 1000000ul))
                        {
                            // timer period value check
                            throw ErrorManager.CreateA2LError("Text.Check.TimerTrigger.InvalidPeriod", timer.TIMER_ID, timer.TIMER_PERIOD, 10ul, 1000000ul);
                        }
                    }

                    if ((timerCfg.ETK_XETK_REF != null) && (timerCfg.ETK_XETK_REF.Length != 0))
                    {
                        // force broadcast
                        timerCfg.ETK_XETK_REF = null;
                        // The flag ensures that at most one warning is added per call, however
                        // many blocks carried references.
                        if (!ignoreDevBlock)
                        {
                            // issue warning that ids are not required here
                            this.AddWarning("Text.Check.TimerTrigger.DeviceRefsIgnored");
                            ignoreDevBlock = true;
                        }
                    }
                }
            }

            dataModel.TP_BLOB.TIMER_CFG = new TP_BLOBTIMER_CFG[1];
            dataModel.TP_BLOB.TIMER_CFG[0] = combinedContainer;
        }

        /// <summary>
        /// Every raster timer reference other than -1 must match a defined TIMER_ID. In
        /// RunCommonChecks it runs after CheckTimerTrigger, so TIMER_CFG then holds the single
        /// merged block with a non-null TIMER array. Any other caller must make sure every block's
        /// TIMER array is set.
        /// </summary>
        public void CheckTimerTriggerExistence()
        {
            List<ulong> timerIDs = new List<ulong>();

            if (dataModel.TP_BLOB != null && dataModel.TP_BLOB.TIMER_CFG != null && dataModel.TP_BLOB.TIMER_CFG.Length != 0)
            {
                foreach (TP_BLOBTIMER_CFG timerCfg in dataModel.TP_BLOB.TIMER_CFG)
                {
                    foreach (TP_BLOBTIMER_CFGTIMER timer in timerCfg.TIMER)
                    {
                        timerIDs.Add(timer.TIMER_ID);
                    }
                }
            }

            if (dataModel.RASTERS != null && dataModel.RASTERS.Length != 0)
            {
                foreach (RASTERSRASTER raster in dataModel.RASTERS)
                {
                    if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                    {
                        foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkConfig in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                        {
                            if (etkConfig.TIMER != -1)
                            {
                                // TIMER is signed with -1 as the unset marker, so it is cast to
                                // ulong to compare against the ID list.
                                if (!timerIDs.Contains((ulong)etkConfig.TIMER))
                                {
                                    throw ErrorManager.CreateA2LError("Text.Check.TimerTrigger.UsedButNotDefined", etkConfig.TIMER, raster.RASTER_NAME);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only for DISTAB version 17: every positive TRIGGER_NO in a raster's specifics must
        /// appear as a TRIGGER_NUMBER in some trigger configuration. The missing numbers are joined
        /// into the message, for example "4, 7". A missing DISTAB_CFG gives null for the version,
        /// and that compares unequal to 17, so the check returns early.
        /// </summary>
        public void CheckDistab17TriggerExistence()
        {
            if (dataModel.TP_BLOB?.DISTAB_CFG?.VERSION != 17 || dataModel.RASTERS == null)
            {
                return;
            }

            // A null TRIGGER_CFG gives an empty list, so every positive trigger number in a raster
            // is then reported as missing. SelectMany needs each TRIGGER array to be non-null.
            var definedTriggerIds = dataModel.TP_BLOB.TRIGGER_CFG?.SelectMany(t => t.TRIGGER).Select(t => t.TRIGGER_NUMBER).ToList() ?? new List<ulong>();
            // ETK_XETK_SPECIFICS is read through Any without a guard, so any raster that has a
            // QP_BLOB must have a specifics array.
            var rastersWithHardwareTriggers = dataModel.RASTERS
                .Where(r => r.QP_BLOB != null && r.QP_BLOB.ETK_XETK_SPECIFICS.Any(s => s.TRIGGER_NO > 0))
                .ToArray();

            foreach (var raster in rastersWithHardwareTriggers)
            {
                // Except returns the raster's distinct trigger numbers that have no definition, so
                // each missing number appears once in the message.
                var missingTriggerIds = raster.QP_BLOB.ETK_XETK_SPECIFICS
                    .Where(s => s.TRIGGER_NO > 0)
                    .Select(s => (ulong)s.TRIGGER_NO)
                    .ToList()
                    .Except(definedTriggerIds)
                    .Distinct()
                    .ToArray();
                if (missingTriggerIds.Length > 0)
                {
                    var triggerString = string.Join(", ", missingTriggerIds);
                    throw ErrorManager.CreateA2LError("Text.Check.HardwareTrigger.UsedButNotDefined", raster.RASTER_NAME, triggerString);
                }
            }
        }

        public void CheckTraceTriggerExistence()
        {
            // for all etk devices
            foreach (ulong deviceId in GetDeviceIdsOfTracingEtks())
            {
                // get list of all trace trigger.
                // if max_trigger_value is defined, this actually means, that "max_trigger_value" number of triggers exist.
                // any raster referrings to a number up to this, is accepted
                List<ulong> tpBlobTraceIds = new List<ulong>();
                // With a positive value the device uses the by-value method, and rasters may use
                // any number up to it. With 0, only the collected trace trigger IDs count.
                uint maxTraceTriggerValue = 0;

                //// Check if tp_blob trigger_cfg blocks for the device exist at all
                if (dataModel.TP_BLOB == null || dataModel.TP_BLOB.TRACE_TRIGGER_CFG == null || dataModel.TP_BLOB.TRACE_TRIGGER_CFG.Length == 0)
                {
                    // This ends the whole method, not just this device's pass. The condition does
                    // not depend on the device, so it amounts to skipping every device.
                    return;
                }

                // Each applicable configuration overwrites maxTraceTriggerValue. When several
                // configurations apply to the device, the last one decides the mode, while IDs
                // from earlier non-by-value configurations stay in the list.
                foreach (TP_BLOBTRACE_TRIGGER_CFG trTrCfg in dataModel.TP_BLOB.TRACE_TRIGGER_CFG)
                {
                    if ((trTrCfg.ETK_XETK_REF == null) || (-1 != Array.IndexOf<ulong>(trTrCfg.ETK_XETK_REF, deviceId)))
                    {
                        //// max_trigger_method can only occur at first trigger
                        maxTraceTriggerValue = TraceByValueConfigured(trTrCfg.TRACE_TRIGGER[0]);
                        if (maxTraceTriggerValue == 0)
                        {
                            //// If max_trigger method is not used, multiple traces may be configured
                            foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER trgCfg in trTrCfg.TRACE_TRIGGER)
                            {
                                tpBlobTraceIds.Add(trgCfg.TRACE_TRIGGER_ID);
                            }
                        }
                    }
                }

                // check that all trace trigger in rasters are defined
                if (dataModel.RASTERS != null && dataModel.RASTERS.Length != 0)
                {
                    foreach (RASTERSRASTER raster in dataModel.RASTERS)
                    {
                        // The collected state for this device is passed to the helper, which
                        // checks one raster at a time.
                        CheckTraceTriggerExistence(raster, deviceId, maxTraceTriggerValue, tpBlobTraceIds);
                    }
                }
            }
        }

        /// <summary>
        /// Checks one raster's specifics blocks that apply to the device and use a trace trigger.
        /// Without the by-value method, the value must be one of the collected IDs. With max m, any
        /// value from 0 to m is accepted: m = 4 accepts 4 and rejects 5. Rasters without QP_BLOB or
        /// specifics are skipped.
        /// </summary>
        private static void CheckTraceTriggerExistence(RASTERSRASTER raster, ulong deviceId, uint maxTraceTriggerValue, List<ulong> tpBlobTraceIds)
        {
            //// Check rasters for trace trigger usage
            if (raster.QP_BLOB == null)
            {
                return;
            }

            if (raster.QP_BLOB.ETK_XETK_SPECIFICS == null)
            {
                return;
            }

            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rSp in raster.QP_BLOB.ETK_XETK_SPECIFICS)
            {
                if ((rSp.ETK_XETK_REF == null || -1 != Array.IndexOf<ulong>(rSp.ETK_XETK_REF, deviceId))
                    && (rSp.TRACE_TRIGGER != -1))
                {
                    //// Check if the trace trigger actually exists as trace trigger
                    if ((maxTraceTriggerValue == 0) && (!tpBlobTraceIds.Contains((ulong)rSp.TRACE_TRIGGER)))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.UsedButNotDefined", rSp.TRACE_TRIGGER, raster.RASTER_NAME);
                    }

                    if ((maxTraceTriggerValue > 0) && (rSp.TRACE_TRIGGER > maxTraceTriggerValue))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.TraceTrigger.TraceValueError", rSp.TRACE_TRIGGER, raster.RASTER_NAME, maxTraceTriggerValue);
                    }
                }
            }
        }

        /// <summary>
        /// The trigger segment base is optional. When it is present, its device references must all
        /// be declared.
        /// </summary>
        public void CheckTriggerSegmentBase()
        {
            if (dataModel.TP_BLOB.TRIGGER_SEGMENT_BASE == null)
            {
                return;
            }

            TP_BLOBTRIGGER_SEGMENT_BASE trigSegBase = dataModel.TP_BLOB.TRIGGER_SEGMENT_BASE;

            if (!this.CheckValidDeviceIDs(trigSegBase.ETK_XETK_REF, dataModel.ETK_XETK_DEVICES))
            {
                throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidDeviceRefs", "TRIGGER_SEGMENT_BASE");
            }
        }

        /// <summary>
        /// Runs the page switch method checks in order. The version check comes first, so each
        /// later check sees a version of 1, 2 or 3, and only the one matching that version applies
        /// its rules.
        /// </summary>
        public void CheckPageSwitchMethod()
        {
            if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD == null)
            {
                return;
            }

            CheckPageSwitchMethodVX();
            CheckPageSwitchMethodV1();
            CheckPageSwitchMethodV2();
            CheckPageSwitchMethodV3();
        }

        private void CheckPageSwitchMethodVX()
        {
            if ((dataModel.TP_BLOB != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD != null))
            {
                uint version = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.VERSION;
                if ((version != 1) && (version != 2) && (version != 3))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidVersionOfPSM", version);
                }
            }
        }

        /// <summary>
        /// For version 1, when a mailbox is present, the mailbox version must be 0, 1 or 2, and OMD
        /// must be absent. Without a mailbox, neither rule is checked.
        /// </summary>
        private void CheckPageSwitchMethodV1()
        {
            if ((dataModel.TP_BLOB != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX != null))
            {
                uint version = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.VERSION;
                uint mboxVersion = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.VERSION;

                // is mailbox version correctly combined with psm version?
                if (version == 1)
                {
                    if ((mboxVersion != 0) && (mboxVersion != 1) && (mboxVersion != 2))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidVersionCombinationPSM_MBX", version, mboxVersion);
                    }

                    if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.OMD != null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.OmdNotAllowedPsmVersion", version);
                    }
                }
            }
        }

        /// <summary>
        /// For version 2, when a mailbox is present, the mailbox version must be 3, OCT_RP and
        /// OCT_WP must be absent, and OMD is required. Each rule raises its own error key.
        /// </summary>
        private void CheckPageSwitchMethodV2()
        {
            if ((dataModel.TP_BLOB != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX != null))
            {
                uint version = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.VERSION;
                uint mboxVersion = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.VERSION;
                if (version == 2)
                {
                    if (mboxVersion != 3)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidVersionCombinationPSM_MBX", version, mboxVersion);
                    }

                    if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP != null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidCombinationOCT_PSMversion", version);
                    }

                    if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP != null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.InvalidCombinationOCT_PSMversion", version);
                    }

                    if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.OMD == null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.OmdMissing");
                    }
                }
            }
        }

        /// <summary>
        /// For version 3, an EBC block is required. As in the other version checks, this is
        /// enforced only when a mailbox is present.
        /// </summary>
        private void CheckPageSwitchMethodV3()
        {
            if ((dataModel.TP_BLOB != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD != null) && (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX != null))
            {
                uint version = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.VERSION;
                uint mboxVersion = dataModel.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.VERSION;
                if (version == 3)
                {
                    if (dataModel.TP_BLOB.PAGE_SWITCH_METHOD.EBC == null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Global.EbcMissing");
                    }
                }
            }
        }

        /// <summary>
        /// A specifics block with a non-zero TRIGGER_FLAG may not use a timer or a trace trigger.
        /// The timer is tested first, so a block using both reports the timer. RunCommonChecks does
        /// not call this method.
        /// </summary>
        public void CheckDirectTriggerUsage()
        {
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (specific.TRIGGER_FLAG != 0)
                        {
                            if (specific.TIMER != -1)
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.TimerUsedIndirect", raster.RASTER_NAME, specific.TIMER);
                            }

                            if (specific.TRACE_TRIGGER != -1)
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.TraceUsedIndirect", raster.RASTER_NAME, specific.TRACE_TRIGGER);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each device in ETKS, XETKS, FETKS and METKS, all of which must be non-null, records
        /// how rasters use each hardware trigger, timer and trace trigger number. The same number
        /// used directly by two rasters, or directly by one raster and indirectly by another, is an
        /// error. Two indirect uses are allowed. RunCommonChecks does not call this method.
        /// </summary>
        public void CheckUniqueDirectTriggerUsage()
        {
            int nrEtk = dataModel.ETK_XETK_DEVICES.ETKS.Length;
            int nrXetk = dataModel.ETK_XETK_DEVICES.XETKS.Length;
            int nrFetk = dataModel.ETK_XETK_DEVICES.FETKS.Length;
            int nrMetk = dataModel.ETK_XETK_DEVICES.METKS.Length;

            // The four lists are concatenated in a fixed order. With 2 ETKs, 1 XETK, no FETKs and
            // 3 METKs the array has 6 entries: ETKs at 0 and 1, the XETK at 2, and the METKs at 3
            // to 5.
            ulong[] deviceIDs = new ulong[nrEtk + nrXetk + nrFetk + nrMetk];

            for (int index = 0; index < nrEtk; index++)
            {
                deviceIDs[index] = dataModel.ETK_XETK_DEVICES.ETKS[index].DEVICE_ID;
            }

            for (int index = 0; index < nrXetk; index++)
            {
                deviceIDs[index + nrEtk] = dataModel.ETK_XETK_DEVICES.XETKS[index].DEVICE_ID;
            }

            for (int index = 0; index < nrFetk; index++)
            {
                deviceIDs[index + nrEtk + nrXetk] = dataModel.ETK_XETK_DEVICES.FETKS[index].DEVICE_ID;
            }

            for (int index = 0; index < nrMetk; index++)
            {
                deviceIDs[index + nrEtk + nrXetk + nrFetk] = dataModel.ETK_XETK_DEVICES.METKS[index].DEVICE_ID;
            }

            foreach (var devID in deviceIDs)
            {
                // The usage maps are rebuilt for each device, so clashes are detected only between
                // rasters that apply to the same device.
                Dictionary<long, TriggerUsage> hwDirectTriggerUsage = new Dictionary<long, TriggerUsage>();
                Dictionary<long, TriggerUsage> timerDirectTriggerUsage = new Dictionary<long, TriggerUsage>();
                Dictionary<long, TriggerUsage> traceDirectTriggerUsage = new Dictionary<long, TriggerUsage>();

                // Maps each TRIGGER_NUMBER to DIRECT or INDIRECT as defined in the trigger
                // configuration selected for this device. From DISTAB version 17 onwards this map,
                // not the raster, decides whether a hardware trigger is used directly.
                Dictionary<ulong, triggerCfgUsage> triggerCfgUsages = new Dictionary<ulong, triggerCfgUsage>();
                
                // used to store trigger trigger_type.
                if (dataModel.TP_BLOB.TRIGGER_CFG != null && dataModel.TP_BLOB.TRIGGER_CFG.Length != 0)
                {
                    // select etk specific trigger config (if defined)
                    TP_BLOBTRIGGER_CFGTRIGGER[] triggers = dataModel.TP_BLOB.TRIGGER_CFG[0].TRIGGER;

                    // The first configuration's triggers are the default. Any configuration that
                    // lists this device replaces them, and the last such configuration wins.
                    foreach (var triggerCfg in dataModel.TP_BLOB.TRIGGER_CFG)
                    {
                        if (triggerCfg.ETK_XETK_REF != null && triggerCfg.ETK_XETK_REF.Length != 0)
                        {
                            foreach (var eId in triggerCfg.ETK_XETK_REF)
                            {
                                if (eId == devID)
                                {
                                    triggers = triggerCfg.TRIGGER;
                                }
                            }
                        }
                    }

                    foreach (var hwTrigger in triggers)
                    {
                        // If a trigger number is defined twice, the first definition is kept.
                        if (!triggerCfgUsages.ContainsKey(hwTrigger.TRIGGER_NUMBER))
                        {
                            triggerCfgUsage usage;
                            // Any TRIGGER_TYPE other than DIRECT is recorded as INDIRECT.
                            if (hwTrigger.TRIGGER_TYPE == triggerType.DIRECT)
                            {
                                usage.directOrIndirect = triggerType.DIRECT;
                            }
                            else
                            {
                                usage.directOrIndirect = triggerType.INDIRECT;
                            }
                            
                            triggerCfgUsages.Add(hwTrigger.TRIGGER_NUMBER, usage);
                        }
                    }
                }

                foreach (RASTERSRASTER raster in dataModel.RASTERS)
                {
                    if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                    {
                        // Selects one specifics block per raster for this device. Rasters with no
                        // block for the device are skipped.
                        RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC xetkRstrSpec = GetRasterSpecificBlock(raster, devID);

                        if (xetkRstrSpec != null)
                        {
                            // Only one trigger kind is recorded per block, in the order hardware,
                            // timer, then trace. A block that sets TRIGGER_NO never reaches the
                            // timer or trace branches.
                            if (xetkRstrSpec.TRIGGER_NO != -1)
                            {
                                if (hwDirectTriggerUsage.ContainsKey(xetkRstrSpec.TRIGGER_NO))
                                {
                                    // check trigger used for direct hw trigger more than once
                                    TriggerUsage storedUsage = hwDirectTriggerUsage[xetkRstrSpec.TRIGGER_NO];

                                    // if direct is used more than ones for one ETK > error
                                    // or if trigger_type is indirect and is used directly > error
                                    if ((storedUsage.directUsed && xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT && dataModel.TP_BLOB.DISTAB_CFG.VERSION < 17)
                                        || (storedUsage.directUsed && xetkRstrSpec.TRIGGER_NO > 0 && triggerCfgUsages[(ulong)xetkRstrSpec.TRIGGER_NO].directOrIndirect == triggerType.DIRECT && dataModel.TP_BLOB.DISTAB_CFG.VERSION >= 17))
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.DirectHwTriggerUsedTwice", storedUsage.rasterName, raster.RASTER_NAME, xetkRstrSpec.TRIGGER_NO);
                                    }
                                    else if (storedUsage.directUsed || (xetkRstrSpec.TRIGGER_TYPE ==  triggerType.DIRECT && dataModel.TP_BLOB.DISTAB_CFG.VERSION < 17) 
                                            || (dataModel.TP_BLOB.DISTAB_CFG.VERSION >= 17 && xetkRstrSpec.TRIGGER_NO > 0 && triggerCfgUsages[(ulong)xetkRstrSpec.TRIGGER_NO].directOrIndirect == triggerType.DIRECT))
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.HwTriggerUsedDirectlyAndIndirectly", storedUsage.rasterName, raster.RASTER_NAME, xetkRstrSpec.TRIGGER_NO);
                                    }
                                }
                                else
                                {
                                    TriggerUsage storedUsage = new TriggerUsage();
                                    storedUsage.rasterName = raster.RASTER_NAME;
                                    // Before version 17 the raster's own type is used. From
                                    // version 17 onwards, trigger number 0 is never direct, and
                                    // other numbers take their configured type, defaulting to
                                    // direct when the number is missing from the configuration.
                                    if (dataModel.TP_BLOB.DISTAB_CFG.VERSION < 17)
                                    {
                                        storedUsage.directUsed = (xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT);
                                    }
                                    else
                                    {
                                        storedUsage.directUsed = true;
                                        if (xetkRstrSpec.TRIGGER_NO == 0)
                                        {
                                            storedUsage.directUsed = false;
                                        }
                                        else if (triggerCfgUsages.ContainsKey((ulong)xetkRstrSpec.TRIGGER_NO))
                                        {
                                            storedUsage.directUsed = triggerCfgUsages[(ulong)xetkRstrSpec.TRIGGER_NO].directOrIndirect == triggerType.DIRECT;
                                        }
                                    }

                                    hwDirectTriggerUsage.Add(xetkRstrSpec.TRIGGER_NO, storedUsage);
                                }
                            }
                            else if (xetkRstrSpec.TIMER != -1)
                            {
                                // check trigger used for direct timer trigger more than once
                                if (timerDirectTriggerUsage.ContainsKey(xetkRstrSpec.TIMER))
                                {
                                    TriggerUsage storedUsage = timerDirectTriggerUsage[xetkRstrSpec.TIMER];

                                    // if direct is used more than ones for one ETK > error
                                    if (storedUsage.directUsed && (xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT))
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.DirectTimerTriggerUsedTwice", storedUsage.rasterName, raster.RASTER_NAME, xetkRstrSpec.TIMER);
                                    }
                                    else if (storedUsage.directUsed || xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT)
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.TimerTriggerUsedDirectlyAndIndirectly", storedUsage.rasterName, raster.RASTER_NAME, xetkRstrSpec.TIMER);
                                    }
                                }
                                else
                                {
                                    TriggerUsage storedUsage = new TriggerUsage();
                                    storedUsage.rasterName = raster.RASTER_NAME;
                                    storedUsage.directUsed = (xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT);
                                    timerDirectTriggerUsage.Add(xetkRstrSpec.TIMER, storedUsage);
                                }
                            }
                            else if (xetkRstrSpec.TRACE_TRIGGER > 0)
                            {
                                // check trigger used for direct trace trigger more than once
                                if (traceDirectTriggerUsage.ContainsKey(xetkRstrSpec.TRACE_TRIGGER))
                                {
                                    TriggerUsage storedUsage = traceDirectTriggerUsage[xetkRstrSpec.TRACE_TRIGGER];

                                    // if direct is used more than ones for one ETK
                                    if (storedUsage.directUsed && (xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT))
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.DirectTraceTriggerUsedTwice", storedUsage.rasterName, raster.RASTER_NAME, xetkRstrSpec.TRACE_TRIGGER);
                                    }
                                    else if (storedUsage.directUsed || xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT)
                                    {
                                        throw ErrorManager.CreateA2LError("Text.Check.TraceTriggerUsedDirectlyAndIndirectly", storedUsage.rasterName, raster.RASTER_NAME, xetkRstrSpec.TRACE_TRIGGER);
                                    }
                                }
                                else
                                {
                                    TriggerUsage storedUsage = new TriggerUsage();
                                    storedUsage.rasterName = raster.RASTER_NAME;
                                    storedUsage.directUsed = (xetkRstrSpec.TRIGGER_TYPE == triggerType.DIRECT);
                                    traceDirectTriggerUsage.Add(xetkRstrSpec.TRACE_TRIGGER, storedUsage);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the specifics block that applies to deviceID. A single block without references
        /// applies to every device. Otherwise the first block whose references include the device
        /// is returned, and a block without references among several is not used. For example, with
        /// blocks [global, {2}], device 2 gets the second block and device 5 gets null. The
        /// specifics array must be non-null.
        /// </summary>
        private RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC GetRasterSpecificBlock(RASTERSRASTER raster, ulong deviceID)
        {
            if (raster.QP_BLOB.ETK_XETK_SPECIFICS.Length == 1)
            {
                RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rstrSpec = raster.QP_BLOB.ETK_XETK_SPECIFICS[0];
                if ((rstrSpec.ETK_XETK_REF == null || rstrSpec.ETK_XETK_REF.Length == 0))
                {
                    // found valid xetk raster specifics
                    return rstrSpec;
                }
            }

            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rstrSpec in raster.QP_BLOB.ETK_XETK_SPECIFICS)
            {
                if (rstrSpec.ETK_XETK_REF != null && rstrSpec.ETK_XETK_REF.Length != 0)
                {
                    foreach (ulong devId in rstrSpec.ETK_XETK_REF)
                    {
                        if (devId == deviceID)
                        {
                            // found valid xetk raster specifics
                            return rstrSpec;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// RASTER_ID must be unique across rasters. Every raster must have a QP_BLOB, and RASTERS
        /// must be non-null.
        /// </summary>
        public void CheckUniqueRasterIDs()
        {
            RASTERSRASTER[] rasters = dataModel.RASTERS;

            HashSet<uint> knownIds = new HashSet<uint>();

            foreach (RASTERSRASTER raster in rasters)
            {
                uint RAST_ID = raster.QP_BLOB.RASTER_ID;
                if (knownIds.Contains(RAST_ID))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Rasters.IdNotUnique", RAST_ID);
                }
                else
                {
                    knownIds.Add(RAST_ID);
                }
            }
        }

        /// <summary>
        /// Rasters with a STIM_EVENT are ignored. Trace rasters go into a separate list when the
        /// first trigger of the first trace configuration uses the by-value method, and they may
        /// share priorities among themselves. All other rasters need unique priorities before
        /// version 17. In every version, no by-value trace raster may share a priority with another
        /// raster; for example, a hardware raster and a by-value trace raster both at priority 3
        /// fail.
        /// </summary>
        public void CheckUniqueRasterPriorities()
        {
            IDictionary<ulong, RASTERSRASTER> prioList = new Dictionary<ulong, RASTERSRASTER>();
            IDictionary<ulong, RASTERSRASTER> nonStimTraceRasterList = new Dictionary<ulong, RASTERSRASTER>();

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                bool rasterIsStim = false;
                if (raster.QP_BLOB != null)
                {
                    if (raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                    {
                        foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC spec in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                        {
                            // One specifics block with a STIM_EVENT is enough to exclude the whole
                            // raster.
                            if (spec.STIM_EVENT != -1)
                            {
                                rasterIsStim = true;
                                break;
                            }
                        }
                    }
                }

                if (!(rasterIsStim))
                {
                    bool isTriggerTraceRaster = (GetTriggerType(raster) == RasterTriggerType.Trace);

                    bool isTraceTriggerByValue = false;
                    if (dataModel.TP_BLOB != null && dataModel.TP_BLOB.TRACE_TRIGGER_CFG != null && dataModel.TP_BLOB.TRACE_TRIGGER_CFG.Length != 0)
                    {
                        // The by-value decision is global, taken from
                        // TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0], not from the configuration that
                        // applies to the raster's devices.
                        isTraceTriggerByValue = isTriggerTraceRaster &&
                            TraceByValueConfigured(dataModel.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0]) != 0;
                    }

                    if (isTraceTriggerByValue)
                    {
                        // Only the first by-value trace raster at each priority is kept, because
                        // duplicates in this group are allowed.
                        if (!nonStimTraceRasterList.ContainsKey(raster.QP_BLOB.RASTER_PRIORITY))
                        {
                            nonStimTraceRasterList.Add(raster.QP_BLOB.RASTER_PRIORITY, raster);
                        }
                    }
                    else
                    {
                        if (prioList.ContainsKey(raster.QP_BLOB.RASTER_PRIORITY))
                        {
                            // From version 17 onwards duplicate priorities are tolerated. The
                            // first raster stays in prioList and is still compared with the trace
                            // group below.
                            if (dataModel.TP_BLOB.DISTAB_CFG.VERSION < 17)
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.Rasters.PrioNotUnique", raster.QP_BLOB.RASTER_PRIORITY);
                            }
                        }
                        else
                        {
                            prioList.Add(raster.QP_BLOB.RASTER_PRIORITY, raster);
                        }
                    }
                }
            }

            // check pio violation of trace trigger by value attribute
            // trace trigger by value
            foreach (KeyValuePair<ulong, RASTERSRASTER> kvpOfPrioList in prioList)
            {
                foreach (KeyValuePair<ulong, RASTERSRASTER> nonStimPair in nonStimTraceRasterList)
                {
                    if (kvpOfPrioList.Key == nonStimPair.Key)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Rasters.PrioNotUnique", kvpOfPrioList.Key);
                    }
                }
            }
        }

        /// <summary>
        /// RASTER_NAME must be unique, compared case-sensitively through List.Contains.
        /// </summary>
        public void CheckUniqueRasterNames()
        {
            List<string> knownRasterNames = new List<string>();

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (knownRasterNames.Contains(raster.RASTER_NAME))
                {
                    throw ErrorManager.CreateA2LError("Text.Check.Rasters.NameNotUnique", raster.RASTER_NAME);
                }
                else
                {
                    knownRasterNames.Add(raster.RASTER_NAME);
                }
            }
        }

        /// <summary>
        /// At most one raster may be a one-shot measurement raster, meaning one with a
        /// START_MEASUREMENT_EVENT. That raster must not define QP_DISTAB or BYPASS in any of its
        /// specifics blocks. Rasters without QP_BLOB or specifics are not considered.
        /// RunCommonChecks does not call this method.
        /// </summary>
        public void CheckOneShotMeasurementRaster()
        {
            RASTERSRASTER osmRaster = null;
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                // check what ig is there such raster
                if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                {
                    if (IsOneShotMeasurementRaster(raster))
                    {
                        if (osmRaster == null)
                        {
                            osmRaster = raster;
                        }
                        else
                        {
                            throw ErrorManager.CreateA2LError("Text.Check.Rasters.OSM.NotUnique", osmRaster.RASTER_NAME, raster.RASTER_NAME);
                        }
                    }
                }
            }

            if (osmRaster != null)
            {
                foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC xetkConfig in osmRaster.QP_BLOB.ETK_XETK_SPECIFICS)
                {
                    // check if distab is turned off
                    if (xetkConfig.QP_DISTAB != null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Raster.OSM.DistabDefined", osmRaster.RASTER_NAME);
                    }

                    // check if bypass is turned off
                    if (xetkConfig.BYPASS != null)
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.Raster.OSM.BypassDefined", osmRaster.RASTER_NAME);
                    }
                }
            }
        }

        /// <summary>
        /// A raster qualifies as soon as any of its specifics blocks sets START_MEASUREMENT_EVENT
        /// to a value other than -1.
        /// </summary>
        private bool IsOneShotMeasurementRaster(RASTERSRASTER raster)
        {
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC xetkConfig in raster.QP_BLOB.ETK_XETK_SPECIFICS)
            {
                if (xetkConfig.START_MEASUREMENT_EVENT != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any raster specifics block with a STIM_EVENT other than -1 requires
        /// SYNCHRONIZED_DMA_STIM to be present with a non-zero SELECTED. BYPASS_METHODS must be
        /// non-null once such a raster exists.
        /// </summary>
        public void CheckSynchronizedDmaStim()
        {
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC xetkConfig in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (xetkConfig.STIM_EVENT != -1)
                        {
                            // stim event exist ==> bypass according odt must be defined
                            if ((dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM == null) ||
                                 (dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.SELECTED == 0))
                            {
                                throw ErrorManager.CreateA2LError("Text.Check.Bypass.SyncDmaStim.NotConfigured", raster.RASTER_NAME);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Across all rasters whose specifics apply to ETKS devices, timers (TIMER of 1 or more)
        /// and hardware triggers (TRIGGER_NO of 1 or more) must not both be used. A block with no
        /// references counts as applying to them. The flags accumulate across rasters, so a timer
        /// in raster A and a trigger in raster B together fail. The check runs only when ETKS and
        /// TIMER_CFG are both non-empty.
        /// </summary>
        public void CheckExclusiveHwTimerTriggersForEtk()
        {
            if (dataModel.ETK_XETK_DEVICES.ETKS == null || dataModel.ETK_XETK_DEVICES.ETKS.Length == 0)
            {
                return;
            }

            if (dataModel.TP_BLOB.TIMER_CFG == null || dataModel.TP_BLOB.TIMER_CFG.Length == 0)
            {
                return;
            }

            List<ulong> deviceIds = new List<ulong>();
            foreach (ETK_XETK_DEVICESETK etkId in dataModel.ETK_XETK_DEVICES.ETKS)
            {
                deviceIds.Add(etkId.DEVICE_ID);
            }

            ulong[] etkIds = deviceIds.ToArray();
            bool usedTriggers = false;
            bool usedTimers = false;

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        // A block with references counts only if they share at least one ID with
                        // ETKS, which is tested through AreDisjunct.
                        if (etkSpecific.ETK_XETK_REF == null || etkSpecific.ETK_XETK_REF.Length == 0 || !AreDisjunct(etkSpecific.ETK_XETK_REF, etkIds))
                        {
                            if (etkSpecific.TIMER >= 1)
                            {
                                usedTimers = true;
                            }

                            if (etkSpecific.TRIGGER_NO >= 1)
                            {
                                usedTriggers = true;
                            }

                            if (usedTimers && usedTriggers)
                            {
                                // This leaves only the inner loop. The outer loop keeps running,
                                // but the result can no longer change.
                                break;
                            }
                        }
                    }
                }
            }

            if (usedTimers && usedTriggers)
            {
                throw ErrorManager.CreateA2LError("Text.Check.Triggers.TimersAndHwUsedforEtks");
            }
        }

        /// <summary>
        /// Allows at most one global output area, meaning one without a LOCAL_DISTAB_AREA_ID, and
        /// requires the local area IDs to be unique. For example, local IDs [1, 2, 1] give 2
        /// distinct values against 3 entries, which fails. A missing area array is accepted.
        /// </summary>
        public void CheckDistabOutputAndConfigAreas()
        {
            TP_BLOBEVENT_CONFIG_OUTPUT_AREA[] outputAreas = dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA;
            int globalConfigurationAreaCount = 0;
            int localConfigurationAreaCount = 0;
            List<ulong> coreLocalIds = new List<ulong>();

            if (outputAreas == null)
            {
                return;
            }

            foreach (TP_BLOBEVENT_CONFIG_OUTPUT_AREA outputArea in outputAreas)
            {
                if (outputArea.LOCAL_DISTAB_AREA_IDSpecified)
                {
                    localConfigurationAreaCount++;
                    coreLocalIds.Add(outputArea.LOCAL_DISTAB_AREA_ID);
                }
                else
                {
                    globalConfigurationAreaCount++;
                }
            }

            if (globalConfigurationAreaCount > 1)
            {
                throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.NrOfGlobalConfigAreasExceeded", globalConfigurationAreaCount.ToString());
            }

            if (coreLocalIds.Distinct().Count() != coreLocalIds.Count)
            {
                throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.CoreLocalConfigAreaNotUnique");
            }
        }

        /// <summary>
        /// Every raster must be able to reach an output area. A raster may name a local area
        /// through a LOCAL_DISTAB_AREA_ID config pair on its first specifics block, and that ID
        /// must exist. Otherwise exactly one global area is required. For example, local areas {1,
        /// 2} and no global area: a raster asking for 3 raises NotExistant, and a raster without
        /// the pair raises GlobalConfigAreaNotExistant.
        /// </summary>
        public void CheckRasterForOutputAndConfigAreas()
        {
            TP_BLOBEVENT_CONFIG_OUTPUT_AREA[] outputAreas = dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA;
            int globalConfigurationAreaCount = 0;
            int localConfigurationAreaCount = 0;
            List<ulong> coreLocalIds = new List<ulong>();

            if (outputAreas == null)
            {
                return;
            }

            foreach (TP_BLOBEVENT_CONFIG_OUTPUT_AREA outputArea in outputAreas)
            {
                if (outputArea.LOCAL_DISTAB_AREA_IDSpecified)
                {
                    localConfigurationAreaCount++;
                    coreLocalIds.Add(outputArea.LOCAL_DISTAB_AREA_ID);
                }
                else
                {
                    globalConfigurationAreaCount++;
                }
            }

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                bool localAreaSpecified = false;
                ulong specifiedArea = 0;
                // Only the first specifics block is examined. QP_BLOB itself must be non-null for
                // every raster.
                if (raster.QP_BLOB.ETK_XETK_SPECIFICS != null &&
                   raster.QP_BLOB.ETK_XETK_SPECIFICS.Length != 0 &&
                   raster.QP_BLOB.ETK_XETK_SPECIFICS[0].XETK_CONFIG_PAIRS != null &&
                   raster.QP_BLOB.ETK_XETK_SPECIFICS[0].XETK_CONFIG_PAIRS.Length != 0 &&
                   raster.QP_BLOB.ETK_XETK_SPECIFICS[0].XETK_CONFIG_PAIRS[0] != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG config in raster.QP_BLOB.ETK_XETK_SPECIFICS[0].XETK_CONFIG_PAIRS)
                    {
                        // The parameter name is matched ignoring case. The first matching pair
                        // wins, and its VALUE is parsed as a decimal UInt64, so a hex value would
                        // make Parse throw.
                        if (string.Equals(config.PARAMETER, "LOCAL_DISTAB_AREA_ID", StringComparison.OrdinalIgnoreCase))
                        {
                            localAreaSpecified = true;
                            specifiedArea = UInt64.Parse(config.VALUE);
                            break;
                        }
                    }
                }

                if (localAreaSpecified)
                {
                    if (!coreLocalIds.Contains(specifiedArea))
                    {
                        throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.CoreLocalConfigAreaNotExistant", specifiedArea.ToString(), raster.RASTER_NAME);
                    }
                }
                else if (globalConfigurationAreaCount != 1)
                {
                    throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.GlobalConfigAreaNotExistant", raster.RASTER_NAME);
                }
            }
        }

        /// <summary>
        /// Before DISTAB version 17, the blocks TRIGGER_CFG, ECU_EVENT_LIST,
        /// EVENT_CONFIG_OUTPUT_AREA, DATA_ACQUISITION and ECU_PROPERTY are not allowed. Version 17
        /// requires EVENT_CONFIG_OUTPUT_AREA and ECU_EVENT_LIST. In RunCommonChecks it runs after
        /// CheckDistab, which guarantees that DISTAB_CFG exists.
        /// </summary>
        private void CheckTriggerType()
        {
            bool triggerConfig = false;
            ETK_XETK_DEVICES etkXetkDevices = dataModel.ETK_XETK_DEVICES;

            if (dataModel.TP_BLOB.DISTAB_CFG.VERSION < 17)
            {
                if (dataModel.TP_BLOB.TRIGGER_CFG != null ||
                    dataModel.TP_BLOB.ECU_EVENT_LIST != null ||
                    dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA != null ||
                    dataModel.TP_BLOB.DATA_ACQUISITION != null ||
                    dataModel.TP_BLOB.ECU_PROPERTY != null)
                {
                    throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.NOTALLOWED", dataModel.TP_BLOB.DISTAB_CFG.VERSION.ToString());
                }
            }
            if (dataModel.TP_BLOB.DISTAB_CFG.VERSION == 17)
            {
                if (dataModel.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA == null || dataModel.TP_BLOB.ECU_EVENT_LIST == null)
                {
                    throw ErrorManager.CreateA2LError("Text.Check.TP_BLOB.ALLOWED", dataModel.TP_BLOB.DISTAB_CFG.VERSION.ToString());
                }
            }

            // Any TRIGGER_CFG array counts, even an empty one, and it makes the per-raster
            // TRIGGER_TYPE test below unnecessary.
            if (dataModel.TP_BLOB.TRIGGER_CFG != null)
            {
                triggerConfig = true;
            }

            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if (raster.QP_BLOB != null)
                {
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        // Without a trigger configuration, a raster that uses a hardware trigger
                        // must specify TRIGGER_TYPE itself, because there is no other source for
                        // it.
                        if (specific.TRIGGER_NO != -1)
                        {
                            if (triggerConfig == false)
                            {
                                if (!specific.TRIGGER_TYPESpecified)
                                {
                                    throw ErrorManager.CreateA2LError("Text.Check.Rasters.QP_BLOB.ETK_XETK_SPECIFICS.TRIGGER_TYPE_DEFINED", raster.RASTER_NAME);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the two arrays share no value, comparing every pair of elements. For
        /// example, [1, 2] and [3] give true, while [1, 2] and [2] give false.
        /// </summary>
        private bool AreDisjunct(ulong[] first, ulong[] second)
        {
            for (int firstIndex = 0; firstIndex < first.Length; firstIndex++)
            {
                for (int secondIndex = 0; secondIndex < second.Length; secondIndex++)
                {
                    if (first[firstIndex] == second[secondIndex])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A null reference list is valid, and so is an empty one. Each ID must be found in ETKS,
        /// XETKS, FETKS or METKS; XETKMS and FETKMS are not searched. The search stops at the first
        /// list that contains the ID, and any list it reaches must be non-null.
        /// </summary>
        private bool CheckValidDeviceIDs(ulong[] refList, ETK_XETK_DEVICES devices)
        {
            if (refList == null)
            {
                return true;
            }

            foreach (ulong refId in refList)
            {
                if (!this.FindDeviceId<ETK_XETK_DEVICESETK>(devices.ETKS, refId) &&
                 !this.FindDeviceId<ETK_XETK_DEVICESXETK>(devices.XETKS, refId) &&
                 !this.FindDeviceId<ETK_XETK_DEVICESFETK>(devices.FETKS, refId) &&
                 !this.FindDeviceId<ETK_XETK_DEVICESMETK>(devices.METKS, refId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads DEVICE_ID by reflection, because the device types share no common type in this
        /// code. The property must be of type ulong exactly, since the cast unboxes the value. A
        /// type without DEVICE_ID never matches, so the method returns false.
        /// </summary>
        private bool FindDeviceId<TDevice>(TDevice[] devices, ulong referenceId)
        {
            foreach (TDevice device in devices)
            {
                PropertyInfo idInfo = typeof(TDevice).GetProperty("DEVICE_ID");
                if (idInfo != null)
                {
                    if ((ulong)idInfo.GetValue(device) == referenceId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Measures the elapsed wall-clock time of both stages using DateTime.Now. If any check
        /// throws, the exception propagates and no duration is returned.
        /// </summary>
        public TimeSpan RunChecks()
        {
            DateTime begin = DateTime.Now;
            this.RunCommonChecks();
            this.RunSpecificChecks();
            return DateTime.Now - begin;
        }

        /// <summary>
        /// Several steps depend on this order. CheckDistab must come before
        /// CheckUniqueRasterPriorities and CheckTriggerType, which read DISTAB_CFG.VERSION without
        /// a guard. CheckTimerTrigger must come before CheckTimerTriggerExistence and
        /// CheckExclusiveHwTimerTriggersForEtk, so that those checks see the merged timer block.
        /// </summary>
        private void RunCommonChecks()
        {
            this.CheckMemorySegmentsNames();

            this.CheckAddressMappings();

            this.CheckSerialAddressMappings();

            this.CheckTraceTriggerMethodExclusion();

            this.CheckTraceTriggerRefs();

            this.CheckDeviceList();

            this.CheckEtkConfigurationSettings();

            this.CheckAdvancedCodeCheck();

            this.CheckCalWakeup();

            this.CheckCodeChk();

            this.CheckColdStartHandshake();

            this.CheckDistab();

            this.CheckFlashMailboxes();

            this.CheckPresencePatterns();

            this.CheckReservedMemories();

            // This step changes the model: all timer blocks are merged into one block without
            // device references, and a warning may be added.
            this.CheckTimerTrigger();

            this.CheckTriggerSegmentBase();

            this.CheckPageSwitchMethod();

            // This step also changes the model, by sorting the ECU error code array in place.
            this.CheckEcuDefinedErrorcodes();

            CheckDataAcquisitionConsistency();

            CheckDistab17TriggerExistence();

            this.CheckTimerTriggerExistence();

            this.CheckTraceTriggerExistence();

            this.CheckUniqueRasterIDs();

            this.CheckUniqueRasterNames();

            this.CheckUniqueRasterPriorities();

            this.CheckExclusiveHwTimerTriggersForEtk();

            this.CheckTriggerType();

            this.CheckCseUnits();

            this.CheckSynchronizedDmaStim();

            this.CheckDistabOutputAndConfigAreas();

            this.CheckRasterForOutputAndConfigAreas();
        }

        /// <summary>
        /// Adds the localized text for resourceId. If ResourceManager.LoadString returns null, the
        /// raw resource ID is stored instead, so a warning is never lost.
        /// </summary>
        private void AddWarning(string resourceId, params object[] args)
        {
            string message = ResourceManager.LoadString(resourceId, args);

            if (message == null)
            {
                warnings.Add(resourceId);
            }
            else
            {
                warnings.Add(message);
            }
        }

        /// <summary>
        /// Orders ERROR_ENTRY objects by ascending ERROR_NUMBER for the non-generic Array.Sort
        /// call. Equal numbers compare as 0, and that is what lets CheckEcuDefinedErrorcodes find
        /// duplicates among neighbours.
        /// </summary>
        public class EcuDefinedErrorcodesComparer : IComparer
        {
            /// <summary>
            /// An explicit interface implementation, so it can be called only through an IComparer
            /// reference. Arguments that are not ERROR_ENTRY instances make the casts throw
            /// InvalidCastException.
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                ERROR_ENTRY a_CmpData1 = (ERROR_ENTRY)x;
                ERROR_ENTRY a_CmpData2 = (ERROR_ENTRY)y;

                if (a_CmpData1.ERROR_NUMBER < a_CmpData2.ERROR_NUMBER)
                {
                    return -1;
                }
                else if (a_CmpData1.ERROR_NUMBER == a_CmpData2.ERROR_NUMBER)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }
    }
}
