/*
 * Tests GridFunctions on a plain GridControl whose column 2 holds tags. A row selection counts for
 * removal only while the current cell sits in the row-header column, and GetSelectedItems can
 * clear that selection as it reads it. Status colours are checked for OK, Warning and one other
 * status.
 */
using System.Drawing;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.CommonFiles;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

namespace XCT.Tests.P041_MemoryEditors
{
    /// <summary>The shared grid helpers (041, used by 035, 058, 059): what a remove command acts on, the status colours.</summary>
    public class GridFunctionsTests
    {
        [Fact]
        public void SelectedItems_AreTheTagsOfRowsSelectedThroughTheirHeaders()
        {
            var grid = new GridControl { RowCount = 4, ColCount = 3 };
            for (int row = 1; row <= 4; row++)
                grid[row, 2].Tag = "segment" + row;
            // Rows 2 and 3 are selected, so their column-2 tags are "segment2" and "segment3".
            grid.Selections.SelectRange(GridRangeInfo.Rows(2, 3), true);

            // a current cell inside the table is no row-header selection: nothing to remove
            grid.CurrentCell.MoveTo(2, 1);
            Assert.Empty(grid.GetSelectedItems<string>(2, true));

            grid.CurrentCell.MoveTo(2, 0);
            // With false, the selection survives the read, which the count of 1 below confirms.
            Assert.Equal(new[] { "segment2", "segment3" }, grid.GetSelectedItems<string>(2, false));
            Assert.Equal(1, grid.Selections.Count);
            // With true, the same two items are returned and the selection is cleared: its count
            // goes from 1 to 0.
            Assert.Equal(2, grid.GetSelectedItems<string>(2, true).Length);
            Assert.Equal(0, grid.Selections.Count);
        }

        [Fact]
        public void SegmentStatus_Colours_OkWarningAndEveryOtherAsError()
        {
            Assert.Equal(Color.White, GridFunctions.GetCellBackgroundColor(MemorySegmentStatus.OK));
            Assert.Equal(Color.Yellow, GridFunctions.GetCellBackgroundColor(MemorySegmentStatus.Warning));
            // Overlapping is one sample of the statuses other than OK and Warning.
            Assert.Equal(Color.LightPink, GridFunctions.GetCellBackgroundColor(MemorySegmentStatus.Overlapping));
        }
    }
}
