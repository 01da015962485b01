using System;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.CommonFiles;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Rows of one settings group in the HW settings grid. featureMap maps a grid row to its
    /// feature, differencesMap a feature to the value of the compared configuration (shown in a red
    /// row beneath), stringMap a value to its display text, featureFormatDisplaySetting a numeric
    /// feature to hex (true) or decimal display.
    /// </summary>
    public abstract class HwSettingsHandlerBase
    {
        protected readonly GridControl grid;
        protected readonly Dictionary<int, string> featureMap = new Dictionary<int, string>();
        protected readonly Dictionary<string, string> differencesMap = new Dictionary<string, string>();
        protected readonly Dictionary<string, string> stringMap = new Dictionary<string, string>();
        protected readonly Dictionary<string, bool> featureFormatDisplaySetting = new Dictionary<string, bool>();

        private IConfiguration configuration;

        public event HwSettingsHandlerEventHandler RefreshTriggered;

        protected HwSettingsHandlerBase(GridControl grid)
        {
            this.grid = grid;
        }

        public IConfiguration Configuration
        {
            get { return configuration; }
            set
            {
                configuration = value;
                SetConfiguration(value);
            }
        }

        public IConfiguration ComparedConfiguration { get; set; }

        protected IModelData ModelData
        {
            get { return configuration != null ? configuration.ModelData : null; }
        }

        protected abstract void SetConfiguration(IConfiguration config);

        public virtual bool GetErrorItem(out int errorIndex, out string message)
        {
            errorIndex = 0;
            message = null;
            return false;
        }

        protected void RaiseRefreshTriggered(IHwSettingsHandler handler)
        {
            RefreshTriggered?.Invoke(handler);
        }

        /// <summary>
        /// Display text of a version that is not used.
        /// </summary>
        protected string NotUsedString
        {
            get { return LoadString("Text.TriggerEditor.NotUsed"); }
        }

        /// <summary>
        /// Grid row of a feature, -1 when it is not shown.
        /// </summary>
        protected int GetFeatureIndex(string feature)
        {
            return GetRow(feature);
        }

        protected static string LoadString(string key)
        {
            string text = ServiceProxy.ResourceService != null ? ServiceProxy.ResourceService.LoadString(key) : null;
            return string.IsNullOrEmpty(text) ? key : text;
        }

        protected void AddSectionLine(ref int rowIndex, string textKey)
        {
            AddSectionLine(ref rowIndex, textKey, true);
        }

        protected void AddSectionLine(ref int rowIndex, string textKey, bool enabled)
        {
            GridFunctions.SetHeaderRow(grid, rowIndex, LoadString(textKey), enabled);
            ++rowIndex;
        }

        protected void AddGridLine(string feature, ref int rowIndex, string textKey)
        {
            AddGridLine(feature, ref rowIndex, textKey, (string[])null);
        }

        protected void AddGridLine(string feature, ref int rowIndex, string textKey, uint[] values)
        {
            AddGridLine(feature, ref rowIndex, textKey, values?.Select(v => GetCorrectFeatureDisplay(feature, v)).ToArray());
        }

        /// <summary>
        /// A feature row (a combo box of the display texts of values, else a text box) and, when the
        /// compared configuration differs, the red row of its value beneath.
        /// </summary>
        protected void AddGridLine(string feature, ref int rowIndex, string textKey, string[] values)
        {
            AddRow(feature, ref rowIndex, LoadString(textKey), values?.Select(GetDisplayText).ToArray());
        }

        protected void AddFormattedGridLine(string feature, ref int rowIndex, string formatKey, string textKey)
        {
            AddRow(feature, ref rowIndex, string.Format(LoadString(formatKey), LoadString(textKey)), null);
        }

        private void AddRow(string feature, ref int rowIndex, string text, string[] values)
        {
            GridFunctions.PrepareGridLine(grid, rowIndex, text, values);
            featureMap[rowIndex] = feature;
            ++rowIndex;

            if (differencesMap.ContainsKey(feature))
            {
                GridFunctions.SetDifferencesValue(grid, rowIndex, differencesMap[feature], ServiceProxy.ResourceService);
                ++rowIndex;
            }
        }

        protected void SetDisplayValue(string feature, object value)
        {
            SetDisplayValue(feature, value, true);
        }

        /// <summary>
        /// Shows the value in the row of the feature: numbers in the feature's hex or decimal
        /// display, other values through their display text.
        /// </summary>
        protected void SetDisplayValue(string feature, object value, bool enabled)
        {
            int row = GetRow(feature);
            if (row < 0)
            {
                return;
            }

            string text;
            if (value is uint || value is ulong || value is int || value is ushort || value is byte)
            {
                text = GetCorrectFeatureDisplay(feature, Convert.ToUInt64(value));
            }
            else
            {
                text = value != null ? GetDisplayText(value.ToString()) : string.Empty;
            }

            grid[row, XCTGridConstants.VALUE_COL_INDEX].Text = text;
            grid[row, XCTGridConstants.VALUE_COL_INDEX].Enabled = enabled;
        }

        protected void SetErrorValue(string feature, string message)
        {
            int row = GetRow(feature);
            if (row >= 0)
            {
                GridFunctions.SetErrorValue(grid, row, message, ServiceProxy.ResourceService);
            }
        }

        /// <summary>
        /// Remembers whether the user wrote the value of a numeric feature in hex ("0x...").
        /// </summary>
        protected void SetFeatureDisplaySetting(string feature, string featureVal)
        {
            if (featureVal != null)
            {
                featureFormatDisplaySetting[feature] = featureVal.Trim().StartsWith("0x", StringComparison.OrdinalIgnoreCase);
            }
        }

        protected string GetCorrectFeatureDisplay(string feature, ulong value)
        {
            bool hex;
            if (featureFormatDisplaySetting.TryGetValue(feature, out hex) && hex)
            {
                return ServiceProxy.GetHexString(value);
            }

            return value.ToString();
        }

        /// <summary>
        /// The value whose display text the cell holds (the reverse of stringMap).
        /// </summary>
        protected string GetFeatureValue(string displayText)
        {
            foreach (var pair in stringMap)
            {
                if (pair.Value == displayText)
                {
                    return pair.Key;
                }
            }

            return displayText;
        }

        protected string GetDisplayText(string value)
        {
            string text;
            return value != null && stringMap.TryGetValue(value, out text) ? text : value;
        }

        private int GetRow(string feature)
        {
            foreach (var pair in featureMap)
            {
                if (pair.Value == feature)
                {
                    return pair.Key;
                }
            }

            return -1;
        }
    }
}
