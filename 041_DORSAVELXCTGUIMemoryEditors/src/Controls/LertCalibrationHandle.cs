/*
 * Abstract WinForms control that shows one calibration handle in three Syncfusion grids: a handle
 * properties grid, a grid of emulation ranges and a grid of flash target ranges. Assigning
 * CalibrationHandle stores the model and calls UpdateUI, which rebuilds the range grids from the
 * model, marks rows with errors with an icon and tooltip, and resizes each grid to fit its
 * content. Edits flow back when an edit ends: the grid's editing-complete handler parses the cell
 * text and writes Address or Size into the model, then redraws the range grids. The public On…
 * handlers add, remove or regenerate ranges and then call UpdateUI; multi-item removals are
 * wrapped in BeginModification/EndModification. Subclasses supply the behaviour of the properties
 * grid and the reaction to a calibration method change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using FunctionLibrary;
using DORSAVEL.XCT.CommonFiles;
using IMemoryRange = DORSAVEL.XCT.BLC.Project.IMemoryRange;

namespace DORSAVEL.XCT.GUI.MemoryEditors.Controls
{
    public abstract partial class LertCalibrationHandle : UserControl
    {
        #region Fields
        /// <summary>
        /// Used as a row index: handleProperties[COL_STARTINDEX, 0] is the row header cell of data
        /// row 1, which carries the handle's error icon and tooltip.
        /// </summary>
        protected const int COL_STARTINDEX = 1;
        protected const int COL_HANDLECOUNT = 2;
        /// <summary>
        /// Column indices in both range grids; column 0 is the row header, which holds the model
        /// range in Tag and the error icon, and row 0 holds the column header texts.
        /// </summary>
        protected const int COL_ADDRESS = 1;
        protected const int COL_SIZE = 2;
        /// <summary>
        /// Model shown by this control; it is null until CalibrationHandle is set, and UpdateUI
        /// reads it without a null check.
        /// </summary>
        protected ILertCalibrationHandle calibHandle;
        /// <summary>
        /// Created in InitializeUI with a single bitmap, so every error cell uses ImageIndex 0.
        /// </summary>
        ImageList imageList;
        private const string OnlineHelpId = "MemoryLayoutEditor";
        #endregion

        #region Properties
        /// <summary>
        /// The setter always repaints from the new model, so assigning null fails inside UpdateUI.
        /// </summary>
        public ILertCalibrationHandle CalibrationHandle
        {
            get
            {
                return calibHandle;
            }

            set
            {
                calibHandle = value;
                UpdateUI();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because both later calls use the designer-created
        /// grids. InitializeUI is virtual and runs from this base constructor, so an override runs
        /// before the derived constructor's body and cannot rely on fields set there.
        /// </summary>
        public LertCalibrationHandle()
        {
            InitializeComponent();
            InitializeCustom();
            InitializeUI();

            //Register the control to onlineHelp F1 
            FunctionLibrary.OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        #endregion

        #region Methods
        #region public

        /// <summary>
        /// Implemented by subclasses to react when the user switches to another LERT version.
        /// </summary>
        public abstract void CalibrationMethodChanged(LertVersions newVersion);
        
        /// <summary>
        /// Writes localized header texts into row 0 of both range grids, widens columns to fit
        /// without ever shrinking them, sizes the properties grid and builds the error icon list.
        /// </summary>
        public virtual void InitializeUI()
        {
            emuRangesGrid.ColCount = 2;
            emuRangesGrid[0, COL_ADDRESS].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.StartAddress");
            emuRangesGrid[0, COL_SIZE].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.Size");
            emuRangesGrid.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.NoShrinking);
            flashRangesGrid.ColCount = 2;
            flashRangesGrid[0, COL_ADDRESS].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.StartAddress");
            flashRangesGrid[0, COL_SIZE].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.Size");
            flashRangesGrid.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.NoShrinking);

            emuRangesLabel.Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.EmuRanges");
            flashRangesLabel.Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.TargetFlashRanges");
            handleProperties.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.NoShrinking);
            UpdateGridControlDimensions(handleProperties);
            imageList = new ImageList();
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Image.MemoryEditors.Lert.InvalidSettings"));
        }

        /// <summary>
        /// True when either range grid has at least one selection, regardless of which rows are
        /// selected.
        /// </summary>
        public bool RangesSelected()
        {
            return emuRangesGrid.Selections.Count > 0 || flashRangesGrid.Selections.Count > 0;
        }

        // Eventhandling
        public void InitializeCustom()
        {
            // EmuRanges
            emuRangesGrid.CurrentCellEditingComplete += new EventHandler(emuRanges_OnCurrentCellEditingComplete);
            // Moving to another cell or leaving the grid ends any open edit, so the typed text is
            // committed instead of staying in the editor.
            emuRangesGrid.CurrentCellMoved += new GridCurrentCellMovedEventHandler(emuRanges_OnCurrentCellChanged);
            emuRangesGrid.LostFocus += new EventHandler(emuRanges_OnCurrentCellChanged);
            emuRangesGrid.KeyDown += new KeyEventHandler(emuRangesGrid_OnKeyDown);

            // FlashRanges
            flashRangesGrid.CurrentCellEditingComplete += new EventHandler(flashRanges_OnCurrentCellEditingComplete);
            flashRangesGrid.CurrentCellMoved += new GridCurrentCellMovedEventHandler(flashRanges_OnCurrentCellChanged);
            flashRangesGrid.LostFocus += new EventHandler(flashRanges_OnCurrentCellChanged);
            flashRangesGrid.KeyDown += new KeyEventHandler(flashRangesGrid_OnKeyDown);

            // Edits in the properties grid are handled by the abstract
            // OnCurrentCellEditingComplete of the subclass.
            handleProperties.CurrentCellEditingComplete += new EventHandler(OnCurrentCellEditingComplete);
            handleProperties.KeyDown += new KeyEventHandler(OnKeyDown);
            handleProperties.KeyUp += new KeyEventHandler(OnKeyUp);
            handleProperties.LostFocus += new EventHandler(OnLostFocus);
        }

        /// <summary>
        /// Needs calibHandle to be set. Refreshes sizes and range grids first, then the
        /// handle-level error marker.
        /// </summary>
        public virtual void UpdateUI()
        {
            UpdateGridControlDimensions(handleProperties);

            UpdateMemoryRegionsUI();

            // With any error the header cell of row 1 shows icon 0; otherwise it switches back to
            // a plain text cell and drops the image list.
            if (calibHandle.ErrorMessages.Count > 0)
            {
                handleProperties[COL_STARTINDEX, 0].CellType = "Image";
                handleProperties[COL_STARTINDEX, 0].ImageIndex = 0;
                handleProperties[COL_STARTINDEX, 0].ImageList = imageList;
            }
            else
            {
                handleProperties[COL_STARTINDEX, 0].CellType = "Text";
                handleProperties[COL_STARTINDEX, 0].ImageList = null;
            }

            // The tooltip is set in both branches; with no errors String.Join yields an empty
            // string, which clears the old messages.
            handleProperties[COL_STARTINDEX, 0].CellTipText = String.Join(Environment.NewLine, calibHandle.ErrorMessages);
            handleProperties.Refresh();
        }

        private void UpdateMemoryRegionsUI()
        {
            // One grid row per range; data starts at row 1 because row 0 is the header. With 3
            // ranges RowCount is 3, and rows 1 to 3 map to EmuRanges[0] to [2].
            emuRangesGrid.RowCount = calibHandle.EmuRanges.Count();
            int currRow = 1;
            foreach (IMemoryRange memRegion in calibHandle.EmuRanges)
            {
                // Address is padded to 8 hex digits and Size to at least 4; for example Address
                // 4096 and Size 255 show as "0x00001000" and "0x00FF", and larger sizes print more
                // digits.
                emuRangesGrid[currRow, COL_ADDRESS].Text = String.Format("0x{0}", memRegion.Address.ToString("X8"));
                emuRangesGrid[currRow, COL_SIZE].Text = String.Format("0x{0}", memRegion.Size.ToString("X4"));
                // The removal handlers read the selected range objects back from this column-0 Tag
                // through GridFunctions.GetSelectedItems.
                emuRangesGrid[currRow, 0].Tag = memRegion;

                if (memRegion.ErrorMessages.Count > 0)
                {
                    emuRangesGrid[currRow, 0].CellType = "Image";
                    emuRangesGrid[currRow, 0].ImageIndex = 0;
                    emuRangesGrid[currRow, 0].ImageList = imageList;
                    emuRangesGrid[currRow, 0].CellTipText = String.Join(Environment.NewLine, memRegion.ErrorMessages);
                }
                else
                {
                    emuRangesGrid[currRow, 0].CellType = "Text";
                    emuRangesGrid[currRow, 0].ImageList = null;
                    emuRangesGrid[currRow, 0].CellTipText = null;
                }
                currRow++;
            }
            emuRangesGrid.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.NoShrinking);
            UpdateGridControlDimensions(emuRangesGrid);
            emuRangesGrid.Refresh();

            // The flash grid is only rebuilt when the handle also implements
            // IFlashSpecificCalibrationHandle; otherwise its rows stay as they were.
            if (calibHandle is IFlashSpecificCalibrationHandle)
            {
                IFlashSpecificCalibrationHandle flashCalibHandle = calibHandle as IFlashSpecificCalibrationHandle;
                flashRangesGrid.RowCount = flashCalibHandle.TargetRanges.Count();
                currRow = 1;
                foreach (IMemoryRange memRegion in flashCalibHandle.TargetRanges)
                {
                    flashRangesGrid[currRow, COL_ADDRESS].Text = String.Format("0x{0}", memRegion.Address.ToString("X8"));
                    flashRangesGrid[currRow, COL_SIZE].Text = String.Format("0x{0}", memRegion.Size.ToString("X4"));
                    flashRangesGrid[currRow, 0].Tag = memRegion;
                    if (memRegion.ErrorMessages.Count > 0)
                    {
                        flashRangesGrid[currRow, 0].CellType = "Image";
                        flashRangesGrid[currRow, 0].ImageIndex = 0;
                        flashRangesGrid[currRow, 0].ImageList = imageList;
                        flashRangesGrid[currRow, 0].CellTipText = String.Join(Environment.NewLine, memRegion.ErrorMessages);
                    }
                    else
                    {
                        flashRangesGrid[currRow, 0].CellType = "Text";
                        flashRangesGrid[currRow, 0].ImageList = null;
                        flashRangesGrid[currRow, 0].CellTipText = null;
                    }
                    currRow++;
                }
                flashRangesGrid.Refresh();
                flashRanges.Refresh();
                flashRangesGrid.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.NoShrinking);
                UpdateGridControlDimensions(flashRangesGrid);
                flashRangesGrid.Refresh();
            }
        }

        /// <summary>
        /// Repaints the whole control from the model through UpdateUI.
        /// </summary>
        private void OnPlausibilityChecked()
        {
            UpdateUI();
        }

        /// <summary>
        /// Sums the heights of rows 0 to RowCount and the widths of columns 0 to ColCount, so
        /// header row and column are included. For example, a header and two data rows of 20 pixels
        /// each give a height of 60.
        /// </summary>
        private void UpdateGridControlDimensions(GridControl control)
        {
            int controlHeight = 0;
            for (int i = 0; i <= control.RowCount; i++)
            {
                controlHeight += control.GetRowHeight(i);
            }
            control.Height = controlHeight;
            int controlWidth = 0;
            for (int i = 0; i <= control.ColCount; i++)
            {
                controlWidth += control.GetColWidth(i);
            }
            control.Width = controlWidth;
        }

        #region Access Data

        // AddNewEmuRange
        public void OnAddEmuRange(object sender, EventArgs e)
        {
            // Appends a range through the model, then repaints so the new row appears.
            calibHandle.AddNewEmuRange();
            UpdateUI();
        }

        // RemoveEmuRanges
        public void OnRemoveEmuRanges(object sender, EventArgs e)
        {
            // Asks for confirmation only when something is selected; the removals are grouped
            // between BeginModification and EndModification so they are treated as one
            // modification.
            IMemoryRange[] selectedMemoryRegions = GridFunctions.GetSelectedItems<IMemoryRange>(emuRangesGrid, 0, false);
            if (selectedMemoryRegions.Length > 0 && CommonFunctions.RequestUserConfirmation("Text.LertCalibrationHandle.Menu.RemoveEmuRanges", "Text.Confirmation.EmuRanges.Remove"))
            {
                calibHandle.ModificationController.BeginModification();

                foreach (IMemoryRange memoryRegion in selectedMemoryRegions)
                {
                    calibHandle.RemoveEmuRange(memoryRegion);
                }

                calibHandle.ModificationController.EndModification();
                UpdateUI();
            }
        }

        // Context: EmuRange
        public void OnRemoveEmuAndFlashRange(object sender, EventArgs e)
        {

            // The handle may not be flash-specific; then flashCalibHandle is null and any selected
            // flash ranges are left untouched while emulation ranges are still removed.
            IFlashSpecificCalibrationHandle flashCalibHandle = calibHandle as IFlashSpecificCalibrationHandle;
            IMemoryRange[] selectedEmuRanges = GridFunctions.GetSelectedItems<IMemoryRange>(emuRangesGrid, 0, false);
            IMemoryRange[] selectedFlashRanges = GridFunctions.GetSelectedItems<IMemoryRange>(flashRangesGrid, 0, false);

            if (selectedEmuRanges.Length != 0 || selectedFlashRanges.Length != 0)
            {
                if (CommonFunctions.RequestUserConfirmation("Text.LertCalibrationHandle.Menu.RemoveEmuAndFlashRanges", "Text.Confirmation.EmuAndFlashRanges.Remove"))
                {
                    calibHandle.ModificationController.BeginModification();
                    foreach (IMemoryRange emuRange in selectedEmuRanges)
                    {
                        calibHandle.RemoveEmuRange(emuRange);
                    }
                    foreach (IMemoryRange flashRange in selectedFlashRanges)
                    {
                        if (flashCalibHandle != null)
                            flashCalibHandle.RemoveFlashRange(flashRange);
                    }
                    calibHandle.ModificationController.EndModification();
                    UpdateUI();
                }
            }
        }

        // Context: EmuRange
        public void OnCreateDefaultEmuRanges(object sender, EventArgs e)
        {
            // Only V3 configuration data can create defaults; for other handles the call does
            // nothing. When ranges already exist the user must confirm discarding them, and No
            // leaves everything unchanged.
            if (calibHandle is ILertV3ConfigData)
            {
                if (calibHandle.EmuRanges.Count > 0)
                {
                    IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                    string message = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandlesEditor.LoadDefaultCalibrationHandles");
                    if (messageForm.ShowDialog(message, message, ServiceProxy.ResourceService.LoadString("Text.CalibrationHandlesEditor.DiscardCurrentHandles"), ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning"), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                ((calibHandle as ILertV3ConfigData)).CreateDefaultEmuRanges();
                UpdateUI();
            }
        }

        /// <summary>
        /// Same confirmation pattern as OnCreateDefaultEmuRanges: only V3 data, and a No answer
        /// aborts before the model is touched.
        /// </summary>
        public void OnConvertEmuRangesToFixedSize(object sender, EventArgs e)
        {
            if (calibHandle is ILertV3ConfigData)
            {
                if (calibHandle.EmuRanges.Count > 0)
                {
                    IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                    string message = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.ContextConvertEmuRangesToFixedSize");
                    if (messageForm.ShowDialog(message, message, ServiceProxy.ResourceService.LoadString("Text.CalibrationHandlesEditor.DiscardCurrentHandles"), ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning"), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                ((calibHandle as ILertV3ConfigData)).ConvertEmuRangesToFixedSize();
                UpdateUI();
                
            }
        }
        // AddNewFlashRange
        public void OnAddFlashRange(object sender, EventArgs e)
        {
            // UpdateUI runs even when the handle is not flash-specific and nothing was added.
            IFlashSpecificCalibrationHandle flashCalibHandle = calibHandle as IFlashSpecificCalibrationHandle;
            if (flashCalibHandle != null)
            {
                flashCalibHandle.AddNewFlashRange();
            }
            UpdateUI();
        }

        #endregion

        private void emuRanges_OnCurrentCellChanged(object sender, EventArgs e)
        {
            emuRangesGrid.EndEdit();
        }

        private void emuRanges_OnCurrentCellEditingComplete(object sender, EventArgs e)
        {
            // Grid row minus one gives the model index, since row 0 is the header: an edit in row
            // 2 writes EmuRanges[1].
            int colIndex = emuRangesGrid.CurrentCell.ColIndex;
            int rowIndex = emuRangesGrid.CurrentCell.RowIndex - 1;
            string cellText = emuRangesGrid.CurrentCell.Renderer.ControlText;
            UInt32 newValue;
            switch (colIndex)
            {
                case COL_ADDRESS: // Address
                    // Text that cannot be parsed leaves the model unchanged, and the following
                    // redraw rewrites the cell from the model, discarding the typed text.
                    if (Converters.TryGetUIntValue(cellText, out newValue))
                    {
                        calibHandle.EmuRanges[rowIndex].Address = newValue;
                    }
                    break;
                case COL_SIZE:
                    if (Converters.TryGetUIntValue(cellText, out newValue))
                    {
                        calibHandle.EmuRanges[rowIndex].Size = newValue;
                    }
                    break;
            }
            // Only the range grids are redrawn here, so the handle-level error marker in
            // handleProperties is not refreshed by this edit.
            UpdateMemoryRegionsUI();
        }

        private void emuRangesGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete is swallowed so it cannot clear a cell; Enter ends the edit, which commits
            // the value into the model.
            if (e.KeyCode == Keys.Delete)
            {
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                emuRangesGrid.EndEdit();
            }
        }

        private void flashRangesGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                flashRangesGrid.EndEdit();
            }
        }

        private void flashRanges_OnCurrentCellChanged(object sender, EventArgs e)
        {
            flashRangesGrid.EndEdit();
        }

        private void flashRanges_OnCurrentCellEditingComplete(object sender, EventArgs e)
        {
            // Without a flash-specific handle there is no target range list to write into, so the
            // edit is ignored.
            if (!(calibHandle is IFlashSpecificCalibrationHandle))
                return;
            int colIndex = flashRangesGrid.CurrentCell.ColIndex;
            // Row 1 maps to TargetRanges[0], as in the emulation grid.
            int rowIndex = flashRangesGrid.CurrentCell.RowIndex - 1;
            string cellText = flashRangesGrid.CurrentCell.Renderer.ControlText;
            UInt32 newValue;
            IFlashSpecificCalibrationHandle flashCalibHandle = calibHandle as IFlashSpecificCalibrationHandle;
            switch (colIndex)
            {
                case COL_ADDRESS:
                    if (Converters.TryGetUIntValue(cellText, out newValue))
                    {
                        flashCalibHandle.TargetRanges[rowIndex].Address = newValue;
                    }
                    break;
                case COL_SIZE:
                    if (Converters.TryGetUIntValue(cellText, out newValue))
                    {
                        flashCalibHandle.TargetRanges[rowIndex].Size = newValue;
                    }
                    break;
            }
            UpdateMemoryRegionsUI();
        }

        /// <summary>
        /// Convert decimal unsigned number into hex string.
        /// </summary>
        /// <param name="ulDecNumber">number to convert</param>
        /// <returns>hex string</returns>
        protected string GetHexString(UInt64 ulDecNumber)
        {
            // Unlike the grid cells this is not padded: 255 becomes "0xFF" and 4096 becomes
            // "0x1000".
            string hexNumber = ulDecNumber.ToString("X");

            return "0x" + hexNumber;
        }

        protected void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Enter commits the properties grid edit so the subclass handler receives it.
                handleProperties.EndEdit();
            }
        }

        protected void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Repaints the whole control after every key release in the properties grid.
            this.Refresh();
        }

        protected void OnLostFocus(object sender, EventArgs e)
        {
            // Leaving the properties grid commits any pending edit.
            handleProperties.EndEdit();
        }

        /// <summary>
        /// Subclasses map edits in handleProperties back onto their own handle model.
        /// </summary>
        protected abstract void OnCurrentCellEditingComplete(object sender, EventArgs e);

        #endregion

        #endregion

    }
}
