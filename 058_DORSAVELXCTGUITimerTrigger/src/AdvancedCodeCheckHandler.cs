/*
 * Fills and edits the advanced code check section of the HW settings grid, using the row and
 * format helpers of HwSettingsHandlerBase. Setting a configuration stores its
 * AdvancedCodeCheckEnable, and Data reads through that object. While Data is null the section
 * takes no rows and is not drawn. The grid reads RequiredLineCount, which also refreshes
 * differencesMap against ComparedConfiguration, and then calls DisplayData to draw a header, five
 * feature rows and a red row under each value that differs. SetFeatureValue writes an edited cell
 * back into the model and returns text to restore when the entry is rejected.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Rows of the advanced code check (pattern addresses in data, RAM and working page, pattern
    /// length, refresh timeout), shown when the configuration has it; grayed while it is disabled.
    /// </summary>
    public class AdvancedCodeCheckHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        private const string FEATURE_DATA_ADDRESS = "PatternDataAddress";
        private const string FEATURE_RAM_ADDRESS = "PatternRamAddress";
        private const string FEATURE_WP_ADDRESS = "PatternWpAddress";
        private const string FEATURE_LENGTH = "PatternLength";
        private const string FEATURE_TIMEOUT = "RefreshTimeout";

        private IAdvancedCodeCheckEnable codeCheckEnable = null;

        public AdvancedCodeCheckHandler(GridControl grid) : base(grid)
        {
            // The three address rows start in hex. Length and timeout have no entry, so
            // GetCorrectFeatureDisplay shows them in decimal until the user types "0x".
            featureFormatDisplaySetting.Add(FEATURE_DATA_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_RAM_ADDRESS, true);
            featureFormatDisplaySetting.Add(FEATURE_WP_ADDRESS, true);
        }

        protected override void SetConfiguration(IConfiguration config)
        {
            // A missing configuration or ConfigData leaves the field null, which makes Data null
            // and hides the section.
            codeCheckEnable = config != null && config.ConfigData != null ? config.ConfigData.AdvancedCodeCheckEnable : null;
        }

        private IAdvancedCodeCheck Data
        {
            get { return codeCheckEnable != null ? codeCheckEnable.Data : null; }
        }

        public int RequiredLineCount
        {
            get
            {
                if (Data == null)
                    return 0;

                // DisplayData reads differencesMap but does not rebuild it, so the red rows it
                // draws come from this refresh.
                UpdateComparisonDifferences();
                // One header plus five feature rows makes 6, plus one red row per difference; if
                // the data and RAM addresses differ, that is 8.
                return 6 + differencesMap.Count;
            }
        }

        public void DisplayData(ref int rowIndex)
        {
            if (Data == null)
                return;

            bool enabled = codeCheckEnable.Enabled;
            // Row numbers can move between redraws, so old row-to-feature entries are dropped
            // before the rows are laid out again.
            featureMap.Clear();
            AddSectionLine(ref rowIndex, "Text.TriggerEditor.Acc", enabled);
            AddGridLine(FEATURE_DATA_ADDRESS, ref rowIndex, "Text.TriggerEditor.ACC.PatternDataAddress");
            AddGridLine(FEATURE_RAM_ADDRESS, ref rowIndex, "Text.TriggerEditor.ACC.PatternRamAddress");
            AddGridLine(FEATURE_WP_ADDRESS, ref rowIndex, "Text.TriggerEditor.ACC.PatternWpAddress");
            AddGridLine(FEATURE_LENGTH, ref rowIndex, "Text.TriggerEditor.ACC.PatternLength");
            AddGridLine(FEATURE_TIMEOUT, ref rowIndex, "Text.TriggerEditor.ACC.RefreshTimeout");

            // The address and length fields are integers, so SetDisplayValue formats them in each
            // feature's hex or decimal setting.
            SetDisplayValue(FEATURE_DATA_ADDRESS, Data.PatternAddressData, enabled);
            SetDisplayValue(FEATURE_RAM_ADDRESS, Data.PatternAddressRam, enabled);
            SetDisplayValue(FEATURE_WP_ADDRESS, Data.PatternAddressWorkingPage, enabled);
            SetDisplayValue(FEATURE_LENGTH, Data.PatternLength, enabled);
            SetDisplayValue(FEATURE_TIMEOUT, Data.PatternRefreshTimeout, enabled);
            // Any plausibility error is shown on the data-address row, whichever field caused it.
            if (!string.IsNullOrEmpty(Data.ErrorMessage))
                SetErrorValue(FEATURE_DATA_ADDRESS, Data.ErrorMessage);
        }

        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            // Header rows and red difference rows have no entry in featureMap, so edits to them
            // are ignored.
            if (!featureMap.ContainsKey(rowIndex))
                return null;

            string feature = featureMap[rowIndex];
            // The hex or decimal choice is recorded before parsing, so an entry starting with "0x"
            // that does not parse still switches the restored text to hex.
            SetFeatureDisplaySetting(feature, featureVal);
            ulong value;
            bool parsed = Converters.TryGetULongValue(featureVal, out value);
            // The length and the timeout are 32-bit: "4294967296" parses as a ulong but fails this
            // test, while the address fields accept it.
            bool fitsUInt = parsed && value <= uint.MaxValue;
            switch (feature)
            {
                case FEATURE_DATA_ADDRESS:
                    // A non-null return is the current model value, which the cell goes back to.
                    if (!parsed) return GetCorrectFeatureDisplay(feature, Data.PatternAddressData);
                    Data.PatternAddressData = value;
                    break;
                case FEATURE_RAM_ADDRESS:
                    if (!parsed) return GetCorrectFeatureDisplay(feature, Data.PatternAddressRam);
                    Data.PatternAddressRam = value;
                    break;
                case FEATURE_WP_ADDRESS:
                    if (!parsed) return GetCorrectFeatureDisplay(feature, Data.PatternAddressWorkingPage);
                    Data.PatternAddressWorkingPage = value;
                    break;
                case FEATURE_LENGTH:
                    if (!fitsUInt) return GetCorrectFeatureDisplay(feature, Data.PatternLength);
                    Data.PatternLength = (uint)value;
                    break;
                case FEATURE_TIMEOUT:
                    if (!fitsUInt) return GetCorrectFeatureDisplay(feature, Data.PatternRefreshTimeout);
                    Data.PatternRefreshTimeout = (uint)value;
                    break;
            }
            // Runs only after a value has been accepted, because every rejected entry returns
            // earlier.
            Data.CheckPlausibility();
            return null;
        }

        public void UpdateComparisonDifferences()
        {
            differencesMap.Clear();
            IAdvancedCodeCheckEnable comparedEnable = ComparedConfiguration != null && ComparedConfiguration.ConfigData != null ? ComparedConfiguration.ConfigData.AdvancedCodeCheckEnable : null;
            // With either side missing, the map stays empty and no red rows are drawn.
            if (Data == null || comparedEnable == null || comparedEnable.Data == null)
                return;

            IAdvancedCodeCheck compared = comparedEnable.Data;
            // The compared value is formatted with this handler's hex or decimal setting, so the
            // red row matches the row above it.
            if (compared.PatternAddressData != Data.PatternAddressData)
                differencesMap.Add(FEATURE_DATA_ADDRESS, GetCorrectFeatureDisplay(FEATURE_DATA_ADDRESS, compared.PatternAddressData));
            if (compared.PatternAddressRam != Data.PatternAddressRam)
                differencesMap.Add(FEATURE_RAM_ADDRESS, GetCorrectFeatureDisplay(FEATURE_RAM_ADDRESS, compared.PatternAddressRam));
            if (compared.PatternAddressWorkingPage != Data.PatternAddressWorkingPage)
                differencesMap.Add(FEATURE_WP_ADDRESS, GetCorrectFeatureDisplay(FEATURE_WP_ADDRESS, compared.PatternAddressWorkingPage));
            if (compared.PatternLength != Data.PatternLength)
                differencesMap.Add(FEATURE_LENGTH, GetCorrectFeatureDisplay(FEATURE_LENGTH, compared.PatternLength));
            if (compared.PatternRefreshTimeout != Data.PatternRefreshTimeout)
                differencesMap.Add(FEATURE_TIMEOUT, GetCorrectFeatureDisplay(FEATURE_TIMEOUT, compared.PatternRefreshTimeout));
        }
    }
}
