/*
 * Shows the bypass settings of the current configuration in a three-column grid and can compare
 * them with another configuration picked in the combo box. The rows come from a list of display
 * handlers. Setting Configuration moves the event subscriptions from the old configuration to the
 * new one, passes it to every handler and rebuilds the combo box and the grid. Workspace,
 * configuration and project events trigger the same rebuilds. UpdateGrid records which handler
 * wrote each row in displayHandlerMap, so ApplyValue can send a value edited in column 3 back to
 * the handler that owns that row. While a comparison is selected, its project's modification event
 * is also subscribed.
 */
namespace DORSAVEL.XCT.GUI.BypassEditor.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DORSAVEL.XCT.BLC.Project;
    using DORSAVEL.XCT.GUI.Tabbing;

    using Syncfusion.Windows.Forms.Grid;

    public partial class BypassEditor : UserControl, ITabPage, IConfigAssignment
    {
        /// <summary>
        /// The configuration being edited. It may be null, in which case the handlers receive null
        /// and the combo box offers only fixed entries.
        /// </summary>
        private IConfiguration configuration;
        /// <summary>
        /// The comparison target. Null means "no comparison" is selected.
        /// </summary>
        private IConfiguration comparedConfiguration;
        /// <summary>
        /// Handlers in display order. Their order in this list sets the order of their row blocks
        /// in the grid.
        /// </summary>
        private readonly List<IDisplayHandler> displayHandlers = new List<IDisplayHandler>();
        /// <summary>
        /// Maps a grid row index to the handler that wrote that row. It is cleared and refilled on
        /// every UpdateGrid.
        /// </summary>
        private readonly DisplayHandlerMap displayHandlerMap = new DisplayHandlerMap();

        /// <summary>
        /// Raised with false from OnModelIdentifierChanged when the model no longer offers
        /// synchronized DMA stim bypass.
        /// </summary>
        public event TabPageVisibilityHandler VisibilityChanged;

        public BypassEditor()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because it uses the controls created there.
            this.InitializeCustom();
        }

        private void InitializeCustom()
        {
            this.lblShowDifferences.Text = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.ShowDifferences");
            this.defaultButton.Text = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.SetToDefault");

            //resize "SetToDefault" button if text is too long
            using (Graphics graphics = this.CreateGraphics())
            {
                // Adds 10 pixels of padding to the measured text. Example: with Width 84 and Left
                // 390, a text measuring 100 gives 110, so Left becomes 364 and the right edge
                // stays at 474, which matches the button's bottom-right anchor.
                float textWidthInPixel = graphics.MeasureString(this.defaultButton.Text, this.defaultButton.Font).Width + 10;

                if (this.defaultButton.Width < textWidthInPixel)
                {
                    int offset = this.defaultButton.Left - (int)(textWidthInPixel - this.defaultButton.Width);
                    this.defaultButton.Width = (int)textWidthInPixel;
                    this.defaultButton.Left = offset;
                }
            }

            // The only handler registered. UpdateGrid's row counts and the row map are built from
            // this list.
            this.displayHandlers.Add(new SyncDmaStimHandler());

            try
            {
                // If subscribing throws, the exception is logged and construction continues
                // without this refresh trigger.
                WorkspaceProxy.Workspace.OnChangeConfigListEventHandler += this.OnConfigListChanged;
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        public object Interior
        {
            get
            {
                return this;
            }
        }

        public object TabIcon
        {
            get
            {
                return null;
            }
        }

        public int TabPosition
        {
            get
            {
                return 6;
            }
        }

        public string TabText
        {
            get
            {
                // Falls back to the literal title when the resource is missing or empty.
                string tabText = ServiceProxy.ResourceService.LoadString("Text.BypassEditor.TabText");
                return string.IsNullOrEmpty(tabText) ? "Bypass Editor" : tabText;
            }
        }

        public string Tooltip
        {
            get
            {
                return null;
            }
        }

        public object HelpGrabber
        {
            get
            {
                return this.helpGrabber1;
            }
        }

        public IConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
            // Acts only on a real change. The old configuration is unregistered before the field
            // is overwritten, so its events stop reaching this control. Handlers receive the new
            // configuration before UpdateUI, so the rebuilt grid reflects it.
            set
            {
                if (this.configuration != value)
                {
                    this.UnregisterConfiguration(this.configuration);
                    this.configuration = value;
                    this.RegisterConfiguration(this.configuration);

                    foreach (var handler in this.displayHandlers)
                    {
                        handler.Configuration = this.configuration;
                    }

                    this.UpdateUI();
                }
            }
        }

        public IConfiguration HardwareConfiguration
        {
            get
            {
                // Null when there is no configuration or it has no device.
                IConfiguration hardwareConfiguration = null;

                if (this.configuration != null && this.configuration.Device != null)
                {
                    hardwareConfiguration = this.configuration.Device.HardwareConfiguration;
                }

                return hardwareConfiguration;
            }
        }

        private IConfiguration ComparedConfiguration
        {
            get
            {
                return this.comparedConfiguration;
            }
            // Passes the value to every handler but does not redraw. OnSelectedValueChanged calls
            // UpdateGrid afterwards.
            set
            {
                this.comparedConfiguration = value;
                foreach (var handler in this.displayHandlers)
                {
                    handler.ComparedConfiguration = this.comparedConfiguration;
                }
            }
        }

        private void OnConfigListChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        /// <summary>
        /// Rebuilds the list in this order: "no comparison", then "compare to hardware" if a
        /// hardware configuration exists, then the identifier of every other configuration in any
        /// open project that is not NotExchangeable. That last group is added only when the current
        /// configuration is available and has model data. The previous text is kept if it is still
        /// in the list.
        /// </summary>
        private void UpdateComboBox()
        {
            // To avoid flickering controls during updates
            this.cbDifferences.BeginUpdate();

            try
            {
                // Save current selection
                string currentSelection = this.cbDifferences.Text;

                // Fill combo box
                this.cbDifferences.Items.Clear();
                this.cbDifferences.Items.Add(ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison"));

                // Add entry for comparison of ECU hardware with actual configuration
                if (this.HardwareConfiguration != null)
                {
                    this.cbDifferences.Items.Add(ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.CompareToHardware"));
                }

                if (this.configuration != null && this.configuration.Available && this.configuration.ModelData != null)
                {
                    foreach (var project in WorkspaceProxy.Workspace.Projects)
                    {
                        foreach (var config in project.Configurations)
                        {
                            // Skips the edited configuration itself, compared by reference.
                            if (config == this.configuration)
                            {
                                continue;
                            }

                            if (this.configuration.CheckExchangeability(config) != ExchangeabilityState.NotExchangeable)
                            {
                                this.cbDifferences.Items.Add(config.Identifier);
                            }
                        }
                    }
                }

                // Reselect current element if not invalid
                bool updateRequired = false;

                // Set 'No comparison' as default comparison
                string comparison = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison");
                // Reset to the default first, so a previous entry that has vanished ends up as "no
                // comparison".
                this.cbDifferences.Text = comparison;

                // Select previous selection if it exists otherwise select default comparison
                foreach (var item in this.cbDifferences.Items)
                {
                    // If the previous entry is found, the flag is set and this method skips
                    // UpdateGrid. Otherwise it calls UpdateGrid itself.
                    if ((string)item == currentSelection)
                    {
                        this.cbDifferences.Text = currentSelection;
                        updateRequired = true;
                        break;
                    }
                }

                if (!updateRequired)
                {
                    this.UpdateGrid();
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and not rethrown, so EndUpdate below still runs.
                ServiceProxy.Logging.AddEntry(exception);
            }

            // Enabled updating of controls again
            this.cbDifferences.EndUpdate();
        }

        private void UpdateGrid()
        {
            this.displayHandlerMap.Clear();
            this.gridControl.BeginUpdate();

            // calculate size of grid
            int rowCount = 1;

            foreach (var handler in this.displayHandlers)
            {
                // Differences are recomputed before RequiredLineCount is read, so the count
                // matches the current comparison.
                handler.UpdateComparisonDifferences();
                rowCount += handler.RequiredLineCount;

                // add one line for intermediate space
                rowCount++;
            }

            // do not show last intermediate space
            rowCount -= 2;
            // Adds up each handler's lines plus one spacer after each block, then drops the
            // trailing spacer and the starting 1. Example: handlers needing 3 and 4 lines give
            // 1+3+1+4+1−2 = 8 rows, which is 3 + spacer + 4.
            this.gridControl.RowCount = rowCount;

            // clean grid
            for (int i = 0; i <= rowCount; i++)
            {
                // Clears what a previous build may have set, starting at row 0: the column 2 cell
                // type and tip, the column 1 image and the column 3 text colour.
                this.gridControl[i, 2].CellType = "None";
                this.gridControl[i, 2].CellTipText = null;
                this.gridControl[i, 1].BackgroundImage = null;
                this.gridControl[i, 3].TextColor = Color.Black;
            }

            int currentRowIndex = 1;

            foreach (var handler in this.displayHandlers)
            {
                int prevRowIndex = currentRowIndex;
                // The handler writes its rows starting at currentRowIndex and advances the index
                // through ref.
                handler.DisplayData(this.gridControl, ref currentRowIndex);

                // Add space between different configuration classes
                currentRowIndex++;

                // Fill map with indices and handlers
                for (int i = prevRowIndex; i < currentRowIndex; i++)
                {
                    // Maps every row from the handler's first row up to currentRowIndex, including
                    // the spacer just skipped, to that handler.
                    this.displayHandlerMap.Add(i, handler);
                }
            }

            // Runs after the handlers have written their rows and sets BackColor on every cell in
            // rows 1..RowCount and columns 1..ColCount.
            this.UpdateRowColors();
            this.gridControl.EndUpdate();
            // Forces a repaint after batched updating ends.
            this.gridControl.Invalidate();
        }

        private void UpdateUI()
        {
            // The combo box is rebuilt first, then the grid.
            this.UpdateComboBox();
            this.UpdateGrid();
        }

        private void UpdateRowColors()
        {
            // Adjust background color in all cells of configuration 1 and configuration 2
            for (int rowId = 1; rowId <= this.gridControl.RowCount; rowId++)
            {
                for (int colId = 1; colId <= this.gridControl.ColCount; colId++)
                {
                    // Alternating stripes. Odd rows are light gray and even rows are white.
                    this.gridControl[rowId, colId].BackColor = this.GetBackColor(rowId);
                }
            }
        }

        /// <summary>
        /// Removes exactly the subscriptions RegisterConfiguration adds. Both must be kept in step,
        /// or a configuration would keep calling this control after being replaced.
        /// </summary>
        private void UnregisterConfiguration(IConfiguration configuration)
        {
            if (configuration != null)
            {
                configuration.AfterCreateConfigEventHandler -= this.AfterCreateConfig;
                configuration.AfterLoadConfigEventHandler -= this.AfterLoadConfig;
                configuration.AfterDownloadConfigEventHandler -= this.AfterDownloadConfig;
                configuration.AfterUploadConfigEventHandler -= this.AfterUploadConfig;
                configuration.OnActivatedEventHandler -= this.OnActivateConfig;
                configuration.AfterModelIdentifierChanged -= this.OnModelIdentifierChanged;
                if (configuration != null && configuration.Project != null)
                {
                    configuration.Project.ModificationController.OnModifiedEventHandler -= this.OnProjectModified;
                }
            }
        }

        private void RegisterConfiguration(IConfiguration configuration)
        {
            if (configuration != null)
            {
                configuration.AfterCreateConfigEventHandler += this.AfterCreateConfig;
                configuration.AfterLoadConfigEventHandler += this.AfterLoadConfig;
                configuration.AfterDownloadConfigEventHandler += this.AfterDownloadConfig;
                configuration.AfterUploadConfigEventHandler += this.AfterUploadConfig;
                configuration.OnActivatedEventHandler += this.OnActivateConfig;
                configuration.AfterModelIdentifierChanged += this.OnModelIdentifierChanged;
                if (configuration.Project != null)
                {
                    configuration.Project.ModificationController.OnModifiedEventHandler += this.OnProjectModified;
                }
            }
        }

        private void AfterFlashConfigChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void AfterCreateConfig(IConfiguration sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void AfterLoadConfig(IConfiguration sender, EventArgs e)
        {
            this.UpdateUI();
        }

        /// <summary>
        /// A download refreshes only the comparison list. The grid is redrawn only through
        /// UpdateGrid if the selection handling triggers it.
        /// </summary>
        private void AfterDownloadConfig(IConfiguration sender, EventArgs e)
        {
            this.UpdateComboBox();
        }

        private void AfterUploadConfig(IConfiguration sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void OnActivateConfig(IConfiguration sender, EventArgs e)
        {
        }

        private void OnModelIdentifierChanged(IConfiguration sender, EventArgs e)
        {
            var md = this.configuration.ModelData;
            // Acts only when model data exists, a listener is attached and synchronized DMA stim
            // is unavailable. It then stops listening to the configuration and asks the host to
            // hide this tab.
            if (md != null && this.VisibilityChanged != null && md.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable == false)
            {
                this.UnregisterConfiguration(this.configuration);
                this.VisibilityChanged(this, false);
            }
        }

        private Color GetBackColor(int rowIndex)
        {
            // Example: row 2 is white and row 3 is RGB 244,244,244.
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
        /// Only column 3 holds editable values. The renderer's ControlValue is read and sent to the
        /// handler that owns the current row. Rows missing from the map are ignored.
        /// </summary>
        private void ApplyValue()
        {
            // apply value only if current col with values is selected
            if (this.gridControl.CurrentCell.ColIndex != 3)
            {
                return;
            }

            string newValue = (string)this.gridControl.CurrentCell.Renderer.ControlValue;
            int rowIndex = this.gridControl.CurrentCell.RowIndex;

            if (this.displayHandlerMap.ContainsKey(rowIndex))
            {
                this.displayHandlerMap[rowIndex].SetFeatureValue(rowIndex, newValue);
            }
        }

        private void OnResize(object sender, EventArgs e)
        {
            // Column 1 has a fixed width of 21 pixels. The remaining client width is split between
            // columns 2 and 3, and column 3 takes any odd pixel. Example: width 474 gives 453,
            // which splits into 226 and 227.
            this.gridControl.ColWidths[1] = 21;

            int toSplit = this.gridControl.ClientSize.Width - this.gridControl.ColWidths[1];
            this.gridControl.ColWidths[2] = toSplit / 2;
            this.gridControl.ColWidths[3] = (toSplit / 2) + (toSplit % 2);
        }

        private void OnProjectModified(IModifiable sender, IModificationEventArgs e)
        {
            // Subscribed both for the edited configuration's project and for the compared
            // configuration's project.
            this.UpdateGrid();
        }

        private void OnCurrentCellCloseDropDown(object sender, Syncfusion.Windows.Forms.PopupClosedEventArgs e)
        {
            // One of three commit paths into ApplyValue, along with editing complete and Return in
            // a TextBox cell.
            this.ApplyValue();
        }

        private void OnCurrentCellEditingComplete(object sender, EventArgs e)
        {
            this.ApplyValue();
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            int colIndex = this.gridControl.CurrentCell.ColIndex;
            int rowIndex = this.gridControl.CurrentCell.RowIndex;

            if (e.KeyCode == Keys.Return)
            {
                // Return applies the value only in TextBox cells.
                if (this.gridControl[rowIndex, colIndex].CellType == "TextBox")
                {
                    this.ApplyValue();
                }
            }
        }

        private void OnDropDown(object sender, EventArgs e)
        {
            // The list is rebuilt each time it opens, so configurations opened since the last
            // rebuild appear.
            this.UpdateComboBox();
        }

        private void OnSelectedValueChanged(object sender, EventArgs e)
        {
            // Detaches from the previous comparison's project before the selection is resolved
            // again.
            if (this.ComparedConfiguration != null && this.ComparedConfiguration.Project != null)
            {
                this.ComparedConfiguration.Project.ModificationController.OnModifiedEventHandler -= this.OnProjectModified;
            }

            var resourceService = ServiceProxy.ResourceService;

            // Find matching configuration among opened projects and set it
            if (this.cbDifferences.Text == resourceService.LoadString("Text.ConfigFeatureEditor.NoComparison"))
            {
                this.ComparedConfiguration = null;
            }
            else if (this.cbDifferences.Text == resourceService.LoadString("Text.ConfigFeatureEditor.CompareToHardware"))
            {
                this.ComparedConfiguration = this.HardwareConfiguration;
            }
            else
            {
                // Any other text is looked up as a configuration identifier in the workspace.
                this.ComparedConfiguration = WorkspaceProxy.Workspace.GetConfiguration(this.cbDifferences.Text);
            }

            if (this.ComparedConfiguration != null && this.ComparedConfiguration.Project != null)
            {
                this.ComparedConfiguration.Project.ModificationController.OnModifiedEventHandler += this.OnProjectModified;
            }

            this.UpdateGrid();
        }

        private void OnSetToDefault(object sender, EventArgs e)
        {
            foreach (var handler in this.displayHandlers)
            {
                // Each handler resets the features it displays.
                handler.SetToDefault();
            }
        }
    }
}
