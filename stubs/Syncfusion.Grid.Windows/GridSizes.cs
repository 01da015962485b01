// Stand-in for the Syncfusion grid types GridColWidth and GridRowHeight (designer entries of one column width or
// row height), the width/height collections behind GridModel.ColWidths/RowHeights with ResizeToFit, and the
// size and hidden-column indexers of GridModel.Cols (Syncfusion.Windows.Forms.Grid).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>A column width set in the designer.</summary>
    public sealed class GridColWidth
    {
        public GridColWidth(int index, int width)
        {
            Index = index;
            Width = width;
        }

        public int Index { get; }

        public int Width { get; }
    }

    /// <summary>A row height set in the designer.</summary>
    public sealed class GridRowHeight
    {
        public GridRowHeight(int index, int height)
        {
            Index = index;
            Height = height;
        }

        public int Index { get; }

        public int Height { get; }
    }

    /// <summary>Designer entries of column widths; adding them sets the widths on the grid.</summary>
    public sealed class GridColWidthEntries
    {
        private readonly GridModel model;

        internal GridColWidthEntries(GridModel model)
        {
            this.model = model;
        }

        public void AddRange(GridColWidth[] entries)
        {
            foreach (GridColWidth entry in entries)
            {
                model.ColWidths[entry.Index] = entry.Width;
            }
        }
    }

    /// <summary>Designer entries of row heights; adding them sets the heights on the grid.</summary>
    public sealed class GridRowHeightEntries
    {
        private readonly GridModel model;

        internal GridRowHeightEntries(GridModel model)
        {
            this.model = model;
        }

        public void AddRange(GridRowHeight[] entries)
        {
            foreach (GridRowHeight entry in entries)
            {
                model.RowHeights[entry.Index] = entry.Height;
            }
        }
    }

    /// <summary>
    /// The sizes of the rows or the columns: a default size and the sizes set one by one. A hidden row or column
    /// has size 0 on screen but keeps its size.
    /// </summary>
    public abstract class GridSizeCollection
    {
        private readonly Dictionary<int, int> sizes = new Dictionary<int, int>();
        private readonly HashSet<int> hidden = new HashSet<int>();
        internal readonly GridModel Model;
        private int defaultSize;

        internal GridSizeCollection(GridModel model, int defaultSize)
        {
            Model = model;
            this.defaultSize = defaultSize;
        }

        public int DefaultSize
        {
            get => defaultSize;
            set
            {
                defaultSize = value;
                Model.LayoutChanged();
            }
        }

        /// <summary>The set size of a row or column (ignores hiding).</summary>
        public int this[int index]
        {
            get
            {
                int size;
                return sizes.TryGetValue(index, out size) ? size : defaultSize;
            }
            set
            {
                sizes[index] = Math.Max(0, value);
                Model.LayoutChanged();
            }
        }

        internal bool IsHidden(int index) => hidden.Contains(index);

        internal void SetHidden(int index, bool value)
        {
            if (value ? hidden.Add(index) : hidden.Remove(index))
            {
                Model.LayoutChanged();
            }
        }

        /// <summary>The size on screen: 0 for a hidden row or column.</summary>
        internal int ScreenSize(int index) => hidden.Contains(index) ? 0 : this[index];

        /// <summary>Sets the sizes of the rows or columns in <paramref name="range"/> to what their cells need.</summary>
        public void ResizeToFit(GridRangeInfo range)
        {
            ResizeToFit(range, GridResizeToFitOptions.None);
        }

        public abstract void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options);
    }

    /// <summary>The column widths of a grid (GridModel.ColWidths).</summary>
    public sealed class GridColWidthsCollection : GridSizeCollection
    {
        internal GridColWidthsCollection(GridModel model)
            : base(model, 65)
        {
        }

        /// <summary>
        /// Each column in the range gets the width of its widest cell text (plus room for a combo box button);
        /// header cells count only with IncludeHeaders, and with NoShrinking a column never gets narrower.
        /// </summary>
        public override void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options)
        {
            if (range == null || range.IsEmpty)
            {
                return;
            }
            GridRangeInfo cells = range.ExpandRange(0, 0, Model.RowCount, Model.ColCount);
            bool includeHeaders = (options & GridResizeToFitOptions.IncludeHeaders) != 0;
            int firstRow = includeHeaders ? cells.Top : Math.Max(cells.Top, Model.Properties.ColHeaders ? 1 : 0);
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int col = cells.Left; col <= Math.Min(cells.Right, Model.ColCount); col++)
                {
                    if (col == 0 && !includeHeaders && Model.Properties.RowHeaders)
                    {
                        continue;
                    }
                    int width = 0;
                    for (int row = firstRow; row <= Math.Min(cells.Bottom, Model.RowCount); row++)
                    {
                        if (Model.IsInMergedOrCoveredRange(row, col))
                        {
                            continue;
                        }
                        GridStyleInfo style = Model[row, col];
                        width = Math.Max(width, GridCellLayout.PreferredWidth(graphics, style));
                    }
                    if (width <= 0)
                    {
                        continue;
                    }
                    if ((options & GridResizeToFitOptions.NoShrinking) != 0 && width < this[col])
                    {
                        continue;
                    }
                    this[col] = width;
                }
            }
        }
    }

    /// <summary>The row heights of a grid (GridModel.RowHeights).</summary>
    public sealed class GridRowHeightsCollection : GridSizeCollection
    {
        internal GridRowHeightsCollection(GridModel model)
            : base(model, 17)
        {
        }

        /// <summary>Each row in the range gets the height of its tallest cell text.</summary>
        public override void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options)
        {
            if (range == null || range.IsEmpty)
            {
                return;
            }
            GridRangeInfo cells = range.ExpandRange(0, 0, Model.RowCount, Model.ColCount);
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int row = cells.Top; row <= Math.Min(cells.Bottom, Model.RowCount); row++)
                {
                    int height = 0;
                    for (int col = cells.Left; col <= Math.Min(cells.Right, Model.ColCount); col++)
                    {
                        GridStyleInfo style = Model[row, col];
                        int textWidth = Math.Max(1, Model.ColWidths[col] - 4);
                        SizeF size = graphics.MeasureString(style.Text.Length == 0 ? "X" : style.Text, style.Font.GdipFont,
                            style.WrapText ? textWidth : int.MaxValue);
                        height = Math.Max(height, (int)Math.Ceiling(size.Height) + 4);
                    }
                    if ((options & GridResizeToFitOptions.NoShrinking) != 0 && height < this[row])
                    {
                        continue;
                    }
                    this[row] = height;
                }
            }
        }
    }

    /// <summary>Column operations of the model: sizes (Cols.Size[col]) and hiding (Cols.Hidden[col] = true).</summary>
    public sealed class GridModelRowColOperations
    {
        internal GridModelRowColOperations(GridSizeCollection sizes)
        {
            Size = sizes;
            Hidden = new GridRowColHiddenIndexer(sizes);
        }

        /// <summary>The column widths; the same collection as ColWidths.</summary>
        public GridSizeCollection Size { get; }

        public GridRowColHiddenIndexer Hidden { get; }
    }

    /// <summary>Whether a column is hidden.</summary>
    public sealed class GridRowColHiddenIndexer
    {
        private readonly GridSizeCollection sizes;

        internal GridRowColHiddenIndexer(GridSizeCollection sizes)
        {
            this.sizes = sizes;
        }

        public bool this[int index]
        {
            get => sizes.IsHidden(index);
            set => sizes.SetHidden(index, value);
        }
    }
}
