// Stand-in for the Syncfusion grid type GridModel (the data and styles behind a grid control) with its parts
// GridModelOptions, GridProperties, GridModelSelections and the row/column style indexers
// (Syncfusion.Windows.Forms.Grid).
using System;
using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// Holds the cells of a grid: their values and styles, the row and base styles, the row and
    /// column counts and sizes, the selection and the merge settings. The control it belongs to asks it for each
    /// cell; the control's QueryCellInfo, SaveCellInfo, QueryRowCount and QueryColCount steps let a subclass or
    /// handler supply or take the data instead.
    /// </summary>
    public class GridModel
    {
        private readonly Dictionary<long, Dictionary<string, object>> cells = new Dictionary<long, Dictionary<string, object>>();
        private readonly Dictionary<int, GridStyleInfo> rowStyles = new Dictionary<int, GridStyleInfo>();
        private int rowCount;
        private int colCount;

        public GridModel()
        {
            BaseStylesMap = new GridBaseStylesMap(this);
            AddSystemBaseStyles();
            RowStyles = new GridStyleInfoRowColIndexer(this, rowStyles, GridStyleKind.Row);
            ColWidths = new GridColWidthsCollection(this);
            RowHeights = new GridRowHeightsCollection(this);
            Cols = new GridModelRowColOperations(ColWidths);
            ColWidthEntries = new GridColWidthEntries(this);
            RowHeightEntries = new GridRowHeightEntries(this);
            Options = new GridModelOptions(this);
            Properties = new GridProperties(this);
            Selections = new GridModelSelections(this);
            CellModels = new GridCellModelCollection(this);
            rowCount = 0;
            colCount = 0;
        }

        /// <summary>The control that shows this model; it raises the query and save steps.</summary>
        internal GridControlBase Owner { get; set; }

        public GridBaseStylesMap BaseStylesMap { get; }

        public GridStyleInfoRowColIndexer RowStyles { get; }

        public GridColWidthsCollection ColWidths { get; }

        public GridRowHeightsCollection RowHeights { get; }

        public GridModelRowColOperations Cols { get; }

        public GridColWidthEntries ColWidthEntries { get; }

        public GridRowHeightEntries RowHeightEntries { get; }

        public GridModelOptions Options { get; }

        public GridProperties Properties { get; }

        public GridModelSelections Selections { get; }

        /// <summary>The selected ranges (same as Selections.Ranges).</summary>
        public GridRangeInfoList SelectedRanges => Selections.Ranges;

        public GridCellModelCollection CellModels { get; }

        /// <summary>The number of rows below the header row. QueryRowCount may give another number.</summary>
        public int RowCount
        {
            get
            {
                if (Owner != null)
                {
                    GridRowColCountEventArgs e = new GridRowColCountEventArgs(rowCount);
                    Owner.RaiseQueryRowCount(e);
                    if (e.Handled)
                    {
                        return e.Count;
                    }
                }
                return rowCount;
            }
            set
            {
                int count = Math.Max(0, value);
                if (count < rowCount)
                {
                    RemoveCells(key => (int)(key >> 32) > count);
                }
                rowCount = count;
                LayoutChanged();
            }
        }

        /// <summary>The number of columns right of the header column. QueryColCount may give another number.</summary>
        public int ColCount
        {
            get
            {
                if (Owner != null)
                {
                    GridRowColCountEventArgs e = new GridRowColCountEventArgs(colCount);
                    Owner.RaiseQueryColCount(e);
                    if (e.Handled)
                    {
                        return e.Count;
                    }
                }
                return colCount;
            }
            set
            {
                int count = Math.Max(0, value);
                if (count < colCount)
                {
                    RemoveCells(key => (int)(key & 0xffffffffL) > count);
                }
                colCount = count;
                LayoutChanged();
            }
        }

        /// <summary>
        /// The style of a cell: the values stored for it, then whatever QueryCellInfo puts in. Changing a property
        /// of the returned style saves it back to the cell (through SaveCellInfo).
        /// </summary>
        public GridStyleInfo this[int rowIndex, int colIndex]
        {
            get
            {
                GridStyleInfo style = GetCellInfo(rowIndex, colIndex);
                style.SaveChanges = true;
                return style;
            }
        }

        internal GridStyleInfo GetCellInfo(int rowIndex, int colIndex)
        {
            Dictionary<string, object> stored;
            cells.TryGetValue(Key(rowIndex, colIndex), out stored);
            GridStyleInfo style = new GridStyleInfo(stored)
            {
                Model = this,
                RowIndex = rowIndex,
                ColIndex = colIndex,
                Kind = GridStyleKind.Cell
            };
            if (Owner != null)
            {
                Owner.RaiseQueryCellInfo(new GridQueryCellInfoEventArgs(rowIndex, colIndex, style));
            }
            return style;
        }

        /// <summary>One property of a cell changed through its style: save it unless SaveCellInfo takes it.</summary>
        internal void SaveCellProperty(int rowIndex, int colIndex, string key, object value)
        {
            Dictionary<string, object> change = new Dictionary<string, object>();
            change[key] = value;
            SaveCellStyle(rowIndex, colIndex, change);
        }

        /// <summary>
        /// Saves the given properties of a cell. SaveCellInfo sees the cell's stored properties with the change
        /// applied; when it is handled the grid keeps nothing (the handler has stored the value itself).
        /// </summary>
        internal void SaveCellStyle(int rowIndex, int colIndex, Dictionary<string, object> change)
        {
            long key = Key(rowIndex, colIndex);
            Dictionary<string, object> stored;
            cells.TryGetValue(key, out stored);
            GridStyleInfo saveStyle = new GridStyleInfo(stored)
            {
                Model = this,
                RowIndex = rowIndex,
                ColIndex = colIndex,
                Kind = GridStyleKind.Cell
            };
            foreach (KeyValuePair<string, object> pair in change)
            {
                saveStyle.OwnValues[pair.Key] = pair.Value;
            }
            GridSaveCellInfoEventArgs e = new GridSaveCellInfoEventArgs(rowIndex, colIndex, saveStyle);
            if (Owner != null)
            {
                Owner.RaiseSaveCellInfo(e);
            }
            if (!e.Handled)
            {
                if (stored == null)
                {
                    stored = new Dictionary<string, object>();
                    cells[key] = stored;
                }
                foreach (KeyValuePair<string, object> pair in change)
                {
                    stored[pair.Key] = pair.Value;
                }
            }
            if (Owner != null)
            {
                Owner.InvalidateCells();
            }
        }

        internal bool TryGetInherited(GridStyleInfo style, string key, out object value)
        {
            if (style.Kind == GridStyleKind.Cell)
            {
                GridStyleInfo rowStyle;
                if (rowStyles.TryGetValue(style.RowIndex, out rowStyle) && rowStyle.TryGetLocal(key, out value, 0))
                {
                    return true;
                }
                string headerStyle = style.RowIndex == 0 ? "Column Header" : (style.ColIndex == 0 ? "Row Header" : null);
                if (headerStyle != null)
                {
                    GridBaseStyle header = BaseStylesMap[headerStyle];
                    if (header != null && header.StyleInfo.TryGetLocal(key, out value, 0))
                    {
                        return true;
                    }
                }
            }
            GridBaseStyle standard = BaseStylesMap["Standard"];
            if (standard != null && standard.StyleInfo != style && standard.StyleInfo.TryGetLocal(key, out value, 0))
            {
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// The range a cell is merged into (the cell alone when it is not merged). Cells merge when the merge mode
        /// allows the direction, both cells' MergeCell allows it, and both show the same, non-empty text.
        /// Header cells never merge.
        /// </summary>
        internal GridRangeInfo GetMergedRange(int rowIndex, int colIndex)
        {
            GridMergeCellsMode mode = Options.MergeCellsMode;
            if (mode == GridMergeCellsMode.None || rowIndex <= 0 || colIndex <= 0)
            {
                return GridRangeInfo.Cell(rowIndex, colIndex);
            }
            GridStyleInfo style = GetCellInfo(rowIndex, colIndex);
            string text = style.Text;
            GridMergeCellDirection direction = style.MergeCell;
            if (text.Length == 0 || direction == GridMergeCellDirection.None)
            {
                return GridRangeInfo.Cell(rowIndex, colIndex);
            }
            int left = colIndex, right = colIndex, top = rowIndex, bottom = rowIndex;
            if ((mode & GridMergeCellsMode.MergeColumnsInRow) != 0 && (direction & GridMergeCellDirection.ColumnsInRow) != 0)
            {
                int cols = ColCount;
                while (left > 1 && MergesWith(rowIndex, left - 1, text, GridMergeCellDirection.ColumnsInRow)) left--;
                while (right < cols && MergesWith(rowIndex, right + 1, text, GridMergeCellDirection.ColumnsInRow)) right++;
            }
            return GridRangeInfo.Cells(top, left, bottom, right);
        }

        private bool MergesWith(int rowIndex, int colIndex, string text, GridMergeCellDirection direction)
        {
            GridStyleInfo other = GetCellInfo(rowIndex, colIndex);
            return (other.MergeCell & direction) != 0 && other.Text == text;
        }

        internal bool IsInMergedOrCoveredRange(int rowIndex, int colIndex)
        {
            GridRangeInfo range = GetMergedRange(rowIndex, colIndex);
            return range.Width > 1 || range.Height > 1;
        }

        internal void StylesChanged()
        {
            Owner?.InvalidateCells();
        }

        internal void LayoutChanged()
        {
            Owner?.ModelLayoutChanged();
        }

        internal void SelectionsChanged(GridRangeInfo range, GridSelectionReason reason)
        {
            Owner?.RaiseSelectionChanged(new GridSelectionChangedEventArgs(range, reason));
        }

        private void RemoveCells(Predicate<long> remove)
        {
            List<long> keys = new List<long>();
            foreach (long key in cells.Keys)
            {
                if (remove(key))
                {
                    keys.Add(key);
                }
            }
            foreach (long key in keys)
            {
                cells.Remove(key);
            }
        }

        private static long Key(int rowIndex, int colIndex) => ((long)rowIndex << 32) | (uint)colIndex;

        private void AddSystemBaseStyles()
        {
            GridBaseStyle standard = new GridBaseStyle("Standard");
            standard.StyleInfo.Interior = new BrushInfo(SystemColors.Window);
            GridBaseStyle header = new GridBaseStyle("Header");
            header.StyleInfo.CellType = GridCellTypeName.Header;
            header.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
            header.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;
            GridBaseStyle rowHeader = new GridBaseStyle("Row Header");
            rowHeader.StyleInfo.BaseStyle = "Header";
            GridBaseStyle colHeader = new GridBaseStyle("Column Header");
            colHeader.StyleInfo.BaseStyle = "Header";
            colHeader.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Center;
            BaseStylesMap.AddRange(new[] { standard, header, rowHeader, colHeader });
        }
    }

    /// <summary>The persistent style of each row (RowStyles).</summary>
    public sealed class GridStyleInfoRowColIndexer
    {
        private readonly GridModel model;
        private readonly Dictionary<int, GridStyleInfo> styles;
        private readonly GridStyleKind kind;

        internal GridStyleInfoRowColIndexer(GridModel model, Dictionary<int, GridStyleInfo> styles, GridStyleKind kind)
        {
            this.model = model;
            this.styles = styles;
            this.kind = kind;
        }

        public GridStyleInfo this[int index]
        {
            get
            {
                GridStyleInfo style;
                if (!styles.TryGetValue(index, out style))
                {
                    style = new GridStyleInfo { Model = model, Kind = kind };
                    styles[index] = style;
                }
                return style;
            }
        }
    }

    /// <summary>Behaviour settings of the model.</summary>
    public sealed class GridModelOptions
    {
        private readonly GridModel model;
        private GridMergeCellsMode mergeCellsMode;

        internal GridModelOptions(GridModel model)
        {
            this.model = model;
        }

        public GridMergeCellsMode MergeCellsMode
        {
            get => mergeCellsMode;
            set
            {
                mergeCellsMode = value;
                model.StylesChanged();
            }
        }

        /// <summary>Where the arrow keys take the current cell past the last column or row.</summary>
        public GridWrapCellBehavior WrapCellBehavior { get; set; }
    }

    /// <summary>Display settings of the grid.</summary>
    public sealed class GridProperties
    {
        private readonly GridModel model;
        private bool colHeaders = true;
        private bool rowHeaders = true;
        private Color backgroundColor = SystemColors.ControlDark;

        internal GridProperties(GridModel model)
        {
            this.model = model;
        }

        /// <summary>Whether row 0 (the column headers) is shown.</summary>
        public bool ColHeaders
        {
            get => colHeaders;
            set
            {
                colHeaders = value;
                model.LayoutChanged();
            }
        }

        /// <summary>Whether column 0 (the row headers) is shown.</summary>
        public bool RowHeaders
        {
            get => rowHeaders;
            set
            {
                rowHeaders = value;
                model.LayoutChanged();
            }
        }

        /// <summary>The colour of the area right of and below the last cells.</summary>
        public Color BackgroundColor
        {
            get => backgroundColor;
            set
            {
                backgroundColor = value;
                model.StylesChanged();
            }
        }

        public bool PrintColHeader { get; set; } = true;

        public bool PrintRowHeader { get; set; } = true;

        public Color GridLineColor { get; set; } = Color.FromArgb(208, 215, 229);
    }

    /// <summary>The selected ranges of a grid.</summary>
    public sealed class GridModelSelections
    {
        private readonly GridModel model;

        internal GridModelSelections(GridModel model)
        {
            this.model = model;
        }

        public GridRangeInfoList Ranges { get; } = new GridRangeInfoList();

        public int Count => Ranges.Count;

        /// <summary>Removes all selected ranges.</summary>
        public void Clear()
        {
            if (Ranges.Count == 0)
            {
                return;
            }
            Ranges.Clear();
            model.SelectionsChanged(GridRangeInfo.Table(), GridSelectionReason.ClearSelection);
            model.StylesChanged();
        }

        /// <summary>Adds (<paramref name="select"/> true) or removes a range from the selection.</summary>
        public void SelectRange(GridRangeInfo range, bool select)
        {
            if (range == null || range.IsEmpty)
            {
                return;
            }
            if (select)
            {
                if (Ranges.AnyRangeContains(range.Top, range.Left) && Ranges.ActiveRange.Equals(range))
                {
                    return;
                }
                Ranges.Remove(range);
                Ranges.Add(range);
            }
            else if (!Ranges.Remove(range))
            {
                return;
            }
            model.SelectionsChanged(range, select ? GridSelectionReason.SelectRange : GridSelectionReason.ClearSelection);
            model.StylesChanged();
        }

        internal void SetRanges(GridRangeInfo[] ranges, GridRangeInfo changed, GridSelectionReason reason)
        {
            Ranges.Clear();
            foreach (GridRangeInfo range in ranges)
            {
                Ranges.Add(range);
            }
            model.SelectionsChanged(changed, reason);
            model.StylesChanged();
        }
    }

    /// <summary>Why the selection changed.</summary>
    public enum GridSelectionReason
    {
        SelectRange,
        ClearSelection,
        MouseDown,
        MouseMove,
        Keyboard
    }
}
