/*
 * Shows the cold-start handshake's pattern address, wait pattern and ready pattern as rows of a
 * grid, writes edited cell text back into the handshake, and lists how these values differ from a
 * compared configuration. SetConfiguration picks the handshake out of the configuration.
 * DisplayData then writes a section title and three feature rows, filling the row-to-feature map
 * that SetFeatureValue later reads to route an edit. RequiredLineCount refreshes the differences
 * map through UpdateComparisonDifferences and counts one extra row per difference.
 */
using DORSAVEL.XCT.BLC.Project;
using Syncfusion.Windows.Forms.Grid;
using System;
using System.Globalization;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Converts ColdstartHandshake HwSettings for Grid, as well as keeps data up to date.
    /// </summary>
    public class ColdstartHandshakeHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        /// <summary>
        /// These keys tie together featureMap rows, differencesMap entries and SetDisplayValue
        /// calls, so each feature must use the same string in all three.
        /// </summary>
        private const string FEATURE_PATTERN_ADDRESS = "PatternAddress";
        private const string FEATURE_WAIT_PATTERN = "WaitPattern";
        private const string FEATURE_READY_PATTERN = "ReadyPattern";

        /// <summary>
        /// Stays null until SetConfiguration finds the full configuration chain, and Initialized
        /// checks for it before any use.
        /// </summary>
        private IColdstartHandshake coldstartHandshake;

        /// <summary>
        /// Initializes a new instance of <see cref="ColdstartHandshakeHandler"/> class.
        /// </summary>
        /// <param name="grid">underlying grid control</param>
        public ColdstartHandshakeHandler(GridControl grid)
            : base(grid)
        {

        }

        protected override void SetConfiguration(IConfiguration config)
        {
            // Without the whole chain the handler is left without a handshake.
            coldstartHandshake = null;
            if (config != null && config.Project != null && config.Project.ProjectData != null)
            {
                coldstartHandshake = config.Project.ProjectData.ColdstartHandshake;
            }
        }

        /// <summary>
        /// Do the DisplayData.
        /// </summary>
        public void DisplayData(ref int rowIndex)
        {
            // On early return rowIndex is left unchanged, so whatever is written next starts on
            // the same row.
            if (!Initialized() || !ModelData.VisualParameters.ColdstartHandshake.IsAvailable)
            {
                return;
            }

            // Keys come first because SetDisplayKeys clears and refills featureMap, which
            // SetFeatureValue uses to map an edited row back to its feature.
            SetDisplayKeys(ref rowIndex);
            SetDisplayValues();
        }

        /// <summary>
        /// The amount of the rows needed.
        /// </summary>
        public int RequiredLineCount
        {
            get
            {
                if (!Initialized() || !ModelData.VisualParameters.ColdstartHandshake.IsAvailable)
                {
                    return 0;
                }

                // One section title plus the three feature rows, matching the four lines added by
                // SetDisplayKeys.
                int lineCount = 4; // Title + 3 lines

                // The differences are recomputed here, and each one adds a row; for example, a
                // differing address and ready pattern give 4 + 2 = 6.
                UpdateComparisonDifferences();
                lineCount += differencesMap.Count;
                return lineCount;
            }
        }

        /// <summary>
        /// Sets the Fieldvalue.
        /// </summary>
        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            if (featureMap.ContainsKey(rowIndex))
            {
                string featureKey = featureMap[rowIndex];

                if (featureKey == FEATURE_PATTERN_ADDRESS)
                {
                    // Replace removes every "0x", so "0x1F" parses as 31. If parsing fails, the
                    // current address comes back as hex so the cell can revert; on success the
                    // code falls through to return null.
                    if (UInt64.TryParse(featureVal.Replace("0x", ""), NumberStyles.HexNumber, null, out ulong val))
                    {
                        coldstartHandshake.CSPatternAddress = val;
                    }
                    else
                    {
                        return ServiceProxy.GetHexString(coldstartHandshake.CSPatternAddress);
                    }
                }
                else if (featureKey == FEATURE_WAIT_PATTERN)
                {
                    // Setter exceptions are logged, not rethrown, and the wait pattern text the
                    // handshake now reports is returned whether or not the set succeeded.
                    try
                    {
                        coldstartHandshake.SetWaitPattern(featureVal);
                    }
                    catch (Exception e)
                    {
                        ServiceProxy.Logging.AddEntry(e);
                    }

                    return coldstartHandshake.GetWaitPattern();
                }
                else if (featureKey == FEATURE_READY_PATTERN)
                {
                    try
                    {
                        coldstartHandshake.SetReadyPattern(featureVal);
                    }
                    catch (Exception e)
                    {
                        ServiceProxy.Logging.AddEntry(e);
                    }

                    return coldstartHandshake.GetReadyPattern();
                }
            }

            // Null is returned for rows missing from featureMap and after a successful address
            // parse.
            return null;
        }

        /// <summary>
        /// Updates the differences-Map of the Comparison-Configuration with those of the handler. 
        /// </summary>
        public void UpdateComparisonDifferences()
        {
            // The map is cleared first, so when there is no comparison it stays empty and
            // RequiredLineCount adds no rows.
            differencesMap.Clear();

            if (Initialized() && ComparedConfiguration != null && ComparedConfiguration.Project != null
                && ComparedConfiguration.Project.ProjectData != null && ComparedConfiguration.Project.ProjectData.ColdstartHandshake != null)
            {
                IColdstartHandshake comparedColdstartHandshake = ComparedConfiguration.Project.ProjectData.ColdstartHandshake;

                if (coldstartHandshake.CSPatternAddress != comparedColdstartHandshake.CSPatternAddress)
                {
                    // The compared side's value is stored, formatted as it would be displayed.
                    differencesMap.Add(FEATURE_PATTERN_ADDRESS, ServiceProxy.GetHexString(comparedColdstartHandshake.CSPatternAddress));
                }

                // PatternsEqual returns false when either array is null, so a null pattern on
                // either side, even on both, is recorded as a difference.
                if (!PatternsEqual(coldstartHandshake.CSWaitPattern, comparedColdstartHandshake.CSWaitPattern))
                {
                    differencesMap.Add(FEATURE_WAIT_PATTERN, comparedColdstartHandshake.GetWaitPattern());
                }

                if (!PatternsEqual(coldstartHandshake.CSReadyPattern, comparedColdstartHandshake.CSReadyPattern))
                {
                    differencesMap.Add(FEATURE_READY_PATTERN, comparedColdstartHandshake.GetReadyPattern());
                }
            }
        }

        /// <summary>
        /// Other methods dereference both coldstartHandshake and ModelData, so both must be set.
        /// </summary>
        private bool Initialized()
        {
            return coldstartHandshake != null && ModelData != null;
        }

        private void SetDisplayKeys(ref int rowIndex)
        {
            // The map is cleared so rows from an earlier display no longer map to features.
            featureMap.Clear();

            AddSectionLine(ref rowIndex, "Text.TriggerEditor.ColdstartHandshake");
            AddGridLine(FEATURE_PATTERN_ADDRESS, ref rowIndex, "Text.TriggerEditor.ColdstartHandshake.PatternAddress");
            AddGridLine(FEATURE_WAIT_PATTERN, ref rowIndex, "Text.TriggerEditor.ColdstartHandshake.WaitPattern");
            AddGridLine(FEATURE_READY_PATTERN, ref rowIndex, "Text.TriggerEditor.ColdstartHandshake.ReadyPattern");
        }

        private void SetDisplayValues()
        {
            SetDisplayValue(FEATURE_PATTERN_ADDRESS, ServiceProxy.GetHexString(coldstartHandshake.CSPatternAddress), true);
            SetDisplayValue(FEATURE_WAIT_PATTERN, coldstartHandshake.GetWaitPattern(), true);
            SetDisplayValue(FEATURE_READY_PATTERN, coldstartHandshake.GetReadyPattern(), true);
        }

        /// <summary>
        /// Compares element by element: {1,2} against {1,2} is true, {1,2} against {1,2,3} fails on
        /// length, and null against null is false.
        /// </summary>
        private bool PatternsEqual(uint[] pattern1, uint[] pattern2)
        {
            if (pattern1 != null && pattern2 != null)
            {
                if (pattern1.Length != pattern2.Length)
                {
                    return false;
                }

                for (int i = 0; i < pattern1.Length; i++)
                {
                    if (pattern1[i] != pattern2[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
