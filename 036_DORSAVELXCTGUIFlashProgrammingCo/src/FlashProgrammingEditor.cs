/*
 * Shows the flash-programming metadata of the assigned configuration as a read-only grid inside a
 * tab page. A combo box picks a second configuration to compare against, either the hardware
 * configuration or another exchangeable workspace configuration. Any value that differs appears in
 * an extra red row under its entry. Setting Configuration moves the event subscriptions from the
 * old configuration to the new one and rebuilds the UI. After that, workspace, configuration and
 * flash-config events drive UpdateUI, UpdateComboBox or UpdateGrid. The grid is built by
 * GetDifferences, which maps metadata keys to compared values, and UpdateRow, which writes one or
 * two rows per entry. Import and Clear buttons change the flash configuration, and import errors
 * are reported through the shared error messaging service.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dorsavel.Base.UI.Framework.Help;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.GUI.Tabbing;
using Solrolin.Framework.Core;
using Color = System.Drawing.Color;
using MessageBox = System.Windows.Forms.MessageBox;

namespace DORSAVEL.XCT.GUI.FlashProgramming.Controls
{
    /// <summary>
    /// Serves as a tab page through the ITabPage members below; the displayed configuration is
    /// assigned through the Configuration property.
    /// </summary>
    public class FlashProgrammingEditor
        : UserControl, ITabPage, IConfigAssignment
    {
        #region - Static Members -
        //---------------------------------------------------------------------------------

        private const int ERROR_COL_INDEX = 1;
        /// <summary>
        /// Data columns start at 1 because grid column 0 is the row-header column, which
        /// InitializeComponent turns off; ColCount is 3, so these three indices are the visible
        /// columns.
        /// </summary>
        private const int KEY_COL_INDEX = 2;
        private const int VALUE_COL_INDEX = 3;

        /// <summary>
        /// Fixed pixel width of the error-icon column; OnResize splits the remaining client width
        /// between the key and value columns.
        /// </summary>
        private const int ERROR_COL_WIDTH = 21;

        //---------------------------------------------------------------------------------
        #endregion


        #region	- Class Members -
        //---------------------------------------------------------------------------------

        private IConfiguration configuration;
        /// <summary>
        /// Configuration whose flash values are shown beneath differing entries; null means no
        /// comparison. Only OnSelectedValueChanged assigns it, and that method also keeps the event
        /// subscriptions on it in step.
        /// </summary>
        private IConfiguration comparedConfiguration;

        /// <summary>
        /// Last folder picked in the import dialog; OnImport reuses it as the start folder as long
        /// as the directory still exists.
        /// </summary>
        private string importFolder;

        /// <summary>
        /// Marks an entry row whose value differs from the compared configuration; an entry's error
        /// image takes precedence over it.
        /// </summary>
        private System.Drawing.Image differentValueImage;
        private System.Drawing.Image invalidFeatureImage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblShowDifferences;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button bImport;
        private Syncfusion.Windows.Forms.Grid.GridControl gridControl;
        private System.Windows.Forms.Button bClear;
        private System.Windows.Forms.ComboBox cbDifferences;
        private Dorsavel.Base.UI.Framework.Help.HelpGrabber.HelpGrabber helpGrabber1;

        //---------------------------------------------------------------------------------
        #endregion


        #region - Construction / Initialization -
        //---------------------------------------------------------------------------------

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FlashProgrammingEditor()
        {
            // InitializeCustom must run second because it sets texts and sizes on controls that
            // InitializeComponent creates.
            InitializeComponent();
            InitializeCustom();
        }

        /// <summary>
        /// Storage for custom initialization.
        /// </summary>
        private void InitializeCustom()
        {
            lblShowDifferences.Text = ServiceProxy.ResourceService
                .LoadString("Text.ConfigFeatureEditor.ShowDifferences");

            // Button texts come from resources, so each button may need widening to fit its text;
            // both buttons end up with the width of the wider text.
            bImport.Text = ServiceProxy.ResourceService.LoadString("Text.FlashProgrammingEditor.Import");
            bClear.Text = ServiceProxy.ResourceService.LoadString("Text.FlashProgrammingEditor.Clear");
            using (var graphics = CreateGraphics())
            {
                // Adds 10 pixels of padding to each measured text width.
                var importWidth = graphics.MeasureString(bImport.Text, bImport.Font).Width + 10.0f;
                var clearWidth = graphics.MeasureString(bClear.Text, bClear.Font).Width + 10.0f;
                var maxWidth = importWidth > clearWidth ? importWidth : clearWidth;

                if (bImport.Width < maxWidth)
                {
                    // Moves the left edge by the added width so the right edge stays put, matching
                    // the right anchoring. Example: Left 468, Width 75, maxWidth 95 gives Left 448
                    // and Width 95, so the right edge stays at 543.
                    var left = bImport.Left - (int)(maxWidth - bImport.Width);
                    bImport.Width = (int)maxWidth;
                    bImport.Left = left;
                }

                if (bClear.Width < maxWidth)
                {
                    var left = bClear.Left - (int)(maxWidth - bClear.Width);
                    bClear.Width = (int)maxWidth;
                    bClear.Left = left;
                }
            }

            // The icon is scaled to 16x16 and turned into a bitmap so it can serve as a cell
            // background image.
            differentValueImage = new Icon(ServiceProxy.ResourceService.LoadIcon(
                "Icon.ConfigFeature.FeatureError"), 16, 16).ToBitmap();

            invalidFeatureImage = ServiceProxy.ResourceService.LoadBitmap("Image.ConfigFeature.Error");

            try
            {
                // A failure here is only logged; the editor then works but no longer refreshes
                // when the workspace configuration list changes.
                WorkspaceProxy.Workspace.OnChangeConfigListEventHandler += OnConfigListChanged;
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        //---------------------------------------------------------------------------------
        #endregion

        #region - ITabPage Interface Support -
        //---------------------------------------------------------------------------------

        /// <summary>
        /// Get the interior item of the client. In this case
        /// it's just the object itself.
        /// </summary>
        public object Interior
        {
            get { return this; }
        }

        /// <summary>
        /// Get the TabIcon. We don't support it, so its null.
        /// </summary>
        public object TabIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Get the position of the tab in the tabbing area.
        /// </summary>
        public int TabPosition
        {
            // Fixed slot of this tab among the other tab pages.
            get { return 5; }
        }

        /// <summary>
        /// Get the tab text.
        /// </summary>
        public string TabText
        {
            get
            {
                var text = ServiceProxy.ResourceService
                    .LoadString("Text.FlashProgrammingEditor.TabText");
                // Falls back to a built-in caption when the resource lookup yields nothing.
                if (string.IsNullOrEmpty(text))
                {
                    return "Flash Programming";
                }

                return text;
            }
        }

        /// <summary>
        /// Get the tooltip. We don't support it, so its null.
        /// </summary>
        public string Tooltip
        {
            get { return null; }
        }

        /// <summary>
        /// Get the help grabber that is used to display context aware help.
        /// </summary>
        public object HelpGrabber
        {
            get { return helpGrabber1; }
        }

        /// <summary>
        /// Event Handler that is invoked if the visibility of a tab page
        /// is changed.
        /// </summary>
        public event TabPageVisibilityHandler VisibilityChanged;

        //---------------------------------------------------------------------------------
        #endregion

        /// <summary>
        /// Return the project configuration.
        /// </summary>
        public IConfiguration Configuration
        {
            get { return configuration; }
            set
            {
                // The reference check keeps a repeated assignment of the same object from
                // rebuilding the UI. It also avoids removing and adding the same handlers again.
                // Register and Unregister both accept null.
                if (!ReferenceEquals(configuration, value))
                {
                    // Unregister the eventhandler
                    UnregisterConfiguration(configuration);

                    configuration = value;
                    RegisterConfiguration(configuration);
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Get the Hardware Configuration of the configuration
        /// attached to the editor.
        /// </summary>
        public IConfiguration HardwareConfiguration
        {
            get
            {
                IConfiguration hwConfig = null;

                if (configuration != null && configuration.Device != null)
                {
                    // Reached through the configuration's device; null when there is no
                    // configuration or device. UpdateComboBox offers the hardware comparison only
                    // when this is non-null.
                    hwConfig = configuration.Device.HardwareConfiguration;
                }

                return hwConfig;
            }
        }

        /// <summary>
        /// Configuration list has been changed.
        /// </summary>
        private void OnConfigListChanged(object sender, EventArgs e)
        {
            // A changed configuration list can change the comparison choices, so both the combo
            // box and the grid are rebuilt.
            UpdateUI();
        }

        /// <summary>
        /// Unregister to the configuration events.
        /// </summary>
        private void UnregisterConfiguration(IConfiguration configuration)
        {
            if (configuration != null)
            {
                // Must mirror RegisterConfiguration exactly, so that every handler added there is
                // removed when the editor switches configurations.
                configuration.AfterCreateConfigEventHandler -= AfterCreateConfig;
                configuration.AfterLoadConfigEventHandler -= AfterLoadConfig;

                configuration.AfterDownloadConfigEventHandler -= AfterDownloadConfig;
                configuration.AfterUploadConfigEventHandler -= AfterUploadConfig;

                configuration.OnActivatedEventHandler -= OnActivateConfig;

                configuration.AfterModelIdentifierChanged -= OnModelIdentifierChanged;

                // The flash-config handler is only touched when the configuration has config data
                // with a flash configuration.
                if (configuration.ConfigData != null && configuration.ConfigData.FlashConfiguration != null)
                {
                    configuration.ConfigData.FlashConfiguration.AfterFlashConfigChanged -= AfterFlashConfigChanged;
                }
            }
        }

        /// <summary>
        /// Register to the configuration events.
        /// </summary>
        private void RegisterConfiguration(IConfiguration configuration)
        {
            if (configuration != null)
            {
                configuration.AfterCreateConfigEventHandler += AfterCreateConfig;
                configuration.AfterLoadConfigEventHandler += AfterLoadConfig;

                configuration.AfterDownloadConfigEventHandler += AfterDownloadConfig;
                configuration.AfterUploadConfigEventHandler += AfterUploadConfig;

                configuration.OnActivatedEventHandler += OnActivateConfig;

                configuration.AfterModelIdentifierChanged += OnModelIdentifierChanged;

                if (configuration.ConfigData != null && configuration.ConfigData.FlashConfiguration != null)
                {
                    configuration.ConfigData.FlashConfiguration.AfterFlashConfigChanged += AfterFlashConfigChanged;
                }
            }
        }

        /// <summary>
        /// The flash configuration has been changed (several methods for programm handling)
        /// </summary>
        private void AfterFlashConfigChanged(object sender, EventArgs e)
        {
            // Create, load, upload and flash-config changes can alter every displayed value, so
            // these handlers rebuild both the combo box and the grid.
            UpdateUI();
        }

        /// <summary>
        /// Configuration has been created.
        /// </summary>
        private void AfterCreateConfig(IConfiguration sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Configuration has been loaded.
        /// </summary>
        private void AfterLoadConfig(IConfiguration sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Configuration has been downloaded.
        /// </summary>
        private void AfterDownloadConfig(IConfiguration sender, EventArgs e)
        {
            // After a download only the comparison list is refreshed; UpdateComboBox still redraws
            // the grid itself if the previous selection disappears.
            UpdateComboBox();
        }

        /// <summary>
        /// Configuration has been uploaded.
        /// </summary>
        private void AfterUploadConfig(IConfiguration sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Configuration has been activated.
        /// </summary>
        private void OnActivateConfig(IConfiguration sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keep track of the model identifier.
        /// </summary>
        private void OnModelIdentifierChanged(IConfiguration sender, EventArgs e)
        {
            // Reads the editor's own configuration rather than the sender. When the new model does
            // not support flash programming and a host listens, the editor drops its subscriptions
            // and asks the host to hide the tab.
            IModelData model = configuration.ModelData;

            if ((model != null) && !model.FlashProgramming.IsAvailable && (VisibilityChanged != null))
            {
                this.UnregisterConfiguration(configuration);
                VisibilityChanged(this, false);
            }
        }

        /// <summary>
        /// False when any link from the configuration to its flash configuration is missing.
        /// UpdateGrid uses it to enable or disable the combo box, grid and both buttons.
        /// </summary>
        private bool IsFlashProgrammingAvailable
        {
            get
            {
                if (configuration == null
                    || configuration.ConfigData == null
                    || configuration.ConfigData.FlashConfiguration == null)
                {
                    return false;
                }

                return configuration.ConfigData.FlashConfiguration.IsAvailable;
            }
        }

        /// <summary>
        /// Update the UI with current configuration values.
        /// </summary>
        private void UpdateUI()
        {
            UpdateComboBox();
            UpdateGrid();
        }

        /// <summary>
        /// Update the combo box that shows the different configurations.
        /// </summary>
        private void UpdateComboBox()
        {
            // BeginUpdate and EndUpdate sit outside the try block, so the combo box is released
            // even when the rebuild throws and the exception is only logged.
            cbDifferences.BeginUpdate();

            try
            {
                // The current choice is kept before Clear, so the same comparison can be selected
                // again once the list is rebuilt.
                var text = cbDifferences.Text;

                cbDifferences.Items.Clear();

                // The no-comparison entry is added first after clearing, so it is always item 0
                // and the fallback selection.
                cbDifferences.Items.Add(
                    ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison"));

                if (HardwareConfiguration != null)
                {
                    cbDifferences.Items.Add(
                        ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.CompareToHardware"));
                }

                // Candidates are drawn from every project in the workspace, excluding the edited
                // configuration itself and any configuration whose exchangeability check says
                // NotExchangeable.
                if (configuration != null && configuration.Available && configuration.ModelData != null)
                {
                    foreach (var project in WorkspaceProxy.Workspace.Projects)
                    {
                        foreach (var config in project.Configurations)
                        {
                            if (!ReferenceEquals(config, configuration) &&
                                    configuration.CheckExchangeability(config) != ExchangeabilityState.NotExchangeable)
                            {
                                cbDifferences.Items.Add(config.Identifier);
                            }
                        }
                    }
                }

                var selected = false;

                var noComparison = ServiceProxy.ResourceService.LoadString(
                    "Text.ConfigFeatureEditor.NoComparison");

                // Choosing an item by its text changes the selection, which drives
                // OnSelectedValueChanged to resolve comparedConfiguration again; the previous
                // choice is restored below when it is still listed.
                cbDifferences.Text = noComparison;

                foreach (string item in cbDifferences.Items)
                {
                    if (item == text)
                    {
                        cbDifferences.Text = text;
                        selected = true;
                        break;
                    }
                }

                // When the earlier choice is gone, the selection stays on no comparison and the
                // grid is redrawn explicitly.
                if (!selected)
                {
                    UpdateGrid();
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }

            cbDifferences.EndUpdate();
        }

        /// <summary>
        /// Show the differences comperd to another config.
        /// </summary>
        private void UpdateGrid()
        {
            gridControl.BeginUpdate();

            try
            {
                // Controls are enabled or disabled together from one availability check. RowCount
                // is reset to 0 before the refill, so rows from an earlier state vanish even when
                // nothing is available.
                bool available = IsFlashProgrammingAvailable;

                cbDifferences.Enabled = available;

                gridControl.RowCount = 0;
                gridControl.Enabled = available;
                bImport.Enabled = available;
                bClear.Enabled = available;


                if (available)
                {
                    var flashConfig = configuration.ConfigData.FlashConfiguration;
                    IFlashConfig comparedFlashConfig = null;

                    if (comparedConfiguration != null)
                    {
                        // The compared side is null when no comparison is selected, and
                        // GetDifferences then returns an empty map.
                        comparedFlashConfig = comparedConfiguration.ConfigData.FlashConfiguration;
                    }

                    var differences = GetDifferences(flashConfig, comparedFlashConfig);

                    // One row per metadata entry plus one per difference. Example: 4 entries with
                    // 1 difference gives 5 rows, filled at indices 1 to 5.
                    gridControl.RowCount = flashConfig.MetaData.Count + differences.Count;

                    var model = Configuration.ModelData;
                    var flashProg = model.FlashProgramming;
                    // Rows start at 1 because row 0 is the grid's column-header row, which is
                    // turned off. The index is passed by reference so that UpdateRow can advance
                    // it by one or two.
                    var rowIndex = 1;

                    foreach (var entry in flashProg.MetaData)
                    {
                        UpdateRow(ref rowIndex, model, entry, flashConfig, differences);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }

            gridControl.EndUpdate();
        }

        private void UpdateRow(ref int rowIndex, IModelData model,
            IFlashMetaDataEntry entry, IFlashConfig flashConfig, Dictionary<string, string> differences)
        {
            // Can be null when the configuration holds no item for this model key; the error
            // column then stays empty.
            var flashData = flashConfig.GetMetaDataItem(entry.Key);

            // Row background color
            var rowColor = GetBackColor(rowIndex);

            // The entry name is used as a resource key; an untranslated name is shown as it is.
            var key = ServiceProxy.ResourceService.LoadString(entry.Name);
            
            if (string.IsNullOrEmpty(key))
            {
                // Use the key name if not translated.
                key = entry.Name;
            }

            // Error Column
            gridControl[rowIndex, ERROR_COL_INDEX].Enabled = false;
            // Cleared before the check, so the cell shows an icon and tip only when the entry
            // currently carries an error message.
            gridControl[rowIndex, ERROR_COL_INDEX].BackgroundImage = null;
            gridControl[rowIndex, ERROR_COL_INDEX].CellTipText = null;

            if (flashData != null && !string.IsNullOrEmpty(flashData.ErrorMessage))
            {
                gridControl[rowIndex, ERROR_COL_INDEX].BackgroundImage = invalidFeatureImage;
                gridControl[rowIndex, ERROR_COL_INDEX].CellTipText = flashData.ErrorMessage;
            }
            // Each row takes the alternating color of its own index, and every cell is disabled,
            // so the grid stays read-only.
            gridControl[rowIndex, ERROR_COL_INDEX].BackColor = rowColor;
            gridControl[rowIndex, ERROR_COL_INDEX].VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;

            // Key Column
            gridControl[rowIndex, KEY_COL_INDEX].Enabled = false;
            gridControl[rowIndex, KEY_COL_INDEX].BackColor = rowColor;
            gridControl[rowIndex, KEY_COL_INDEX].Text = key;
            gridControl[rowIndex, KEY_COL_INDEX].CellTipText = key;

            // Value Column
            gridControl[rowIndex, VALUE_COL_INDEX].Enabled = false;
            gridControl[rowIndex, VALUE_COL_INDEX].BackColor = rowColor;
            // The value cell is filled only when the configuration contains this key; the stored
            // value is translated by GetValueDisplayText.
            if (flashConfig.ContainsMetaData(entry.Key))
            {
                // Set the value the display text. Value is the configFeatures alias.
                gridControl[rowIndex, VALUE_COL_INDEX].Text = GetValueDisplayText(entry, flashData.Value);
            }

            // Moves past the entry row; the difference row, if any, takes the next index.
            rowIndex += 1;

            // The difference row leaves the error and key cells empty and shows the compared value
            // in red below the entry. Example: an entry on row 3 with a difference puts the
            // compared value on row 4 and the difference icon on row 3, unless row 3 already shows
            // an error icon.
            if (differences.ContainsKey(entry.Key))
            {
                gridControl[rowIndex, ERROR_COL_INDEX].Enabled = false;
                gridControl[rowIndex, ERROR_COL_INDEX].Text = null;
                gridControl[rowIndex, ERROR_COL_INDEX].BackColor = GetBackColor(rowIndex);

                gridControl[rowIndex, KEY_COL_INDEX].Enabled = false;
                gridControl[rowIndex, KEY_COL_INDEX].Text = null;
                gridControl[rowIndex, KEY_COL_INDEX].BackColor = GetBackColor(rowIndex);

                gridControl[rowIndex, VALUE_COL_INDEX].Enabled = false;
                // Set the value the display text. Value is the configFeatures alias.
                gridControl[rowIndex, VALUE_COL_INDEX].Text = GetValueDisplayText(entry, differences[entry.Key]);
                gridControl[rowIndex, VALUE_COL_INDEX].BackColor = GetBackColor(rowIndex);

                // Mark the entry that it differs with another FlashConfig.
                if(gridControl[rowIndex - 1, ERROR_COL_INDEX].BackgroundImage == null)
                    gridControl[rowIndex - 1, ERROR_COL_INDEX].BackgroundImage = differentValueImage;
                
                gridControl[rowIndex, VALUE_COL_INDEX].TextColor = Color.Red;

                // Second advance, so the next entry starts after its difference row.
                rowIndex += 1;
            }
        }

        private string GetErrorString(IModelData model, IFlashMetaData flashData, IFlashMetaDataEntry modelFlashData)
        {
            if (flashData.ConfigFeature != null)
            {
                var configFeature = flashData.ConfigFeature;
                var message = ServiceProxy.ResourceService
                    .LoadString("Text.FlashConfig.ValueDoesNotMatchConfigFeature");

                foreach (var feature in model.ConfigFeatureHandling.ConfigFeatures)
                {
                    if (feature.Key == configFeature.Key)
                    {
                        return string.Format(message,
                            ServiceProxy.ResourceService.LoadString(modelFlashData.Name),
                            ServiceProxy.ResourceService.LoadString(feature.Name));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Entries of type ConfigFeature store an alias, which is turned into the feature's display
        /// value through the model. The result is an empty string when there is no model or no
        /// matching feature. Values of every other type are shown unchanged.
        /// </summary>
        private string GetValueDisplayText(IFlashMetaDataEntry entry, string value)
        {
            // Set the value the display text. Value is the configFeatures alias.
            var displayText = "";

            if (entry.Type == MetaDataType.ConfigFeature)
            {
                IModelData model = configuration.ModelData;
                if (model != null)
                {
                    DORSAVEL.XCT.BLC.Model.IConfigFeature feature = model.ConfigFeatureHandling.GetConfigFeature(entry.ConfigFeatureKey);
                    if (feature != null)
                    {
                        displayText = feature.GetDisplayValue(value);
                    }
                }
            }
            else
            {
                displayText = value;
            }

            return displayText;
        }

        /// <summary>
        /// Walks the edited configuration's metadata and, for each key the compared configuration
        /// also holds, records the compared value when it differs by string equality. Keys missing
        /// on the compared side are not reported, and for a repeated key the first difference is
        /// kept. An empty compared value is replaced by the not-available text. Example: A "1" vs
        /// "2" gives A→"2"; B "x" vs "" gives B→not-available; C absent on the compared side gives
        /// nothing. The map is empty when either side is null.
        /// </summary>
        private Dictionary<string, string> GetDifferences(IFlashConfig flashConfig,
                                                          IFlashConfig comparedFlashConfig)
        {
            var differences = new Dictionary<string, string>();
            var notAvailable = ServiceProxy.ResourceService.LoadString("Text.FlashProgrammingEditor.NotAvailable");

            if (flashConfig != null && comparedFlashConfig != null)
            {
                foreach (var flashData in flashConfig.MetaData)
                {
                    string value = null;
                    var comparedData = comparedFlashConfig.GetMetaDataItem(flashData.Key);

                    if (comparedData != null)
                    {
                        value = comparedData.Value;

                        if (value != flashData.Value &&
                            !differences.ContainsKey(flashData.Key))
                        {
                            if (string.IsNullOrEmpty(value))
                            {
                                value = notAvailable;
                            }

                            differences.Add(flashData.Key, value);
                        }
                    }
                }
            }

            return differences;
        }

        /// <summary>
        /// Alternates the row background: odd rows light gray, even rows white. For example, rows 1
        /// and 3 are gray and rows 2 and 4 are white.
        /// </summary>
        private Color GetBackColor(int rowIndex)
        {
            if ((rowIndex % 2) == 0)
            {
                return Color.White;
            }
            else
            {
                return Color.FromArgb(244, 244, 244);
            }

        }

        /// <summary>
        /// Key and value columns share the width left after the error column, and the odd pixel
        /// goes to the value column. Example: client width 400 leaves 379, giving key 189 and value
        /// 190.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            gridControl.ColWidths[ERROR_COL_INDEX] = ERROR_COL_WIDTH;
            var sumWidth = gridControl.ClientSize.Width - ERROR_COL_WIDTH;
            gridControl.ColWidths[KEY_COL_INDEX] = sumWidth / 2;
            gridControl.ColWidths[VALUE_COL_INDEX] = (sumWidth / 2) + (sumWidth % 2);
        }

        /// <summary>
        /// Earlier errors are cleared first, so the dialog at the end shows only problems from this
        /// import. The folder browser starts at the project file's directory, or at the last import
        /// folder if that still exists. The import runs only when the flash configuration is
        /// available.
        /// </summary>
        private void OnImport(object sender, EventArgs e)
        {
            
            ServiceProxy.ErrorMessaging.ClearErrors();

            try
            {
                var fbd = new FolderBrowserDialog();
                fbd.SelectedPath = Path.GetDirectoryName(configuration.Project.FilePath);
                if (!string.IsNullOrEmpty(importFolder) && Directory.Exists(importFolder))
                {
                    fbd.SelectedPath = importFolder;
                }
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    importFolder = fbd.SelectedPath;

                    if (configuration.ConfigData.FlashConfiguration != null &&
                        configuration.ConfigData.FlashConfiguration.IsAvailable)
                    {
                        configuration.ConfigData.FlashConfiguration.ImportFlashConfiguration(importFolder);
                    }
                }
            }
            catch(ApplicationException ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
                ServiceProxy.ErrorBuffer.Add(ex.Message);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
                ServiceProxy.ErrorBuffer.Add("");
            }
            // When the error messaging service reports errors after the import, they are shown in
            // one dialog and then cleared for the next action.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
                var title = ServiceProxy.ResourceService.LoadString("Text.Dialog.ImportFlashConfig.Title");
                var text = ServiceProxy.ResourceService.LoadString("Text.Dialog.ImportFlashConfig.Error");
                ServiceProxy.ErrorMessaging.ShowErrors(title, text);
                ServiceProxy.ErrorMessaging.ClearErrors();
            }
        }

        /// <summary>
        /// Returns without asking when there is nothing to clear or flash programming is
        /// unavailable. Otherwise it asks a yes/no question, and only Yes removes the flash
        /// configuration and rebuilds the UI.
        /// </summary>
        private void OnClear(object sender, EventArgs e)
        {

            if (configuration == null
                    || configuration.ConfigData == null
                    || configuration.ConfigData.FlashConfiguration == null
                    || !configuration.ConfigData.FlashConfiguration.IsAvailable
                    || configuration.ConfigData.FlashConfiguration.IsEmpty)
            {
                return;
            }

            var dialog = SAF.New<IMessageFormExtended>("XCT.GUI.MessageForm");
            var text = ServiceProxy.ResourceService.LoadString("Text.Dialog.ClearFlashConfig.Title");
            dialog.Title = text;
            dialog.Caption = text;

            text = ServiceProxy.ResourceService.LoadString("Text.Dialog.ClearFlashConfig.Message");
            dialog.Message = text;

            dialog.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
            dialog.Buttons = MessageBoxButtons.YesNo;

            if (dialog.ShowDialog() == DialogResult.Yes)
            {
                configuration.ConfigData.FlashConfiguration.RemoveFlashConfig();
                UpdateUI();
            }
        }

        /// <summary>
        /// Event that a new config is compared .
        /// </summary>
        public event EventHandler OnComparedConfigurationChanged;

        /// <summary>
        /// Raised after every selection change in the comparison combo box, once the grid shows the
        /// new comparison.
        /// </summary>
        private void RaiseComparedConfigurationChanged()
        {
            if (OnComparedConfigurationChanged != null)
            {
                OnComparedConfigurationChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Any modification of the compared configuration redraws the grid so the red difference
        /// rows stay current.
        /// </summary>
        private void OnComparedConfigurationModified(IModifiable sender,
            IModificationEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Something in the flashconfiguration changed.
        /// </summary>
        private void OnFlashConfigurationModified(object sender, System.EventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Unsubscribes from the previous compared configuration before resolving the new one, so
        /// only the current comparison drives grid updates. The item text is resolved as follows:
        /// the no-comparison text gives null, the hardware text gives HardwareConfiguration, and
        /// any other text is looked up by identifier in the workspace. If resolution yields null,
        /// the grid shows no differences.
        /// </summary>
        private void OnSelectedValueChanged(object sender, EventArgs e)
        {
            if (comparedConfiguration != null)
            {
                comparedConfiguration.ModificationController.OnModifiedEventHandler -=
                    OnComparedConfigurationModified;

                if (comparedConfiguration.ConfigData.FlashConfiguration != null)
                {
                    comparedConfiguration.ConfigData.FlashConfiguration.AfterFlashConfigChanged -= OnFlashConfigurationModified;
                }
            }

            if (cbDifferences.Text == ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison"))
            {
                comparedConfiguration = null;
            }
            else
            {
                if (cbDifferences.Text ==
                    ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.CompareToHardware"))
                {
                    comparedConfiguration = HardwareConfiguration;
                }
                else
                {
                    comparedConfiguration = WorkspaceProxy.Workspace.GetConfiguration(cbDifferences.Text);
                }
            }

            if (comparedConfiguration != null)
            {
                comparedConfiguration.ModificationController.OnModifiedEventHandler +=
                    OnComparedConfigurationModified;

                if (comparedConfiguration.ConfigData.FlashConfiguration != null)
                {
                    comparedConfiguration.ConfigData.FlashConfiguration.AfterFlashConfigChanged += OnFlashConfigurationModified;
                }
            }

            UpdateGrid();
            RaiseComparedConfigurationChanged();
        }

        /// <summary>
        /// The list is rebuilt each time it opens, so configurations added or changed since the
        /// last refresh appear.
        /// </summary>
        private void OnDropDown(object sender, EventArgs e)
        {
            UpdateComboBox();
        }

        /// <summary>
        /// Disposing the components container also disposes the help grabber, which was created
        /// with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top panel holding the label and comparison combo box, a bottom
        /// panel with the Import and Clear buttons, and the grid filling the space between. It also
        /// wires the combo box, button and grid resize events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblShowDifferences = new System.Windows.Forms.Label();
            this.cbDifferences = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.bClear = new System.Windows.Forms.Button();
            this.bImport = new System.Windows.Forms.Button();
            this.gridControl = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.helpGrabber1 = new Dorsavel.Base.UI.Framework.Help.HelpGrabber.HelpGrabber(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(548, 28);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblShowDifferences, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbDifferences, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(548, 28);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblShowDifferences
            // 
            this.lblShowDifferences.AutoSize = true;
            this.lblShowDifferences.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblShowDifferences.Location = new System.Drawing.Point(3, 0);
            this.lblShowDifferences.Name = "lblShowDifferences";
            this.lblShowDifferences.Size = new System.Drawing.Size(91, 28);
            this.lblShowDifferences.TabIndex = 0;
            this.lblShowDifferences.Text = "Show Differences";
            this.lblShowDifferences.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDifferences
            // 
            this.cbDifferences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDifferences.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDifferences.FormattingEnabled = true;
            this.cbDifferences.Location = new System.Drawing.Point(100, 3);
            this.cbDifferences.Name = "cbDifferences";
            this.cbDifferences.Size = new System.Drawing.Size(445, 21);
            this.cbDifferences.TabIndex = 1;
            this.cbDifferences.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            this.cbDifferences.DropDown += new System.EventHandler(this.OnDropDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.bClear);
            this.panel2.Controls.Add(this.bImport);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 400);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(548, 67);
            this.panel2.TabIndex = 1;
            // 
            // bClear
            // 
            this.bClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bClear.Location = new System.Drawing.Point(468, 35);
            this.bClear.Name = "bClear";
            this.bClear.Size = new System.Drawing.Size(75, 23);
            this.bClear.TabIndex = 1;
            this.bClear.Text = "Clear";
            this.bClear.UseVisualStyleBackColor = true;
            this.bClear.Click += new System.EventHandler(this.OnClear);
            // 
            // bImport
            // 
            this.bImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bImport.Location = new System.Drawing.Point(468, 6);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(75, 23);
            this.bImport.TabIndex = 0;
            this.bImport.Text = "Import";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.OnImport);
            // 
            // gridControl
            // 
            gridBaseStyle1.Name = "Row Header";
            gridBaseStyle1.StyleInfo.BaseStyle = "Header";
            gridBaseStyle1.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle2.Name = "Column Header";
            gridBaseStyle2.StyleInfo.BaseStyle = "Header";
            gridBaseStyle2.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            gridBaseStyle3.Name = "Standard";
            gridBaseStyle3.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle3.StyleInfo.WrapText = false;
            gridBaseStyle4.Name = "Header";
            gridBaseStyle4.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.CellType = "Header";
            gridBaseStyle4.StyleInfo.Font.Bold = true;
            gridBaseStyle4.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle4.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            this.gridControl.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.gridControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridControl.ColCount = 3;
            this.gridControl.DefaultRowHeight = 18;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 28);
            this.gridControl.Name = "gridControl";
            this.gridControl.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridControl.Properties.ColHeaders = false;
            this.gridControl.Properties.RowHeaders = false;
            this.gridControl.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
            this.gridControl.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsString;
            this.gridControl.Size = new System.Drawing.Size(548, 372);
            this.gridControl.SmartSizeBox = false;
            this.gridControl.TabIndex = 2;
            this.gridControl.Text = "gridControl1";
            this.gridControl.ThemesEnabled = true;
            this.gridControl.Resize += new System.EventHandler(this.OnResize);
            // 
            // helpGrabber1
            // 
            this.helpGrabber1.AssociatedControl = this;
            this.helpGrabber1.HelpNamespace = "XCT_FlashProgrammingEditor";
            this.helpGrabber1.NamePrefix = "";
            // 
            // FlashProgrammingEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "FlashProgrammingEditor";
            this.Size = new System.Drawing.Size(548, 467);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
