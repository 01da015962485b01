/*
 * Fills and edits the calibration wake-up section of the HW settings grid, reading
 * CalibrationWakeupData through the configuration's CalibrationWakeupEnable. While that data is
 * null the section has no rows. RequiredLineCount rebuilds differencesMap against
 * ComparedConfiguration before DisplayData draws a header, three feature rows (tool-present
 * pattern address, pattern, ECU timeout) and a red row under each difference. The header and
 * values are grayed while the wake-up is disabled. SetFeatureValue parses an edit as a ulong and
 * requires the ECU timeout to fit in a uint. A rejected entry returns the current model value.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Rows of the calibration wake-up (tool-present pattern address, pattern, ECU timeout), shown
    /// when the configuration has a calibration wake-up; the section is grayed while it is disabled.
    /// </summary>
    public class CalWakeUpHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        private const string FEATURE_PATTERN_ADDRESS = "PatternAddress";
        private const string FEATURE_PATTERN = "Pattern";
        private const string FEATURE_ECU_TIMEOUT = "EcuTimeout";

        private ICalibrationWakeupEnable wakeupEnable = null;

        public CalWakeUpHandler(GridControl grid) : base(grid)
        {
            // The address and pattern start in hex. The ECU timeout has no entry, so it shows in
            // decimal until a "0x" entry is made.
            featureFormatDisplaySetting.Add(FEATURE_PATTERN_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_PATTERN, true);
        }

        protected override void SetConfiguration(IConfiguration config)
        {
            // A missing configuration or ConfigData makes Data null, which hides the section.
            wakeupEnable = config != null && config.ConfigData != null ? config.ConfigData.CalibrationWakeupEnable : null;
        }

        private ICalibrationWakeup Data
        {
            get { return wakeupEnable != null ? wakeupEnable.CalibrationWakeupData : null; }
        }

        public int RequiredLineCount
        {
            get
            {
                if (Data == null)
                    return 0;

                // This refresh fills the differencesMap that DisplayData then uses for its red
                // rows.
                UpdateComparisonDifferences();
                // One header plus three feature rows makes 4; a differing ECU timeout makes it 5.
                return 4 + differencesMap.Count;
            }
        }

        public void DisplayData(ref int rowIndex)
        {
            if (Data == null)
                return;

            // Drops row-to-feature entries from the previous layout before the rows are laid out
            // again.
            featureMap.Clear();
            AddSectionLine(ref rowIndex, "Text.TriggerEditor.CalWakeUp", wakeupEnable.Enabled);
            AddGridLine(FEATURE_PATTERN_ADDRESS, ref rowIndex, "Text.TriggerEditor.CalWakeUp.PatternAddress");
            AddGridLine(FEATURE_PATTERN, ref rowIndex, "Text.TriggerEditor.CalWakeUp.Pattern");
            AddGridLine(FEATURE_ECU_TIMEOUT, ref rowIndex, "Text.TriggerEditor.CalWakeUp.EcuTimeout");

            SetDisplayValue(FEATURE_PATTERN_ADDRESS, Data.CalToolPresentAddress, wakeupEnable.Enabled);
            SetDisplayValue(FEATURE_PATTERN, Data.CalToolPresentPattern, wakeupEnable.Enabled);
            SetDisplayValue(FEATURE_ECU_TIMEOUT, Data.EcuTimeout, wakeupEnable.Enabled);
            // Any error message is shown on the pattern-address row.
            if (!string.IsNullOrEmpty(Data.ErrorMessage))
                SetErrorValue(FEATURE_PATTERN_ADDRESS, Data.ErrorMessage);
        }

        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            // Edits on header or red difference rows do nothing and report no correction.
            if (!featureMap.ContainsKey(rowIndex))
                return null;

            string feature = featureMap[rowIndex];
            // The format choice is stored even when parsing then fails, so the restored text
            // follows what the user typed.
            SetFeatureDisplaySetting(feature, featureVal);
            ulong value;
            bool parsed = Converters.TryGetULongValue(featureVal, out value);
            // A feature that matches no branch changes nothing and returns null.
            if (feature == FEATURE_PATTERN_ADDRESS)
            {
                if (!parsed)
                    return GetCorrectFeatureDisplay(feature, Data.CalToolPresentAddress);
                Data.CalToolPresentAddress = value;
            }
            else if (feature == FEATURE_PATTERN)
            {
                if (!parsed)
                    return GetCorrectFeatureDisplay(feature, Data.CalToolPresentPattern);
                Data.CalToolPresentPattern = value;
            }
            else if (feature == FEATURE_ECU_TIMEOUT)
            {
                // A value such as 5000000000 parses but does not fit a uint, so the old timeout is
                // kept and returned for display.
                if (!parsed || value > uint.MaxValue)
                    return GetCorrectFeatureDisplay(feature, Data.EcuTimeout);
                Data.EcuTimeout = (uint)value;
            }
            // Null tells the caller that the value was accepted.
            return null;
        }

        public void UpdateComparisonDifferences()
        {
            differencesMap.Clear();
            ICalibrationWakeupEnable comparedEnable = ComparedConfiguration != null && ComparedConfiguration.ConfigData != null ? ComparedConfiguration.ConfigData.CalibrationWakeupEnable : null;
            // Without data on both sides, no differences are recorded.
            if (Data == null || comparedEnable == null || comparedEnable.CalibrationWakeupData == null)
                return;

            ICalibrationWakeup compared = comparedEnable.CalibrationWakeupData;
            // The red-row text uses this handler's display setting for the feature.
            if (compared.CalToolPresentAddress != Data.CalToolPresentAddress)
                differencesMap.Add(FEATURE_PATTERN_ADDRESS, GetCorrectFeatureDisplay(FEATURE_PATTERN_ADDRESS, compared.CalToolPresentAddress));
            if (compared.CalToolPresentPattern != Data.CalToolPresentPattern)
                differencesMap.Add(FEATURE_PATTERN, GetCorrectFeatureDisplay(FEATURE_PATTERN, compared.CalToolPresentPattern));
            if (compared.EcuTimeout != Data.EcuTimeout)
                differencesMap.Add(FEATURE_ECU_TIMEOUT, GetCorrectFeatureDisplay(FEATURE_ECU_TIMEOUT, compared.EcuTimeout));
        }
    }
}
