// Stand-in for the Syncfusion grid type GridCurrentCell (the cell that has the focus and may be edited,
// Syncfusion.Windows.Forms.Grid).
namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// The current cell of a grid: where it is, whether it is being edited, and the renderer that holds the
    /// value being entered. Moving it ends an edit first (refused when the edit cannot be ended).
    /// </summary>
    public class GridCurrentCell
    {
        private readonly GridControlBase grid;

        internal GridCurrentCell(GridControlBase grid)
        {
            this.grid = grid;
            RowIndex = -1;
            ColIndex = -1;
        }

        public int RowIndex { get; internal set; }

        public int ColIndex { get; internal set; }

        /// <summary>True when the grid has a current cell.</summary>
        public bool HasCurrentCell => RowIndex >= 0 && ColIndex >= 0;

        /// <summary>True while the user edits the cell.</summary>
        public bool IsEditing { get; internal set; }

        /// <summary>True when the cell's editor holds a value that differs from the cell.</summary>
        public bool IsModified => IsEditing && grid.EditorModified;

        /// <summary>The renderer of the current cell's type.</summary>
        public GridCellRendererBase Renderer { get; internal set; }

        /// <summary>The current cell as a range (Empty when there is none).</summary>
        public GridRangeInfo RangeInfo => HasCurrentCell ? GridRangeInfo.Cell(RowIndex, ColIndex) : GridRangeInfo.Empty;

        /// <summary>Starts editing the current cell when its type, Enabled and ReadOnly allow it.</summary>
        public bool BeginEdit() => grid.BeginEditCurrentCell(null, false);

        /// <summary>
        /// Ends the edit: saves the entered value to the cell (through SaveCellInfo) and raises
        /// CurrentCellEditingComplete. Returns false when the value is refused and the edit goes on.
        /// </summary>
        public bool EndEdit() => grid.EndEditCurrentCell();

        /// <summary>Ends the edit and drops the entered value.</summary>
        public void CancelEdit() => grid.CancelEditCurrentCell();

        public bool MoveTo(int rowIndex, int colIndex) => grid.MoveCurrentCell(rowIndex, colIndex, GridSetCurrentCellOptions.None);

        public bool MoveTo(int rowIndex, int colIndex, GridSetCurrentCellOptions options) =>
            grid.MoveCurrentCell(rowIndex, colIndex, options);

        /// <summary>Leaves the grid without a current cell (ending an edit first).</summary>
        public bool Deactivate(bool discardChanges)
        {
            if (IsEditing)
            {
                if (discardChanges)
                {
                    CancelEdit();
                }
                else if (!EndEdit())
                {
                    return false;
                }
            }
            RowIndex = -1;
            ColIndex = -1;
            grid.InvalidateCells();
            return true;
        }

        /// <summary>Opens the drop-down list of a combo box cell.</summary>
        public void ShowDropDown() => grid.ShowDropDownOfCurrentCell();

        /// <summary>Closes the drop-down list, if it is open.</summary>
        public void CloseDropDown(PopupCloseType reason) => grid.CloseDropDownOfCurrentCell(reason);
    }
}
