namespace DORSAVEL.XCT.GUI.MemoryEditors.Controls
{
    partial class LertCalibrationHandle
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

        private void InitializeComponent()
        {
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle5 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle6 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle7 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle8 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle9 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle10 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle11 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle12 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            this.handleLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.rangeLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.emuRanges = new System.Windows.Forms.FlowLayoutPanel();
            this.emuRangesLabel = new System.Windows.Forms.Label();
            this.emuRangesGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.flashRanges = new System.Windows.Forms.FlowLayoutPanel();
            this.flashRangesLabel = new System.Windows.Forms.Label();
            this.flashRangesGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.handleLabel = new System.Windows.Forms.Label();
            this.handleProperties = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.handleLayoutPanel.SuspendLayout();
            this.rangeLayoutPanel.SuspendLayout();
            this.emuRanges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.emuRangesGrid)).BeginInit();
            this.flashRanges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flashRangesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.handleProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // handleLayoutPanel
            // 
            this.handleLayoutPanel.AutoSize = true;
            this.handleLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.handleLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.handleLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.handleLayoutPanel.ColumnCount = 1;
            this.handleLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.handleLayoutPanel.Controls.Add(this.rangeLayoutPanel, 0, 2);
            this.handleLayoutPanel.Controls.Add(this.handleLabel, 0, 0);
            this.handleLayoutPanel.Controls.Add(this.handleProperties, 0, 1);
            this.handleLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.handleLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.handleLayoutPanel.Name = "handleLayoutPanel";
            this.handleLayoutPanel.RowCount = 3;
            this.handleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.handleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.handleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.handleLayoutPanel.Size = new System.Drawing.Size(567, 155);
            this.handleLayoutPanel.TabIndex = 0;
            // 
            // rangeLayoutPanel
            // 
            this.rangeLayoutPanel.AutoSize = true;
            this.rangeLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rangeLayoutPanel.ColumnCount = 1;
            this.rangeLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.rangeLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.rangeLayoutPanel.Controls.Add(this.emuRanges, 0, 0);
            this.rangeLayoutPanel.Controls.Add(this.flashRanges, 1, 0);
            this.rangeLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.rangeLayoutPanel.Location = new System.Drawing.Point(3, 83);
            this.rangeLayoutPanel.Name = "rangeLayoutPanel";
            this.rangeLayoutPanel.RowCount = 1;
            this.rangeLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.rangeLayoutPanel.Size = new System.Drawing.Size(424, 69);
            this.rangeLayoutPanel.TabIndex = 1;
            // 
            // emuRanges
            // 
            this.emuRanges.AutoSize = true;
            this.emuRanges.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.emuRanges.BackColor = System.Drawing.SystemColors.Window;
            this.emuRanges.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.emuRanges.Controls.Add(this.emuRangesLabel);
            this.emuRanges.Controls.Add(this.emuRangesGrid);
            this.emuRanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.emuRanges.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.emuRanges.Location = new System.Drawing.Point(3, 3);
            this.emuRanges.Name = "emuRanges";
            this.emuRanges.Size = new System.Drawing.Size(206, 63);
            this.emuRanges.TabIndex = 0;
            // 
            // emuRangesLabel
            // 
            this.emuRangesLabel.AutoSize = true;
            this.emuRangesLabel.Location = new System.Drawing.Point(3, 0);
            this.emuRangesLabel.Name = "emuRangesLabel";
            this.emuRangesLabel.Size = new System.Drawing.Size(35, 13);
            this.emuRangesLabel.TabIndex = 1;
            this.emuRangesLabel.Text = "label1";
            // 
            // emuRangesGrid
            // 
            this.emuRangesGrid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            gridBaseStyle1.Name = "Standard";
            gridBaseStyle1.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle1.StyleInfo.WrapText = false;
            gridBaseStyle2.Name = "Header";
            gridBaseStyle2.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle2.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle2.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle2.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle2.StyleInfo.CellType = "Header";
            gridBaseStyle2.StyleInfo.Font.Bold = false;
            gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle2.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridBaseStyle3.Name = "Row Header";
            gridBaseStyle3.StyleInfo.BaseStyle = "Header";
            gridBaseStyle3.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle3.StyleInfo.Font.Bold = false;
            gridBaseStyle3.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle3.StyleInfo.WrapText = false;
            gridBaseStyle4.Name = "Column Header";
            gridBaseStyle4.StyleInfo.BaseStyle = "Header";
            gridBaseStyle4.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle4.StyleInfo.Font.Bold = false;
            gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            gridBaseStyle4.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle4.StyleInfo.WrapText = false;
            this.emuRangesGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.emuRangesGrid.ColCount = 2;
            this.emuRangesGrid.HScrollBehavior = Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Automatic;
            this.emuRangesGrid.Location = new System.Drawing.Point(3, 16);
            this.emuRangesGrid.Name = "emuRangesGrid";
            this.emuRangesGrid.NumberedColHeaders = false;
            this.emuRangesGrid.NumberedRowHeaders = false;
            this.emuRangesGrid.OptimizeDrawBackground = false;
            this.emuRangesGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.emuRangesGrid.RowCount = 1;
            this.emuRangesGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeIntoCode;
            this.emuRangesGrid.ShowRowHeaderErroricon = true;
            this.emuRangesGrid.Size = new System.Drawing.Size(200, 44);
            this.emuRangesGrid.SmartSizeBox = false;
            this.emuRangesGrid.TabIndex = 2;
            this.emuRangesGrid.ThemesEnabled = true;
            this.emuRangesGrid.VScrollBehavior = Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Automatic;
            // 
            // flashRanges
            // 
            this.flashRanges.AutoSize = true;
            this.flashRanges.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flashRanges.BackColor = System.Drawing.SystemColors.Window;
            this.flashRanges.Controls.Add(this.flashRangesLabel);
            this.flashRanges.Controls.Add(this.flashRangesGrid);
            this.flashRanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flashRanges.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flashRanges.Location = new System.Drawing.Point(215, 3);
            this.flashRanges.Name = "flashRanges";
            this.flashRanges.Size = new System.Drawing.Size(206, 63);
            this.flashRanges.TabIndex = 1;
            // 
            // flashRangesLabel
            // 
            this.flashRangesLabel.AutoSize = true;
            this.flashRangesLabel.Location = new System.Drawing.Point(3, 0);
            this.flashRangesLabel.Name = "flashRangesLabel";
            this.flashRangesLabel.Size = new System.Drawing.Size(35, 13);
            this.flashRangesLabel.TabIndex = 1;
            this.flashRangesLabel.Text = "label2";
            // 
            // flashRangesGrid
            // 
            this.flashRangesGrid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            gridBaseStyle5.Name = "Standard";
            gridBaseStyle5.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle5.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle5.StyleInfo.WrapText = false;
            gridBaseStyle6.Name = "Header";
            gridBaseStyle6.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle6.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle6.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle6.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle6.StyleInfo.CellType = "Header";
            gridBaseStyle6.StyleInfo.Font.Bold = false;
            gridBaseStyle6.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle6.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridBaseStyle7.Name = "Row Header";
            gridBaseStyle7.StyleInfo.BaseStyle = "Header";
            gridBaseStyle7.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle7.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle7.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle7.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle7.StyleInfo.Font.Bold = false;
            gridBaseStyle7.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle7.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle7.StyleInfo.WrapText = false;
            gridBaseStyle8.Name = "Column Header";
            gridBaseStyle8.StyleInfo.BaseStyle = "Header";
            gridBaseStyle8.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle8.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle8.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle8.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle8.StyleInfo.Font.Bold = false;
            gridBaseStyle8.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            gridBaseStyle8.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle8.StyleInfo.WrapText = false;
            this.flashRangesGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle5,
            gridBaseStyle6,
            gridBaseStyle7,
            gridBaseStyle8});
            this.flashRangesGrid.ColCount = 2;
            this.flashRangesGrid.HScrollBehavior = Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Automatic;
            this.flashRangesGrid.Location = new System.Drawing.Point(3, 16);
            this.flashRangesGrid.Name = "flashRangesGrid";
            this.flashRangesGrid.NumberedColHeaders = false;
            this.flashRangesGrid.NumberedRowHeaders = false;
            this.flashRangesGrid.OptimizeDrawBackground = false;
            this.flashRangesGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.flashRangesGrid.RowCount = 1;
            this.flashRangesGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeIntoCode;
            this.flashRangesGrid.ShowRowHeaderErroricon = true;
            this.flashRangesGrid.Size = new System.Drawing.Size(200, 44);
            this.flashRangesGrid.SmartSizeBox = false;
            this.flashRangesGrid.TabIndex = 2;
            this.flashRangesGrid.ThemesEnabled = true;
            this.flashRangesGrid.VScrollBehavior = Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Automatic;
            // 
            // handleLabel
            // 
            this.handleLabel.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.handleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.handleLabel.Location = new System.Drawing.Point(3, 0);
            this.handleLabel.Name = "handleLabel";
            this.handleLabel.Size = new System.Drawing.Size(561, 20);
            this.handleLabel.TabIndex = 2;
            this.handleLabel.Text = "label1";
            this.handleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // handleProperties
            // 
            gridBaseStyle9.Name = "Standard";
            gridBaseStyle9.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle9.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle9.StyleInfo.WrapText = false;
            gridBaseStyle10.Name = "Header";
            gridBaseStyle10.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle10.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle10.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle10.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle10.StyleInfo.CellType = "Header";
            gridBaseStyle10.StyleInfo.Font.Bold = false;
            gridBaseStyle10.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle10.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridBaseStyle11.Name = "Row Header";
            gridBaseStyle11.StyleInfo.BaseStyle = "Header";
            gridBaseStyle11.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle11.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle11.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle11.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle11.StyleInfo.Font.Bold = false;
            gridBaseStyle11.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle11.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle11.StyleInfo.WrapText = false;
            gridBaseStyle12.Name = "Column Header";
            gridBaseStyle12.StyleInfo.BaseStyle = "Header";
            gridBaseStyle12.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle12.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle12.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle12.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
            gridBaseStyle12.StyleInfo.Font.Bold = false;
            gridBaseStyle12.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            gridBaseStyle12.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle12.StyleInfo.WrapText = false;
            this.handleProperties.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle9,
            gridBaseStyle10,
            gridBaseStyle11,
            gridBaseStyle12});
            this.handleProperties.ColCount = 6;
            this.handleProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.handleProperties.Location = new System.Drawing.Point(3, 23);
            this.handleProperties.Name = "handleProperties";
            this.handleProperties.NumberedColHeaders = false;
            this.handleProperties.NumberedRowHeaders = false;
            this.handleProperties.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.handleProperties.Properties.PrintColHeader = false;
            this.handleProperties.Properties.PrintRowHeader = false;
            this.handleProperties.RowCount = 1;
            this.handleProperties.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeIntoCode;
            this.handleProperties.ShowRowHeaderErroricon = true;
            this.handleProperties.Size = new System.Drawing.Size(561, 54);
            this.handleProperties.SmartSizeBox = false;
            this.handleProperties.TabIndex = 0;
            this.handleProperties.ThemesEnabled = true;
            // 
            // LertCalibrationHandle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.handleLayoutPanel);
            this.Name = "LertCalibrationHandle";
            this.Size = new System.Drawing.Size(567, 155);
            this.handleLayoutPanel.ResumeLayout(false);
            this.handleLayoutPanel.PerformLayout();
            this.rangeLayoutPanel.ResumeLayout(false);
            this.rangeLayoutPanel.PerformLayout();
            this.emuRanges.ResumeLayout(false);
            this.emuRanges.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.emuRangesGrid)).EndInit();
            this.flashRanges.ResumeLayout(false);
            this.flashRanges.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flashRangesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.handleProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel handleLayoutPanel;
        protected Syncfusion.Windows.Forms.Grid.GridControl handleProperties;
        protected Syncfusion.Windows.Forms.Grid.GridControl emuRangesGrid;
        protected Syncfusion.Windows.Forms.Grid.GridControl flashRangesGrid;
        protected System.Windows.Forms.Label emuRangesLabel;
        protected System.Windows.Forms.Label flashRangesLabel;
        protected System.Windows.Forms.Label handleLabel;
        private System.Windows.Forms.TableLayoutPanel rangeLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel emuRanges;
        private System.Windows.Forms.FlowLayoutPanel flashRanges;
    }
}
