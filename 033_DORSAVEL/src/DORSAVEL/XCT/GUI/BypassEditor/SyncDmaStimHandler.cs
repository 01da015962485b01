/*
 * Shows the synchronized DMA stim bypass settings as rows of a Syncfusion grid and writes user
 * edits back to the project model. DisplayData starts at the caller's rowIndex and writes a header
 * row, then the Active, Version and mailbox address rows, advancing rowIndex as it goes. It also
 * records in featureMap which row holds each editable feature, and SetFeatureValue uses that map
 * to route edited cell text to the model. Setting either configuration recomputes differencesMap,
 * which adds a red row with the compared value under each differing feature. The comparison uses
 * syncDmaStim, which only DisplayData assigns, so differences stay empty until DisplayData has run
 * and a recompute follows.
 */
using System;
using System.Collections.Generic;

using Syncfusion.Windows.Forms.Grid;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Globalization;
using System.Drawing;

namespace DORSAVEL.XCT.GUI.BypassEditor
{
	internal class SyncDmaStimHandler : IDisplayHandler
	{
        private const string FEATURE_MAILBOX_ADDRESS = "MailboxAddress";
        private const string FEATURE_SELECTED = "Selected";

        private IConfiguration configuration;
        private IConfiguration comparedConfiguration;
        private ISynchronizedDmaStim syncDmaStim;

        /// <summary>
        /// Maps a grid row to the name of the editable feature in that row. It is rebuilt by each
        /// DisplayData call.
        /// </summary>
        private Dictionary<int, string> featureMap = new Dictionary<int, string>();
        /// <summary>
        /// Maps the fixed keys "Yes" and "No" to localized text. It is used both to fill the combo
        /// box and to read an edited choice back.
        /// </summary>
        private Dictionary<string, string> stringMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps a feature name to the display text of the compared configuration's differing value.
        /// </summary>
        private Dictionary<string, string> differencesMap = new Dictionary<string, string>();

		public SyncDmaStimHandler()
		{
            stringMap.Add("Yes", ServiceProxy.ResourceService.LoadString("Text.BypassEditor.Feature.Yes"));
            stringMap.Add("No", ServiceProxy.ResourceService.LoadString("Text.BypassEditor.Feature.No"));
		}

        public IConfiguration Configuration
        {
            set
            {
                // Recomputes only when the reference actually changes.
                if (configuration != value)
                {
                    configuration = value;
                    UpdateComparisonDifferences();
                }
            }
        }

        public IConfiguration ComparedConfiguration
        {
            set
            {
                if (comparedConfiguration != value)
                {
                    comparedConfiguration = value;
                    UpdateComparisonDifferences();
                }
            }
        }
		
		public void DisplayData(GridControl grid, ref int rowIndex)
		{
			// Every early return leaves rowIndex unchanged and draws nothing.
			if (configuration == null)
			{
				return;
			}

            var model = configuration.ModelData;
            if ((model == null)
                || !model.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable)
            {
                return;
            }

			if (configuration.Project == null || configuration.Project.ProjectData == null ||
                configuration.Project.ProjectData.BypassMethods == null || 
                configuration.Project.ProjectData.BypassMethods.SynchronizedDmaStim == null)
				return;

			syncDmaStim = configuration.Project.ProjectData.BypassMethods.SynchronizedDmaStim;

            // Drops row mappings from the previous display so that stale rows cannot route edits.
            featureMap.Clear();

            grid[rowIndex, Constants.KEY_COL_INDEX].Text = ServiceProxy.ResourceService.LoadString("Text.BypassEditor.Methods.SyncDmaStim");
            // The header row's value cell gets no editor.
            grid[rowIndex, Constants.VALUE_COL_INDEX].CellType = "None";
            grid[rowIndex, Constants.KEY_COL_INDEX].Font.Bold = true;
            ++rowIndex;

            grid[rowIndex, Constants.KEY_COL_INDEX].Text = ServiceProxy.ResourceService.LoadString("Text.BypassEditor.Feature.Active");
            grid[rowIndex, Constants.VALUE_COL_INDEX].CellType = "ComboBox";
            grid[rowIndex, Constants.VALUE_COL_INDEX].DropDownStyle = GridDropDownStyle.Resizable;
            grid[rowIndex, Constants.VALUE_COL_INDEX].ChoiceList = new System.Collections.Specialized.StringCollection();
            featureMap.Add(rowIndex, FEATURE_SELECTED);
            // The combo text is whichever localized choice matches the current Selected flag.
            string selectedString = null;
            string valueString = stringMap["Yes"];
            grid[rowIndex, Constants.VALUE_COL_INDEX].ChoiceList.Add(valueString);
            if (syncDmaStim.Selected)
            {
                selectedString = valueString;
            }
            valueString = stringMap["No"];
            grid[rowIndex, Constants.VALUE_COL_INDEX].ChoiceList.Add(valueString);
            if (!syncDmaStim.Selected)
            {
                selectedString = valueString;
            }
            grid[rowIndex, Constants.VALUE_COL_INDEX].Text = selectedString;
            ++rowIndex;
            // A difference marks the feature row's error column and fills the next row with the
            // compared value in red, as read-only text.
            if (differencesMap.ContainsKey(FEATURE_SELECTED))
            {
                grid[rowIndex - 1, Constants.ERROR_COL_INDEX].BackgroundImage = Constants.DifferentValueImage;
                grid[rowIndex, Constants.KEY_COL_INDEX].CellType = "none";
                grid[rowIndex, Constants.KEY_COL_INDEX].Text = null;
                grid[rowIndex, Constants.VALUE_COL_INDEX].CellType = "none";
                grid[rowIndex, Constants.VALUE_COL_INDEX].Text = differencesMap[FEATURE_SELECTED];
                grid[rowIndex, Constants.VALUE_COL_INDEX].TextColor = Color.Red;
                ++rowIndex;
            }
            
            grid[rowIndex, Constants.KEY_COL_INDEX].Text = ServiceProxy.ResourceService.LoadString("Text.BypassEditor.Feature.Version");
            grid[rowIndex, Constants.VALUE_COL_INDEX].Text = syncDmaStim.Version.ToString();
            grid[rowIndex, Constants.VALUE_COL_INDEX].CellType = "None";
            ++rowIndex;

            grid[rowIndex, Constants.KEY_COL_INDEX].Text = ServiceProxy.ResourceService.LoadString("Text.BypassEditor.Feature.MailboxAddress");
            grid[rowIndex, Constants.VALUE_COL_INDEX].Text = ServiceProxy.GetHexString(syncDmaStim.MailboxAddress);
            grid[rowIndex, Constants.VALUE_COL_INDEX].CellType = "TextBox";
            // A validation message for the address shows the error image, with the message as the
            // cell tip.
            if (syncDmaStim.ErrorMessages.ContainsKey(syncDmaStim.MAILBOX_ADDRESS_KEY))
            {
                grid[rowIndex, Constants.ERROR_COL_INDEX].BackgroundImage = Constants.InvalidFeatureImage;
                grid[rowIndex, Constants.ERROR_COL_INDEX].CellTipText = syncDmaStim.ErrorMessages[syncDmaStim.MAILBOX_ADDRESS_KEY];
            }
            // Registered before rowIndex advances, so the key is the mailbox row itself.
            featureMap.Add(rowIndex, FEATURE_MAILBOX_ADDRESS);
            
			++rowIndex;
            if (differencesMap.ContainsKey(FEATURE_MAILBOX_ADDRESS))
            {
                grid[rowIndex - 1, Constants.ERROR_COL_INDEX].BackgroundImage = Constants.DifferentValueImage;
                grid[rowIndex, Constants.KEY_COL_INDEX].Text = null;
                grid[rowIndex, Constants.KEY_COL_INDEX].CellType = "None";
                grid[rowIndex, Constants.VALUE_COL_INDEX].Text = differencesMap[FEATURE_MAILBOX_ADDRESS];
                grid[rowIndex, Constants.VALUE_COL_INDEX].CellType = "None";
                grid[rowIndex, Constants.VALUE_COL_INDEX].TextColor = Color.Red;
                ++rowIndex;
            }
		}

		/// <summary>
		/// Returns 4 for the header, Active, Version and mailbox rows, plus one per difference; if
		/// both values differ, the result is 6.
		/// </summary>
		public int RequiredLineCount
		{
            get
            {
                if (configuration != null)
                {
                    var model = configuration.ModelData;
                    if ((model != null)
                        && model.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable)
                    {
                        return 4 + differencesMap.Count;
                    }
                    return 0;
                }
                return 0;
            }
		}

		/// <summary>
		/// Rows absent from featureMap are ignored. Differences are not recomputed here.
		/// </summary>
		public void SetFeatureValue(int rowIndex, string featureValue)
		{
            if (featureMap.ContainsKey(rowIndex))
            {
                string feature = featureMap[rowIndex];
                if (feature == FEATURE_SELECTED)
                {
                    // Any text other than the localized "Yes" sets Selected to false.
                    syncDmaStim.Selected = (featureValue == stringMap["Yes"]);
                }
                else if (feature == FEATURE_MAILBOX_ADDRESS)
                {
                    UInt64 value;
                    // The "0x" is stripped before the hex parse; for example, "0x0000FF00" stores
                    // 65280.
                    if (UInt64.TryParse(featureValue.Replace("0x", ""),
                        NumberStyles.HexNumber, null, out value))
                    {
                        syncDmaStim.MailboxAddress = value;

                    }
                    else
                    {
                        // Invalid text is logged at Error level together with the text, and the
                        // model keeps its old address.
                        ServiceProxy.Logging.AddResourceEntry(
                            "Text.BypassEditor.Error.InvalidMailboxAddress", LoggingLevel.Error, featureValue);
                    }
                }
            }
		}

        public void UpdateComparisonDifferences()
        {
            // Cleared first so that stale entries disappear even when the compared data is
            // missing.
            differencesMap.Clear();
            if ((syncDmaStim != null)
                && (comparedConfiguration != null)
                && (comparedConfiguration.Project != null)
                && (comparedConfiguration.Project.ProjectData != null)
                && (comparedConfiguration.Project.ProjectData.BypassMethods != null)
                && (comparedConfiguration.Project.ProjectData.BypassMethods.SynchronizedDmaStim != null))
            {
                var comparedSyncDmaStim = comparedConfiguration.Project.ProjectData.BypassMethods.SynchronizedDmaStim;
                if (syncDmaStim.Selected != comparedSyncDmaStim.Selected)
                {
                    // Stores the compared side's value as text, ready to show in the red row.
                    differencesMap.Add(FEATURE_SELECTED, comparedSyncDmaStim.Selected ? stringMap["Yes"] : stringMap["No"]);
                }
                if (syncDmaStim.MailboxAddress != comparedSyncDmaStim.MailboxAddress)
                {
                    differencesMap.Add(FEATURE_MAILBOX_ADDRESS, ServiceProxy.GetHexString(comparedSyncDmaStim.MailboxAddress));
                }
            }
        }

        public void SetToDefault()
        {
            // Requires a configuration whose project data and bypass methods are non-null.
            configuration.Project.ProjectData.BypassMethods.SynchronizedDmaStim.SetToDefault(configuration);
        }
    }
}
