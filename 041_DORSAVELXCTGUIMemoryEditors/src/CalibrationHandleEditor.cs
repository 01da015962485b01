/*
 * Shows a project's calibration handles in a Syncfusion grid, one row per handle, and writes cell
 * edits back to the handle objects. Assigning Configuration binds the control to a configuration,
 * its project and the project's handle collection, and subscribes to their events; each of those
 * events ends in RefreshUi. RefreshUi recomputes capability flags from the model data and active
 * MCU, sets column visibility, builds per-row styles once until rowStylesSet is cleared, and fills
 * every row, storing each handle in the Tag of its Handle cell. Edits, selection, sorting and the
 * bulk menu actions all find the handle objects through that Tag or the collection, and
 * enableRefresh holds back redraws while a bulk action runs.
 */
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.CommonFiles;
using DORSAVELLogging = DORSAVEL.XCT.ASC.Logging;
using Control = System.Windows.Forms.Control;
using FunctionLibrary;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Grid;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.MemoryEditors
{
    /// <summary>
    /// Grid editor for the calibration handles of the bound configuration's project; the grid is
    /// empty until Configuration is assigned and an event or RefreshUi call fills it.
    /// </summary>
    public class CalibrationHandleEditor : UserControl, IConfigAssignment
    {
        // columns of the control
        private const int COL_STATUS = 1;
        private const int COL_NAME = 2;
        private const int COL_HANDLE = 3;
        private const int COL_ORIGINAL_ADDRESS = 4;
        private const int COL_SIZE = 5;
        private const int COL_EMULATED_ADDRESS = 6;
        private const int COL_USAGE = 7;
        /// <summary>
        /// Column 0 is the row header, so the last data column index equals the number of data
        /// columns; InitializeComponent sets the same count of 7.
        /// </summary>
        private const int COL_COUNT = COL_USAGE;

        // resource keys for display strings of combobox
        private const string DISPLAY_USAGE_DYNAMIC = "Text.CalibrationHandleEditor.Usage.Dynamic";
        private const string DISPLAY_USAGE_FIXED = "Text.CalibrationHandleEditor.Usage.Fixed";
        private const string DISPLAY_USAGE_NOT_USED = "Text.CalibrationHandleEditor.Usage.NotUsed";

        // resource template for status strings
        private const string DISPLAY_STATUS_TEMPLATE = "Text.CalibrationHandle.Status.";

        private IConfiguration configuration;
        private IModelData modelData;
        private ICalibrationHandles calibrationHandles;
        private string displayUsageDynamic;
        private string displayUsageFixed;
        private string displayUsageNotUsed;
        /// <summary>
        /// Set once per-row styles have been built; AfterCalibrationHandlesChanged clears it so
        /// rows are restyled when the collection changes.
        /// </summary>
        private bool rowStylesSet;
        /// <summary>
        /// Recomputed by RefreshUiInternal whenever model data is present and exposed through
        /// HandleGroupAvailable.
        /// </summary>
        private bool _handleGroupAvailable;
        /// <summary>
        /// Set only by OnAfterModelIdentifierChanged; it decides whether the Usage combo offers the
        /// Fixed choice, and only for rows styled after it changed.
        /// </summary>
        private bool _fixedAssignmentAvailable;
        /// <summary>
        /// Drives whether the Status, Name, Handle, Original address and Size cells are enabled and
        /// how the original address is formatted.
        /// </summary>
        private bool _newCalibrationMethod;
        private Control parentWindow;
        private ICalibrationHandleComparerProvider _calibrationHandleComparerProvider;
        private GridSortingHandler _gridSortingHandler;
        private IContainer components;
        private GridControl calibHandles;

        private readonly Color ENABLED_COLOR = Color.White;
        private readonly Color DISABLED_COLOR = SystemColors.ControlLight;
        /// <summary>
        /// Cleared by the bulk reset and assign actions so that RefreshUiInternal returns at once
        /// while the collection changes; each action sets it back and calls RefreshUi once.
        /// </summary>
        private bool enableRefresh = true;

        public CalibrationHandleEditor(Control c)
        {
            this.parentWindow = c;
            // InitializeComponent must run first because InitializeCustom hands the grid it
            // creates to the sorting handler.
            InitializeComponent();
            InitializeCustom();
            InitializeGridControl();
        }

        private void InitializeCustom()
        {
            this.displayUsageDynamic = ServiceProxy.ResourceService.LoadString(DISPLAY_USAGE_DYNAMIC);
            this.displayUsageFixed = ServiceProxy.ResourceService.LoadString(DISPLAY_USAGE_FIXED);
            this.displayUsageNotUsed = ServiceProxy.ResourceService.LoadString(DISPLAY_USAGE_NOT_USED);
            // The comparer provider is created by name through the wrapper provider and is asked
            // for a comparer on each sort request.
            this._calibrationHandleComparerProvider = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<ICalibrationHandleComparerProvider>("XCT.BLC.CalibrationHandleComparerProvider");
            this._gridSortingHandler = new GridSortingHandler(this.calibHandles);
            this._gridSortingHandler.GridSorting += OnGridSorting;
        }

        /// <summary>
        /// Sorts the handle collection itself, not the grid rows, so the refresh that follows lists
        /// rows in the new order; returns false when the provider has no comparer for that column
        /// and direction, leaving the collection untouched.
        /// </summary>
        private bool OnGridSorting(int columnIndex, bool ascending)
        {
            var comparer = _calibrationHandleComparerProvider.ProvideComparer(columnIndex, ascending);
            if (comparer != null)
            {
                this.calibrationHandles.Sort(comparer);
                RefreshUi();
                this.calibHandles.Invalidate();
            }
            return comparer != null;
        }

        private void InitializeGridControl()
        {
            this.calibHandles.ColCount = COL_COUNT;
            this.calibHandles[0, COL_STATUS].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.Status");
            this.calibHandles[0, COL_NAME].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.Name");
            this.calibHandles[0, COL_HANDLE].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.Handle");
            this.calibHandles[0, COL_ORIGINAL_ADDRESS].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.OriginalAddress");
            this.calibHandles[0, COL_SIZE].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.Size");
            this.calibHandles[0, COL_EMULATED_ADDRESS].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.EmulatedAddress");
            this.calibHandles[0, COL_USAGE].Text = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandleEditor.Usage");

            // Widens columns to fit the header texts just set, then fits the control to the grid
            // inside the parent window.
            calibHandles.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.IncludeHeaders);
            GridFunctions.UpdateGridControlDimensionsToContents(calibHandles, parentWindow);
        }

        #region IConfigAssignment Members

        public IConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
            set
            {
                // Unsubscribing before the field is replaced detaches the handlers from the
                // previous configuration and handle collection.
                this.UnregisterEvents();
                this.configuration = value;
                if (this.configuration != null)
                {
                    if (this.configuration.Project != null)
                    {
                        this.calibrationHandles = this.configuration.Project.ProjectData.CalibrationHandles;
                    }
                    if(this.configuration.ModelData != null)
                    {
                       this.modelData = this.configuration.ModelData;
                    }
                }
                // Subscribes to the new configuration but does not refresh the grid; rows appear
                // on the next event or RefreshUi call.
                this.RegisterEvents();
            }
        }
        #endregion

        /// <summary>
        /// Every subscription here has a matching removal in UnregisterEvents; keep both lists in
        /// step when adding an event.
        /// </summary>
        private void RegisterEvents()
        {
            if (this.configuration != null)
            {
                this.configuration.OnUploadConfigEventHandler += this.OnConfigUploaded;
                this.configuration.AfterLoadConfigEventHandler += this.AfterConfigLoaded;
                this.configuration.AfterModelIdentifierChanged += this.OnAfterModelIdentifierChanged;
                if (this.configuration.Project != null)
                {
                    this.configuration.Project.AfterOpenProjectEventHandler += this.AfterOpenProject;
                    this.configuration.Project.Configurations.NotificationController.OnNotifyEventHandler += OnNotifyEventHandler;
                }
            }

            if (this.calibrationHandles != null)
            {
                this.calibrationHandles.AfterCalibrationHandlesChanged += this.AfterCalibrationHandlesChanged;
            }
        }

        /// <summary>
        /// Clears model data and the fixed-assignment flag first, so a sender without model data or
        /// without an available overlay layout leaves Fixed usage unavailable; the grid itself is
        /// not refreshed here.
        /// </summary>
        private void OnAfterModelIdentifierChanged(IConfiguration sender, EventArgs e)
        {
            this.modelData = null;
            this._fixedAssignmentAvailable = false;

            if(sender != null)
            {
                this.modelData = sender.ModelData;
                if(this.modelData != null && this.modelData.VisualParameters.OverlayLayout.IsAvailable)
                {
                    this._fixedAssignmentAvailable = this.modelData.VisualParameters.OverlayLayout.IsFixedLayoutSupported;
                }
            }
        }

        private void UnregisterEvents()
        {
            if (this.configuration != null)
            {
                this.configuration.OnUploadConfigEventHandler -= this.OnConfigUploaded;
                this.configuration.AfterLoadConfigEventHandler -= this.AfterConfigLoaded;
                this.configuration.AfterModelIdentifierChanged -= this.OnAfterModelIdentifierChanged;
                if (this.configuration.Project != null)
                {
                    this.configuration.Project.AfterOpenProjectEventHandler -= this.AfterOpenProject;
                    this.configuration.Project.Configurations.NotificationController.OnNotifyEventHandler -= this.OnNotifyEventHandler;
                }
            }
            if (this.calibrationHandles != null)
            {
                this.calibrationHandles.AfterCalibrationHandlesChanged -= this.AfterCalibrationHandlesChanged;
            }
        }

        #region event handling

        /// <summary>
        /// Clearing rowStylesSet makes the next refresh rebuild styles for every row, covering rows
        /// added by the collection change.
        /// </summary>
        private void AfterCalibrationHandlesChanged(ICalibrationHandles handles)
        {
            this.rowStylesSet = false;
            RefreshUi();
            GridFunctions.AdaptWidthToContents(this.calibHandles);
            GridFunctions.UpdateGridControlDimensionsToContents(calibHandles, parentWindow);
        }

        /// <summary>
        /// After an upload the cell values may change length, so column widths and the control size
        /// are fitted again after the refresh.
        /// </summary>
        void OnConfigUploaded(IConfiguration sender, EventArgs e)
        {
            RefreshUi();
            GridFunctions.AdaptWidthToContents(this.calibHandles);
            GridFunctions.UpdateGridControlDimensionsToContents(calibHandles, parentWindow);
        }

        void AfterConfigLoaded(IConfiguration sender, EventArgs e)
        {
            RefreshUi();
            GridFunctions.AdaptWidthToContents(this.calibHandles);
            GridFunctions.UpdateGridControlDimensionsToContents(calibHandles, parentWindow);
        }

        /// <summary>
        /// Skips the refresh when the bound configuration has no project; unlike the other handlers
        /// it does not refit column widths.
        /// </summary>
        void AfterOpenProject(IProject sender, EventArgs e)
        {
            if (this.configuration.Project == null)
            {
                return;
            }
            RefreshUi();
        }

        #endregion

        /// <summary>
        /// The GridUpdater scope is disposed even when the refresh throws; the size update is
        /// skipped while enableRefresh is false.
        /// </summary>
        public void RefreshUi()
        {
            using (new GridUpdater(calibHandles))
            {
                RefreshUiInternal();
                if (enableRefresh)
                    GridFunctions.UpdateGridControlDimensionsToContents(calibHandles, parentWindow);
            }
        }

        private void OnNotifyEventHandler(INotifiable sender, INotificationEventArgs e)
        {
            // Reacts only to a BeforeConfigurationDelete notification sent by the configuration
            // this editor is bound to, detaching all handlers before it goes away.
            if (sender is IConfiguration && sender == this.configuration && e is IConfigNotifyEventArgs && ((IConfigNotifyEventArgs)e).Notification == ConfigNotification.BeforeConfigurationDelete)
            {
                //Fix for crash when configuration is deleted. Unregister events in case it is not already done.
                UnregisterEvents();
            }
        }

        /// <summary>
        /// Returns without touching the grid while refresh is suppressed, when no configuration is
        /// bound, or when the configuration has no project.
        /// </summary>
        private void RefreshUiInternal()
        {
            if (!this.enableRefresh)
            {
                return;
            }
            if (this.configuration == null)
            {
                return;
            }

            var project = this.configuration.Project;
            if (project == null)
            {
                return;
            }

            if (this.modelData != null)
            {
                // Handle groups need both model support for the new calibration handling and an
                // active MCU whose memory config has HandleGroup or HandleGroupV2, or an active
                // multi-core BSW version; with no active MCU or memory config the result is false.
                bool activeMcuSupportsNewHandleGroups = false;
                if (project.ProjectData.CalibrationHandles.ActiveMcu != null &&
                    project.ProjectData.CalibrationHandles.ActiveMcu.McuMemoryConfig != null)
                {
                    var mcuconfig = project.ProjectData.CalibrationHandles.ActiveMcu.McuMemoryConfig;
                    activeMcuSupportsNewHandleGroups = mcuconfig.HandleGroup != null ||
                                                       mcuconfig.HandleGroupV2 != null ||
                                                       project.ProjectData.CalibrationHandles.ActiveLertVersions.Contains(LertVersions.BSW_MULTI_CORE);
                }
                this._handleGroupAvailable = this.modelData.MemoryHandling.SupportsNewCalibrationHandling && activeMcuSupportsNewHandleGroups;
                this._newCalibrationMethod = this.modelData.MemoryHandling.SupportsNewCalibrationHandling;
            }

            // Runs before rows are filled so hidden columns are set for this pass.
            SetColumnVisibility();

            this.calibHandles.RowCount = project.ProjectData.CalibrationHandles.Count;
            // Styles are built from the flags as they are now; later flag changes reach existing
            // rows only after rowStylesSet is cleared again.
            if (!rowStylesSet)
            {
                for (int row = 1; row <= this.calibHandles.RowCount; row++)
                {
                    SetCellStyles(row);
                }
                rowStylesSet = true;
            }

            // Grid rows start at 1 because row 0 holds the column headers; rows follow the
            // collection's enumeration order, which sorting changes.
            int rowNumber = 1;
            foreach (var handle in project.ProjectData.CalibrationHandles)
            {
                RefreshUi(rowNumber++, handle);
            }

            this.calibHandles.Refresh();
        }

        private void SetColumnVisibility()
        {
            // With the BSW base version active every column, row header included, is shown;
            // otherwise only Name and Usage are hidden and the other columns keep their current
            // state.
            if (calibrationHandles.IsLertVersionActive(LertVersions.BSW_BASE))
            {
                for (int col = 0; col <= COL_COUNT; col++)
                {
                    this.calibHandles.Model.Cols.Hidden[col] = false;
                }
            }
            else
            {
                this.calibHandles.Model.Cols.Hidden[COL_NAME] = true;
                this.calibHandles.Model.Cols.Hidden[COL_USAGE] = true;
            }
        }

        /// <summary>
        /// The emulated address stays editable for Dynamic and Fixed handles and is greyed and
        /// locked for NOT_USED ones, so a usage change updates it on the next refresh of the row.
        /// </summary>
        private void RefreshUi(int row, ICalibrationHandle handle)
        {
            bool enableEmuAddressField = handle.Usage != CalibrationHandleUsage.NOT_USED;
            SetEmulatedAddressCellStyle(row, enableEmuAddressField);
            this.SetCellValues(handle, row);
        }


        /// <summary>
        /// Re-reads the status of every row from the handle stored in its Tag, not only the row
        /// that was just edited.
        /// </summary>
        private void RefreshStatusDisplay()
        {
            for (int row = 1; row <= this.calibHandles.RowCount; row++)
            {
                var handle = calibHandles[row, COL_HANDLE].Tag as ICalibrationHandle;
                SetStatusText(handle, row);
            }
        }

        /// <summary>
        /// Set static props for grid controls, which do not change between refreshes
        /// </summary>
        /// <param name="row">Grid row number, which cell styles will be set</param>
        private void SetCellStyles(int row)
        {
            // The Usage cell is never disabled here; its choice list depends on
            // _fixedAssignmentAvailable at this moment.
            SetUsageCellStyle(row);

            this.calibHandles[row, COL_HANDLE].HorizontalAlignment = GridHorizontalAlignment.Center;
            this.calibHandles[row, COL_ORIGINAL_ADDRESS].HorizontalAlignment = GridHorizontalAlignment.Right;
            this.calibHandles[row, COL_SIZE].HorizontalAlignment = GridHorizontalAlignment.Right;
            this.calibHandles[row, COL_EMULATED_ADDRESS].HorizontalAlignment = GridHorizontalAlignment.Right;

            this.calibHandles[row, COL_STATUS].BackColor = ENABLED_COLOR;
            // Name, Handle, Original address and Size are editable only with the new calibration
            // method and greyed otherwise; Status is always white but also follows that flag for
            // editing.
            this.calibHandles[row, COL_NAME].BackColor = this._newCalibrationMethod ? ENABLED_COLOR : DISABLED_COLOR;
            this.calibHandles[row, COL_HANDLE].BackColor = this._newCalibrationMethod ? ENABLED_COLOR : DISABLED_COLOR;
            this.calibHandles[row, COL_ORIGINAL_ADDRESS].BackColor = this._newCalibrationMethod ? ENABLED_COLOR : DISABLED_COLOR;
            this.calibHandles[row, COL_SIZE].BackColor = this._newCalibrationMethod ? ENABLED_COLOR : DISABLED_COLOR;

            this.calibHandles[row, COL_STATUS].Enabled = this._newCalibrationMethod;
            this.calibHandles[row, COL_NAME].Enabled = this._newCalibrationMethod;
            this.calibHandles[row, COL_HANDLE].Enabled = this._newCalibrationMethod;
            this.calibHandles[row, COL_ORIGINAL_ADDRESS].Enabled = this._newCalibrationMethod;
            this.calibHandles[row, COL_SIZE].Enabled = this._newCalibrationMethod;
            
            // Starts enabled; RefreshUi(row, handle) then disables it for NOT_USED handles.
            SetEmulatedAddressCellStyle(row, true);
        }

        private void SetEmulatedAddressCellStyle(int row, bool enableEmuAddressField)
        {
            if (enableEmuAddressField)
            {
                this.calibHandles[row, COL_EMULATED_ADDRESS].BackColor = ENABLED_COLOR;
                this.calibHandles[row, COL_EMULATED_ADDRESS].Enabled = true;
            }
            else
            {
                this.calibHandles[row, COL_EMULATED_ADDRESS].BackColor = DISABLED_COLOR;
                this.calibHandles[row, COL_EMULATED_ADDRESS].Enabled = false;
            }
        }

        /// <summary>
        /// Choices are Dynamic, optional Fixed, then Not used; GetUsage maps the chosen text back
        /// by exact string comparison, so these entries must be the same loaded display strings.
        /// </summary>
        private void SetUsageCellStyle(int row)
        {
            this.calibHandles[row, COL_USAGE].CellType = "ComboBox";
            this.calibHandles[row, COL_USAGE].DropDownStyle = GridDropDownStyle.Exclusive;
            this.calibHandles[row, COL_USAGE].ChoiceList = new StringCollection();
            this.calibHandles[row, COL_USAGE].ChoiceList.Add(displayUsageDynamic);
            if (_fixedAssignmentAvailable)
            {
                this.calibHandles[row, COL_USAGE].ChoiceList.Add(displayUsageFixed);
            }
            this.calibHandles[row, COL_USAGE].ChoiceList.Add(displayUsageNotUsed);
        }

        /// <summary>
        /// Writes all visible values of one handle; numbers are shown as uppercase hex with a 0x
        /// prefix, for example a Size of 4096 becomes "0x1000".
        /// </summary>
        private void SetCellValues(ICalibrationHandle handle, int row)
        {
            //status
            SetStatusText(handle, row);

            //name
            this.calibHandles[row, COL_NAME].Text = handle.Name;

            // handle
            this.calibHandles[row, COL_HANDLE].Text = handle.Handle.ToString();
            // original address
            this.calibHandles[row, COL_ORIGINAL_ADDRESS].Text = GetOriginalAddressDisplay(handle);
            // size
            this.calibHandles[row, COL_SIZE].Text = String.Format("0x{0}", handle.Size.ToString("X"));
            // usage
            this.calibHandles[row, COL_USAGE].Text = GetUsageText(handle.Usage);
            // emulated address
            switch (handle.Usage)
            {
                // A Fixed handle always shows its emulated address, even the value
                // UInt32.MaxValue.
                case CalibrationHandleUsage.FIXED:
                    this.calibHandles[row, COL_EMULATED_ADDRESS].Text = String.Format("0x{0}", handle.EmulatedAddress.ToString("X"));
                    break;

                case CalibrationHandleUsage.DYNAMIC:
                    // For Dynamic handles UInt32.MaxValue stands for no assigned address and shows
                    // as an empty cell, for example 0xFFFFFFFF shows blank while 0x80000000 shows
                    // "0x80000000".
                    if (handle.EmulatedAddress != UInt32.MaxValue)
                    {
                        this.calibHandles[row, COL_EMULATED_ADDRESS].Text = String.Format("0x{0}", handle.EmulatedAddress.ToString("X"));
                    }
                    else
                    {
                        this.calibHandles[row, COL_EMULATED_ADDRESS].Text = "";
                    }
                    break;

                default://CalibrationHandleUsage.NOT_USED
                    this.calibHandles[row, COL_EMULATED_ADDRESS].Text = "";
                    break;
            }

            // The handle object kept in this Tag is how editing, status refresh, selection lookup
            // and removal find the handle for a row.
            this.calibHandles[row, COL_HANDLE].Tag = handle;
        }

        /// <summary>
        /// Only with the old calibration method and an alternative address other than
        /// UInt32.MaxValue are both shown, for example "0x1000 / 0x2000"; otherwise only the
        /// original address.
        /// </summary>
        private string GetOriginalAddressDisplay(ICalibrationHandle handle)
        {
            if (!_newCalibrationMethod &&
                handle.OriginalAddressAlternative != UInt32.MaxValue)
            {
                return String.Format("0x{0} / 0x{1}", handle.OriginalAddress.ToString("X"), handle.OriginalAddressAlternative.ToString("X"));
            }
            else
            {
                return String.Format("0x{0}", handle.OriginalAddress.ToString("X"));
            }
        }

        /// <summary>
        /// NOT_USED handles get an empty status text but the background is still set: white when
        /// ASSIGNED, or when the BSW base version is active and the status is CONFLICT_NOT_USED,
        /// light pink in every other case.
        /// </summary>
        private void SetStatusText(ICalibrationHandle handle, int row)
        {
            if (handle.Usage == CalibrationHandleUsage.NOT_USED)
            {
                this.calibHandles[row, COL_STATUS].Text = "";
            }
            else
            {
                this.calibHandles[row, COL_STATUS].Text = GetStatusDisplay(handle.Status);
            }
            if (handle.Status == CalibrationHandleStatus.ASSIGNED ||
                (calibrationHandles.ActiveLertVersions.Contains(LertVersions.BSW_BASE) && handle.Status == CalibrationHandleStatus.CONFLICT_NOT_USED))
            {
                this.calibHandles[row, COL_STATUS].BackColor = Color.White;
            }
            else
            {
                this.calibHandles[row, COL_STATUS].BackColor = Color.LightPink;
            }
        }

        /// <summary>
        /// A usage outside the three known values yields null, which leaves the cell text empty.
        /// </summary>
        private string GetUsageText(CalibrationHandleUsage usage)
        {
            switch (usage)
            {
                case CalibrationHandleUsage.DYNAMIC:
                    return displayUsageDynamic;
                case CalibrationHandleUsage.FIXED:
                    return displayUsageFixed;
                case CalibrationHandleUsage.NOT_USED:
                    return displayUsageNotUsed;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Text matching none of the three display strings, such as an empty cell, falls back to
        /// DYNAMIC; if two display strings were equal, the earlier check wins.
        /// </summary>
        private CalibrationHandleUsage GetUsage(string text)
        {
            if (text == this.displayUsageDynamic)
            {
                return CalibrationHandleUsage.DYNAMIC;
            }
            else if (text == this.displayUsageFixed)
            {
                return CalibrationHandleUsage.FIXED;
            }
            else if (text == this.displayUsageNotUsed)
            {
                return CalibrationHandleUsage.NOT_USED;
            }
            else
            {
                return CalibrationHandleUsage.DYNAMIC;
            }
        }

        /// <summary>
        /// When the resource service returns null for the key, the key itself is shown, for example
        /// "Text.CalibrationHandle.Status.ASSIGNED".
        /// </summary>
        private string GetStatusDisplay(CalibrationHandleStatus status)
        {
            string key = DISPLAY_STATUS_TEMPLATE + status.ToString();
            string retVal = ServiceProxy.ResourceService.LoadString(key);
            if (retVal == null)
            {
                return key;
            }
            else
            {
                return retVal;
            }
        }
        #region event handler delegates

        /// <summary>
        /// Accepts an optional 0x prefix followed by zero or more hex digits after removing
        /// backspace characters; "0x1F" and an empty text pass, while "1G" or "x1" cancel the
        /// change.
        /// </summary>
        private static void CancelIfNotHexNumber(GridCurrentCellValidateStringEventArgs e)
        {
            string strPressedKey = e.Text.Replace("\b", "");//without backspace events

            Regex regex = new Regex("^(0x)?[0-9a-fA-F]*$");
            if (!regex.IsMatch(strPressedKey))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reads the typed text from the renderer, applies it to the handle of the current row
        /// according to the column, then redraws that row; text that fails to parse leaves the
        /// handle unchanged, and the redraw puts the model's value back into the cell.
        /// </summary>
        private void CurrentCellEditingComplete(object sender, EventArgs e)
        {
            int row = this.calibHandles.CurrentCell.RowIndex;
            int column = this.calibHandles.CurrentCell.ColIndex;
            string cellValue = this.calibHandles.CurrentCell.Renderer.ControlText;

            ICalibrationHandle handle = calibHandles[row, COL_HANDLE].Tag as ICalibrationHandle;

            switch (column)
            {
                case COL_NAME:
                    {
                        handle.Name = cellValue;
                        break;
                    }
                case COL_HANDLE:
                    {
                        uint newVal;
                        if (Converters.TryGetUIntValue(cellValue, out newVal))
                        {
                            handle.Handle = newVal;
                        }
                        break;
                    }
                case COL_ORIGINAL_ADDRESS:
                    {
                        ulong newVal;
                        if (Converters.TryGetULongValue(cellValue, out newVal))
                        {
                            // Groups the address and its alternative into one modification; the
                            // alternative is the active MCU's masked form of the new address and
                            // is left as it was when no MCU is active.
                            handle.ModificationController.BeginModification();
                            handle.OriginalAddress = newVal;
                            if (calibrationHandles.ActiveMcu != null)
                            {
                                handle.OriginalAddressAlternative = calibrationHandles.ActiveMcu.GetMaskedAddress(newVal);
                            }
                            handle.ModificationController.EndModification();
                        }
                        break;
                    }
                case COL_SIZE:
                    {
                        uint newVal;
                        if (Converters.TryGetUIntValue(cellValue, out newVal))
                        {
                            handle.Size = newVal;
                        }
                        break;
                    }
                case COL_EMULATED_ADDRESS:
                    {
                        // An emptied cell is stored as 0xFFFFFFFF, the same value SetCellValues
                        // shows as blank for Dynamic handles.
                        if (string.IsNullOrEmpty(cellValue))
                            cellValue = "0xFFFFFFFF";

                        ulong newVal;
                        if (Converters.TryGetULongValue(cellValue, out newVal))
                        {
                            handle.EmulatedAddress = newVal;
                        }
                        break;
                    }
                case COL_USAGE:
                    {
                        // The combo text is turned back into a usage via GetUsage, so unknown text
                        // becomes DYNAMIC.
                        CalibrationHandleUsage newUsage = GetUsage(cellValue);
                        handle.Usage = newUsage;
                        break;
                    }
                default:
                    break;
            }
            // Redrawing the row updates the emulated address lock for a new usage; the status of
            // all rows is then re-read from their handles.
            RefreshUi(row, handle);
            RefreshStatusDisplay();
        }

        private void CurrentCellValidateString(object sender, GridCurrentCellValidateStringEventArgs e)
        {
            // Only the emulated address column is checked while typing; the other numeric columns
            // are checked only when parsed on completion.
            if (this.calibHandles.CurrentCell.ColIndex == COL_EMULATED_ADDRESS)//emulated address
            {
                CancelIfNotHexNumber(e);
            }
        }

        void gridControl_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.calibHandles.CurrentCell.ColIndex == COL_USAGE)
            {
                //End current edit to avoid problems when switching from combo box cell to text box cell
                this.calibHandles.EndEdit();
            }
        }

        /// <summary>
        /// Delete without Ctrl or Alt removes the selected handles on key release; GridKeyDown
        /// suppresses the key press of Delete.
        /// </summary>
        private void GridKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && !e.Control && !e.Alt)
            {
                this.OnRemoveSelectedHandles(sender, e);
            }
        }

        /// <summary>
        /// Reflects the value from the last RefreshUiInternal run that had model data.
        /// </summary>
        public bool HandleGroupAvailable
        {
            get { return _handleGroupAvailable; }
        }

        public bool FixedAssignmentAvailable
        {
            get { return _fixedAssignmentAvailable; }
        }

        /// <summary>
        /// Does nothing while the fixed/dynamic layout handle version is active; otherwise removes
        /// the selected handles in one modification after the user confirms, and does nothing when
        /// no row is selected.
        /// </summary>
        public void OnRemoveSelectedHandles(object sender, EventArgs e)
        {
            if (calibrationHandles.ActiveLertVersions.Contains(LertVersions.BSW_HANDLE_FIXED_DYN_LAYOUT))
            {
                return;
            }

            var handles = GridFunctions.GetSelectedItems<ICalibrationHandle>(this.calibHandles, COL_HANDLE, true);
            if (handles.Length != 0 &&
                CommonFunctions.RequestUserConfirmation("Text.CalibrationHandleEditor.Menu.RemoveHandle", "Text.Confirmation.CalibrationHandles.Remove"))
            {
                this.calibrationHandles.ModificationController.BeginModification();
                foreach (ICalibrationHandle handle in handles)
                {
                    this.calibrationHandles.RemoveCalibrationHandle(handle);
                }
                this.calibrationHandles.ModificationController.EndModification();
            }
            // Control.Refresh only repaints; it does not call RefreshUi.
            this.Refresh();
        }

        public bool CalibrationHandlesSelected()
        {
            return this.calibHandles.Selections.Count > 0;
        }

        private void CurrentCellStartEditing(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// Resets the selected handles in one modification with grid refresh held back, then
        /// refreshes once; enableRefresh is set back even when nothing was selected.
        /// </summary>
        public void OnResetSelectedHandles(object sender, EventArgs e)
        {
            var handles = GridFunctions.GetSelectedItems<ICalibrationHandle>(this.calibHandles, COL_HANDLE, true);
            if (handles.Length != 0)
            {
                this.enableRefresh = false;
                this.calibrationHandles.ModificationController.BeginModification();
                foreach (ICalibrationHandle handle in handles)
                {
                    this.calibrationHandles.ResetHandle(handle);
                }
                this.calibrationHandles.ModificationController.EndModification();
            }
            this.enableRefresh = true;
            RefreshUi();
        }

        /// <summary>
        /// Refresh stays suppressed while every handle is reset, then the grid is rebuilt once.
        /// </summary>
        public void OnResetAllHandles(object sender, EventArgs e)
        {
            this.enableRefresh = false;
            this.calibrationHandles.ResetAllHandles();
            this.enableRefresh = true;
            RefreshUi();
        }

        /// <summary>
        /// Needs a Data memory segment in the project; without one a warning is logged and no
        /// handle changes.
        /// </summary>
        public void OnDynamicAssignAllHandles(object sender, EventArgs e)
        {
            if (!this.calibrationHandles.ProjectData.ProjectMemorySegments.HasTypedMemorySegment(MemorySegmentType.Data))
            {
                //Do not auto assign because no data section exists, but simply log an entry for the user 
                ServiceProxy.Logging.AddResourceEntry("Text.CalibrationHandleEditor.NoDataRegion", LoggingLevel.WARNING);
                return;
            }

            this.enableRefresh = false;
            this.calibrationHandles.ResetAllHandles();
            // Handles are reset first so the automatic assignment starts from unassigned handles;
            // false selects the dynamic variant, OnFixedAssignAllHandles passes true.
            this.calibrationHandles.AutoAssignHandles(false);
            this.enableRefresh = true;
            RefreshUi();
        }

        void GridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Same flow as the dynamic variant, but assigns with fixed layout and runs a plausibility
        /// check before the grid is refreshed once.
        /// </summary>
        public void OnFixedAssignAllHandles(object sender, EventArgs e)
        {
            if (!this.calibrationHandles.ProjectData.ProjectMemorySegments.HasTypedMemorySegment(MemorySegmentType.Data))
            {
                //Do not auto assign because no data section exists, but simply log an entry for the user
                ServiceProxy.Logging.AddResourceEntry("Text.CalibrationHandleEditor.NoDataRegion", LoggingLevel.WARNING);
                return;
            }

            this.enableRefresh = false;
            this.calibrationHandles.ResetAllHandles();
            this.calibrationHandles.AutoAssignHandles(true);
            this.calibrationHandles.CheckPlausibility();
            this.enableRefresh = true;
            RefreshUi();
        }        

        /// <summary>
        /// A mouse drag on a column border is cancelled, and the column under the pointer is
        /// instead fitted to its contents.
        /// </summary>
        private void OnResizeGridControlColumns(object sender, GridResizingColumnsEventArgs e)
        {
            if (e.Reason == GridResizeCellsReason.ResizingMouse)
            {
                int row;
                int col;
                calibHandles.PointToRowCol(e.Point, out row, out col);
                GridFunctions.AdaptWidthToContents(this.calibHandles, col);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only adds a handle to the collection; the grid shows it after the next refresh.
        /// </summary>
        public void OnAddNewHandle(object sender, EventArgs e)
        {
            calibrationHandles.CreateNewCalibrationHandle();
        }

        /// <summary>
        /// Asks for confirmation only when handles already exist; the default set is the
        /// fixed/dynamic layout version when the active MCU's overlay settings support fixed-size
        /// non-moveable segments, and the BSW base version otherwise, including when any part of
        /// that chain is null.
        /// </summary>
        public void OnCreateDefaultHandles(object sender, EventArgs e)
        {
            bool proceedWithLoad = true;

            if (calibrationHandles.Count > 0)
            {
                proceedWithLoad = CommonFunctions.RequestUserConfirmation("Text.CalibrationHandlesEditor.LoadDefaultCalibrationHandles", "Text.CalibrationHandlesEditor.DiscardCurrentHandles");
            }

            if (proceedWithLoad)
            {
                var handleType = calibrationHandles.ActiveMcu?.McuMemoryConfig?.OverlaySettings?.FixedSizeNonMoveableSupported == true ? LertVersions.BSW_HANDLE_FIXED_DYN_LAYOUT : LertVersions.BSW_BASE;
                calibrationHandles.LoadDefaultHandles(handleType);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, its header and standard styles, column widths for columns 0 to 7 and
        /// the event wiring that connects the grid to the edit, validation, key and resize handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            GridBaseStyle gridBaseStyle1 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle2 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle3 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle4 = new GridBaseStyle();
            this.calibHandles = new GridControl();
            ((ISupportInitialize)(this.calibHandles)).BeginInit();
            this.SuspendLayout();
            // 
            // calibHandles
            // 
            this.calibHandles.AllowSelection = GridSelectionFlags.Row | GridSelectionFlags.Multiple | GridSelectionFlags.Shift | GridSelectionFlags.AlphaBlend;
            gridBaseStyle1.Name = "Header";
            gridBaseStyle1.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.CellType = "Header";
            gridBaseStyle1.StyleInfo.Font.Bold = false;
            gridBaseStyle1.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
            gridBaseStyle1.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;
            gridBaseStyle2.Name = "Standard";
            gridBaseStyle2.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle2.StyleInfo.Interior = new BrushInfo(SystemColors.Window);
            gridBaseStyle2.StyleInfo.WrapText = false;
            gridBaseStyle3.Name = "Column Header";
            gridBaseStyle3.StyleInfo.BaseStyle = "Header";
            gridBaseStyle3.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Font.Bold = false;
            gridBaseStyle3.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Center;
            gridBaseStyle3.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
            gridBaseStyle3.StyleInfo.WrapText = false;
            gridBaseStyle4.Name = "Row Header";
            gridBaseStyle4.StyleInfo.BaseStyle = "Header";
            gridBaseStyle4.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Font.Bold = false;
            gridBaseStyle4.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;
            gridBaseStyle4.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
            gridBaseStyle4.StyleInfo.WrapText = false;
            this.calibHandles.BaseStylesMap.AddRange(new GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.calibHandles.ColCount = 7;
            this.calibHandles.ColWidthEntries.AddRange(new GridColWidth[] {
            new GridColWidth(0, 35),
            new GridColWidth(1, 100),
            new GridColWidth(2, 150),
            new GridColWidth(3, 100),
            new GridColWidth(4, 100),
            new GridColWidth(5, 75),
            new GridColWidth(6, 100),
            new GridColWidth(7, 150)});
            this.calibHandles.ForeColor = SystemColors.ControlText;
            this.calibHandles.HScrollBehavior = GridScrollbarMode.DetectIfShared;
            this.calibHandles.Location = new Point(0, 0);
            this.calibHandles.Name = "calibHandles";
            this.calibHandles.NumberedColHeaders = false;
            this.calibHandles.NumberedRowHeaders = false;
            this.calibHandles.Properties.BackgroundColor = SystemColors.Window;
            this.calibHandles.RowHeightEntries.AddRange(new GridRowHeight[] {
            new GridRowHeight(0, 21)});
            this.calibHandles.Size = new Size(922, 209);
            this.calibHandles.SmartSizeBox = false;
            this.calibHandles.TabIndex = 0;
            this.calibHandles.Text = "calibHandles";
            this.calibHandles.ThemesEnabled = true;
            this.calibHandles.VScrollBehavior = GridScrollbarMode.DetectIfShared;
            this.calibHandles.ResizingColumns += new GridResizingColumnsEventHandler(this.OnResizeGridControlColumns);
            this.calibHandles.CurrentCellStartEditing += new CancelEventHandler(this.CurrentCellStartEditing);
            this.calibHandles.CurrentCellChanged += new EventHandler(this.gridControl_CurrentCellChanged);
            this.calibHandles.CurrentCellEditingComplete += new EventHandler(this.CurrentCellEditingComplete);
            this.calibHandles.CurrentCellValidateString += new GridCurrentCellValidateStringEventHandler(this.CurrentCellValidateString);
            this.calibHandles.KeyDown += new KeyEventHandler(this.GridKeyDown);
            this.calibHandles.KeyUp += new KeyEventHandler(this.GridKeyUp);
            // 
            // CalibrationHandleEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.calibHandles);
            this.Name = "CalibrationHandleEditor";
            this.Size = new Size(925, 212);
            ((ISupportInitialize)(this.calibHandles)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
