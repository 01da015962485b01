/*
 * Shows the data-freeze settings of a configuration in a grid, lets the user edit them, and
 * reports how they differ from a compared configuration. SetConfiguration must run first: it loads
 * the feature keys from the configuration's data freeze, and the display ids and multi-value keys
 * from the model data. DisplayData then writes a section line, an enabled row and the feature
 * rows. A multi-value feature gets one row per stored value plus a new-item row, each keyed as
 * "key:-:index". SetFeatureValue looks up an edited row's key in featureMap and writes the cell
 * text back into the data freeze.
 */
using System;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Handles Hardware Settings during configuration
    /// Not Hardware specific
    /// </summary>
    public class DataFreezeHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        /// <summary>
        /// Key for the enabled row in featureMap and differencesMap, kept apart from the data
        /// freeze's own feature keys.
        /// </summary>
        private const string FEATURE_ENABLED = "DataFreezeEnabled";

        private IDataFreeze dataFreeze;
        private string[] keys;
        private string[] displayIds;
        /// <summary>
        /// Rebuilt on each SetConfiguration that has config data, holding the keys of model
        /// features marked IsMultiple.
        /// </summary>
        private System.Collections.Generic.List<string> multipleFeatureIds;

        public DataFreezeHandler(GridControl grid)
            : base(grid)
        {
            dataFreeze = null;
            keys = null;
            displayIds = null;
            // Turns the text of bool.ToString() into the localized yes/no, which
            // UpdateComparisonDifferences uses for the compared enabled flag.
            stringMap.Add("True", ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.Yes"));
            stringMap.Add("False", ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.No"));
        }
        
        protected override void SetConfiguration(IConfiguration config)
        {
            // Cleared first so that a null configuration leaves the handler uninitialized; keys
            // and displayIds keep their old values, but every check also tests dataFreeze.
            dataFreeze = null;
            if (config != null && config.ConfigData != null)
            {
                multipleFeatureIds = new System.Collections.Generic.List<string>();
                dataFreeze = config.ConfigData.DataFreeze;
                keys = dataFreeze.GetFeatureKeys();
                SetDisplayAndMultipleFeatureIds();
            }
        }

        private void SetDisplayAndMultipleFeatureIds()
        {
            IModelData md = ModelData;
            if (md != null && md.DataFreeze != null)
            {
                // SetDisplayKeys pairs keys[i] with displayIds[i], so the model's feature order
                // has to match the order of GetFeatureKeys. Without model data, displayIds keeps
                // its previous array.
                displayIds = new string[md.DataFreeze.Features.Length];
                for (int i = 0; i < displayIds.Length; i++)
                {
                    displayIds[i] = md.DataFreeze.Features[i].DisplayId;
                    if (md.DataFreeze.Features[i].IsMultiple)
                    {
                        multipleFeatureIds.Add(md.DataFreeze.Features[i].Key);
                    }
                }
            }
        }

        public void DisplayData(ref int rowIndex)
        {
            if (!InitializedAndSupported())
            {
                return;
            }
            // Rows are created before values, because SetDisplayValue addresses a row by its key.
            SetDisplayKeys(ref rowIndex);
            SetDisplayValues();
        }

        private void SetDisplayKeys(ref int rowIndex)
        {
            featureMap.Clear();
            AddSectionLine(ref rowIndex, "Text.TriggerEditor.DataFreeze", dataFreeze.Enabled);
            string[] boolVals = new string[2] { "True", "False" };
            AddGridLine(FEATURE_ENABLED, ref rowIndex, "Text.TriggerEditor.Enabled", boolVals);
            for (int i = 0; i < keys.Length; i++)
            {
                if (dataFreeze.IsFeatureMultipleUsage(keys[i]))
                {
                    AddMultiFeatureGridLines(i, ref rowIndex);
                    continue;
                }
                AddGridLine(keys[i], ref rowIndex, displayIds[i]);
            }
        }

        /// <summary>
        /// For key "K" with 2 stored values this adds rows "K:-:0" and "K:-:1", then a new-item row
        /// "K:-:2" that uses the new-item format text.
        /// </summary>
        private void AddMultiFeatureGridLines(int featureIndex, ref int rowIndex)
        {
            string key = keys[featureIndex];
            string displayId = displayIds[featureIndex];
            int featureValueCount = dataFreeze.GetFeatureValueCount(key);
            for (int i = 0; i < featureValueCount; i++)
            {
                AddGridLine(GetMultiFeatureKey(key, i), ref rowIndex, displayId);
            }
            AddFormattedGridLine(GetMultiFeatureKey(key, featureValueCount), ref rowIndex, "Text.TriggerEditor.DataFreeze.NewItemFormat", displayId);
        }

        private string GetMultiFeatureKey(string key, int i)
        {
            // For example, ("Threshold", 1) gives "Threshold:-:1".
            return string.Format("{0}:-:{1}", key, i);
        }

        private bool IsMultiFeatureKey(string key)
        {
            return key.IndexOf(":-:") >= 0;
        }

        /// <summary>
        /// Returns -1 and leaves key unchanged when the marker is absent. Otherwise it parses the
        /// text after the marker as the index and strips ":-:index" from key, so "K:-:2" becomes
        /// "K" with index 2. A suffix that is not a number makes int.Parse throw.
        /// </summary>
        private int GetMultiFeatureIndex(ref string key)
        {
            int index = -1;
            int start = key.IndexOf(":-:");
            if (start >= 0)
            {
                index = int.Parse(key.Substring(start + 3));
                key = key.Replace(string.Format(":-:{0}", index), "");
            }
            return index;
        }

        private void SetDisplayValues()
        {
            // Values are set only for indexes below the value count, so the new-item row stays
            // empty.
            SetDisplayValue(FEATURE_ENABLED, dataFreeze.Enabled);
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                if (dataFreeze.IsFeatureMultipleUsage(key))
                {
                    SetMultiFeatureDisplayValues(key);
                    continue;
                }
                SetDisplayValue(keys[i], dataFreeze.GetFeatureValue(key));
            }
        }

        private void SetMultiFeatureDisplayValues(string key)
        {
            int featureValueCount = dataFreeze.GetFeatureValueCount(key);
            for (int i = 0; i < featureValueCount; i++)
            {
                SetDisplayValue(GetMultiFeatureKey(key, i), dataFreeze.GetFeatureValue(key, i));
            }
        }

        private bool InitializedAndSupported()
        {
            return dataFreeze != null && keys != null && keys.Length > 0 && displayIds != null && displayIds.Length > 0;
        }

        /// <summary>
        /// Looser than InitializedAndSupported because it does not require keys or display ids; it
        /// is used only by RequiredLineCount.
        /// </summary>
        private bool Initialized()
        {
            return dataFreeze != null && ModelData != null;
        }

        /// <summary>
        /// Counts 2 rows for the section and enabled lines, one per model feature, and one per
        /// stored value of a multi-value feature, plus the difference entries. For example, 3
        /// features, one of them multi-value with 2 values, and 1 difference give 2+3+2+1=8.
        /// Reading the count also rebuilds differencesMap.
        /// </summary>
        public int RequiredLineCount
        {
            get
            {
                if (!Initialized() || ModelData.DataFreeze == null)
                {
                    return 0;
                }
                int totalCount = 2;
                IDataFreezeFeatureModel[] features = ModelData.DataFreeze.Features;
                foreach (IDataFreezeFeatureModel feature in features)
                {
                    totalCount++;
                    if (feature.IsMultiple)
                    {
                        totalCount += dataFreeze.GetFeatureValueCount(feature.Key);
                    }
                }
                UpdateComparisonDifferences();
                totalCount += differencesMap.Count;
                return totalCount;
            }
        }

        /// <summary>
        /// Returns null for an unmapped row, after the enabled flag is set, or after a value is
        /// stored; otherwise it returns the value to put back into the cell.
        /// </summary>
        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            if (featureMap.ContainsKey(rowIndex))
            {
                if (featureMap[rowIndex] == FEATURE_ENABLED)
                {
                    dataFreeze.Enabled = bool.Parse(GetFeatureValue(featureVal));
                }
                else
                {
                    return SetValueForKey(featureMap[rowIndex], featureVal);
                }
            }
            return null;
        }

        private string SetValueForKey(string key, string featureVal)
        {
            // An exception from the data freeze is logged and turned into a restore value instead
            // of being passed to the caller.
            try
            {
                if (IsMultiFeatureKey(key))
                {
                    SetFeatureValueMultipleUsage(key, featureVal);
                }
                else
                {
                    dataFreeze.SetFeatureValue(key, featureVal);
                }
                return null;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
                // Returns the stored value so the caller can put it back in the cell. For a
                // multi-value key the value at its index is returned, or empty for the new-item row.
                if (IsMultiFeatureKey(key))
                {
                    int index = GetMultiFeatureIndex(ref key);
                    // The new-item row's index equals the value count, so it gets an empty string.
                    return index < dataFreeze.GetFeatureValueCount(key) ? dataFreeze.GetFeatureValue(key, index) : string.Empty;
                }
                return dataFreeze.GetFeatureValue(key);
            }
        }
        
        private void SetFeatureValueMultipleUsage(string key, string featureVal)
        {
            int index = GetMultiFeatureIndex(ref key);
            // The index is passed unchanged, including the new-item row's index, which equals the
            // current value count.
            dataFreeze.SetFeatureValue(key, index, featureVal);
        }

        #region comparisons

        /// <summary>
        /// Rebuilds differencesMap only when the handler is initialized and a compared data freeze
        /// exists; otherwise the map stays empty. Each key is compared through its single-value
        /// getter. An entry holds the compared configuration's value, and the enabled flag is
        /// stored as localized yes/no.
        /// </summary>
        public void UpdateComparisonDifferences()
        {
            differencesMap.Clear();
            IDataFreeze comparedDataFreeze = ComparedDataFreeze;
            if (InitializedAndSupported() && comparedDataFreeze != null)
            {
                if (dataFreeze.Enabled != comparedDataFreeze.Enabled)
                {
                    differencesMap.Add(FEATURE_ENABLED, stringMap[comparedDataFreeze.Enabled.ToString()]);
                }
                for (int i = 0; i < keys.Length; i++)
                {
                    string key = keys[i];
                    string value = dataFreeze.GetFeatureValue(key);
                    string valueCmp = comparedDataFreeze.GetFeatureValue(key);
                    if (!string.Equals(value, valueCmp))
                    {
                        differencesMap.Add(key, valueCmp);
                    }
                }
            }
        }

        private IDataFreeze ComparedDataFreeze
        {
            get
            {
                // Null when there is no compared configuration or it has no data freeze.
                if (ComparedConfiguration != null && ComparedConfiguration.ConfigData.DataFreeze != null)
                {
                    return ComparedConfiguration.ConfigData.DataFreeze;
                }
                return null;
            }
        }

        #endregion
    }
}
