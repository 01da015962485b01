/*
 * Shows the multi-level ECU data of a configuration as grid rows and writes edited cell values
 * back into it. Setting the configuration picks its MlEcuData object, and when that object is
 * missing or not Defined, the handler needs no rows and shows nothing. DisplayData fills
 * featureMap with the row of each feature, and SetFeatureValue uses that map to find the feature
 * an edited row belongs to. Reading RequiredLineCount recomputes the differences from the compared
 * configuration each time.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Rows of the multi-level ECU data (ECU index, performance limit), shown when the project
    /// defines them.
    /// </summary>
    public class MlEcuDataHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        private const string FEATURE_ECU_INDEX = "MlEcuIndex";
        private const string FEATURE_PERFORMANCE_LIMIT = "PerformanceLimit";

        private IMlEcuData mlEcuData = null;

        public MlEcuDataHandler(GridControl grid) : base(grid)
        {
        }

        /// <summary>
        /// Clears the data first, so a null configuration, project or project data leaves the
        /// handler uninitialized instead of keeping the previous configuration's data.
        /// </summary>
        protected override void SetConfiguration(IConfiguration config)
        {
            mlEcuData = null;
            if (config != null && config.Project != null && config.Project.ProjectData != null)
            {
                mlEcuData = config.Project.ProjectData.MlEcuData;
            }
        }

        private bool Initialized()
        {
            return mlEcuData != null && mlEcuData.Defined;
        }

        public int RequiredLineCount
        {
            get
            {
                if (!Initialized())
                    return 0;

                UpdateComparisonDifferences();
                // One section line and two feature lines, plus one for each differing feature. For
                // example, a compared EcuIndex of 5 against 3 with equal limits gives 4.
                return 3 + differencesMap.Count;
            }
        }

        public void DisplayData(ref int rowIndex)
        {
            if (!Initialized())
                return;

            // Drops the rows of an earlier display, because the start row passed in may differ
            // this time.
            featureMap.Clear();
            AddSectionLine(ref rowIndex, "Text.TriggerEditor.MlEcu", mlEcuData.Enabled);
            AddGridLine(FEATURE_ECU_INDEX, ref rowIndex, "Text.TriggerEditor.MlEcu.MlEcuIndex");
            AddGridLine(FEATURE_PERFORMANCE_LIMIT, ref rowIndex, "Text.TriggerEditor.MlEcu.PerformanceLimit");
            SetDisplayValues();
        }

        private void SetDisplayValues()
        {
            // The cast to object lets a null value fall back to an empty string. Both cells get
            // the Enabled flag, and an error message goes on the ECU index row.
            SetDisplayValue(FEATURE_ECU_INDEX, (object)mlEcuData.EcuIndex ?? string.Empty, mlEcuData.Enabled);
            SetDisplayValue(FEATURE_PERFORMANCE_LIMIT, (object)mlEcuData.PerformanceLimit ?? string.Empty, mlEcuData.Enabled);
            if (!string.IsNullOrEmpty(mlEcuData.ErrorMessage))
                SetErrorValue(FEATURE_ECU_INDEX, mlEcuData.ErrorMessage);
        }

        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            if (!featureMap.ContainsKey(rowIndex))
                return null;

            string feature = featureMap[rowIndex];
            SetFeatureDisplaySetting(feature, featureVal);
            uint value;
            // When the text does not parse, the stored value stays as it was. Its display text, or
            // an empty string when it has no value, is returned so the cell shows it again.
            bool parsed = Converters.TryGetUIntValue(featureVal, out value);
            if (feature == FEATURE_ECU_INDEX)
            {
                if (parsed)
                    mlEcuData.EcuIndex = value;
                else
                    return mlEcuData.EcuIndex.HasValue ? GetCorrectFeatureDisplay(feature, mlEcuData.EcuIndex.Value) : string.Empty;
            }
            else if (feature == FEATURE_PERFORMANCE_LIMIT)
            {
                if (parsed)
                    mlEcuData.PerformanceLimit = value;
                else
                    return mlEcuData.PerformanceLimit.HasValue ? GetCorrectFeatureDisplay(feature, mlEcuData.PerformanceLimit.Value) : string.Empty;
            }
            return null;
        }

        public void UpdateComparisonDifferences()
        {
            differencesMap.Clear();
            if (!Initialized() || ComparedConfiguration == null || ComparedConfiguration.Project == null || ComparedConfiguration.Project.ProjectData == null || ComparedConfiguration.Project.ProjectData.MlEcuData == null)
                return;

            IMlEcuData compared = ComparedConfiguration.Project.ProjectData.MlEcuData;
            // Nullable comparison counts a null on one side and a value on the other as a
            // difference, but two nulls as equal.
            if (compared.EcuIndex != mlEcuData.EcuIndex)
                differencesMap.Add(FEATURE_ECU_INDEX, compared.EcuIndex.HasValue ? GetCorrectFeatureDisplay(FEATURE_ECU_INDEX, compared.EcuIndex.Value) : string.Empty);
            if (compared.PerformanceLimit != mlEcuData.PerformanceLimit)
                differencesMap.Add(FEATURE_PERFORMANCE_LIMIT, compared.PerformanceLimit.HasValue ? GetCorrectFeatureDisplay(FEATURE_PERFORMANCE_LIMIT, compared.PerformanceLimit.Value) : string.Empty);
        }
    }
}
