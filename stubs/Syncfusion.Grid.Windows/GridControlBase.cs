// Stand-in for the Syncfusion grid type GridControlBase (Syncfusion.Windows.Forms.Grid): the control that shows a
// GridModel, scrolls it, keeps the current cell and the selection, lets the user edit text box and combo box cells
// and raises the grid events. Written on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// A grid control on System.Windows.Forms. Row 0 holds the column headers and column 0 the row headers
    /// (shown when Properties.ColHeaders / RowHeaders are set); rows 1..RowCount and columns 1..ColCount hold the
    /// cells. Rows and columns scroll by whole rows and columns; the header row and column stay in place.
    ///
    /// Order of events while the user works:
    /// mouse down on a cell: MouseDown, CurrentCellActivating (cancel keeps the old cell), CurrentCellMoved,
    /// SelectionChanged; mouse up on the same cell: CellClick.
    /// editing: CurrentCellStartEditing (cancel: no edit), then for each change of the text CurrentCellValidateString
    /// (cancel: the change is refused) and CurrentCellChanged; for a combo box CurrentCellShowingDropDown (cancel:
    /// the list stays closed) and, when the list closes, CurrentCellCloseDropDown.
    /// end of the edit (Enter, moving away, EndEdit, leaving the grid): SaveCellInfo with the new value (the value
    /// is stored in the cell unless a handler takes it), then CurrentCellEditingComplete; Escape drops the edit.
    /// </summary>
    [ToolboxItem(true)]
    public class GridControlBase : Control, ISupportInitialize
    {
        private readonly GridModel model;
        private readonly VScrollBar vScrollBar;
        private readonly HScrollBar hScrollBar;
        private readonly GridEditorTextBox editor;
        private readonly ToolTip toolTip;
        private readonly GridTextBoxCellRenderer textBoxRenderer;
        private readonly GridComboBoxCellRenderer comboBoxRenderer;
        private readonly GridCellRendererBase staticRenderer;
        private ToolStripDropDown dropDown;
        private string pendingChoice;
        private PopupCloseType? requestedCloseType;

        private int topRowIndex = 1;
        private int leftColIndex = 1;
        private int updateCount;
        private bool initializing;
        private bool updatingScrollBars;
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        private GridScrollbarMode vScrollBehavior = GridScrollbarMode.Automatic;
        private GridScrollbarMode hScrollBehavior = GridScrollbarMode.Automatic;

        // editing
        private string editorOriginalText = string.Empty;
        private string editorLastText = string.Empty;
        private bool editorUpdating;
        private bool endingEdit;
        private bool focusingEditor;
        private bool focusingGrid;

        // mouse
        private int mouseDownRow = -1;
        private int mouseDownCol = -1;
        private int anchorRow = -1;
        private int anchorCol = -1;
        private MouseDrag drag = MouseDrag.None;
        private int resizingCol = -1;
        private int resizeStartX;
        private int resizeStartWidth;
        private int tipRow = -1;
        private int tipCol = -1;

        private enum MouseDrag
        {
            None,
            Cells,
            Rows,
            Cols
        }

        protected GridControlBase(GridModel model)
        {
            this.model = model;
            model.Owner = this;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;

            CurrentCell = new GridCurrentCell(this);
            textBoxRenderer = new GridTextBoxCellRenderer(this);
            comboBoxRenderer = new GridComboBoxCellRenderer(this);
            staticRenderer = new GridCellRendererBase(this);
            CurrentCell.Renderer = staticRenderer;

            vScrollBar = new VScrollBar { Visible = false, TabStop = false };
            vScrollBar.Scroll += (sender, e) => SetTopRowIndex(e.NewValue);
            hScrollBar = new HScrollBar { Visible = false, TabStop = false };
            hScrollBar.Scroll += (sender, e) => SetLeftColIndex(e.NewValue);
            editor = new GridEditorTextBox { Visible = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            editor.TextChanged += OnEditorTextChanged;
            editor.KeyDown += OnEditorKeyDown;
            editor.KeyUp += (sender, e) => OnKeyUp(e);
            editor.KeyPress += (sender, e) => OnKeyPress(e);
            editor.LostFocus += OnEditorLostFocus;
            editor.MouseDown += OnEditorMouseDown;
            Controls.Add(vScrollBar);
            Controls.Add(hScrollBar);
            Controls.Add(editor);
            toolTip = new ToolTip();
        }

        #region model and its parts

        /// <summary>The data and styles this control shows.</summary>
        [Browsable(false)]
        public GridModel Model => model;

        [Browsable(false)]
        public GridCurrentCell CurrentCell { get; }

        /// <summary>True when the grid has a current cell.</summary>
        [Browsable(false)]
        public bool HasCurrentCellInfo => CurrentCell.HasCurrentCell;

        [Browsable(false)]
        public GridModelSelections Selections => model.Selections;

        public int RowCount
        {
            get => model.RowCount;
            set => model.RowCount = value;
        }

        public int ColCount
        {
            get => model.ColCount;
            set => model.ColCount = value;
        }

        public GridBaseStylesMap BaseStylesMap => model.BaseStylesMap;

        public GridProperties Properties => model.Properties;

        public GridColWidthsCollection ColWidths => model.ColWidths;

        public GridRowHeightsCollection RowHeights => model.RowHeights;

        public GridColWidthEntries ColWidthEntries => model.ColWidthEntries;

        public GridRowHeightEntries RowHeightEntries => model.RowHeightEntries;

        public GridStyleInfoRowColIndexer RowStyles => model.RowStyles;

        public GridCellModelCollection CellModels => model.CellModels;

        /// <summary>Column sizes and hiding (same as Model.Cols).</summary>
        public GridModelRowColOperations Cols => model.Cols;

        public int DefaultRowHeight
        {
            get => model.RowHeights.DefaultSize;
            set => model.RowHeights.DefaultSize = value;
        }

        public int GetRowHeight(int rowIndex) => model.RowHeights.ScreenSize(rowIndex);

        public int GetColWidth(int colIndex) => model.ColWidths.ScreenSize(colIndex);

        #endregion

        #region settings

        /// <summary>What the user may select.</summary>
        public GridSelectionFlags AllowSelection { get; set; } = GridSelectionFlags.Any | GridSelectionFlags.Multiple
            | GridSelectionFlags.Shift | GridSelectionFlags.Keyboard | GridSelectionFlags.AlphaBlend;

        /// <summary>When not None, a click on a cell selects its whole row, as in a list box of that mode.</summary>
        public SelectionMode ListBoxSelectionMode { get; set; } = SelectionMode.None;

        /// <summary>The border line style SetupGrid-like code gives the cells (Solid by default).</summary>
        public GridBorderStyle DefaultGridBorderStyle { get; set; } = GridBorderStyle.Solid;

        /// <summary>Header cells without a text show "A", "B"... (columns) and 1, 2... (rows).</summary>
        public bool NumberedColHeaders { get; set; } = true;

        public bool NumberedRowHeaders { get; set; } = true;

        /// <summary>Whether row 0 (column headers) is shown; same as Properties.ColHeaders.</summary>
        public bool ShowColumnHeaders
        {
            get => Properties.ColHeaders;
            set => Properties.ColHeaders = value;
        }

        /// <summary>Whether column 0 (row headers) is shown; same as Properties.RowHeaders.</summary>
        public bool ShowRowHeaders
        {
            get => Properties.RowHeaders;
            set => Properties.RowHeaders = value;
        }

        public GridScrollbarMode VScrollBehavior
        {
            get => vScrollBehavior;
            set
            {
                vScrollBehavior = value;
                ModelLayoutChanged();
            }
        }

        public GridScrollbarMode HScrollBehavior
        {
            get => hScrollBehavior;
            set
            {
                hScrollBehavior = value;
                ModelLayoutChanged();
            }
        }

        /// <summary>True while the vertical scroll bar is shown.</summary>
        [Browsable(false)]
        public bool VScroll => vScrollBar.Visible;

        public BorderStyle BorderStyle
        {
            get => borderStyle;
            set
            {
                borderStyle = value;
                ModelLayoutChanged();
            }
        }

        // Designer settings that change nothing in this stand-in's drawing or scrolling (whole rows and columns).
        public bool ThemesEnabled { get; set; }

        public bool SmartSizeBox { get; set; }

        public GridSerializeCellsBehavior SerializeCellsBehavior { get; set; }

        public bool HorizontalThumbTrack { get; set; }

        public bool VerticalThumbTrack { get; set; }

        public bool HScrollPixel { get; set; }

        public bool VScrollPixel { get; set; }

        public bool OptimizeDrawBackground { get; set; }

        public bool ShowRowHeaderErroricon { get; set; }

        /// <summary>The size of the cell area: the control without its border and the shown scroll bars.</summary>
        public new Size ClientSize
        {
            get => GridBounds.Size;
            set => base.ClientSize = value;
        }

        #endregion

        #region events

        public event GridQueryCellInfoEventHandler QueryCellInfo;

        public event GridSaveCellInfoEventHandler SaveCellInfo;

        public event GridRowColCountEventHandler QueryRowCount;

        public event GridRowColCountEventHandler QueryColCount;

        public event GridPrepareViewStyleInfoEventHandler PrepareViewStyleInfo;

        public event GridCellClickEventHandler CellClick;

        public event GridCurrentCellActivatingEventHandler CurrentCellActivating;

        public event GridCurrentCellMovedEventHandler CurrentCellMoved;

        public event CancelEventHandler CurrentCellStartEditing;

        public event GridCurrentCellValidateStringEventHandler CurrentCellValidateString;

        /// <summary>The text in the current cell's editor changed.</summary>
        public event EventHandler CurrentCellChanged;

        /// <summary>An edit has ended and its value was saved.</summary>
        public event EventHandler CurrentCellEditingComplete;

        public event KeyEventHandler CurrentCellKeyDown;

        public event CancelEventHandler CurrentCellDeleting;

        public event GridCurrentCellShowingDropDownEventHandler CurrentCellShowingDropDown;

        public event PopupClosedEventHandler CurrentCellCloseDropDown;

        public event GridSelectionChangedEventHandler SelectionChanged;

        public event GridResizingColumnsEventHandler ResizingColumns;

        protected virtual void OnQueryCellInfo(GridQueryCellInfoEventArgs e) => QueryCellInfo?.Invoke(this, e);

        protected virtual void OnSaveCellInfo(GridSaveCellInfoEventArgs e) => SaveCellInfo?.Invoke(this, e);

        protected virtual void OnQueryRowCount(GridRowColCountEventArgs e) => QueryRowCount?.Invoke(this, e);

        protected virtual void OnQueryColCount(GridRowColCountEventArgs e) => QueryColCount?.Invoke(this, e);

        protected virtual void OnPrepareViewStyleInfo(GridPrepareViewStyleInfoEventArgs e) => PrepareViewStyleInfo?.Invoke(this, e);

        protected virtual void OnCellClick(GridCellClickEventArgs e) => CellClick?.Invoke(this, e);

        protected virtual void OnCurrentCellActivating(GridCurrentCellActivatingEventArgs e) => CurrentCellActivating?.Invoke(this, e);

        protected virtual void OnCurrentCellMoved(GridCurrentCellMovedEventArgs e) => CurrentCellMoved?.Invoke(this, e);

        protected virtual void OnCurrentCellStartEditing(CancelEventArgs e) => CurrentCellStartEditing?.Invoke(this, e);

        public virtual void OnCurrentCellValidateString(GridCurrentCellValidateStringEventArgs e) => CurrentCellValidateString?.Invoke(this, e);

        protected virtual void OnCurrentCellChanged(EventArgs e) => CurrentCellChanged?.Invoke(this, e);

        protected virtual void OnCurrentCellEditingComplete(EventArgs e) => CurrentCellEditingComplete?.Invoke(this, e);

        protected virtual void OnCurrentCellKeyDown(KeyEventArgs e) => CurrentCellKeyDown?.Invoke(this, e);

        protected virtual void OnCurrentCellDeleting(CancelEventArgs e) => CurrentCellDeleting?.Invoke(this, e);

        protected virtual void OnCurrentCellShowingDropDown(GridCurrentCellShowingDropDownEventArgs e) => CurrentCellShowingDropDown?.Invoke(this, e);

        protected virtual void OnCurrentCellCloseDropDown(PopupClosedEventArgs e) => CurrentCellCloseDropDown?.Invoke(this, e);

        protected virtual void OnSelectionChanged(GridSelectionChangedEventArgs e) => SelectionChanged?.Invoke(this, e);

        protected virtual void OnResizingColumns(GridResizingColumnsEventArgs e) => ResizingColumns?.Invoke(this, e);

        internal void RaiseQueryCellInfo(GridQueryCellInfoEventArgs e) => OnQueryCellInfo(e);

        internal void RaiseSaveCellInfo(GridSaveCellInfoEventArgs e) => OnSaveCellInfo(e);

        internal void RaiseQueryRowCount(GridRowColCountEventArgs e) => OnQueryRowCount(e);

        internal void RaiseQueryColCount(GridRowColCountEventArgs e) => OnQueryColCount(e);

        internal void RaiseSelectionChanged(GridSelectionChangedEventArgs e) => OnSelectionChanged(e);

        #endregion

        #region update and layout

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0)
            {
                updateCount--;
            }
            if (updateCount == 0)
            {
                Refresh();
            }
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            ModelLayoutChanged();
        }

        public override void Refresh()
        {
            UpdateScrollBars();
            PlaceEditor();
            base.Refresh();
        }

        /// <summary>Repaints the grid (cells or styles changed).</summary>
        internal void InvalidateCells()
        {
            if (updateCount == 0 && !initializing)
            {
                Invalidate();
            }
        }

        /// <summary>Row or column counts or sizes changed: scroll bars, editor place and picture follow.</summary>
        internal void ModelLayoutChanged()
        {
            if (updateCount == 0 && !initializing)
            {
                UpdateScrollBars();
                PlaceEditor();
                Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            UpdateScrollBars();
            PlaceEditor();
            base.OnResize(e);
            Invalidate();
        }

        private int BorderWidth
        {
            get
            {
                switch (borderStyle)
                {
                    case BorderStyle.FixedSingle: return 1;
                    case BorderStyle.Fixed3D: return 2;
                    default: return 0;
                }
            }
        }

        /// <summary>The area the cells are drawn in.</summary>
        internal Rectangle GridBounds
        {
            get
            {
                Rectangle r = base.ClientRectangle;
                int b = BorderWidth;
                r.Inflate(-b, -b);
                if (vScrollBar.Visible) r.Width -= vScrollBar.Width;
                if (hScrollBar.Visible) r.Height -= hScrollBar.Height;
                r.Width = Math.Max(0, r.Width);
                r.Height = Math.Max(0, r.Height);
                return r;
            }
        }

        private int HeaderRowHeight => Properties.ColHeaders ? model.RowHeights.ScreenSize(0) : 0;

        private int HeaderColWidth => Properties.RowHeaders ? model.ColWidths.ScreenSize(0) : 0;

        /// <summary>The rows on screen: index, top and height.</summary>
        private List<int[]> VisibleRows(Rectangle bounds, int rowCount)
        {
            List<int[]> rows = new List<int[]>();
            int y = bounds.Top;
            if (Properties.ColHeaders && HeaderRowHeight > 0)
            {
                rows.Add(new[] { 0, y, HeaderRowHeight });
                y += HeaderRowHeight;
            }
            for (int row = Math.Max(1, topRowIndex); row <= rowCount && y < bounds.Bottom; row++)
            {
                int height = model.RowHeights.ScreenSize(row);
                if (height > 0)
                {
                    rows.Add(new[] { row, y, height });
                    y += height;
                }
            }
            return rows;
        }

        /// <summary>The columns on screen: index, left and width.</summary>
        private List<int[]> VisibleCols(Rectangle bounds, int colCount)
        {
            List<int[]> cols = new List<int[]>();
            int x = bounds.Left;
            if (Properties.RowHeaders && HeaderColWidth > 0)
            {
                cols.Add(new[] { 0, x, HeaderColWidth });
                x += HeaderColWidth;
            }
            for (int col = Math.Max(1, leftColIndex); col <= colCount && x < bounds.Right; col++)
            {
                int width = model.ColWidths.ScreenSize(col);
                if (width > 0)
                {
                    cols.Add(new[] { col, x, width });
                    x += width;
                }
            }
            return cols;
        }

        /// <summary>The client rectangle of a cell, or Rectangle.Empty when it is not on screen.</summary>
        internal Rectangle RangeInfoToRectangle(GridRangeInfo range)
        {
            if (range == null || range.IsEmpty)
            {
                return Rectangle.Empty;
            }
            Rectangle bounds = GridBounds;
            Rectangle result = Rectangle.Empty;
            List<int[]> rows = VisibleRows(bounds, model.RowCount);
            List<int[]> cols = VisibleCols(bounds, model.ColCount);
            foreach (int[] row in rows)
            {
                foreach (int[] col in cols)
                {
                    if (range.Contains(row[0], col[0]))
                    {
                        Rectangle cell = new Rectangle(col[1], row[1], col[2], row[2]);
                        result = result.IsEmpty ? cell : Rectangle.Union(result, cell);
                    }
                }
            }
            return Rectangle.Intersect(result, bounds);
        }

        internal Rectangle RowColToRect(int rowIndex, int colIndex) => RangeInfoToRectangle(GridRangeInfo.Cell(rowIndex, colIndex));

        /// <summary>The cell under a client point. False (and -1, -1) when the point is on no cell.</summary>
        public bool PointToRowCol(Point point, out int rowIndex, out int colIndex)
        {
            rowIndex = -1;
            colIndex = -1;
            Rectangle bounds = GridBounds;
            if (!bounds.Contains(point))
            {
                return false;
            }
            foreach (int[] row in VisibleRows(bounds, model.RowCount))
            {
                if (point.Y >= row[1] && point.Y < row[1] + row[2])
                {
                    rowIndex = row[0];
                    break;
                }
            }
            foreach (int[] col in VisibleCols(bounds, model.ColCount))
            {
                if (point.X >= col[1] && point.X < col[1] + col[2])
                {
                    colIndex = col[0];
                    break;
                }
            }
            if (rowIndex < 0 || colIndex < 0)
            {
                rowIndex = -1;
                colIndex = -1;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The cell under a client point, as the three-argument form. The callers pass -1 as
        /// <paramref name="allowOutside"/>: a point outside the cells gives -1, -1.
        /// </summary>
        public bool PointToRowCol(Point point, out int rowIndex, out int colIndex, int allowOutside)
        {
            return PointToRowCol(point, out rowIndex, out colIndex);
        }

        /// <summary>What is under a client point, as a GridHitTestContext value (None = 0 for no cell).</summary>
        public int HitTest(Point point)
        {
            if (vScrollBar.Visible && vScrollBar.Bounds.Contains(point)) return GridHitTestContext.VerticalScrollbar;
            if (hScrollBar.Visible && hScrollBar.Bounds.Contains(point)) return GridHitTestContext.HorizontalScrollbar;
            int row, col;
            if (!PointToRowCol(point, out row, out col)) return GridHitTestContext.None;
            if (ResizeColumnAt(point) >= 0) return GridHitTestContext.ResizeColumn;
            if (row == 0) return GridHitTestContext.ColumnHeader;
            if (col == 0) return GridHitTestContext.RowHeader;
            return GridHitTestContext.Cell;
        }

        /// <summary>The column whose right edge (in the header row) is under the point, or -1.</summary>
        private int ResizeColumnAt(Point point)
        {
            Rectangle bounds = GridBounds;
            if (!Properties.ColHeaders || point.Y < bounds.Top || point.Y >= bounds.Top + HeaderRowHeight)
            {
                return -1;
            }
            foreach (int[] col in VisibleCols(bounds, model.ColCount))
            {
                int right = col[1] + col[2];
                if (point.X >= right - 4 && point.X < right)
                {
                    return col[0];
                }
            }
            return -1;
        }

        private void UpdateScrollBars()
        {
            if (updatingScrollBars || initializing)
            {
                return;
            }
            updatingScrollBars = true;
            try
            {
                int rowCount = model.RowCount;
                int colCount = model.ColCount;
                Rectangle outer = base.ClientRectangle;
                int b = BorderWidth;
                outer.Inflate(-b, -b);
                int totalHeight = 0;
                for (int row = 1; row <= rowCount; row++) totalHeight += model.RowHeights.ScreenSize(row);
                int totalWidth = 0;
                for (int col = 1; col <= colCount; col++) totalWidth += model.ColWidths.ScreenSize(col);
                int availableHeight = outer.Height - HeaderRowHeight;
                int availableWidth = outer.Width - HeaderColWidth;

                bool needV = false, needH = false;
                for (int pass = 0; pass < 2; pass++)
                {
                    needV = NeedScrollBar(vScrollBehavior, totalHeight, availableHeight - (needH ? hScrollBar.Height : 0));
                    needH = NeedScrollBar(hScrollBehavior, totalWidth, availableWidth - (needV ? vScrollBar.Width : 0));
                }
                int gridHeight = outer.Height - (needH ? hScrollBar.Height : 0);
                int gridWidth = outer.Width - (needV ? vScrollBar.Width : 0);

                vScrollBar.Visible = needV;
                hScrollBar.Visible = needH;
                if (needV)
                {
                    vScrollBar.Bounds = new Rectangle(outer.Right - vScrollBar.Width, outer.Top, vScrollBar.Width, Math.Max(0, gridHeight));
                    int pageRows = RowsFittingFromEnd(rowCount, gridHeight - HeaderRowHeight, true);
                    int maxTop = Math.Max(1, rowCount - pageRows + 1);
                    vScrollBar.Minimum = 1;
                    vScrollBar.LargeChange = Math.Max(1, pageRows);
                    vScrollBar.SmallChange = 1;
                    vScrollBar.Maximum = maxTop + vScrollBar.LargeChange - 1;
                    topRowIndex = Math.Max(1, Math.Min(topRowIndex, maxTop));
                    vScrollBar.Value = topRowIndex;
                }
                else
                {
                    topRowIndex = 1;
                }
                if (needH)
                {
                    hScrollBar.Bounds = new Rectangle(outer.Left, outer.Bottom - hScrollBar.Height, Math.Max(0, gridWidth), hScrollBar.Height);
                    int pageCols = RowsFittingFromEnd(colCount, gridWidth - HeaderColWidth, false);
                    int maxLeft = Math.Max(1, colCount - pageCols + 1);
                    hScrollBar.Minimum = 1;
                    hScrollBar.LargeChange = Math.Max(1, pageCols);
                    hScrollBar.SmallChange = 1;
                    hScrollBar.Maximum = maxLeft + hScrollBar.LargeChange - 1;
                    leftColIndex = Math.Max(1, Math.Min(leftColIndex, maxLeft));
                    hScrollBar.Value = leftColIndex;
                }
                else
                {
                    leftColIndex = 1;
                }
            }
            finally
            {
                updatingScrollBars = false;
            }
        }

        private static bool NeedScrollBar(GridScrollbarMode mode, int total, int available)
        {
            switch (mode)
            {
                case GridScrollbarMode.Disabled: return false;
                case GridScrollbarMode.Enabled: return true;
                default: return total > available;
            }
        }

        /// <summary>How many of the last rows (or columns) fit completely into <paramref name="space"/>.</summary>
        private int RowsFittingFromEnd(int count, int space, bool rows)
        {
            int used = 0, fitting = 0;
            for (int index = count; index >= 1; index--)
            {
                int size = rows ? model.RowHeights.ScreenSize(index) : model.ColWidths.ScreenSize(index);
                if (used + size > space && fitting > 0) break;
                used += size;
                fitting++;
            }
            return Math.Max(1, fitting);
        }

        private void SetTopRowIndex(int value)
        {
            int max = Math.Max(1, model.RowCount);
            value = Math.Max(1, Math.Min(value, max));
            if (value == topRowIndex) return;
            topRowIndex = value;
            UpdateScrollBars();
            PlaceEditor();
            Invalidate();
        }

        private void SetLeftColIndex(int value)
        {
            int max = Math.Max(1, model.ColCount);
            value = Math.Max(1, Math.Min(value, max));
            if (value == leftColIndex) return;
            leftColIndex = value;
            UpdateScrollBars();
            PlaceEditor();
            Invalidate();
        }

        /// <summary>Scrolls so that the cell is fully on screen.</summary>
        internal void ScrollCellInView(int rowIndex, int colIndex)
        {
            Rectangle bounds = GridBounds;
            if (rowIndex >= 1)
            {
                if (rowIndex < topRowIndex)
                {
                    topRowIndex = rowIndex;
                }
                else
                {
                    int space = bounds.Height - HeaderRowHeight;
                    while (topRowIndex < rowIndex && SizeBetween(topRowIndex, rowIndex, true) > space)
                    {
                        topRowIndex++;
                    }
                }
            }
            if (colIndex >= 1)
            {
                if (colIndex < leftColIndex)
                {
                    leftColIndex = colIndex;
                }
                else
                {
                    int space = bounds.Width - HeaderColWidth;
                    while (leftColIndex < colIndex && SizeBetween(leftColIndex, colIndex, false) > space)
                    {
                        leftColIndex++;
                    }
                }
            }
            UpdateScrollBars();
            PlaceEditor();
            Invalidate();
        }

        private int SizeBetween(int from, int to, bool rows)
        {
            int size = 0;
            for (int index = from; index <= to; index++)
            {
                size += rows ? model.RowHeights.ScreenSize(index) : model.ColWidths.ScreenSize(index);
            }
            return size;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (vScrollBar.Visible)
            {
                SetTopRowIndex(topRowIndex - Math.Sign(e.Delta) * 3);
            }
            base.OnMouseWheel(e);
        }

        #endregion

        #region painting

        /// <summary>The style a cell is drawn with: its data, numbered header texts and PrepareViewStyleInfo.</summary>
        internal GridStyleInfo GetViewStyleInfo(int rowIndex, int colIndex)
        {
            GridStyleInfo cell = model.GetCellInfo(rowIndex, colIndex);
            GridStyleInfo view = new GridStyleInfo(cell.OwnValues)
            {
                Model = model,
                RowIndex = rowIndex,
                ColIndex = colIndex,
                Kind = GridStyleKind.Cell
            };
            if (!view.HasText && view.CellModel.IsHeader)
            {
                if (rowIndex == 0 && colIndex > 0 && NumberedColHeaders)
                {
                    view.OwnValues[GridStyleInfo.KeyCellValue] = ColumnLetters(colIndex);
                }
                else if (colIndex == 0 && rowIndex > 0 && NumberedRowHeaders)
                {
                    view.OwnValues[GridStyleInfo.KeyCellValue] = rowIndex.ToString();
                }
            }
            OnPrepareViewStyleInfo(new GridPrepareViewStyleInfoEventArgs(rowIndex, colIndex, view));
            return view;
        }

        private static string ColumnLetters(int colIndex)
        {
            string letters = string.Empty;
            for (int n = colIndex; n > 0; n = (n - 1) / 26)
            {
                letters = (char)('A' + (n - 1) % 26) + letters;
            }
            return letters;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = GridBounds;
            using (Brush background = new SolidBrush(Properties.BackgroundColor))
            {
                g.FillRectangle(background, bounds);
            }
            if (updateCount == 0)
            {
                PaintCells(g, bounds);
            }
            if (vScrollBar.Visible && hScrollBar.Visible)
            {
                g.FillRectangle(SystemBrushes.Control, vScrollBar.Left, hScrollBar.Top, vScrollBar.Width, hScrollBar.Height);
            }
            PaintBorder(g);
            base.OnPaint(e);
        }

        private void PaintCells(Graphics g, Rectangle bounds)
        {
            int rowCount = model.RowCount;
            int colCount = model.ColCount;
            List<int[]> rows = VisibleRows(bounds, rowCount);
            List<int[]> cols = VisibleCols(bounds, colCount);
            HashSet<GridRangeInfo> paintedMerges = new HashSet<GridRangeInfo>();
            Region oldClip = g.Clip;
            g.SetClip(bounds);
            foreach (int[] row in rows)
            {
                foreach (int[] col in cols)
                {
                    int r = row[0], c = col[0];
                    Rectangle rect = new Rectangle(col[1], row[1], col[2], row[2]);
                    if (model.Options.MergeCellsMode != GridMergeCellsMode.None && r > 0 && c > 0)
                    {
                        GridRangeInfo merged = model.GetMergedRange(r, c);
                        if (merged.Width > 1 || merged.Height > 1)
                        {
                            if (!paintedMerges.Add(merged))
                            {
                                continue;
                            }
                            rect = MergedRectangle(rows, cols, merged);
                        }
                    }
                    PaintCell(g, r, c, rect);
                }
            }
            g.Clip = oldClip;
        }

        private static Rectangle MergedRectangle(List<int[]> rows, List<int[]> cols, GridRangeInfo range)
        {
            Rectangle result = Rectangle.Empty;
            foreach (int[] row in rows)
            {
                if (row[0] < range.Top || row[0] > range.Bottom) continue;
                foreach (int[] col in cols)
                {
                    if (col[0] < range.Left || col[0] > range.Right) continue;
                    Rectangle cell = new Rectangle(col[1], row[1], col[2], row[2]);
                    result = result.IsEmpty ? cell : Rectangle.Union(result, cell);
                }
            }
            return result;
        }

        private void PaintCell(Graphics g, int rowIndex, int colIndex, Rectangle rect)
        {
            GridStyleInfo style = GetViewStyleInfo(rowIndex, colIndex);
            GridCellModelBase cellModel = style.CellModel;
            bool isCurrent = CurrentCell.RowIndex == rowIndex && CurrentCell.ColIndex == colIndex;

            if (style.Interior != null)
            {
                style.Interior.Fill(g, rect);
            }
            if (!isCurrent && (rowIndex > 0 || colIndex > 0) && IsSelected(rowIndex, colIndex))
            {
                using (Brush highlight = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)))
                {
                    g.FillRectangle(highlight, rect);
                }
            }
            Image backgroundImage = style.BackgroundImage;
            if (backgroundImage != null)
            {
                int y = rect.Top + Math.Max(0, (rect.Height - backgroundImage.Height) / 2);
                g.DrawImage(backgroundImage, new Rectangle(rect.Left + 1, y, Math.Min(backgroundImage.Width, rect.Width - 1),
                    Math.Min(backgroundImage.Height, rect.Height)));
            }
            if (!(isCurrent && CurrentCell.IsEditing))
            {
                cellModel.DrawContent(g, rect, style, isCurrent);
            }
            if (cellModel.IsHeader)
            {
                g.DrawLine(SystemPens.ControlDark, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(SystemPens.ControlDark, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
            }
            PaintBorders(g, rect, style);
            if (isCurrent && !CurrentCell.IsEditing)
            {
                Rectangle frame = new Rectangle(rect.Left, rect.Top, rect.Width - 2, rect.Height - 2);
                using (Pen pen = new Pen(SystemColors.WindowText, 2))
                {
                    g.DrawRectangle(pen, frame.Left + 1, frame.Top + 1, Math.Max(0, frame.Width - 1), Math.Max(0, frame.Height - 1));
                }
            }
        }

        private void PaintBorders(Graphics g, Rectangle rect, GridStyleInfo style)
        {
            GridBordersInfo borders = style.Borders;
            Color lineColor = Properties.GridLineColor;
            // Standard lines are drawn right and bottom only, so neighbours do not draw them twice.
            DrawBorder(g, borders.Right, lineColor, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1, true);
            DrawBorder(g, borders.Bottom, lineColor, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1, true);
            DrawBorder(g, borders.Left, lineColor, rect.Left, rect.Top, rect.Left, rect.Bottom - 1, false);
            DrawBorder(g, borders.Top, lineColor, rect.Left, rect.Top, rect.Right - 1, rect.Top, false);
        }

        private static void DrawBorder(Graphics g, GridBorder border, Color lineColor, int x1, int y1, int x2, int y2, bool drawStandard)
        {
            if (border == null || border.Style == GridBorderStyle.None || (border.Style == GridBorderStyle.Standard && !drawStandard))
            {
                return;
            }
            using (Pen pen = border.CreatePen(lineColor))
            {
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        private void PaintBorder(Graphics g)
        {
            Rectangle r = base.ClientRectangle;
            switch (borderStyle)
            {
                case BorderStyle.FixedSingle:
                    g.DrawRectangle(SystemPens.WindowFrame, r.Left, r.Top, r.Width - 1, r.Height - 1);
                    break;
                case BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Sunken);
                    break;
            }
        }

        private bool IsSelected(int rowIndex, int colIndex)
        {
            return model.Selections.Ranges.AnyRangeContains(rowIndex, colIndex);
        }

        #endregion

        #region current cell and editing

        internal bool MoveCurrentCell(int rowIndex, int colIndex, GridSetCurrentCellOptions options)
        {
            if (rowIndex < 0 || colIndex < 0 || rowIndex > model.RowCount || colIndex > model.ColCount)
            {
                return false;
            }
            if (rowIndex == CurrentCell.RowIndex && colIndex == CurrentCell.ColIndex)
            {
                if ((options & GridSetCurrentCellOptions.ScrollInView) != 0)
                {
                    ScrollCellInView(rowIndex, colIndex);
                }
                return true;
            }
            if (CurrentCell.IsEditing && !EndEditCurrentCell())
            {
                return false;
            }
            if (!model.GetCellInfo(rowIndex, colIndex).Enabled)
            {
                return false;
            }
            GridCurrentCellActivatingEventArgs activating = new GridCurrentCellActivatingEventArgs(rowIndex, colIndex);
            OnCurrentCellActivating(activating);
            if (activating.Cancel)
            {
                return false;
            }
            rowIndex = activating.RowIndex;
            colIndex = activating.ColIndex;

            int fromRow = CurrentCell.RowIndex;
            int fromCol = CurrentCell.ColIndex;
            CurrentCell.RowIndex = rowIndex;
            CurrentCell.ColIndex = colIndex;
            GridStyleInfo style = model.GetCellInfo(rowIndex, colIndex);
            CurrentCell.Renderer = RendererFor(style);
            CurrentCell.Renderer.SetControlValueQuietly(style.Text);
            if ((options & GridSetCurrentCellOptions.ScrollInView) != 0)
            {
                ScrollCellInView(rowIndex, colIndex);
            }
            if ((options & GridSetCurrentCellOptions.SetFocus) != 0)
            {
                Focus();
            }
            OnCurrentCellMoved(new GridCurrentCellMovedEventArgs(fromRow, fromCol));
            InvalidateCells();
            return true;
        }

        private GridCellRendererBase RendererFor(GridStyleInfo style)
        {
            GridCellModelBase cellModel = style.CellModel;
            if (cellModel.HasDropDown) return comboBoxRenderer;
            if (cellModel.IsEditable) return textBoxRenderer;
            return staticRenderer;
        }

        internal TextBox EditorTextBox => editor;

        internal string EditorText
        {
            get => editor.Text;
            set => editor.Text = value;
        }

        internal bool EditorModified => editor.Text != editorOriginalText;

        /// <summary>Whether the user may edit the cell: an editable cell type, Enabled and not ReadOnly.</summary>
        private static bool CanEdit(GridStyleInfo style)
        {
            return style.CellModel.IsEditable && style.Enabled && !style.ReadOnly;
        }

        internal bool BeginEditCurrentCell(string initialText, bool openDropDown)
        {
            if (!CurrentCell.HasCurrentCell)
            {
                return false;
            }
            if (CurrentCell.IsEditing)
            {
                if (openDropDown) ShowDropDownOfCurrentCell();
                return true;
            }
            int row = CurrentCell.RowIndex, col = CurrentCell.ColIndex;
            GridStyleInfo style = model.GetCellInfo(row, col);
            if (!CanEdit(style))
            {
                return false;
            }
            CancelEventArgs starting = new CancelEventArgs();
            OnCurrentCellStartEditing(starting);
            if (starting.Cancel)
            {
                return false;
            }
            ScrollCellInView(row, col);
            CurrentCell.Renderer = RendererFor(style);

            editorUpdating = true;
            editor.Font = style.Font.GdipFont;
            editor.BackColor = style.BackColor;
            editor.ForeColor = style.TextColor;
            editor.TextAlign = style.HorizontalAlignment == GridHorizontalAlignment.Right ? HorizontalAlignment.Right
                : style.HorizontalAlignment == GridHorizontalAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            editor.ReadOnly = style.CellModel.HasDropDown && style.DropDownStyle == GridDropDownStyle.Exclusive;
            editorOriginalText = style.Text;
            editorLastText = editorOriginalText;
            editor.Text = editorOriginalText;
            editorUpdating = false;

            CurrentCell.IsEditing = true;
            PlaceEditor();
            editor.Visible = true;
            focusingEditor = true;
            try
            {
                editor.Focus();
            }
            finally
            {
                focusingEditor = false;
            }
            editor.SelectionStart = editor.Text.Length;
            if (initialText != null && !editor.ReadOnly)
            {
                editor.Text = initialText;
                editor.SelectionStart = editor.Text.Length;
            }
            Invalidate();
            if (openDropDown)
            {
                ShowDropDownOfCurrentCell();
            }
            return true;
        }

        private void PlaceEditor()
        {
            if (!CurrentCell.IsEditing)
            {
                return;
            }
            Rectangle rect = RowColToRect(CurrentCell.RowIndex, CurrentCell.ColIndex);
            if (rect.IsEmpty)
            {
                editor.Bounds = new Rectangle(-100, -100, 1, 1);
                return;
            }
            if (CurrentCell.Renderer is GridComboBoxCellRenderer)
            {
                rect.Width -= GridCellLayout.ButtonWidth + 1;
            }
            int height = editor.PreferredHeight;
            Rectangle inner = Rectangle.Inflate(rect, -2, -1);
            int y = inner.Top + Math.Max(0, (inner.Height - height) / 2);
            editor.Bounds = new Rectangle(inner.Left, y, Math.Max(1, inner.Width), Math.Min(height, Math.Max(1, inner.Height)));
        }

        private void OnEditorTextChanged(object sender, EventArgs e)
        {
            if (editorUpdating || !CurrentCell.IsEditing)
            {
                return;
            }
            string text = editor.Text;
            GridCurrentCellValidateStringEventArgs validate = new GridCurrentCellValidateStringEventArgs(text);
            OnCurrentCellValidateString(validate);
            if (validate.Cancel)
            {
                // The change is refused: the editor goes back to the last accepted text.
                int caret = Math.Max(0, editor.SelectionStart - (text.Length - editorLastText.Length));
                editorUpdating = true;
                editor.Text = editorLastText;
                editor.SelectionStart = Math.Min(caret, editor.Text.Length);
                editorUpdating = false;
                return;
            }
            editorLastText = text;
            OnCurrentCellChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Ends the current edit: the entered text is saved into the cell through SaveCellInfo (when it differs
        /// from the cell's text), then CurrentCellEditingComplete is raised. Returns false if the edit goes on.
        /// </summary>
        internal bool EndEditCurrentCell()
        {
            if (!CurrentCell.IsEditing || endingEdit)
            {
                return true;
            }
            endingEdit = true;
            try
            {
                CloseDropDownQuietly();
                string text = editor.Text;
                bool modified = text != editorOriginalText;
                CurrentCell.Renderer.SetControlValueQuietly(text);
                bool editorHadFocus = editor.Focused;
                CurrentCell.IsEditing = false;
                HideEditor(editorHadFocus);
                if (modified)
                {
                    Dictionary<string, object> change = new Dictionary<string, object>();
                    change[GridStyleInfo.KeyCellValue] = text;
                    model.SaveCellStyle(CurrentCell.RowIndex, CurrentCell.ColIndex, change);
                }
                Invalidate();
                if (modified)
                {
                    OnCurrentCellEditingComplete(EventArgs.Empty);
                }
                return true;
            }
            finally
            {
                endingEdit = false;
            }
        }

        internal void CancelEditCurrentCell()
        {
            if (!CurrentCell.IsEditing)
            {
                return;
            }
            CloseDropDownQuietly();
            bool editorHadFocus = editor.Focused;
            CurrentCell.IsEditing = false;
            CurrentCell.Renderer.SetControlValueQuietly(editorOriginalText);
            HideEditor(editorHadFocus);
            Invalidate();
        }

        private void HideEditor(bool focusGrid)
        {
            if (focusGrid)
            {
                focusingGrid = true;
                try
                {
                    Focus();
                }
                finally
                {
                    focusingGrid = false;
                }
            }
            editorUpdating = true;
            editor.Visible = false;
            editor.Text = string.Empty;
            editorUpdating = false;
        }

        /// <summary>Ends the edit of the current cell (see GridCurrentCell.EndEdit).</summary>
        public bool EndEdit() => CurrentCell.EndEdit();

        /// <summary>
        /// A key in the editor: CurrentCellKeyDown, then the grid's KeyDown, then (when neither took it) the
        /// editor keys Enter (end the edit), Escape (drop it), Up/Down (end it and move), F4/Alt+Down (list).
        /// </summary>
        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            OnCurrentCellKeyDown(e);
            if (e.Handled)
            {
                e.SuppressKeyPress = true;
                return;
            }
            OnKeyDown(e);
            if (e.Handled || !CurrentCell.IsEditing)
            {
                return;
            }
            bool dropDownOpen = dropDown != null && dropDown.Visible;
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.Handled = e.SuppressKeyPress = true;
                    if (dropDownOpen) ChooseFromList();
                    else EndEditCurrentCell();
                    break;
                case Keys.Escape:
                    e.Handled = e.SuppressKeyPress = true;
                    if (dropDownOpen) CloseDropDownOfCurrentCell(PopupCloseType.Canceled);
                    else CancelEditCurrentCell();
                    break;
                case Keys.F4:
                    e.Handled = true;
                    ToggleDropDown(dropDownOpen);
                    break;
                case Keys.Up:
                case Keys.Down:
                    e.Handled = true;
                    if (e.Alt)
                    {
                        ToggleDropDown(dropDownOpen);
                    }
                    else if (dropDownOpen)
                    {
                        MoveListSelection(e.KeyCode == Keys.Down ? 1 : -1);
                    }
                    else if (EndEditCurrentCell())
                    {
                        MoveByKey(e.KeyCode, false);
                    }
                    break;
            }
        }

        private void OnEditorMouseDown(object sender, MouseEventArgs e)
        {
            if (editor.ReadOnly && CurrentCell.Renderer is GridComboBoxCellRenderer)
            {
                ToggleDropDown(dropDown != null && dropDown.Visible);
            }
        }

        private void OnEditorLostFocus(object sender, EventArgs e)
        {
            if (dropDown != null && dropDown.Visible || endingEdit || focusingGrid)
            {
                return;
            }
            if (!ContainsFocus || !Focused)
            {
                // Focus left the grid: the edit ends and the grid reports that it lost the focus.
                EndEditCurrentCell();
                if (!Focused)
                {
                    base.OnLostFocus(e);
                }
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (focusingEditor || editor.Focused)
            {
                return;
            }
            base.OnLostFocus(e);
        }

        #endregion

        #region drop-down

        private void ToggleDropDown(bool open)
        {
            if (open) CloseDropDownOfCurrentCell(PopupCloseType.Canceled);
            else ShowDropDownOfCurrentCell();
        }

        internal void ShowDropDownOfCurrentCell()
        {
            if (!CurrentCell.IsEditing && !BeginEditCurrentCell(null, false))
            {
                return;
            }
            GridComboBoxCellRenderer renderer = CurrentCell.Renderer as GridComboBoxCellRenderer;
            if (renderer == null || (dropDown != null && dropDown.Visible))
            {
                return;
            }
            GridStyleInfo style = model.GetCellInfo(CurrentCell.RowIndex, CurrentCell.ColIndex);
            GridComboBoxListBoxPart list = renderer.ListBoxPart;
            list.Items.Clear();
            if (style.ChoiceList != null)
            {
                foreach (string choice in style.ChoiceList)
                {
                    list.Items.Add(choice);
                }
            }
            Rectangle cell = RowColToRect(CurrentCell.RowIndex, CurrentCell.ColIndex);
            GridCurrentCellShowingDropDownEventArgs showing = new GridCurrentCellShowingDropDownEventArgs(new Size(cell.Width, 0));
            OnCurrentCellShowingDropDown(showing);
            if (showing.Cancel)
            {
                return;
            }
            list.Font = style.Font.GdipFont;
            int rows = Math.Max(1, Math.Min(list.Items.Count, list.DropDownRows));
            list.Size = new Size(Math.Max(showing.Size.Width, cell.Width), rows * list.ItemHeight + 4);
            list.SelectedIndex = list.Items.IndexOf(editor.Text);

            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
                dropDown.Closed += OnDropDownClosed;
                list.MouseClick += (sender, e) => ChooseFromList();
                list.KeyDown += OnListKeyDown;
            }
            dropDown.Items.Clear();
            ToolStripControlHost host = new ToolStripControlHost(list)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false,
                Size = list.Size
            };
            dropDown.Items.Add(host);
            pendingChoice = null;
            dropDown.Show(this, new Point(cell.Left, cell.Bottom));
        }

        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                ChooseFromList();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                CloseDropDownOfCurrentCell(PopupCloseType.Canceled);
            }
        }

        private void MoveListSelection(int step)
        {
            GridComboBoxCellRenderer renderer = CurrentCell.Renderer as GridComboBoxCellRenderer;
            if (renderer == null || renderer.ListBoxPart.Items.Count == 0) return;
            ListBox list = renderer.ListBoxPart;
            list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + step));
        }

        private void ChooseFromList()
        {
            GridComboBoxCellRenderer renderer = CurrentCell.Renderer as GridComboBoxCellRenderer;
            if (renderer == null || renderer.ListBoxPart.SelectedItem == null)
            {
                return;
            }
            pendingChoice = (string)renderer.ListBoxPart.SelectedItem;
            if (dropDown != null && dropDown.Visible)
            {
                dropDown.Close(ToolStripDropDownCloseReason.ItemClicked);
            }
            else
            {
                FinishDropDown(PopupCloseType.Done);
            }
        }

        internal void CloseDropDownOfCurrentCell(PopupCloseType reason)
        {
            if (dropDown != null && dropDown.Visible)
            {
                pendingChoice = null;
                requestedCloseType = reason;
                dropDown.Close(ToolStripDropDownCloseReason.CloseCalled);
            }
        }

        private void CloseDropDownQuietly()
        {
            if (dropDown != null && dropDown.Visible)
            {
                dropDown.Closed -= OnDropDownClosed;
                dropDown.Close();
                dropDown.Closed += OnDropDownClosed;
            }
        }

        private void OnDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            PopupCloseType type = pendingChoice != null ? PopupCloseType.Done
                : requestedCloseType ?? (e.CloseReason == ToolStripDropDownCloseReason.AppClicked
                    || e.CloseReason == ToolStripDropDownCloseReason.AppFocusChange ? PopupCloseType.Deactivated : PopupCloseType.Canceled);
            requestedCloseType = null;
            FinishDropDown(type);
        }

        /// <summary>The list closed: a chosen text goes into the editor (validated), then CurrentCellCloseDropDown.</summary>
        private void FinishDropDown(PopupCloseType type)
        {
            string choice = pendingChoice;
            pendingChoice = null;
            if (choice != null && CurrentCell.IsEditing)
            {
                editor.Text = choice;
            }
            if (CurrentCell.IsEditing && editor.Visible)
            {
                focusingEditor = true;
                try
                {
                    editor.Focus();
                }
                finally
                {
                    focusingEditor = false;
                }
            }
            OnCurrentCellCloseDropDown(new PopupClosedEventArgs(type));
        }

        /// <summary>Picks a choice of the current combo box cell as if the user clicked it in the open list.</summary>
        internal void ChooseDropDownValue(string choice)
        {
            pendingChoice = choice;
            if (dropDown != null && dropDown.Visible)
            {
                dropDown.Close(ToolStripDropDownCloseReason.ItemClicked);
            }
            else
            {
                FinishDropDown(PopupCloseType.Done);
            }
        }

        #endregion

        #region keyboard

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                case Keys.Enter:
                case Keys.Escape:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// A key on the grid (also called for keys in the editor): CurrentCellKeyDown, then the KeyDown event;
        /// a key neither took moves the current cell, starts an edit (F2, F4, Alt+Down) or empties the cell (Delete).
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (CurrentCell.IsEditing)
            {
                base.OnKeyDown(e);
                return;
            }
            if (CurrentCell.HasCurrentCell)
            {
                OnCurrentCellKeyDown(e);
            }
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
            if (e.Handled)
            {
                return;
            }
            if (CurrentCell.HasCurrentCell)
            {
                HandleGridKey(e);
            }
            else if (IsNavigationKey(e.KeyCode))
            {
                MoveCurrentCell(Math.Min(1, model.RowCount), Math.Min(1, model.ColCount), GridSetCurrentCellOptions.ScrollInView);
                e.Handled = true;
            }
        }

        private static bool IsNavigationKey(Keys key)
        {
            return key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right || key == Keys.PageUp
                || key == Keys.PageDown || key == Keys.Home || key == Keys.End;
        }

        private void HandleGridKey(KeyEventArgs e)
        {
            if (IsNavigationKey(e.KeyCode) && !e.Alt)
            {
                bool extend = e.Shift && (AllowSelection & GridSelectionFlags.Keyboard) != 0
                    && (AllowSelection & GridSelectionFlags.Shift) != 0;
                MoveByKey(e.KeyCode, extend);
                e.Handled = true;
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.F2:
                    BeginEditCurrentCell(null, false);
                    e.Handled = true;
                    break;
                case Keys.F4:
                    BeginEditCurrentCell(null, true);
                    e.Handled = true;
                    break;
                case Keys.Down when e.Alt:
                    BeginEditCurrentCell(null, true);
                    e.Handled = true;
                    break;
                case Keys.Delete:
                    DeleteCurrentCellContent();
                    break;
            }
        }

        /// <summary>Delete on a current cell that is not being edited empties it (unless CurrentCellDeleting cancels).</summary>
        private void DeleteCurrentCellContent()
        {
            GridStyleInfo style = model.GetCellInfo(CurrentCell.RowIndex, CurrentCell.ColIndex);
            if (!CanEdit(style))
            {
                return;
            }
            CancelEventArgs deleting = new CancelEventArgs();
            OnCurrentCellDeleting(deleting);
            if (deleting.Cancel)
            {
                return;
            }
            Dictionary<string, object> change = new Dictionary<string, object>();
            change[GridStyleInfo.KeyCellValue] = string.Empty;
            model.SaveCellStyle(CurrentCell.RowIndex, CurrentCell.ColIndex, change);
            CurrentCell.Renderer.SetControlValueQuietly(string.Empty);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || CurrentCell.IsEditing || !CurrentCell.HasCurrentCell || char.IsControl(e.KeyChar))
            {
                return;
            }
            GridStyleInfo style = model.GetCellInfo(CurrentCell.RowIndex, CurrentCell.ColIndex);
            if (!CanEdit(style))
            {
                return;
            }
            bool exclusive = style.CellModel.HasDropDown && style.DropDownStyle == GridDropDownStyle.Exclusive;
            e.Handled = true;
            BeginEditCurrentCell(exclusive ? null : e.KeyChar.ToString(), exclusive);
        }

        private void MoveByKey(Keys key, bool extendSelection)
        {
            int rowCount = model.RowCount, colCount = model.ColCount;
            int row = Math.Max(CurrentCell.RowIndex, 1), col = Math.Max(CurrentCell.ColIndex, 1);
            int dRow = 0, dCol = 0, steps = 1;
            int page = Math.Max(1, vScrollBar.Visible ? vScrollBar.LargeChange : rowCount);
            switch (key)
            {
                case Keys.Up: dRow = -1; break;
                case Keys.Down: dRow = 1; break;
                case Keys.Left: dCol = -1; break;
                case Keys.Right: dCol = 1; break;
                case Keys.PageUp: dRow = -1; steps = page; break;
                case Keys.PageDown: dRow = 1; steps = page; break;
                case Keys.Home: dCol = -1; steps = colCount; break;
                case Keys.End: dCol = 1; steps = colCount; break;
            }
            if (!CurrentCell.HasCurrentCell)
            {
                MoveCurrentCell(Math.Min(1, rowCount), Math.Min(1, colCount), GridSetCurrentCellOptions.ScrollInView);
                return;
            }
            int fromRow = CurrentCell.RowIndex, fromCol = CurrentCell.ColIndex;
            int targetRow = Math.Max(1, Math.Min(rowCount, row + dRow * steps));
            int targetCol = Math.Max(1, Math.Min(colCount, col + dCol * steps));
            if (model.Options.WrapCellBehavior == GridWrapCellBehavior.WrapGrid && steps == 1 && dCol != 0 && targetCol == fromCol)
            {
                // Past the last (first) column the current cell goes on in the first (last) column of the next
                // (previous) row; past the end of the grid it wraps round to the other end.
                targetCol = dCol > 0 ? 1 : colCount;
                targetRow = fromRow + dCol;
                if (targetRow > rowCount) targetRow = 1;
                if (targetRow < 1) targetRow = rowCount;
            }
            if (key == Keys.Left && fromCol == 1 && Properties.RowHeaders) targetCol = 0;
            // A cell that refuses to become current (disabled or cancelled) is skipped in the direction of the move.
            while (targetRow >= 1 && targetRow <= rowCount && targetCol >= 0 && targetCol <= colCount)
            {
                if (targetRow == fromRow && targetCol == fromCol) return;
                if (MoveCurrentCell(targetRow, targetCol, GridSetCurrentCellOptions.ScrollInView))
                {
                    if (extendSelection && (AllowSelection & GridSelectionFlags.Cell) != 0)
                    {
                        if (anchorRow < 0) { anchorRow = fromRow; anchorCol = fromCol; }
                        SelectOnly(GridRangeInfo.Cells(anchorRow, anchorCol, targetRow, targetCol), GridSelectionReason.Keyboard);
                    }
                    else
                    {
                        anchorRow = targetRow;
                        anchorCol = targetCol;
                        if (model.Selections.Count > 0) model.Selections.Clear();
                    }
                    return;
                }
                if (dRow == 0 && dCol == 0) return;
                targetRow += dRow;
                targetCol += dCol;
            }
        }

        #endregion

        #region mouse

        private void SelectOnly(GridRangeInfo range, GridSelectionReason reason)
        {
            if (model.Selections.Count == 1 && model.Selections.Ranges[0].Equals(range))
            {
                return;
            }
            model.Selections.SetRanges(new[] { range }, range, reason);
        }

        private void ToggleSelection(GridRangeInfo range, GridSelectionReason reason)
        {
            List<GridRangeInfo> ranges = new List<GridRangeInfo>(model.Selections.Ranges);
            if (!ranges.Remove(range))
            {
                ranges.Add(range);
            }
            model.Selections.SetRanges(ranges.ToArray(), range, reason);
        }

        private bool Allows(GridSelectionFlags flag) => (AllowSelection & flag) != 0;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused && !editor.Focused)
            {
                Focus();
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            int resizeCol = ResizeColumnAt(e.Location);
            if (resizeCol >= 0)
            {
                if (e.Clicks == 1)
                {
                    GridResizingColumnsEventArgs resizing = new GridResizingColumnsEventArgs(GridResizeCellsReason.MouseDown,
                        GridRangeInfo.Col(resizeCol), e.Location, model.ColWidths[resizeCol]);
                    OnResizingColumns(resizing);
                    if (!resizing.Cancel)
                    {
                        if (CurrentCell.IsEditing) EndEditCurrentCell();
                        resizingCol = resizeCol;
                        resizeStartX = e.X;
                        resizeStartWidth = model.ColWidths[resizeCol];
                        Capture = true;
                    }
                }
                return;
            }
            int row, col;
            if (!PointToRowCol(e.Location, out row, out col))
            {
                return;
            }
            mouseDownRow = row;
            mouseDownCol = col;
            bool shift = (ModifierKeys & Keys.Shift) != 0 && Allows(GridSelectionFlags.Shift);
            bool ctrl = (ModifierKeys & Keys.Control) != 0 && Allows(GridSelectionFlags.Multiple);

            if (row == 0 && col == 0)
            {
                if (Allows(GridSelectionFlags.Table)) SelectOnly(GridRangeInfo.Table(), GridSelectionReason.MouseDown);
                return;
            }
            if (row == 0)
            {
                if (Allows(GridSelectionFlags.Column))
                {
                    if (CurrentCell.IsEditing && !EndEditCurrentCell()) return;
                    SelectByHeader(col, shift, ctrl, false);
                    drag = MouseDrag.Cols;
                }
                return;
            }
            bool wasCurrent = row == CurrentCell.RowIndex && col == CurrentCell.ColIndex;
            if (!MoveCurrentCell(row, col, GridSetCurrentCellOptions.ScrollInView))
            {
                return;
            }
            if (col == 0 || (ListBoxSelectionMode != SelectionMode.None && Allows(GridSelectionFlags.Row)))
            {
                if (Allows(GridSelectionFlags.Row))
                {
                    bool multi = ListBoxSelectionMode != SelectionMode.One;
                    SelectByHeader(row, shift && multi, (ctrl || ListBoxSelectionMode == SelectionMode.MultiSimple) && multi, true);
                    drag = multi ? MouseDrag.Rows : MouseDrag.None;
                }
            }
            else if (Allows(GridSelectionFlags.Cell))
            {
                if (shift && anchorRow > 0)
                {
                    SelectOnly(GridRangeInfo.Cells(anchorRow, anchorCol, row, col), GridSelectionReason.MouseDown);
                }
                else
                {
                    if (!ctrl && model.Selections.Count > 0) model.Selections.Clear();
                    anchorRow = row;
                    anchorCol = col;
                }
                drag = MouseDrag.Cells;
            }
            else if (model.Selections.Count > 0 && !ctrl)
            {
                model.Selections.Clear();
            }
            if (col == 0)
            {
                return;
            }
            GridStyleInfo style = model.GetCellInfo(row, col);
            if (!CanEdit(style))
            {
                return;
            }
            bool onButton = style.CellModel.HasDropDown
                && GridCellLayout.DropDownButtonBounds(RowColToRect(row, col)).Contains(e.Location);
            bool exclusive = style.CellModel.HasDropDown && style.DropDownStyle == GridDropDownStyle.Exclusive;
            if (onButton || (wasCurrent && exclusive))
            {
                drag = MouseDrag.None;
                BeginEditCurrentCell(null, true);
            }
            else if (wasCurrent)
            {
                drag = MouseDrag.None;
                BeginEditCurrentCell(null, false);
            }
        }

        private void SelectByHeader(int index, bool shift, bool ctrl, bool rows)
        {
            if (shift && (rows ? anchorRow : anchorCol) > 0)
            {
                GridRangeInfo range = rows ? GridRangeInfo.Rows(anchorRow, index) : GridRangeInfo.Cols(anchorCol, index);
                List<GridRangeInfo> ranges = new List<GridRangeInfo>(model.Selections.Ranges);
                if (ranges.Count > 0) ranges.RemoveAt(ranges.Count - 1);
                ranges.Add(range);
                model.Selections.SetRanges(ranges.ToArray(), range, GridSelectionReason.MouseDown);
                return;
            }
            if (rows) anchorRow = index; else anchorCol = index;
            GridRangeInfo single = rows ? GridRangeInfo.Row(index) : GridRangeInfo.Col(index);
            if (ctrl) ToggleSelection(single, GridSelectionReason.MouseDown);
            else SelectOnly(single, GridSelectionReason.MouseDown);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (resizingCol >= 0)
            {
                int width = Math.Max(0, resizeStartWidth + e.X - resizeStartX);
                GridResizingColumnsEventArgs resizing = new GridResizingColumnsEventArgs(GridResizeCellsReason.ResizingMouse,
                    GridRangeInfo.Col(resizingCol), new Point(Math.Min(e.X, resizeStartX - 1), e.Y), width);
                OnResizingColumns(resizing);
                if (!resizing.Cancel)
                {
                    model.ColWidths[resizingCol] = resizing.Width;
                }
                return;
            }
            Cursor = ResizeColumnAt(e.Location) >= 0 ? Cursors.VSplit : Cursors.Default;
            int row, col;
            bool onCell = PointToRowCol(e.Location, out row, out col);
            if (e.Button == MouseButtons.Left && drag != MouseDrag.None && onCell)
            {
                DragSelection(row, col);
            }
            UpdateToolTip(onCell ? row : -1, onCell ? col : -1);
        }

        private void DragSelection(int row, int col)
        {
            switch (drag)
            {
                case MouseDrag.Rows:
                    if (row > 0 && anchorRow > 0)
                    {
                        ReplaceActiveRange(GridRangeInfo.Rows(anchorRow, row));
                    }
                    break;
                case MouseDrag.Cols:
                    if (col > 0 && anchorCol > 0)
                    {
                        ReplaceActiveRange(GridRangeInfo.Cols(anchorCol, col));
                    }
                    break;
                case MouseDrag.Cells:
                    if (row > 0 && col > 0 && anchorRow > 0 && (row != anchorRow || col != anchorCol))
                    {
                        ReplaceActiveRange(GridRangeInfo.Cells(anchorRow, anchorCol, row, col));
                    }
                    break;
            }
        }

        private void ReplaceActiveRange(GridRangeInfo range)
        {
            List<GridRangeInfo> ranges = new List<GridRangeInfo>(model.Selections.Ranges);
            if (ranges.Count > 0 && ranges[ranges.Count - 1].Equals(range))
            {
                return;
            }
            if (ranges.Count > 0 && ranges[ranges.Count - 1].RangeType == range.RangeType
                && ranges[ranges.Count - 1].Top <= Math.Max(range.Top, range.Bottom))
            {
                ranges.RemoveAt(ranges.Count - 1);
            }
            ranges.Add(range);
            model.Selections.SetRanges(ranges.ToArray(), range, GridSelectionReason.MouseMove);
        }

        private void UpdateToolTip(int row, int col)
        {
            if (row == tipRow && col == tipCol)
            {
                return;
            }
            tipRow = row;
            tipCol = col;
            string tip = row >= 0 ? model.GetCellInfo(row, col).CellTipText : null;
            toolTip.SetToolTip(this, string.IsNullOrEmpty(tip) ? null : tip);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (resizingCol >= 0)
            {
                OnResizingColumns(new GridResizingColumnsEventArgs(GridResizeCellsReason.MouseUp, GridRangeInfo.Col(resizingCol),
                    e.Location, model.ColWidths[resizingCol]));
                resizingCol = -1;
                Capture = false;
                return;
            }
            drag = MouseDrag.None;
            int row, col;
            if (mouseDownRow >= 0 && PointToRowCol(e.Location, out row, out col) && row == mouseDownRow && col == mouseDownCol)
            {
                OnCellClick(new GridCellClickEventArgs(row, col, e));
            }
            mouseDownRow = -1;
            mouseDownCol = -1;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int resizeCol = ResizeColumnAt(e.Location);
            if (resizeCol >= 0)
            {
                GridResizingColumnsEventArgs resizing = new GridResizingColumnsEventArgs(GridResizeCellsReason.DoubleClick,
                    GridRangeInfo.Col(resizeCol), e.Location, model.ColWidths[resizeCol]);
                OnResizingColumns(resizing);
                if (!resizing.Cancel)
                {
                    model.ColWidths.ResizeToFit(GridRangeInfo.Col(resizeCol), GridResizeToFitOptions.IncludeHeaders);
                }
                return;
            }
            int row, col;
            if (PointToRowCol(e.Location, out row, out col) && row == CurrentCell.RowIndex && col == CurrentCell.ColIndex)
            {
                BeginEditCurrentCell(null, false);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
                dropDown?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The editor text box: takes Enter, Escape and the arrow keys itself.</summary>
        private sealed class GridEditorTextBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Enter:
                    case Keys.Escape:
                    case Keys.Up:
                    case Keys.Down:
                        return true;
                }
                return base.IsInputKey(keyData);
            }
        }
    }
}
