namespace DORSAVEL.XCT.GUI.XCPLoggerEditor
{
    partial class LoggerEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblShowDifferences = new System.Windows.Forms.Label();
            this._cbDifferences = new System.Windows.Forms.ComboBox();
            this._gridControl = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(608, 28);
            this.panel1.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblShowDifferences, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._cbDifferences, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(608, 28);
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
            // _cbDifferences
            // 
            this._cbDifferences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._cbDifferences.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbDifferences.FormattingEnabled = true;
            this._cbDifferences.Location = new System.Drawing.Point(100, 3);
            this._cbDifferences.Name = "_cbDifferences";
            this._cbDifferences.Size = new System.Drawing.Size(505, 21);
            this._cbDifferences.TabIndex = 1;
            this._cbDifferences.DropDown += new System.EventHandler(this.OnDropDown);
            this._cbDifferences.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // _gridControl
            // 
            gridBaseStyle1.Name = "Header";
            gridBaseStyle1.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle1.StyleInfo.CellType = "Header";
            gridBaseStyle1.StyleInfo.Font.Bold = true;
            gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle1.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridBaseStyle2.Name = "Standard";
            gridBaseStyle2.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle2.StyleInfo.WrapText = false;
            gridBaseStyle3.Name = "Column Header";
            gridBaseStyle3.StyleInfo.BaseStyle = "Header";
            gridBaseStyle3.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            gridBaseStyle4.Name = "Row Header";
            gridBaseStyle4.StyleInfo.BaseStyle = "Header";
            gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle4.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            this._gridControl.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this._gridControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._gridControl.ColCount = 3;
            this._gridControl.DefaultRowHeight = 18;
            this._gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gridControl.Location = new System.Drawing.Point(0, 28);
            this._gridControl.Name = "_gridControl";
            this._gridControl.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this._gridControl.Properties.ColHeaders = false;
            this._gridControl.Properties.RowHeaders = false;
            this._gridControl.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
            this._gridControl.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
            this._gridControl.ShowColumnHeaders = false;
            this._gridControl.ShowRowHeaders = false;
            this._gridControl.Size = new System.Drawing.Size(608, 539);
            this._gridControl.SmartSizeBox = false;
            this._gridControl.TabIndex = 3;
            this._gridControl.Text = "gridControl1";
            this._gridControl.ThemesEnabled = true;
            this._gridControl.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
            this._gridControl.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
            this._gridControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            // 
            // LoggerEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gridControl);
            this.Controls.Add(this.panel1);
            this.Name = "LoggerEditor";
            this.Size = new System.Drawing.Size(608, 567);
            this.Resize += new System.EventHandler(this.OnResize);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblShowDifferences;
        private System.Windows.Forms.ComboBox _cbDifferences;
        private Syncfusion.Windows.Forms.Grid.GridControl _gridControl;
    }
}
