// Stand-in for the Syncfusion grid type GridControl (Syncfusion.Windows.Forms.Grid): the grid control that keeps
// its cells in its own GridModel, with cell access by grid[row, col].
namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>A grid with its own model. <c>grid[row, col]</c> gives the cell's style; changing it changes the cell.</summary>
    public class GridControl : GridControlBase
    {
        public GridControl()
            : base(new GridModel())
        {
        }

        public GridStyleInfo this[int rowIndex, int colIndex] => Model[rowIndex, colIndex];
    }
}
