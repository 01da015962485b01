/*
 * Shows the project's page switch method settings as grid rows, writes edited cells back into that
 * model object, and lists where a compared configuration differs. SetConfiguration attaches the
 * handler to the page switch method in the current project data and turns its PlausibilityChecked
 * event into a grid refresh. RequiredLineCount and SetDisplayKeys apply the same availability and
 * version conditions, so the row count reported first matches the rows DisplayData lays out later,
 * plus one line per entry in differencesMap. SetFeatureValue maps an edited row back to a model
 * property through featureMap. ServiceProxy creates shared services by name on first use and
 * formats hex strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Grid handler for one settings section. DisplayData and RequiredLineCount check Initialized
    /// first, so nothing is shown until SetConfiguration has attached a page switch method.
    /// </summary>
    public class PageSwitchMailboxHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        /// <summary>
        /// Feature keys that name each row. The same strings key the values of featureMap,
        /// differencesMap and featureFormatDisplaySetting, so a row, its edits and its difference
        /// entry are linked only through these names.
        /// </summary>
        private const string FEATURE_VERSION = "Version";
        private const string FEATURE_AUTOSTART = "AutostartBehavior";
        private const string FEATURE_PAGE_SWITCH_USING = "PageSwitchUsing";
        private const string FEATURE_MBX_VERSION = "MbxVersion";
        private const string FEATURE_MBX_SETUP = "MbxSetup";
        private const string FEATURE_MBX_ADDRESS = "MbxAddress";
        private const string FEATURE_OCT_TYPE_WP = "OctTypeWp";
        private const string FEATURE_OCT_WP_ADDRESS = "OctWpAddress";
        private const string FEATURE_OCT_WP_LEN = "OctWpLength";
        private const string FEATURE_OCT_TYPE_RP = "OctTypeRp";
        private const string FEATURE_OCT_RP_ADDRESS = "OctRpAddress";
        private const string FEATURE_OCT_RP_LEN = "OctRpLength";
        private const string FEATURE_OMD_VERSION = "OmdVersion";
        private const string FEATURE_OMD_CID = "OmdCid";
        private const string FEATURE_OMD_ADDRESS = "OmdAddress";
        private const string FEATURE_OMD_MAX_LEN = "OmdMaxLen";
        private const string FEATURE_OMD_OVL_NUM = "OmdOvlNum";
        private const string FEATURE_EBC_VERSION = "EbcVersion";
        private const string FEATURE_EBC_CID = "EbcCid";
        private const string FEATURE_EBC_ADDRESS = "EbcAddress";
        private const string FEATURE_EBC_MAX_LEN = "EbcMaxLen";

        /// <summary>
        /// The model object being shown and edited. It stays null until SetConfiguration finds one
        /// in the project data, and every setting in this class is read and written through it.
        /// </summary>
        private BLC.Project.IPageSwitchMethod pageSwitchMethod;

        /// <summary>
        /// Starts with no page switch method, so Initialized is false and the section stays empty
        /// until SetConfiguration runs.
        /// </summary>
        public PageSwitchMailboxHandler(Syncfusion.Windows.Forms.Grid.GridControl grid) : base(grid)
        {
            pageSwitchMethod = null;

            // stringMap turns raw names into localized texts. The first three keys are looked up
            // with the indexer in UpdateComparisonDifferences, so any AutostartBehavior value that
            // reaches that lookup must have its name among them.
            stringMap.Add("ALWAYS_WP", DORSAVEL.XCT.GUI.TimerTrigger.ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.AutostartBehavior.ALWAYS_WP"));
            stringMap.Add("ALWAYS_RP", DORSAVEL.XCT.GUI.TimerTrigger.ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.AutostartBehavior.ALWAYS_RP"));
            stringMap.Add("LAST_ACTIVE_PAGE", DORSAVEL.XCT.GUI.TimerTrigger.ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.AutostartBehavior.LAST_ACTIVE_PAGE"));
            stringMap.Add("ProtocolBased", DORSAVEL.XCT.GUI.TimerTrigger.ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.PageSwitchMailboxType.PROTOCOL_BASED"));
            stringMap.Add("DirectRegister", DORSAVEL.XCT.GUI.TimerTrigger.ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.PageSwitchMailboxType.DIRECT_REGISTER_ACCESS"));

            // Flags the five address features, which are the same five that
            // UpdateComparisonDifferences formats with GetHexString.
            featureFormatDisplaySetting.Add(FEATURE_MBX_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_OCT_WP_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_OCT_RP_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_OMD_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_EBC_ADDRESS, true);
        }

        /// <summary>
        /// Detaches from the previous page switch method before replacing it, so an old model
        /// object no longer raises refreshes for this handler. The handler ends up subscribed to at
        /// most one object.
        /// </summary>
        protected override void SetConfiguration(IConfiguration config)
        {
            if (pageSwitchMethod != null)
            {
                pageSwitchMethod.PlausibilityChecked -= OnPlausibilityChecked;
            }
            // A configuration without project data leaves the handler without a page switch method.
            pageSwitchMethod = null;
            // Each link is tested in turn, so a missing configuration, project or project data
            // leaves pageSwitchMethod null instead of throwing.
            if (config != null && config.Project != null && config.Project.ProjectData != null)
            {
                pageSwitchMethod = config.Project.ProjectData.PageSwitchMethod;
                if (pageSwitchMethod != null)
                {
                    // From here on, each plausibility check that the model runs reaches
                    // OnPlausibilityChecked.
                    pageSwitchMethod.PlausibilityChecked += OnPlausibilityChecked;
                }
            }
        }

        /// <summary>
        /// Turns the model's plausibility check into a refresh request for the grid, so the state
        /// reported by GetErrorItem can be redrawn. It takes no arguments because the subscribed
        /// event passes none.
        /// </summary>
        private void OnPlausibilityChecked()
        {
            RaiseRefreshTriggered(this);
        }

        /// <summary>
        /// Lays out this section starting at rowIndex, which is passed on by ref so the caller gets
        /// the position after the section. When the guard fails, no rows are added and rowIndex is
        /// left unchanged, which matches RequiredLineCount returning 0.
        /// </summary>
        public void DisplayData(ref int rowIndex)
        {
            // Availability of AutostartBehavior in the visual parameters acts as the switch for
            // the whole section.
            if (!Initialized() || !ModelData.VisualParameters.PageSwitchMethod.AutostartBehavior.IsAvailable)
            {
                // This handler will not be used due to incomplete system configuration or missing data without error reporting
                return;
            }

            // Keys come first because SetDisplayKeys clears and rebuilds featureMap, the
            // row-to-feature map that SetFeatureValue reads, and the values are then written onto
            // the rebuilt rows.
            SetDisplayKeys(ref rowIndex);
            SetDisplayValues();
        }

        /// <summary>
        /// Number of rows the grid must reserve for this section. Each condition below mirrors one
        /// branch in SetDisplayKeys; adding a row there without counting it here makes the two
        /// disagree.
        /// </summary>
        public int RequiredLineCount
        {
            get
            {
                if (!Initialized() || !ModelData.VisualParameters.PageSwitchMethod.AutostartBehavior.IsAvailable)
                {
                    // This handler will not be used due to incomplete system configuration or missing data without error reporting
                    return 0;
                }

                // Header lines
                int lineCount = 3; // section header, version and autostart
                // Example: mailbox available with a Mailbox object, OCT available, Version _2_0
                // with OMD available and no differences gives 3 + 1 + 3 + 5 + 6 = 18 lines. With
                // Version _3_0 and EBC available instead, it gives 3 + 1 + 3 + 4 + 6 = 17.
                if (ModelData.VisualParameters.PageSwitchMethod.PageSwitchMailbox.IsAvailable)
                {
                    lineCount++;    // page switch using
                    // Mailbox rows depend on the model object having a Mailbox, not on a visual
                    // parameter, just as in SetDisplayKeys.
                    if (pageSwitchMethod.Mailbox != null)
                    {
                        lineCount += 3; // version, setup time, address
                    }
                    // OMD rows belong to version 2.0 and EBC rows to version 3.0, so at most one
                    // of these two blocks is counted for any version.
                    if (ModelData.VisualParameters.PageSwitchMethod.OMD.IsAvailable && pageSwitchMethod.Version == PsmVersion._2_0)
                    {
                        lineCount += 5; // Version, CID, Address, MaxLen, OVL number
                    }
                    if (ModelData.VisualParameters.PageSwitchMethod.EBC.IsAvailable && pageSwitchMethod.Version == PsmVersion._3_0)
                    {
                        lineCount += 4; // Version, CID, Address, MaxLen
                    }
                    // OCT rows count whenever OCT is available, whatever the version, as two
                    // groups of three for the WP and RP sides.
                    if (ModelData.VisualParameters.PageSwitchMethod.OCT.IsAvailable)
                    {
                        lineCount += 3; // WP Type, Address, Length
                        lineCount += 3; // RP Type, Address, Length
                    }
                }

                // difference lines
                UpdateComparisonDifferences();
                // Reading this property rebuilds differencesMap as a side effect, so the count
                // reflects the compared configuration at the time of the read. Each difference
                // adds one line.
                lineCount += differencesMap.Count;

                return lineCount;
            }
        }

        /// <summary>
        /// Writes an edited cell back into the model. It returns null when the value was stored or
        /// when the row has no entry in featureMap. When the text cannot be parsed, nothing is
        /// stored and the display text of the current model value is returned, for the caller to
        /// show in place of the rejected input.
        /// </summary>
        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            if (featureMap.ContainsKey(rowIndex))
            {
                string feature = featureMap[rowIndex];
                // Runs before any parsing, so the feature's display setting is updated even when
                // the value is rejected below.
                SetFeatureDisplaySetting(feature, featureVal);

                // A version edit alone also redraws all values, because the third SetDisplayValue
                // argument of every other row depends on whether Version is VersionNotUsed.
                if (feature == FEATURE_VERSION)
                {
                    // SW version
                    if (featureVal == NotUsedString)
                    {
                        // The grid's not-used text maps to the dedicated enum member rather than
                        // to a number.
                        pageSwitchMethod.Version = PsmVersion.VersionNotUsed;
                    }
                    else
                    {
                        uint value;
                        if (Converters.TryGetUIntValue(featureVal, out value))
                        {
                            // The typed number is cast straight to PsmVersion. Switching between
                            // _2_0 and _3_0 changes which of the OMD and EBC blocks SetDisplayKeys
                            // and RequiredLineCount include on the next layout.
                            pageSwitchMethod.Version = (PsmVersion)value;
                        }
                        else
                        {
                            // On a parse failure the model keeps its version and SetDisplayValues
                            // is skipped by this early return.
                            return GetCorrectFeatureDisplay(feature, (uint)pageSwitchMethod.Version);
                        }
                    }
                    SetDisplayValues();
                }
                else if (feature == FEATURE_AUTOSTART)
                {
                    // GetFeatureValue turns the cell text into an enum member name. Enum.Parse
                    // throws if the result names no EAutostartBehavior member; the options offered
                    // for this row are exactly the names from Enum.GetNames of that enum.
                    pageSwitchMethod.AutostartBehavior = (EAutostartBehavior)Enum.Parse(typeof(EAutostartBehavior), GetFeatureValue(featureVal));
                }
                else if (feature == FEATURE_PAGE_SWITCH_USING)
                {
                    // The options for this row come from SetDisplayKeys and are EPageSwitching
                    // names, with RegisterPageSwitch offered only when the model supports it.
                    pageSwitchMethod.PageSwitching = (EPageSwitching)Enum.Parse(typeof(EPageSwitching), GetFeatureValue(featureVal));
                }
                else if (feature == FEATURE_MBX_VERSION)
                {
                    // Every numeric feature below follows one pattern: parse the text, store it on
                    // success, and otherwise return the current value's display text and leave the
                    // model unchanged.
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Mailbox.Version = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Mailbox.Version);
                    }
                }
                else if (feature == FEATURE_MBX_SETUP)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Mailbox.SetupTime = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Mailbox.SetupTime);
                    }
                }
                else if (feature == FEATURE_MBX_ADDRESS)
                {
                    // Addresses are parsed as ulong, the other numeric features as uint. The five
                    // address features are the ones flagged in featureFormatDisplaySetting.
                    ulong value;
                    if (Converters.TryGetULongValue(featureVal, out value))
                    {
                        pageSwitchMethod.Mailbox.Address = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Mailbox.Address);
                    }
                }
                else if (feature == FEATURE_OCT_TYPE_WP)
                {
                    // WP and RP are two separate OCT objects with the same fields, and each row
                    // edits only its own object.
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.OctWp.Type = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.OctWp.Type);
                    }
                }
                else if (feature == FEATURE_OCT_TYPE_RP)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.OctRp.Type = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.OctRp.Type);
                    }
                }
                else if (feature == FEATURE_OCT_WP_ADDRESS)
                {
                    ulong value;
                    if (Converters.TryGetULongValue(featureVal, out value))
                    {
                        pageSwitchMethod.OctWp.Address = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.OctWp.Address);
                    }
                }
                else if (feature == FEATURE_OCT_WP_LEN)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.OctWp.MaxLength = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.OctWp.MaxLength);
                    }
                }
                else if (feature == FEATURE_OCT_RP_ADDRESS)
                {
                    ulong value;
                    if (Converters.TryGetULongValue(featureVal, out value))
                    {
                        pageSwitchMethod.OctRp.Address = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.OctRp.Address);
                    }
                }
                else if (feature == FEATURE_OCT_RP_LEN)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.OctRp.MaxLength = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.OctRp.MaxLength);
                    }
                }
                else if (feature == FEATURE_OMD_VERSION)
                {
                    // This branch is reached only when SetDisplayKeys has placed an OMD row in
                    // featureMap, which it does for version 2.0 when OMD is available.
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Omd.Version = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Omd.Version);
                    }
                }
                else if (feature == FEATURE_OMD_CID)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Omd.CID = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Omd.CID);
                    }
                }
                else if (feature == FEATURE_OMD_ADDRESS)
                {
                    ulong value;
                    if (Converters.TryGetULongValue(featureVal, out value))
                    {
                        pageSwitchMethod.Omd.Address = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Omd.Address);
                    }
                }
                else if (feature == FEATURE_OMD_MAX_LEN)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Omd.MaxLength = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Omd.MaxLength);
                    }
                }
                else if (feature == FEATURE_OMD_OVL_NUM)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        // The OVL number row is stored in NumberOfEmuHandles.
                        pageSwitchMethod.Omd.NumberOfEmuHandles = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Omd.NumberOfEmuHandles);
                    }
                }
                else if (feature == FEATURE_EBC_VERSION)
                {
                    // EBC rows, like OMD rows, reach this method only after SetDisplayKeys has
                    // laid them out, which it does for version 3.0 when EBC is available.
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Ebc.Version = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Ebc.Version);
                    }
                }
                else if (feature == FEATURE_EBC_CID)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Ebc.CID = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Ebc.CID);
                    }
                }
                else if (feature == FEATURE_EBC_ADDRESS)
                {
                    ulong value;
                    if (Converters.TryGetULongValue(featureVal, out value))
                    {
                        pageSwitchMethod.Ebc.Address = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Ebc.Address);
                    }
                }
                else if (feature == FEATURE_EBC_MAX_LEN)
                {
                    uint value;
                    if (Converters.TryGetUIntValue(featureVal, out value))
                    {
                        pageSwitchMethod.Ebc.MaxLength = value;
                    }
                    else
                    {
                        return GetCorrectFeatureDisplay(feature, pageSwitchMethod.Ebc.MaxLength);
                    }
                }
            }
            // Reached after any successful store and for rows that have no entry in featureMap.
            return null;
        }

        /// <summary>
        /// Rebuilds differencesMap from scratch, with one entry per feature whose value differs
        /// from the compared configuration. Each entry holds the compared side's value, already
        /// formatted for display: the enum name for the version, localized text for autostart, hex
        /// for addresses and decimal otherwise. With nothing to compare against, the map stays
        /// empty.
        /// </summary>
        public void UpdateComparisonDifferences()
        {
            // Clearing first also keeps Dictionary.Add from throwing, because each feature is
            // added at most once per call.
            differencesMap.Clear();
            // Initialized covers this handler's own side and the remaining checks cover the
            // compared side. Any null link there yields no differences.
            if (Initialized() && ComparedConfiguration != null &&
                ComparedConfiguration.Project != null &&
                ComparedConfiguration.Project.ProjectData != null &&
                ComparedConfiguration.Project.ProjectData.PageSwitchMethod != null)
            {
                // The compared configuration is only read and never modified.
                BLC.Project.IPageSwitchMethod compToConfigPageSwitchMethod = ComparedConfiguration.Project.ProjectData.PageSwitchMethod;
                if (pageSwitchMethod.Version != compToConfigPageSwitchMethod.Version)
                {
                    // Version is stored with ToString, so the enum member name appears here rather
                    // than the number the version row shows.
                    differencesMap.Add(FEATURE_VERSION, compToConfigPageSwitchMethod.Version.ToString());
                }
                if (pageSwitchMethod.AutostartBehavior != compToConfigPageSwitchMethod.AutostartBehavior)
                {
                    // The indexer needs the compared autostart name to be a stringMap key; the
                    // constructor adds three such keys.
                    differencesMap.Add(FEATURE_AUTOSTART, stringMap[compToConfigPageSwitchMethod.AutostartBehavior.ToString()]);
                }
                if (pageSwitchMethod.PageSwitching != compToConfigPageSwitchMethod.PageSwitching)
                {
                    // Shown like the row itself: the localized text where stringMap has one, else
                    // the enum name.
                    differencesMap.Add(FEATURE_PAGE_SWITCH_USING, GetDisplayText(compToConfigPageSwitchMethod.PageSwitching.ToString()));
                }

                // Sub-objects are compared only when both sides have them, so a block present on
                // one side only produces no entries.
                if (pageSwitchMethod.Mailbox != null && compToConfigPageSwitchMethod.Mailbox != null)
                {
                    if (pageSwitchMethod.Mailbox.Version != compToConfigPageSwitchMethod.Mailbox.Version)
                    {
                        differencesMap.Add(FEATURE_MBX_VERSION, compToConfigPageSwitchMethod.Mailbox.Version.ToString());
                    }
                    if (pageSwitchMethod.Mailbox.SetupTime != compToConfigPageSwitchMethod.Mailbox.SetupTime)
                    {
                        differencesMap.Add(FEATURE_MBX_SETUP, compToConfigPageSwitchMethod.Mailbox.SetupTime.ToString());
                    }
                    if (pageSwitchMethod.Mailbox.Address != compToConfigPageSwitchMethod.Mailbox.Address)
                    {
                        // Example: a compared address of 4096 is listed as 0x1000.
                        differencesMap.Add(FEATURE_MBX_ADDRESS, ServiceProxy.GetHexString(compToConfigPageSwitchMethod.Mailbox.Address));
                    }
                }
                // OCT differences depend only on OCT availability and on both sides having the WP
                // or RP object, whatever the version.
                if (ModelData.VisualParameters.PageSwitchMethod.OCT.IsAvailable)
                {
                    if (pageSwitchMethod.OctWp != null && compToConfigPageSwitchMethod.OctWp != null)
                    {
                        if (pageSwitchMethod.OctWp.Type != compToConfigPageSwitchMethod.OctWp.Type)
                        {
                            differencesMap.Add(FEATURE_OCT_TYPE_WP, compToConfigPageSwitchMethod.OctWp.Type.ToString());
                        }
                        if (pageSwitchMethod.OctWp.Address != compToConfigPageSwitchMethod.OctWp.Address)
                        {
                            differencesMap.Add(FEATURE_OCT_WP_ADDRESS, ServiceProxy.GetHexString(compToConfigPageSwitchMethod.OctWp.Address));
                        }
                        if (pageSwitchMethod.OctWp.MaxLength != compToConfigPageSwitchMethod.OctWp.MaxLength)
                        {
                            differencesMap.Add(FEATURE_OCT_WP_LEN, compToConfigPageSwitchMethod.OctWp.MaxLength.ToString());
                        }
                    }
                    if (pageSwitchMethod.OctRp != null && compToConfigPageSwitchMethod.OctRp != null)
                    {
                        if (pageSwitchMethod.OctRp.Type != compToConfigPageSwitchMethod.OctRp.Type)
                        {
                            differencesMap.Add(FEATURE_OCT_TYPE_RP, compToConfigPageSwitchMethod.OctRp.Type.ToString());
                        }
                        if (pageSwitchMethod.OctRp.Address != compToConfigPageSwitchMethod.OctRp.Address)
                        {
                            differencesMap.Add(FEATURE_OCT_RP_ADDRESS, ServiceProxy.GetHexString(compToConfigPageSwitchMethod.OctRp.Address));
                        }
                        if (pageSwitchMethod.OctRp.MaxLength != compToConfigPageSwitchMethod.OctRp.MaxLength)
                        {
                            differencesMap.Add(FEATURE_OCT_RP_LEN, compToConfigPageSwitchMethod.OctRp.MaxLength.ToString());
                        }
                    }
                }
                // OMD and EBC are compared when the model marks them available and both sides have
                // the sub-object.
                if (ModelData.VisualParameters.PageSwitchMethod.OMD.IsAvailable && pageSwitchMethod.Omd != null && compToConfigPageSwitchMethod.Omd != null)
                {
                    if (pageSwitchMethod.Omd.Version != compToConfigPageSwitchMethod.Omd.Version)
                    {
                        differencesMap.Add(FEATURE_OMD_VERSION, compToConfigPageSwitchMethod.Omd.Version.ToString());
                    }
                    if (pageSwitchMethod.Omd.CID != compToConfigPageSwitchMethod.Omd.CID)
                    {
                        differencesMap.Add(FEATURE_OMD_CID, compToConfigPageSwitchMethod.Omd.CID.ToString());
                    }
                    if (pageSwitchMethod.Omd.Address != compToConfigPageSwitchMethod.Omd.Address)
                    {
                        differencesMap.Add(FEATURE_OMD_ADDRESS, ServiceProxy.GetHexString(compToConfigPageSwitchMethod.Omd.Address));
                    }
                    if (pageSwitchMethod.Omd.MaxLength != compToConfigPageSwitchMethod.Omd.MaxLength)
                    {
                        differencesMap.Add(FEATURE_OMD_MAX_LEN, compToConfigPageSwitchMethod.Omd.MaxLength.ToString());
                    }
                    if (pageSwitchMethod.Omd.NumberOfEmuHandles != compToConfigPageSwitchMethod.Omd.NumberOfEmuHandles)
                    {
                        differencesMap.Add(FEATURE_OMD_OVL_NUM, compToConfigPageSwitchMethod.Omd.NumberOfEmuHandles.ToString());
                    }
                }
                if (ModelData.VisualParameters.PageSwitchMethod.EBC.IsAvailable && pageSwitchMethod.Ebc != null && compToConfigPageSwitchMethod.Ebc != null)
                {
                    if (pageSwitchMethod.Ebc.Version != compToConfigPageSwitchMethod.Ebc.Version)
                    {
                        differencesMap.Add(FEATURE_EBC_VERSION, compToConfigPageSwitchMethod.Ebc.Version.ToString());
                    }
                    if (pageSwitchMethod.Ebc.CID != compToConfigPageSwitchMethod.Ebc.CID)
                    {
                        differencesMap.Add(FEATURE_EBC_CID, compToConfigPageSwitchMethod.Ebc.CID.ToString());
                    }
                    if (pageSwitchMethod.Ebc.Address != compToConfigPageSwitchMethod.Ebc.Address)
                    {
                        differencesMap.Add(FEATURE_EBC_ADDRESS, ServiceProxy.GetHexString(compToConfigPageSwitchMethod.Ebc.Address));
                    }
                    if (pageSwitchMethod.Ebc.MaxLength != compToConfigPageSwitchMethod.Ebc.MaxLength)
                    {
                        differencesMap.Add(FEATURE_EBC_MAX_LEN, compToConfigPageSwitchMethod.Ebc.MaxLength.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Reports the model's validation failure to the grid. InvalidFeatureId is turned into a
        /// row through GetFeatureIndex, and the model's message is passed on. When the model is
        /// valid, index is -1, the message is null and false is returned.
        /// </summary>
        public override bool GetErrorItem(out int index, out string errorMessage)
        {
            if (!pageSwitchMethod.Valid)
            {
                index = GetFeatureIndex(pageSwitchMethod.InvalidFeatureId);
                errorMessage = pageSwitchMethod.ErrorMessage;
                return true;
            }
            index = -1;
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Both are needed: the row layout reads ModelData.VisualParameters, and the values read
        /// pageSwitchMethod.
        /// </summary>
        private bool Initialized()
        {
            return pageSwitchMethod != null && ModelData != null;
        }

        /// <summary>
        /// Rebuilds the row layout. rowIndex is passed by ref through every call, so the rows
        /// follow the order of the calls here. Any row added or removed here needs the same change
        /// in RequiredLineCount.
        /// </summary>
        private void SetDisplayKeys(ref int rowIndex)
        {
            featureMap.Clear();

            BLC.Model.IPageSwitchMethod visualParameters = ModelData.VisualParameters.PageSwitchMethod;
            // The section header, version and autostart rows are always added once the guard in
            // DisplayData passes, and they are the three base lines that RequiredLineCount starts
            // from.
            AddSectionLine(ref rowIndex, "Text.TriggerEditor.PageswitchMethod");
            // Version options come from the model's supported versions. The autostart options are
            // all EAutostartBehavior names, which SetFeatureValue later parses back.
            AddGridLine(FEATURE_VERSION, ref rowIndex, "Text.TriggerEditor.PageswitchMethod.Version", visualParameters.SupportedVersions);
            string[] thisOptions = Enum.GetNames(typeof(EAutostartBehavior));
            AddGridLine(FEATURE_AUTOSTART, ref rowIndex, "Text.TriggerEditor.AutostartBehavior", thisOptions);
            if (visualParameters.PageSwitchMailbox.IsAvailable)
            {
                List<string> psUsingList = new List<string>();
                psUsingList.Add(EPageSwitching.PageSwitchMailbox.ToString());
                // PageSwitchMailbox is always offered and RegisterPageSwitch only when the model
                // supports register page switching, giving one option without that support and two
                // with it.
                if (visualParameters.PageSwitchMailbox.RegisterPageSwitchSupport)
                {
                    psUsingList.Add(EPageSwitching.RegisterPageSwitch.ToString());
                }
                thisOptions = psUsingList.ToArray();
                AddGridLine(FEATURE_PAGE_SWITCH_USING, ref rowIndex, "Text.TriggerEditor.PageSwitchUsing", thisOptions);

                if (pageSwitchMethod.Mailbox != null)
                {
                    AddGridLine(FEATURE_MBX_VERSION, ref rowIndex, "Text.TriggerEditor.PageSwitchMailbox.Version", visualParameters.PageSwitchMailbox.SupportedVersions);
                    AddGridLine(FEATURE_MBX_SETUP, ref rowIndex, "Text.TriggerEditor.PageSwitchMailbox.SetupTime");
                    AddGridLine(FEATURE_MBX_ADDRESS, ref rowIndex, "Text.TriggerEditor.PageSwitchMailbox.Address");
                }
                if (visualParameters.OCT.IsAvailable)
                {
                    AddGridLine(FEATURE_OCT_TYPE_WP, ref rowIndex, "Text.TriggerEditor.OCT.TypeWp");
                    AddGridLine(FEATURE_OCT_WP_ADDRESS, ref rowIndex, "Text.TriggerEditor.OCT.WP.Address");
                    AddGridLine(FEATURE_OCT_WP_LEN, ref rowIndex, "Text.TriggerEditor.OCT.WP.Len");
                    AddGridLine(FEATURE_OCT_TYPE_RP, ref rowIndex, "Text.TriggerEditor.OCT.TypeRp");
                    AddGridLine(FEATURE_OCT_RP_ADDRESS, ref rowIndex, "Text.TriggerEditor.OCT.RP.Address");
                    AddGridLine(FEATURE_OCT_RP_LEN, ref rowIndex, "Text.TriggerEditor.OCT.RP.Len");
                }
                // In both the OMD and the EBC block the CID row comes before the version row; the
                // row order is set by this method alone.
                if (visualParameters.OMD.IsAvailable && pageSwitchMethod.Version == PsmVersion._2_0)
                {
                    AddGridLine(FEATURE_OMD_CID, ref rowIndex, "Text.TriggerEditor.OMD.CID", visualParameters.OMD.SupportedCIDs);
                    AddGridLine(FEATURE_OMD_VERSION, ref rowIndex, "Text.TriggerEditor.OMD.Version", visualParameters.OMD.SupportedVersions);
                    AddGridLine(FEATURE_OMD_ADDRESS, ref rowIndex, "Text.TriggerEditor.OMD.ADDRESS");
                    AddGridLine(FEATURE_OMD_MAX_LEN, ref rowIndex, "Text.TriggerEditor.OMD.MAX_LEN");
                    AddGridLine(FEATURE_OMD_OVL_NUM, ref rowIndex, "Text.TriggerEditor.OMD.OVL_NUM");
                }
                if (visualParameters.EBC.IsAvailable && pageSwitchMethod.Version == PsmVersion._3_0)
                {
                    AddGridLine(FEATURE_EBC_CID, ref rowIndex, "Text.TriggerEditor.EBC.CID", visualParameters.EBC.SupportedCIDs);
                    AddGridLine(FEATURE_EBC_VERSION, ref rowIndex, "Text.TriggerEditor.EBC.Version", visualParameters.EBC.SupportedVersions);
                    AddGridLine(FEATURE_EBC_ADDRESS, ref rowIndex, "Text.TriggerEditor.EBC.ADDRESS");
                    AddGridLine(FEATURE_EBC_MAX_LEN, ref rowIndex, "Text.TriggerEditor.EBC.MAX_LEN");
                }
            }
        }

        /// <summary>
        /// Writes current model values into the rows. The third argument is true only while a
        /// version is set, so with VersionNotUsed every row except the version row gets false,
        /// while the version row always gets true.
        /// </summary>
        private void SetDisplayValues()
        {
            // The version row shows the enum's numeric value, or NotUsedString for VersionNotUsed,
            // which is the same text SetFeatureValue recognizes when reading the row back.
            if (pageSwitchMethod.Version != PsmVersion.VersionNotUsed)
            {
                SetDisplayValue(FEATURE_VERSION, (uint)pageSwitchMethod.Version, true);
            }
            else
            {
                SetDisplayValue(FEATURE_VERSION, NotUsedString, true);
            }
            SetDisplayValue(FEATURE_AUTOSTART, pageSwitchMethod.AutostartBehavior, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
            // The rows below follow the same availability flags that SetDisplayKeys uses for its
            // layout.
            if (ModelData.VisualParameters.PageSwitchMethod.PageSwitchMailbox.IsAvailable)
            {
                SetDisplayValue(FEATURE_PAGE_SWITCH_USING, pageSwitchMethod.PageSwitching, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                if (pageSwitchMethod.Mailbox != null)
                {
                    SetDisplayValue(FEATURE_MBX_VERSION, pageSwitchMethod.Mailbox.Version, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_MBX_SETUP, pageSwitchMethod.Mailbox.SetupTime, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_MBX_ADDRESS, pageSwitchMethod.Mailbox.Address, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                }
                if (ModelData.VisualParameters.PageSwitchMethod.OCT.IsAvailable)
                {
                    SetDisplayValue(FEATURE_OCT_TYPE_WP, pageSwitchMethod.OctWp.Type, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OCT_WP_ADDRESS, pageSwitchMethod.OctWp.Address, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OCT_WP_LEN, pageSwitchMethod.OctWp.MaxLength, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OCT_TYPE_RP, pageSwitchMethod.OctRp.Type, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OCT_RP_ADDRESS, pageSwitchMethod.OctRp.Address, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OCT_RP_LEN, pageSwitchMethod.OctRp.MaxLength, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                }
                if (ModelData.VisualParameters.PageSwitchMethod.OMD.IsAvailable)
                {
                    SetDisplayValue(FEATURE_OMD_VERSION, pageSwitchMethod.Omd.Version, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OMD_CID, pageSwitchMethod.Omd.CID, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OMD_ADDRESS, pageSwitchMethod.Omd.Address, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OMD_MAX_LEN, pageSwitchMethod.Omd.MaxLength, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_OMD_OVL_NUM, pageSwitchMethod.Omd.NumberOfEmuHandles, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));

                }
                if (ModelData.VisualParameters.PageSwitchMethod.EBC.IsAvailable)
                {
                    SetDisplayValue(FEATURE_EBC_VERSION, pageSwitchMethod.Ebc.Version, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_EBC_CID, pageSwitchMethod.Ebc.CID, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_EBC_ADDRESS, pageSwitchMethod.Ebc.Address, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                    SetDisplayValue(FEATURE_EBC_MAX_LEN, pageSwitchMethod.Ebc.MaxLength, (pageSwitchMethod.Version != PsmVersion.VersionNotUsed));
                }
            }
        }
    }

    /// <summary>
    /// Provides the fields of the referenced modules 
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        /// <summary>
        /// Cached service instances shared by all callers. Each stays null until it is first
        /// created successfully, so a failed creation is tried again on the next access.
        /// </summary>
        private static ASC.Logging.ILogging m_sLogging;
        private static Solrolin.Framework.Services.ResourceService.IResourceService m_sResourceService;
        private static ASC.ErrorHandling.IErrorBuffer m_sErrorBuffer;
        private static ErrorHandling.IErrorMessaging m_sErrorMessaging;

        /// <summary>
        /// Created by name through New from SAFWrapperProvider. A failure is written to the default
        /// application log, since this logger is the service that failed.
        /// </summary>
        internal static ASC.Logging.ILogging Logging
        {
            get
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        // The string names the service to create, and every property in this class
                        // follows the same pattern with its own name.
                        m_sLogging = New<ASC.Logging.ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex)
                    {
                        Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(ex.ToString(), Solrolin.Framework.Core.Logging.MessageType.ERROR);
                    }
                }
                return m_sLogging;
            }
        }

        /// <summary>
        /// The PageSwitchMailboxHandler constructor loads every stringMap text through this
        /// service, so the first handler construction triggers its creation.
        /// </summary>
        internal static Solrolin.Framework.Services.ResourceService.IResourceService ResourceService
        {
            get
            {
                if (m_sResourceService == null)
                {
                    try
                    {
                        m_sResourceService = New<Solrolin.Framework.Services.ResourceService.IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception ex)
                    {
                        // If Logging could not be created either, the failure is dropped.
                        if (Logging != null)
                            Logging.AddEntry(ex.ToString(), ASC.Logging.LoggingLevel.ERROR);
                    }
                }
                return m_sResourceService;
            }
        }

        /// <summary>
        /// Creation failures are written through Logging.
        /// </summary>
        internal static ASC.ErrorHandling.IErrorBuffer ErrorBuffer
        {
            get
            {
                if (m_sErrorBuffer == null)
                {
                    try
                    {
                        m_sErrorBuffer = New<ASC.ErrorHandling.IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }
                return m_sErrorBuffer;
            }
        }

        /// <summary>
        /// Creation failures are written through Logging, as for ErrorBuffer.
        /// </summary>
        internal static ErrorHandling.IErrorMessaging ErrorMessaging
        {
            get
            {
                if (m_sErrorMessaging == null)
                {
                    try
                    {
                        m_sErrorMessaging = New<ErrorHandling.IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }
                return m_sErrorMessaging;
            }
        }

        /// <summary>
        /// Formats any IFormattable integer as uppercase hex with a 0x prefix, the same under every
        /// culture. For example, 255 gives 0xFF and 4096 gives 0x1000. It is used for every address
        /// listed as a difference.
        /// </summary>
        internal static string GetHexString(IFormattable value)
        {
            return string.Format("0x{0}",
                                 value.ToString("X",
                                                System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
