namespace DORSAVEL.XCT.GUI.BypassEditor.Controls
{
    partial class BypassEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblShowDifferences;
        private Syncfusion.Windows.Forms.Grid.GridControl gridControl;
        private System.Windows.Forms.Button defaultButton;
        private System.Windows.Forms.ComboBox cbDifferences;
        private Dorsavel.Base.UI.Framework.Help.HelpGrabber.HelpGrabber helpGrabber1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.cbDifferences = new System.Windows.Forms.ComboBox();
            this.lblShowDifferences = new System.Windows.Forms.Label();
            this.gridControl = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.defaultButton = new System.Windows.Forms.Button();
            this.helpGrabber1 = new Dorsavel.Base.UI.Framework.Help.HelpGrabber.HelpGrabber(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 28);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.cbDifferences, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblShowDifferences, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(474, 28);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // cbDifferences
            // 
            this.cbDifferences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDifferences.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDifferences.FormattingEnabled = true;
            this.cbDifferences.Location = new System.Drawing.Point(100, 3);
            this.cbDifferences.Name = "cbDifferences";
            this.cbDifferences.Size = new System.Drawing.Size(371, 21);
            this.cbDifferences.TabIndex = 2;
            this.cbDifferences.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            this.cbDifferences.DropDown += new System.EventHandler(this.OnDropDown);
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
            // gridControl
            // 
            this.gridControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            gridBaseStyle1.Name = "Row Header";
            gridBaseStyle1.StyleInfo.BaseStyle = "Header";
            gridBaseStyle1.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle2.Name = "Column Header";
            gridBaseStyle2.StyleInfo.BaseStyle = "Header";
            gridBaseStyle2.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Right;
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
            this.gridControl.Location = new System.Drawing.Point(0, 34);
            this.gridControl.Name = "gridControl";
            this.gridControl.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridControl.Properties.ColHeaders = false;
            this.gridControl.Properties.RowHeaders = false;
            this.gridControl.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
            this.gridControl.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAll;
            this.gridControl.Size = new System.Drawing.Size(474, 227);
            this.gridControl.SmartSizeBox = false;
            this.gridControl.TabIndex = 1;
            this.gridControl.Text = "gridControl1";
            this.gridControl.ThemesEnabled = true;
            this.gridControl.Resize += new System.EventHandler(this.OnResize);
            this.gridControl.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
            this.gridControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.gridControl.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
            // 
            // defaultButton
            // 
            this.defaultButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultButton.BackColor = System.Drawing.Color.Transparent;
            this.defaultButton.Location = new System.Drawing.Point(390, 267);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.defaultButton.Size = new System.Drawing.Size(84, 23);
            this.defaultButton.TabIndex = 3;
            this.defaultButton.Text = "Set to default";
            this.defaultButton.UseVisualStyleBackColor = false;
            this.defaultButton.Click += new System.EventHandler(this.OnSetToDefault);
            // 
            // helpGrabber1
            // 
            this.helpGrabber1.AssociatedControl = this;
            this.helpGrabber1.HelpNamespace = "XCT_BypassEditor";
            this.helpGrabber1.NamePrefix = "";
            // 
            // BypassEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.panel1);
            this.Name = "BypassEditor";
            this.Size = new System.Drawing.Size(474, 314);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
