/*
 * Shows and edits two kinds of configuration. LertV3CalibrationHandle fills a one-row grid from an
 * ILertV3ConfigData: a status cell, the decimal minimum and maximum handle range, and the hex
 * minimum and maximum handle size. It writes each parsed edit back to the model and is visible
 * only for version V30. MultipleSelectionDialog lists possible values with check boxes.
 * ConfigureComponent must run before the dialog is shown, to load the items and check those whose
 * keys appear in a comma-separated string. After OK, SelectedConfiguration turns the checked names
 * back into keys, using the same comma format.
 */
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.CommonFiles;
using DORSAVEL.XCT.GUI.MemoryEditors.Controls;
using FunctionLibrary;
using Syncfusion.Windows.Forms.Grid;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.MemoryEditors.Controls
{
    [System.ComponentModel.DesignerCategory("Code")]
    class LertV3CalibrationHandle : LertCalibrationHandle
    {
        public LertV3CalibrationHandle() : base()
        {
        }

        public override void InitializeUI()
        {
            // Row 0 and column 0 are headers, so the five data columns are status, minimum handle,
            // maximum handle, minimum size and maximum size, in that order.
            handleProperties.ColCount = 5;

            handleProperties[0, 1].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Status");
            handleProperties[0, 2].Text = ServiceProxy.ResourceService.LoadString("Text.LertEditor.MinHandle");
            handleProperties[0, 3].Text = ServiceProxy.ResourceService.LoadString("Text.LertEditor.MaxHandle");
            handleProperties[0, 4].Text = ServiceProxy.ResourceService.LoadString("Text.LertEditor.MinSize");
            handleProperties[0, 5].Text = ServiceProxy.ResourceService.LoadString("Text.LertEditor.MaxSize");

            handleProperties.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.IncludeHeaders);

            // These flash-range controls come from the base control and have no use in the V3
            // layout, so they are hidden.
            flashRangesGrid.Hide();
            this.handleLabel.Hide();
            this.flashRangesLabel.Hide();

            // Moving to another cell ends the edit in progress, so a typed value does not stay
            // open in the cell that was left.
            handleProperties.CurrentCellMoved += OnCurrentCellChanged;
            // Assigning a new, empty menu leaves right-click with no entries.
            ContextMenuStrip = new ContextMenuStrip();
            base.InitializeUI();
        }

        public override void UpdateUI()
        {
            // When the handle is not V3 configuration data, nothing is refreshed, not even
            // base.UpdateUI.
            var calibHandle = this.calibHandle as ILertV3ConfigData;
            if (calibHandle == null) return;

            this.handleProperties.RowCount = 1;

            // The status cell is first reset to the OK colour with no tip, so an error shown by an
            // earlier update does not linger once the messages are gone.
            handleProperties[1, 1].BackColor = GridFunctions.GetCellBackgroundColor(MemorySegmentStatus.OK);
            handleProperties[1, 1].CellTipText = null;

            handleProperties[1, 2].Text = calibHandle.MinimumHandleRange.ToString();
            handleProperties[1, 3].Text = calibHandle.MaximumHandleRange.ToString();
            // Sizes are shown as hex and ranges as decimal, but the edit path parses every column
            // with the same Converters.TryGetULongValue.
            handleProperties[1, 4].Text = GetHexString(calibHandle.MinimumHandleSize);
            handleProperties[1, 5].Text = GetHexString(calibHandle.MaximumHandleSize);

            // Any error message turns the status cell to the error colour, and the tooltip lists
            // all messages, one per line.
            if (calibHandle.ErrorMessages.Count > 0)
            {
                handleProperties[1, 1].BackColor = GridFunctions.GetCellBackgroundColor(MemorySegmentStatus.Error);
                handleProperties[1, 1].CellTipText = String.Join(Environment.NewLine, calibHandle.ErrorMessages);
            }
            this.handleProperties[1, 1].Text = GetStatusText(calibHandle.Status);
            handleProperties.ColWidths.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.IncludeHeaders);

            base.UpdateUI();
        }

        private string GetStatusText(LertV3StatusType status)
        {
            // The resource key is built from the enum member's name, so every LertV3StatusType
            // value needs a matching "Text.LertEditor.Status.<name>" entry.
            return ServiceProxy.ResourceService.LoadString("Text.LertEditor.Status." + status.ToString());
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            this.handleProperties.EndEdit();
        }

        protected override void OnCurrentCellEditingComplete(object sender, System.EventArgs e)
        {
            var colIndex = handleProperties.CurrentCell.ColIndex;
            var calibHandle = this.calibHandle as ILertV3ConfigData;
            var value = handleProperties.CurrentCell.Renderer.ControlText;
            ulong numberValue;

            // Column 1 (status) has no case, so finishing an edit there changes nothing in the
            // model.
            switch (colIndex)
            {
                case 2:
                    // On a parse failure the cell text is restored from the model, so text that
                    // cannot be parsed is not left showing a value the model does not hold.
                    if (Converters.TryGetULongValue(value, out numberValue))
                    {
                        calibHandle.MinimumHandleRange = numberValue;
                    }
                    else
                    {
                        handleProperties[1, colIndex].Text = calibHandle.MinimumHandleRange.ToString();
                    }
                    break;
                case 3:
                    if (Converters.TryGetULongValue(value, out numberValue))
                    {
                        calibHandle.MaximumHandleRange = numberValue;
                    }
                    else
                    {
                        handleProperties[1, colIndex].Text = calibHandle.MaximumHandleRange.ToString();
                    }
                    break;
                case 4:
                    if (Converters.TryGetULongValue(value, out numberValue))
                    {
                        calibHandle.MinimumHandleSize = numberValue;
                    }
                    else
                    {
                        handleProperties[1, colIndex].Text = GetHexString(calibHandle.MinimumHandleSize);
                    }
                    break;
                case 5:
                    if (Converters.TryGetULongValue(value, out numberValue))
                    {
                        calibHandle.MaximumHandleSize = numberValue;
                    }
                    else
                    {
                        handleProperties[1, colIndex].Text = GetHexString(calibHandle.MaximumHandleSize);
                    }
                    break;
            }
        }

        public override void CalibrationMethodChanged(LertVersions newVersion)
        {
            // Only V30 shows this control; any other version hides it.
            if (newVersion == LertVersions.V30)
            {
                this.Show();
            }
            else
            {
                this.Hide();
            }
        }
    }

    public class MultipleSelectionDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckedListBox SELECTIONS;
        private System.Windows.Forms.Button SELECT;
        private System.Windows.Forms.Button CANCEL;
        /// <summary>
        /// The feature's IsOptional flag decides whether leaving every item unchecked is allowed.
        /// </summary>
        private ITraceConfigFeature featureModel;

        public MultipleSelectionDialog(ITraceConfigFeature model)
        {
            featureModel=model;
            InitializeComponent();

            SELECT.Text = ServiceProxy.ResourceService.LoadString("Text.MultipleSelectionDialogButton.OK");
            CANCEL.Text = ServiceProxy.ResourceService.LoadString("Text.MultipleSelectionDialogButton.Cancel");
        }

        public string WindowTitle
        {
            get
            {
                return this.Text;
            }

            set
            {
                this.Text = value;
            }
        }

        public void ResourceIdent(string selectedIdent)
        {
            // The comparison is exact, so any other ident, including null, gets the bus-slave
            // title.
            if (selectedIdent == "XETK.ConfigFeature.BusMaster")
            {
                WindowTitle =
                    ServiceProxy.ResourceService.LoadString(
                        "Text.TraceObservationSelection.UserInformationBusMasters");
            }
            else
            {
                WindowTitle =
                    ServiceProxy.ResourceService.LoadString(
                        "Text.TraceObservationSelection.UserInformationBusSlaves");
            }
        }

        public void ConfigureComponent(string selectedIdent, ITraceConfigValue[] possibleValues, string selectedValues)
        {
            ResourceIdent(selectedIdent);

            // Keys are split on commas and trimmed before comparing. For example, "A, B" gives "A"
            // and " B", and the second is matched as "B".
            string[] values = selectedValues.Split(new[] { ',' });

            var items = SELECTIONS.Items;
            items.Clear();
            int index = 0;
            foreach (var possibleValue in possibleValues)
            {
                // Items are added in the order of possibleValues and index advances once per
                // value, so index is always the position of the item just added. The item shows
                // the resource text, but matching uses the Key.
                items.Add(ServiceProxy.ResourceService.LoadString(possibleValue.Name));
                foreach (var value in values)
                {
                    var currentValue = value.Trim();

                    if (possibleValue.Key == currentValue)
                    {
                        SELECTIONS.SetItemChecked(index, true);
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Get the selected configuration (if it has been defined).
        /// </summary>
        /// <param name="name2Key">maps the displayed item names to their keys.</param>
        public string SelectedConfiguration(System.Collections.Generic.Dictionary<string, string> name2Key)
        {
            // For an optional feature with nothing checked, the result is the key of the resource
            // "ignore" text. name2Key must contain that text, or the Dictionary indexer throws
            // KeyNotFoundException.
            if (featureModel.IsOptional &&
            SELECTIONS.CheckedItems.Count==0)
            {
                var noSelection = ServiceProxy.ResourceService.LoadString("XETK.ConfigFeature.Value.Ignore");
                return name2Key[noSelection];
            }

            System.Text.StringBuilder output = new System.Text.StringBuilder();
            // Checked keys are joined with ", " in list order. For example, keys K1 and K2 give
            // "K1, K2", which ConfigureComponent can read back.
            for (int i = 0; i < SELECTIONS.CheckedItems.Count; i++)
            {
                if (i > 0)
                {
                    output.Append(", ");
                }

                output.Append(name2Key[SELECTIONS.CheckedItems[i].ToString()]);
            }

            return output.ToString();
        }

        /// <summary>
        /// This is wired to both Click and SelectedIndexChanged. For a feature that is not
        /// optional, OK is enabled only while at least one item is checked.
        /// </summary>
        private void SELECTIONS_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (featureModel.IsOptional) return;

            if (SELECTIONS.CheckedItems.Count==0)
            {
                SELECT.Enabled=false;
            }
            else
            {
                SELECT.Enabled = true;
            }

        }

        /// <summary>
        /// Only the right and bottom edges are pulled back into the working area. For example, with
        /// Left 1800, Width 246 and a right edge of 1920, deltaX is 126 and Left becomes 1674.
        /// </summary>
        public void EnsureScreenVisibility()
        {
            Screen screen = Screen.FromRectangle(Bounds);
            if (screen != null)
            {
                int deltaX = Left + Width - screen.WorkingArea.Right;
                if (deltaX > 0)
                    Left = Left - deltaX;
                int deltaY = Top + Height - screen.WorkingArea.Bottom;
                if (deltaY > 0)
                    Top = Top - deltaY;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// StartPosition is Manual, so the caller places the dialog. AcceptButton and CancelButton
        /// make Enter and Esc close it with OK and Cancel. The constructor later replaces the
        /// literal button texts with resource strings.
        /// </summary>
        private void InitializeComponent()
        {
            this.SELECTIONS = new System.Windows.Forms.CheckedListBox();
            this.SELECT = new System.Windows.Forms.Button();
            this.CANCEL = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SELECTIONS
            // 
            this.SELECTIONS.BackColor = System.Drawing.SystemColors.Window;
            this.SELECTIONS.CheckOnClick = true;
            this.SELECTIONS.FormattingEnabled = true;
            this.SELECTIONS.Location = new System.Drawing.Point(12, 12);
            this.SELECTIONS.Name = "SELECTIONS";
            this.SELECTIONS.Size = new System.Drawing.Size(141, 109);
            this.SELECTIONS.TabIndex = 0;
            this.SELECTIONS.Click += new System.EventHandler(this.SELECTIONS_SelectedIndexChanged);
            this.SELECTIONS.SelectedIndexChanged += new System.EventHandler(this.SELECTIONS_SelectedIndexChanged);
            // 
            // SELECT
            // 
            this.SELECT.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.SELECT.Location = new System.Drawing.Point(159, 12);
            this.SELECT.Name = "SELECT";
            this.SELECT.Size = new System.Drawing.Size(75, 23);
            this.SELECT.TabIndex = 1;
            this.SELECT.Text = "OK";
            this.SELECT.UseVisualStyleBackColor = true;
            // 
            // CANCEL
            // 
            this.CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CANCEL.Location = new System.Drawing.Point(159, 41);
            this.CANCEL.Name = "CANCEL";
            this.CANCEL.Size = new System.Drawing.Size(75, 23);
            this.CANCEL.TabIndex = 2;
            this.CANCEL.Text = "Cancel";
            this.CANCEL.UseVisualStyleBackColor = true;
            // 
            // MultipleSelectionDialog
            // 
            this.AcceptButton = this.SELECT;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.CANCEL;
            this.ClientSize = new System.Drawing.Size(246, 132);
            this.Controls.Add(this.CANCEL);
            this.Controls.Add(this.SELECT);
            this.Controls.Add(this.SELECTIONS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipleSelectionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Please select ...";
            this.ResumeLayout(false);

        }
    }
}
