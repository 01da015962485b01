/*
 * Tests the trace window editor under the memory layout page, on a new XETK-S21.0 project. Windows
 * are added and edited through the editor's private handlers. Each row's status is read from the
 * ITraceWindow stored as the Tag of column 1. Removal goes through the Delete key with a Yes
 * confirmation, and each test ends with Unhook.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.MemoryEditors;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using XCT.Tests.P053_UIPProject;

namespace XCT.Tests.P041_MemoryEditors
{
    /// <summary>The trace windows under the memory layout editor, on a new XETK-S21.0 project (its model has trace windows).</summary>
    [Collection("FrameworkApplication")]
    public class TraceWindowEditorTests
    {
        [Fact]
        public void TraceWindows_AddEditRemove_WithTheirStatus()
        {
            EditorApp.Run("XETK-S21.0", (ws, config) =>
            {
                var page = new MemoryLayoutEditor();
                page.Configuration = config;
                var editor = (TraceWindowEditor)Services.Get(page, "traceWindowEditor");
                var grid = (GridControl)Services.Get(editor, "gridControl");
                // Column 1's Tag holds the ITraceWindow of each row.
                MemorySegmentStatus[] Status() => Enumerable.Range(1, grid.RowCount).Select(r => ((ITraceWindow)grid[r, 1].Tag).Status).ToArray();
                void Edit(int row, int col, string text)
                {
                    grid.CurrentCell.MoveTo(row, col);
                    grid.CurrentCell.Renderer.ControlValue = text;
                    Services.Call(editor, "OnCurrentCellEditingComplete", grid, EventArgs.Empty);
                }

                Services.Call(editor, "OnAddTraceWindow", null, EventArgs.Empty);
                // Both windows are added with the same start and size, so they overlap.
                Services.Call(editor, "OnAddTraceWindow", null, EventArgs.Empty);
                // two new windows lie on each other
                Assert.Equal(new[] { MemorySegmentStatus.Overlapping, MemorySegmentStatus.Overlapping }, Status());

                // start and size of the second: the first is now below the model's minimum size; the second, apart,
                // is still assigned to no memory segment
                Edit(2, 3, "0x40001000");
                // End = start + size - 1: 0x40001000 + 0x100 - 1 = 0x400010FF.
                Edit(2, 5, "0x100");
                Assert.Equal(new[] { "0x40001000", "0x400010FF" }, new[] { grid[2, 3].Text, grid[2, 4].Text });
                Assert.Equal(new[] { MemorySegmentStatus.SizeTooSmall, MemorySegmentStatus.Unasigned }, Status());

                grid.Selections.SelectRange(GridRangeInfo.Row(1), true);
                grid.CurrentCell.MoveTo(1, 0);
                // The Delete key, with row 1 selected through its header and the dialog answered
                // Yes, removes the first window.
                Xct.Answering(() => Services.Call(editor, "GridKeyUp", grid, new KeyEventArgs(Keys.Delete)), Xct.Close(DialogResult.Yes));
                Assert.Equal(1, config.ConfigData.TraceWindows.Count);
                // The remaining window moves up to row 1.
                Assert.Equal("0x40001000", grid[1, 3].Text);
                EditorApp.Unhook(page);
            });
        }

        [Fact]
        public void TraceWindowAddress_NonHexTextIsRefused_AnUpperCasePrefixTaken()
        {
            EditorApp.Run("XETK-S21.0", (ws, config) =>
            {
                var page = new MemoryLayoutEditor();
                page.Configuration = config;
                var editor = (TraceWindowEditor)Services.Get(page, "traceWindowEditor");
                var grid = (GridControl)Services.Get(editor, "gridControl");
                void Edit(string text)
                {
                    grid.CurrentCell.MoveTo(1, 3);
                    grid.CurrentCell.Renderer.ControlValue = text;
                    Services.Call(editor, "OnCurrentCellEditingComplete", grid, EventArgs.Empty);
                }

                Services.Call(editor, "OnAddTraceWindow", null, EventArgs.Empty);
                // An upper-case 0X prefix is accepted and shown with a lower-case x.
                Edit("0X40001000");
                Assert.Equal("0x40001000", grid[1, 3].Text);
                // A non-hex digit is refused, and both the cell and the window's start address
                // keep their earlier value.
                Edit("0x4000G000");
                Assert.Equal("0x40001000", grid[1, 3].Text);
                Assert.Equal(0x40001000ul, config.ConfigData.TraceWindows[0].StartAddress);
                EditorApp.Unhook(page);
            });
        }
    }
}
