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
        internal bool HasCurrentCell => RowIndex >= 0 && ColIndex >= 0;

        /// <summary>True while the user edits the cell.</summary>
        public bool IsEditing { get; internal set; }

        /// <summary>The renderer of the current cell's type.</summary>
        public GridCellRendererBase Renderer { get; internal set; }

        /// <summary>
        /// Ends the edit: saves the entered value to the cell (through SaveCellInfo) and raises
        /// CurrentCellEditingComplete. Returns false when the value is refused and the edit goes on.
        /// </summary>
        public bool EndEdit() => grid.EndEditCurrentCell();

        public bool MoveTo(int rowIndex, int colIndex) => grid.MoveCurrentCell(rowIndex, colIndex, GridSetCurrentCellOptions.None);

        public bool MoveTo(int rowIndex, int colIndex, GridSetCurrentCellOptions options) =>
            grid.MoveCurrentCell(rowIndex, colIndex, options);

        /// <summary>Closes the drop-down list, if it is open.</summary>
        public void CloseDropDown(PopupCloseType reason) => grid.CloseDropDownOfCurrentCell(reason);
    }
}
