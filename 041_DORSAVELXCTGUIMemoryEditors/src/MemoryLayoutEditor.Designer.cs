namespace DORSAVEL.XCT.GUI.MemoryEditors {
	partial class MemoryLayoutEditor {
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			this.gridControl = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.TraceWindowPanel = new System.Windows.Forms.Panel();
			this.MemoryLayoutPanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this._menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddNewSegment = new System.Windows.Forms.ToolStripMenuItem();
			this._menuRemoveSegments = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this._menuCreateDefaultMemoryLayout = new System.Windows.Forms.ToolStripMenuItem();
			this.memorySegmentTitlePanel = new System.Windows.Forms.Panel();
			this.memorySegmentsTitle = new System.Windows.Forms.Label();
			this.innerUpperSplitContainer = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
			this.outerSplitContainer = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
			this.LertV3Panel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			this.MemoryLayoutPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.memorySegmentTitlePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.innerUpperSplitContainer)).BeginInit();
			this.innerUpperSplitContainer.Panel1.SuspendLayout();
			this.innerUpperSplitContainer.Panel2.SuspendLayout();
			this.innerUpperSplitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.outerSplitContainer)).BeginInit();
			this.outerSplitContainer.Panel1.SuspendLayout();
			this.outerSplitContainer.Panel2.SuspendLayout();
			this.outerSplitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridControl
			// 
			this.gridControl.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)(Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Shift | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend));
			gridBaseStyle1.Name = "Header";
			gridBaseStyle1.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle1.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle1.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle1.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle1.StyleInfo.CellType = "Header";
			gridBaseStyle1.StyleInfo.Font.Bold = false;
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
			this.gridControl.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
			this.gridControl.ColCount = 12;
			this.gridControl.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(1, 100),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(5, 75),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(6, 75),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(7, 75),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(8, 75)});
			this.gridControl.DefaultRowHeight = 18;
			this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl.Location = new System.Drawing.Point(0, 0);
			this.gridControl.Margin = new System.Windows.Forms.Padding(4);
			this.gridControl.Name = "gridControl";
			this.gridControl.NumberedColHeaders = false;
			this.gridControl.NumberedRowHeaders = false;
			this.gridControl.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridControl.RowCount = 100;
			this.gridControl.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.gridControl.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.gridControl.Size = new System.Drawing.Size(1008, 155);
			this.gridControl.SmartSizeBox = false;
			this.gridControl.TabIndex = 0;
			this.gridControl.Text = "GridControl";
			this.gridControl.ThemesEnabled = true;
			this.gridControl.ResizingColumns += new Syncfusion.Windows.Forms.Grid.GridResizingColumnsEventHandler(this.OnResizeGridControlColumns);
			this.gridControl.CurrentCellActivating += new Syncfusion.Windows.Forms.Grid.GridCurrentCellActivatingEventHandler(this.OnCurrentCellActivating);
			this.gridControl.CurrentCellChanged += new System.EventHandler(this.OnCurrentCellChanged);
			this.gridControl.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
			this.gridControl.CurrentCellValidateString += new Syncfusion.Windows.Forms.Grid.GridCurrentCellValidateStringEventHandler(this.CurrentCellValidateString);
			this.gridControl.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.gridControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridKeyUp);
			this.gridControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_MemoryLayoutGridControl_MouseDown);
			this.gridControl.Resize += new System.EventHandler(this.OnResizeGridControl);
			// 
			// TraceWindowPanel
			// 
			this.TraceWindowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TraceWindowPanel.Location = new System.Drawing.Point(0, 0);
			this.TraceWindowPanel.Margin = new System.Windows.Forms.Padding(4);
			this.TraceWindowPanel.Name = "TraceWindowPanel";
			this.TraceWindowPanel.Size = new System.Drawing.Size(1008, 178);
			this.TraceWindowPanel.TabIndex = 1;
			// 
			// MemoryLayoutPanel
			// 
			this.MemoryLayoutPanel.Controls.Add(this.panel1);
			this.MemoryLayoutPanel.Controls.Add(this.menuStrip1);
			this.MemoryLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MemoryLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.MemoryLayoutPanel.Margin = new System.Windows.Forms.Padding(4);
			this.MemoryLayoutPanel.Name = "MemoryLayoutPanel";
			this.MemoryLayoutPanel.Size = new System.Drawing.Size(1008, 185);
			this.MemoryLayoutPanel.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.gridControl);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 30);
			this.panel1.Margin = new System.Windows.Forms.Padding(4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1008, 155);
			this.panel1.TabIndex = 2;
			// 
			// menuStrip1
			// 
			this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuEdit});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Padding = new System.Windows.Forms.Padding(5, 2, 0, 2);
			this.menuStrip1.Size = new System.Drawing.Size(1008, 30);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// _menuEdit
			// 
			this._menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAddNewSegment,
            this._menuRemoveSegments,
            this.toolStripMenuItem2,
            this._menuCreateDefaultMemoryLayout});
			this._menuEdit.Name = "_menuEdit";
			this._menuEdit.Size = new System.Drawing.Size(49, 26);
			this._menuEdit.Text = "edit";
			// 
			// _menuAddNewSegment
			// 
			this._menuAddNewSegment.Name = "_menuAddNewSegment";
			this._menuAddNewSegment.Size = new System.Drawing.Size(281, 26);
			this._menuAddNewSegment.Text = "addNewSegment";
			this._menuAddNewSegment.Click += new System.EventHandler(this.OnAddNewMemorySegment);
			// 
			// _menuRemoveSegments
			// 
			this._menuRemoveSegments.Name = "_menuRemoveSegments";
			this._menuRemoveSegments.Size = new System.Drawing.Size(281, 26);
			this._menuRemoveSegments.Text = "removeSegments";
			this._menuRemoveSegments.Click += new System.EventHandler(this.OnDeleteMemorySegments);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(278, 6);
			// 
			// _menuCreateDefaultMemoryLayout
			// 
			this._menuCreateDefaultMemoryLayout.Name = "_menuCreateDefaultMemoryLayout";
			this._menuCreateDefaultMemoryLayout.Size = new System.Drawing.Size(281, 26);
			this._menuCreateDefaultMemoryLayout.Text = "createDefaultMemoryLayout";
			this._menuCreateDefaultMemoryLayout.Click += new System.EventHandler(this.OnCreateDefaultLayout);
			// 
			// memorySegmentTitlePanel
			// 
			this.memorySegmentTitlePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(234)))), ((int)(((byte)(253)))));
			this.memorySegmentTitlePanel.Controls.Add(this.memorySegmentsTitle);
			this.memorySegmentTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.memorySegmentTitlePanel.Location = new System.Drawing.Point(0, 0);
			this.memorySegmentTitlePanel.Margin = new System.Windows.Forms.Padding(4);
			this.memorySegmentTitlePanel.Name = "memorySegmentTitlePanel";
			this.memorySegmentTitlePanel.Size = new System.Drawing.Size(1008, 25);
			this.memorySegmentTitlePanel.TabIndex = 1;
			this.memorySegmentTitlePanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSplitterClicked);
			// 
			// memorySegmentsTitle
			// 
			this.memorySegmentsTitle.AutoSize = true;
			this.memorySegmentsTitle.Location = new System.Drawing.Point(13, 4);
			this.memorySegmentsTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.memorySegmentsTitle.Name = "memorySegmentsTitle";
			this.memorySegmentsTitle.Size = new System.Drawing.Size(279, 17);
			this.memorySegmentsTitle.TabIndex = 0;
			this.memorySegmentsTitle.Text = "Text.TraceWindowEditor.MemorySegments";
			// 
			// innerUpperSplitContainer
			// 
			this.innerUpperSplitContainer.BeforeTouchSize = 8;
			this.innerUpperSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.innerUpperSplitContainer.HotExpandLine = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(220)))));
			this.innerUpperSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.innerUpperSplitContainer.Margin = new System.Windows.Forms.Padding(4);
			this.innerUpperSplitContainer.Name = "innerUpperSplitContainer";
			this.innerUpperSplitContainer.Orientation = System.Windows.Forms.Orientation.Vertical;
			// 
			// innerUpperSplitContainer.Panel1
			// 
			this.innerUpperSplitContainer.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(194)))), ((int)(((byte)(235))))), System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(214)))), ((int)(((byte)(233))))));
			this.innerUpperSplitContainer.Panel1.Controls.Add(this.MemoryLayoutPanel);
			this.innerUpperSplitContainer.Panel1.Margin = new System.Windows.Forms.Padding(4);
			// 
			// innerUpperSplitContainer.Panel2
			// 
			this.innerUpperSplitContainer.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(194)))), ((int)(((byte)(235))))), System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(214)))), ((int)(((byte)(233))))));
			this.innerUpperSplitContainer.Panel2.Controls.Add(this.TraceWindowPanel);
			this.innerUpperSplitContainer.Panel2.Margin = new System.Windows.Forms.Padding(4);
			this.innerUpperSplitContainer.Size = new System.Drawing.Size(1008, 371);
			this.innerUpperSplitContainer.SplitterDistance = 185;
			this.innerUpperSplitContainer.SplitterWidth = 8;
			this.innerUpperSplitContainer.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Metro;
			this.innerUpperSplitContainer.TabIndex = 3;
			this.innerUpperSplitContainer.Text = "splitContainerAdv1";
			this.innerUpperSplitContainer.ThemeName = "Office2003";
			this.innerUpperSplitContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer_Paint);
			this.innerUpperSplitContainer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSplitterClicked);
			// 
			// outerSplitContainer
			// 
			this.outerSplitContainer.BeforeTouchSize = 8;
			this.outerSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outerSplitContainer.HotExpandLine = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(220)))));
			this.outerSplitContainer.Location = new System.Drawing.Point(0, 25);
			this.outerSplitContainer.Margin = new System.Windows.Forms.Padding(4);
			this.outerSplitContainer.Name = "outerSplitContainer";
			this.outerSplitContainer.Orientation = System.Windows.Forms.Orientation.Vertical;
			// 
			// outerSplitContainer.Panel1
			// 
			this.outerSplitContainer.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(194)))), ((int)(((byte)(235))))), System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(214)))), ((int)(((byte)(233))))));
			this.outerSplitContainer.Panel1.Controls.Add(this.innerUpperSplitContainer);
			this.outerSplitContainer.Panel1.Margin = new System.Windows.Forms.Padding(4);
			// 
			// outerSplitContainer.Panel2
			// 
			this.outerSplitContainer.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(194)))), ((int)(((byte)(235))))), System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(214)))), ((int)(((byte)(233))))));
			this.outerSplitContainer.Panel2.Controls.Add(this.LertV3Panel);
			this.outerSplitContainer.Panel2.Margin = new System.Windows.Forms.Padding(4);
			this.outerSplitContainer.Size = new System.Drawing.Size(1008, 566);
			this.outerSplitContainer.SplitterDistance = 371;
			this.outerSplitContainer.SplitterWidth = 8;
			this.outerSplitContainer.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Metro;
			this.outerSplitContainer.TabIndex = 4;
			this.outerSplitContainer.Text = "splitContainerAdv1";
			this.outerSplitContainer.ThemeName = "Office2003";
			this.outerSplitContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer_Paint);
			this.outerSplitContainer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSplitterClicked);
			// 
			// LertV3Panel
			// 
			this.LertV3Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LertV3Panel.Location = new System.Drawing.Point(0, 0);
			this.LertV3Panel.Margin = new System.Windows.Forms.Padding(4);
			this.LertV3Panel.Name = "LertV3Panel";
			this.LertV3Panel.Size = new System.Drawing.Size(1008, 187);
			this.LertV3Panel.TabIndex = 0;
			// 
			// MemoryLayoutEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.outerSplitContainer);
			this.Controls.Add(this.memorySegmentTitlePanel);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "MemoryLayoutEditor";
			this.Size = new System.Drawing.Size(1008, 591);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MemoryLayoutEditor_MouseDown);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			this.MemoryLayoutPanel.ResumeLayout(false);
			this.MemoryLayoutPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.memorySegmentTitlePanel.ResumeLayout(false);
			this.memorySegmentTitlePanel.PerformLayout();
			this.innerUpperSplitContainer.Panel1.ResumeLayout(false);
			this.innerUpperSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.innerUpperSplitContainer)).EndInit();
			this.innerUpperSplitContainer.ResumeLayout(false);
			this.outerSplitContainer.Panel1.ResumeLayout(false);
			this.outerSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.outerSplitContainer)).EndInit();
			this.outerSplitContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		#endregion

		private Syncfusion.Windows.Forms.Grid.GridControl gridControl;
		private System.Windows.Forms.Panel TraceWindowPanel;
		private System.Windows.Forms.Panel MemoryLayoutPanel;
		private Syncfusion.Windows.Forms.Tools.SplitContainerAdv innerUpperSplitContainer;
		private Syncfusion.Windows.Forms.Tools.SplitContainerAdv outerSplitContainer;
		private System.Windows.Forms.Panel memorySegmentTitlePanel;
		private System.Windows.Forms.Label memorySegmentsTitle;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel LertV3Panel;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem _menuEdit;
		private System.Windows.Forms.ToolStripMenuItem _menuAddNewSegment;
		private System.Windows.Forms.ToolStripMenuItem _menuRemoveSegments;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem _menuCreateDefaultMemoryLayout;
	}
}
