using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;

using Syncfusion.Windows.Forms.Grid;

using ResourceService = Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.CommonFiles
{
    #region XCTGridConstants
    /// <summary>
    /// Column layout shared by the key-value grids: 1 holds the error icon, 2 the key and 3 the
    /// value. The error column is 21 px wide.
    /// </summary>
    public class XCTGridConstants
    {
        #region Constants
        public const int ERROR_COL_INDEX = 1;
        public const int KEY_COL_INDEX = 2;
        public const int VALUE_COL_INDEX = 3;
        public const int ERROR_COL_WIDTH = 21;
        #endregion // Constants

        #region GetStaticImages
        /// <summary>
        /// Each image is created once and shared by all grids. Only the service passed on the first
        /// call is used. Callers must not dispose the returned image.
        /// </summary>
        static private Image differentValueImage = null;
        static public Image GetDifferentValueImage(ResourceService.IResourceService service)
        {
            if (differentValueImage == null)
            {
                // The icon is loaded at 16×16 and converted to a bitmap so it can serve as a cell
                // background image.
                differentValueImage = new Icon(service.LoadIcon("Icon.ConfigFeature.FeatureError"), 16, 16).ToBitmap();
            }
            return differentValueImage;
        }

        static private Image invalidFeatureImage = null;
        static public Image GetInvalidFeatureImage(ResourceService.IResourceService service)
        {
            if (invalidFeatureImage == null)
            {
                invalidFeatureImage = service.LoadBitmap("Image.ConfigFeature.Error");
            }
            return invalidFeatureImage;
        }

        static private Image downloadForbiddenImage = null;
        static public Image GetDownloadForbiddenImage(ResourceService.IResourceService service)
        {
            if (downloadForbiddenImage == null)
            {
                downloadForbiddenImage = service.LoadBitmap("Icon.Distab.DownloadForbidden");
            }
            return downloadForbiddenImage;
        }
        #endregion // GetStaticImages
    }
    #endregion //XCTGridConstants

    #region GridFunctions

    /// <summary>
    /// Provides the common functionality for all grids used in the XETK.
    /// </summary>
    /// This class provides static members which are generally used in the different grids, e.g.
    /// for setting up the grid, updating grid values, setting colors, etc.
    public static class GridFunctions
    {
        public static readonly Color COLOR_ERROR = Color.LightPink;
        public static readonly Color COLOR_OK = Color.White;
        public static readonly Color COLOR_WARNING = Color.Yellow;

        private static ResourceService.IResourceService resourceService;

        /// <summary>
        /// Write-only. SetHeaderRow uses it only for disabled headers; while it is unset, those
        /// headers keep their plain text.
        /// </summary>
        public static ResourceService.IResourceService ResourceService
        {
            set { resourceService = value; }
        }

        public static Color GetCellBackgroundColor(XCT.BLC.Project.MemorySegmentStatus status)
        {
            // Every status other than OK and Warning maps to the error colour.
            if (status == XCT.BLC.Project.MemorySegmentStatus.OK)
            {
                return COLOR_OK;
            }
            else if (status == XCT.BLC.Project.MemorySegmentStatus.Warning)
            {
                return COLOR_WARNING;
            }
            else
            {
                return COLOR_ERROR;
            }
        }

        /// <summary>
        /// Each width is the widest measured text plus 10 px, plus another 20 px for combo boxes. A
        /// text of 85 px in a combo box gives 115. Row 0 is measured too. Data columns can shrink,
        /// but column 0 can only grow.
        /// </summary>
        public static void AdaptWidthToContents(this GridControl gridControl, int colIndex)
        {
            if (gridControl == null || colIndex < 0) return;

            using (var graphics = gridControl.CreateGraphics())
            {
                int colWidth = 0;
                for (int rowIndex = 0; rowIndex <= gridControl.RowCount; rowIndex++)
                {
                    //calculate the width of the string; 10 pixels are added for a clearer display
                    int valueWidth = (int)graphics.MeasureString(gridControl[rowIndex, colIndex].Text, gridControl.Font).Width + 10;

                    // if the cell is of type ComboBox add approx. 20px for the marker for the combo box
                    if (gridControl[rowIndex, colIndex].CellType == "ComboBox") valueWidth += 20;

                    if (colWidth < valueWidth)
                    {
                        colWidth = valueWidth;
                    }
                }

                if (colIndex > 0 || gridControl.ColWidths[colIndex] < colWidth) gridControl.ColWidths[colIndex] = colWidth;
            }
        }

        /// <summary>
        /// An exception stops the loop silently. Columns adapted before it keep their new widths.
        /// </summary>
        public static void AdaptWidthToContents(this GridControl gridControl)
        {
            try
            {
                //adapt each column
                for (int colIndex = 0; colIndex <= gridControl.ColCount; colIndex++)
                {
                    AdaptWidthToContents(gridControl, colIndex);
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        #region Setup
        /// <summary>
        /// Sets up the grid for different configuration values, if the features states are combined.
        /// </summary>
        /// <param name="grid">The grid to setup.</param>
        public static void SetupGrid(GridControl grid)
        {
            // Merging is computed on demand, so only rows whose MergeCell is set, as SetHeaderRow
            // does, are merged. The loop resets every row, including row 0, but only columns 1 to
            // 3.
            grid.Model.Options.MergeCellsMode = GridMergeCellsMode.OnDemandCalculation | GridMergeCellsMode.MergeColumnsInRow;
            for (int index = 0; index <= grid.RowCount; index++)
            {
                grid[index, XCTGridConstants.ERROR_COL_INDEX].Enabled = false;
                grid[index, XCTGridConstants.ERROR_COL_INDEX].CellType = "None";
                grid[index, XCTGridConstants.ERROR_COL_INDEX].CellTipText = null;
                grid[index, XCTGridConstants.KEY_COL_INDEX].CellType = "None";
                grid[index, XCTGridConstants.KEY_COL_INDEX].CellTipText = null;
                grid[index, XCTGridConstants.VALUE_COL_INDEX].CellType = "None";
                grid[index, XCTGridConstants.VALUE_COL_INDEX].CellTipText = null;
                grid[index, XCTGridConstants.ERROR_COL_INDEX].BackgroundImage = null;
                grid[index, XCTGridConstants.VALUE_COL_INDEX].TextColor = Color.Black;

                grid[index, XCTGridConstants.ERROR_COL_INDEX].Text = null;
                grid[index, XCTGridConstants.KEY_COL_INDEX].Text = null;
                grid[index, XCTGridConstants.VALUE_COL_INDEX].Text = null;

                // Removes a merge left by an earlier SetHeaderRow.
                grid.RowStyles[index].MergeCell = GridMergeCellDirection.None;
                // Restores a height reduced by SetSeparationRow.
                grid.RowHeights[index] = grid.DefaultRowHeight;

                GridBorder border = new GridBorder(grid.DefaultGridBorderStyle);
                grid[index, XCTGridConstants.ERROR_COL_INDEX].Borders.Left = border;
                grid[index, XCTGridConstants.ERROR_COL_INDEX].Borders.Right = border;
                grid[index, XCTGridConstants.KEY_COL_INDEX].Borders.Right = border;
                grid[index, XCTGridConstants.VALUE_COL_INDEX].Borders.Right = border;
            }
        }

        /// <summary>
        /// Set the header of the grid, the grid cells are merged.
        /// </summary>
        /// <param name="grid">The grid to setup.</param>
        /// <param name="rowIndex">Index of the row to process</param>
        /// <param name="text">Header text</param>
        public static void SetHeaderRow(GridControl grid, int rowIndex, string text)
        {
            SetHeaderRow(grid, rowIndex, text, true);
        }

        /// <summary>
        /// Set the header of the grid, the grid cells are merged. Gives the option to ghost the header.
        /// </summary>
        /// <param name="grid">The grid to setup.</param>
        /// <param name="rowIndex">Index of the row to process</param>
        /// <param name="text">Header text</param>
        /// <param name="enabled">If set to <c>false</c> the header is ghosted</param>
        public static void SetHeaderRow(GridControl grid, int rowIndex, string text, bool enabled)
        {
            // Rows past RowCount are ignored.
            if (rowIndex <= grid.RowCount)
            {
                GridBorder border = new GridBorder(GridBorderStyle.None);
                grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].Borders.Right = border;
                for (int colIndex = XCTGridConstants.KEY_COL_INDEX; colIndex < grid.ColCount; colIndex++)
                {
                    grid[rowIndex, colIndex].TextColor = enabled ? Color.Black : Color.Gray;

                    grid[rowIndex, colIndex].Borders.Left = border;
                    grid[rowIndex, colIndex].Borders.Right = border;
                }

                if (!enabled)
                {
                    if (resourceService != null)
                    {
                        // The resource string is a format string, with the header text as argument
                        // 0.
                        text = String.Format(resourceService.LoadString("Text.TriggerEditor.SectionDisabled"), text);
                    }
                }

                grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].Text = "";
                // Every cell gets the same text because merging joins adjacent cells with
                // identical content.
                for (int colIndex = XCTGridConstants.KEY_COL_INDEX; colIndex <= grid.ColCount; colIndex++)
                {
                    grid[rowIndex, colIndex].Font.Bold = true;
                    grid[rowIndex, colIndex].Enabled = false;
                    grid[rowIndex, colIndex].CellType = "None";
                    grid[rowIndex, colIndex].Text = text;
                }

                grid.RowStyles[rowIndex].MergeCell = GridMergeCellDirection.ColumnsInRow;
            }
        }

        /// <summary>
        /// Sets the specified  grid cell as header (bold).
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="row">The row.</param>
        /// <param name="col">The col.</param>
        /// <param name="text">The text.</param>
        public static void SetHeaderCell(GridControl grid, int row, int col, string text)
        {
            // Indexes past RowCount or ColCount are ignored. Negative indexes are not checked.
            if (row <= grid.RowCount && col <= grid.ColCount)
            {
                grid[row, col].Text = text;
                grid[row, col].CellType = "None";
                grid[row, col].Font.Bold = true;
            }
        }

        public static void PrepareGridLine(GridControl grid, int rowIndex, string text)
        {
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].Enabled = false;
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].Text = text;
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].Font.Bold = false;
            // Passing null values makes the value cell an empty text box.
            SetCellStyle(grid, rowIndex, XCTGridConstants.VALUE_COL_INDEX, "", null /*values*/);
        }

        /// <summary>
        /// Prepares the grid line, i.e. a label and an editable field.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="text">Text/Entry for an additional line.</param>
        /// <param name="values">Choices of the editable field, or null for a text box.</param>
        public static void PrepareGridLine(GridControl grid, int rowIndex, string text, string[] values)
        {
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].Enabled = false;
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].Text = text;
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].Font.Bold = false;
            SetCellStyle(grid, rowIndex, XCTGridConstants.VALUE_COL_INDEX, "", values);
        }

        /// <summary>
        /// Non-null values give an exclusive combo box that accepts only the listed choices, and an
        /// empty array gives a combo box with no choices. Null gives a text box. A new ChoiceList
        /// is created on each call, so old choices do not pile up.
        /// </summary>
        public static void SetCellStyle(GridControl grid, int row, int col, string text, string[] values)
        {
            if (values != null)
            {
                grid[row, col].CellType = "ComboBox";
                grid[row, col].DropDownStyle = GridDropDownStyle.Exclusive;
                grid[row, col].ChoiceList = new StringCollection();
                foreach (string value in values)
                {
                    grid[row, col].ChoiceList.Add(value);
                }
            }
            else
            {
                grid[row, col].CellType = "TextBox";
            }
            grid[row, col].Font.Bold = false;
            grid[row, col].Text = text;
        }

        public static void SetDisplayCell(GridControl grid, int row, int col, string text)
        {
            grid[row, col].CellType = "None";
            grid[row, col].Font.Bold = false;
            grid[row, col].Text = text;
        }

        /// <summary>
        /// Clears the specified line.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="rowIndex">The row index.</param>
        public static void PrepareGridLine(GridControl grid, int rowIndex)
        {
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].Enabled = false;
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].Text = ""; 
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].CellType = "None";
            grid[rowIndex, XCTGridConstants.VALUE_COL_INDEX].Text = "";
            grid[rowIndex, XCTGridConstants.VALUE_COL_INDEX].CellType = "None";
        }

        public static void SetSeparationRow(GridControl grid, int rowIndex)
        {
            // The last row is never turned into a separator.
            if (rowIndex < grid.RowCount)
            {
                GridBorder border = new GridBorder(GridBorderStyle.None);
                int height = grid.RowHeights[rowIndex];
                // Integer division happens first: height 20 becomes 12 and 21 becomes 14. Each
                // repeated call shrinks the row again until SetupGrid restores the default height.
                grid.RowHeights[rowIndex] = height / 3 * 2;
                for (int colIndex = 1; colIndex <= grid.ColCount; colIndex++)
                {
                    grid[rowIndex, colIndex].Enabled = false;
                    grid[rowIndex, colIndex].Borders.Right = border;
                    grid[rowIndex, colIndex].Borders.Left = border;
                }
            }
        }

        #endregion // Setup

        #region Grid Modification

        public static void SetDifferencesValue(GridControl grid, int rowIndex, string value, ResourceService.IResourceService service)
        {
            // The difference icon goes on the row above, so rowIndex must be at least 1. The row
            // itself shows only the value, in red.
            grid[rowIndex - 1, XCTGridConstants.ERROR_COL_INDEX].BackgroundImage = XCTGridConstants.GetDifferentValueImage(service);
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].Enabled = false;

            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].CellType = "none";
            grid[rowIndex, XCTGridConstants.KEY_COL_INDEX].Text = null;

            grid[rowIndex, XCTGridConstants.VALUE_COL_INDEX].CellType = "none";
            grid[rowIndex, XCTGridConstants.VALUE_COL_INDEX].Text = value;
            grid[rowIndex, XCTGridConstants.VALUE_COL_INDEX].TextColor = Color.Red;
            grid[rowIndex, XCTGridConstants.VALUE_COL_INDEX].Font.Bold = false;
        }

        public static void SetErrorValue(GridControl grid, int rowIndex, string value, ResourceService.IResourceService service)
        {
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].BackgroundImage = XCTGridConstants.GetInvalidFeatureImage(service);
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].CellTipText = value;
        }

        public static void ResetErrorValue(GridControl grid, int rowIndex)
        {
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].BackgroundImage = null;
            grid[rowIndex, XCTGridConstants.ERROR_COL_INDEX].CellTipText = null;
        }
        #endregion // Grid Modification

        #region Others

        /// <summary>
        /// Sets the size of the columns of the key-value grid appropriately.<br/>
        /// Call it in the SizeChanged event!
        /// </summary>
        public static void ResizeKeyValueGrid(GridControl grid)
        {
            // The error column stays fixed. The remaining width is split equally among the columns
            // after it, and the last column takes the rounding remainder. For example, client
            // width 322 with ColCount 3 gives 301 to share: column 2 gets 150 and column 3 gets
            // 151.
            grid.ColWidths[XCTGridConstants.ERROR_COL_INDEX] = XCTGridConstants.ERROR_COL_WIDTH;
            int colWidthSum = grid.ClientSize.Width - XCTGridConstants.ERROR_COL_WIDTH;
            int numCols = grid.ColCount - XCTGridConstants.ERROR_COL_INDEX;
            int accuErrors = 0;
            for (int colIndex = XCTGridConstants.KEY_COL_INDEX; colIndex < grid.ColCount; colIndex++)
            {
                grid.ColWidths[colIndex] = colWidthSum / numCols;
                accuErrors += grid.ColWidths[colIndex];
            }
            grid.ColWidths[grid.ColCount] = colWidthSum - accuErrors;
        }

        /// <summary>
        /// Row 0 is skipped. Odd rows get the grey colour and even rows get white.
        /// </summary>
        public static void SetAlternatingRowColors(GridControl grid)
        {
            Color[] colors = new Color[] { Color.White, Color.FromArgb(244, 244, 244) };
            for (int rowIndex = 1; rowIndex <= grid.RowCount; rowIndex++)
            {
                SetRowColor(grid, rowIndex, colors[rowIndex % 2]);
            }
        }

        public static void SetInvalidRow(GridControl grid, int row)
        {
            SetRowColor(grid, row, COLOR_ERROR);
        }

        /// <summary>
        /// Uses the same alternation as SetAlternatingRowColors, so a row coloured by SetInvalidRow
        /// can be restored on its own.
        /// </summary>
        public static void SetRowColor(GridControl grid, int row)
        {
            Color[] colors = new Color[] { Color.White, Color.FromArgb(244, 244, 244) };
            SetRowColor(grid, row, colors[row % 2]);
        }

        private static void SetRowColor(GridControl grid, int row, Color color)
        {
            // Column 0 keeps its colour.
            for (int colIndex = 1; colIndex <= grid.ColCount; colIndex++)
            {
                grid[row, colIndex].BackColor = color;
            }
        }

        #endregion // Others

        /// <summary>
        /// Each row from all selection ranges is returned once, in the order first met, and the
        /// result is not sorted.
        /// </summary>
        public static int[] GetSelectedRows(GridControl grid)
        {
            List<int> selected = new List<int>();
            foreach (GridRangeInfo range in grid.Selections.Ranges)
            {
                for (int index = range.Top; index <= range.Bottom; index++)
                {
                    if (!selected.Contains(index))
                    {
                        selected.Add(index);
                    }
                }
            }
            return selected.ToArray();
        }

        /// <summary>
        /// Enables the specified grid cell. If grayOutCell == true the cell is grayed out when disabled (columns BackColor and TextColor is set to gray)
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="iRow">The i row.</param>
        /// <param name="iCol">The i col.</param>
        /// <param name="enabled">If set to <c>true</c> [enabled].</param>
        /// <param name="grayOutCel">if set to <c>true</c> [gray out cell].</param>
        public static void EnableCell(this GridControl grid, int iRow, int iCol, bool enabled, bool grayOutCel = true)
        {
            // Disabling with grey-out makes text and background both light grey. Enabling sets
            // white and black, which overrides alternating row colours.
            grid[iRow, iCol].Enabled = enabled;
            if (grayOutCel)
            {
                grid[iRow, iCol].BackColor = enabled ? Color.White : Color.LightGray;
                grid[iRow, iCol].TextColor = enabled ? Color.Black : Color.LightGray;
            }
        }

        /// <summary>
        /// Updates the dimensions of the grid control to a size needed for all contents.
        /// </summary>
        /// <param name="control">The control that contents are a gridcontrol.</param>
        /// <param name="parent">The parent control to base the width on.</param>
        public static void UpdateGridControlDimensionsToContents(GridControl control, Control parent)
        {
            // Row 0 and column 0 are included. The height is at least the parent's client height.
            int totalHeight = 0;
            for (int i = 0; i <= control.RowCount; i++)
            {
                totalHeight += control.GetRowHeight(i);
            }
            if (parent != null && parent.ClientSize.Height > totalHeight)
            {
                control.Height = parent.ClientSize.Height;
            }
            else
                control.Height = totalHeight;

            int totalWidth = 0;
            for (int i = 0; i <= control.ColCount; i++)
            {
                totalWidth += control.GetColWidth(i);
            }
            // If the parent is wider than the content, the width is the parent width minus 20 px.
            // Otherwise it is exactly the content width.
            if (parent != null && parent.ClientSize.Width > totalWidth)
            {
                control.Width = parent.ClientSize.Width - 20;
                return;
            }
            control.Width = totalWidth;
        }

        #region GetSelectedItems
        /// <summary>
        /// Returns the items of the grid control related to the items annotated in the tag of the corresponding cell.
        /// If the first column is not marked no annotated item will be returned.
        /// </summary>
        /// <param name="control">Control that is queried.</param>
        /// <param name="tagColumnIndex">Column where items should be found</param>
        /// <typeparam name="TItem">Type of the items in the column, has to be a class</typeparam>
        /// <returns></returns>
        public static TItem[] GetSelectedItems<TItem>(this GridControl control, int tagColumnIndex, bool clearSelection)
            where TItem : class
        {
            List<TItem> selectedItems = new List<TItem>();

            // Items are returned only when the current cell is in the row-header column below row
            // 0, which is the case when whole rows are selected through their headers.
            if (control.CurrentCell.ColIndex == 0
                && control.CurrentCell.RowIndex > 0
                && control.Selections.Ranges.Count > 0)
            {
                foreach (GridRangeInfo range in control.Selections.Ranges)
                {
                    var firstRow = range.Top;
                    var lastrow = range.Bottom;
                    for (int index = firstRow; index <= lastrow; index++)
                    {
                        // A tag that is not a TItem is added as null. A row covered by two ranges
                        // appears twice.
                        var feature = control[index, tagColumnIndex].Tag as TItem;
                        selectedItems.Add(feature);
                    }
                }
            }

            var result = selectedItems.ToArray();

            // The selection is cleared only if at least one item is returned.
            if (result.Length > 0 && clearSelection)
            {
                control.Selections.Clear();
            }

            return result;
        }
        #endregion // GetSelectedItems
    }
    #endregion // GridFunctions

    #region GridSortingHandler
    /// <summary>
    /// Handlers return true only if they have sorted the grid themselves.
    /// </summary>
    public delegate bool GridSortingDelegate(int columnIndex, bool ascending);
    public class GridSortingHandler
    {
        #region Fields
        static readonly string ColumnHeaderCell = "ColumnHeaderCell";
        static readonly string HeaderCell = "Header";

        private readonly GridControl _gridControl;
        private int _activeIndex = -1;
        private bool _ascending = true;
        #endregion //Fields

        #region Constructor

        public GridSortingHandler(GridControl gridControl)
        {
            _gridControl = gridControl;
            // Column selection is turned off so that a header click sorts instead of selecting the
            // column.
            _gridControl.AllowSelection &= ~GridSelectionFlags.Column;

            // The sort header model is registered under the name that is later assigned as the
            // CellType.
            _gridControl.CellModels.Add(ColumnHeaderCell, new Syncfusion.Windows.Forms.Grid.GridSortColumnHeaderCellModel(_gridControl.Model));

            _gridControl.CellClick += OnCellClick;
            }
        #endregion // Constructor

        #region event GridSorting
        /// <summary>
        /// if the the grid can be sorted then this method has to return true (every other return should be false)
        /// </summary>
        public event GridSortingDelegate GridSorting;
        #endregion

        #region Events

        void OnCellClick(object sender, GridCellClickEventArgs e)
        {
            // Only left clicks on row 0 outside the row-header column start a sort.
            if (e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left 
                && e.RowIndex == 0 
                && e.ColIndex > 0)
            {
                Sort(e.ColIndex);
            }
        }

        /// <summary>
        /// Sorts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        void Sort(int index)
        {
            // A pending edit is committed before the rows are reordered.
            if (_gridControl.CurrentCell.IsEditing)
            {
                _gridControl.CurrentCell.EndEdit();
            }

            //have to find the right header cell type
            for (int i = 1; i <= _gridControl.ColCount; i++)
            {
                // make sure that all columns are "Header" and not "ColumnHeaderCell" (for SortGlyph drawing)
                if (i != index
                    && _gridControl[0,i].CellType == ColumnHeaderCell)
                {
                    _gridControl[0, i].CellType = HeaderCell;
                    break;
                }
            }


            //check if a sorting has already been done on the column. If it was already sorted swap sorting
            if (index == _activeIndex)
            {
                _ascending = !_ascending;
            }
            else
            {
                _ascending = true;
            }

            _activeIndex = index;

            // after initialization set the sorting to ascending. The grid changes it to descending after setting it
            _gridControl[0, index].Tag = _ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;

            // beware this event handler will handle the sort by its own and has to return true
            bool? returnValue = GridSorting?.Invoke(_activeIndex, _ascending);
            if (returnValue.HasValue && returnValue.Value)
            {
                _gridControl[0, index].CellType = ColumnHeaderCell;

                // re-Set the sorting direction (got lost after assigning the new celltype)
                _gridControl[0, index].Tag = _ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            }
        }
        #endregion // Events
    }
    #endregion // GridSortingHandler

    /// <summary>
    /// Wrap grid changes in a using block so BeginUpdate is always paired with EndUpdate.
    /// </summary>
    public class GridUpdater : IDisposable
    {
        private GridControl grid;

        public GridUpdater(GridControl grid)
        {
            this.grid = grid;
            grid.BeginUpdate();
        }

        public void Dispose()
        {
            grid.EndUpdate();
        }
    }
}
