/*
 * Tests the memory layout editor page on a new XETK-S30.1 project, inside the application that
 * EditorApp.Run builds. Editor creates the page the way the configuration view does and runs the
 * project's plausibility check before the grid is read. The tests drive private handlers through
 * Services.Call, answer confirmation dialogs with Yes, and check both the grid cells and the
 * configuration's segments. Each test ends with Unhook, which removes the page's Idle handlers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.MemoryEditors;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using XCT.Tests.P053_UIPProject;

namespace XCT.Tests.P041_MemoryEditors
{
    /// <summary>The memory layout editor page on a configuration of a new XETK-S30.1 project in 047's workspace.</summary>
    [Collection("FrameworkApplication")]
    public class MemoryLayoutEditorTests
    {
        /// <summary>
        /// Runs the action while the next dialog it opens is closed with Yes.
        /// </summary>
        static void Yes(Action action) => Xct.Answering(action, Xct.Close(DialogResult.Yes));

        /// <summary>
        /// Reads rows 1 to RowCount; row 0 is the header row.
        /// </summary>
        static string[] Column(GridControl grid, int col) => Enumerable.Range(1, grid.RowCount).Select(r => grid[r, col].Text).ToArray();

        static MemoryLayoutEditor Editor(IConfiguration config)
        {
            // the page as the configuration view makes it: from its node under XCT.GUI.TabPage (041's plug-in XML)
            var editor = (MemoryLayoutEditor)Solrolin.Framework.Core.SAF.New<DORSAVEL.XCT.GUI.Tabbing.ITabPage>("XCT.GUI.TabPage.MemoryLayoutEditor");
            editor.Configuration = config;
            // Runs after Configuration is assigned, so segment statuses are computed before any
            // assertion.
            config.Project.PlausibilityCheck();
            return editor;
        }

        [Fact]
        public void ConfigurationView_HoldsTheMemoryPages_InTheOrderOfTheirPositions()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                using (var view = new DORSAVEL.XCT.GUI.Tabbing.TabbingForm())
                {
                    view.Configuration = config;
                    // Single requires exactly one TabControlAdv in the view.
                    var tabs = Xct.All(view).OfType<Syncfusion.Windows.Forms.Tools.TabControlAdv>().Single();
                    // Only tabs with a Tag carry a page object; other tabs are left out.
                    var pages = tabs.TabPages.Cast<Syncfusion.Windows.Forms.Tools.TabPageAdv>().Where(p => p.Tag != null).ToList();
                    Assert.Equal(new[] { "Memory Layout Editor", "Memory Layout Display" }, pages.Select(p => p.Text));
                    Assert.Same(config, ((MemoryLayoutEditor)pages[0].Tag).Configuration);
                    EditorApp.Unhook((MemoryLayoutEditor)pages[0].Tag);
                }
            });
        }

        [Fact]
        public void MemorySegments_DefaultLayoutShown_AddRemoveAndCreateDefaultLayout()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                var editor = Editor(config);
                var grid = (GridControl)Services.Get(editor, "gridControl");
                // the new project holds the MCU's default layout: name, location, start and size of each segment
                Assert.Equal(new[] { "CodeFlash", "CalibrationRam" }, Column(grid, 2));
                // Row 2 (CalibrationRam) shows end = start + size - 1: 0xD0000000 + 0x80000 - 1 =
                // 0xD007FFFF.
                Assert.Equal(new[] { "0xD0000000", "0xD007FFFF", "0x80000" }, new[] { grid[2, 7].Text, grid[2, 8].Text, grid[2, 9].Text });

                Services.Call(editor, "OnAddNewMemorySegment", null, EventArgs.Empty);
                Assert.Equal(3, grid.RowCount);

                // the rows selected through their headers go after the confirmation
                grid.Selections.SelectRange(GridRangeInfo.Rows(1, 2), true);
                // The current cell goes into header column 0, so the delete command acts on the
                // selected rows.
                grid.CurrentCell.MoveTo(1, 0);
                Yes(() => Services.Call(editor, "OnDeleteMemorySegments", null, EventArgs.Empty));
                Assert.Single(config.ConfigData.ConfigMemorySegments.MemorySegment);
                // Rows 1 and 2 held the two default segments; the one left is the added segment,
                // whose name is empty.
                Assert.Equal(new[] { "" }, Column(grid, 2));

                // After confirmation, the default layout replaces the remaining segment, giving
                // the two named segments again.
                Yes(() => Services.Call(editor, "OnCreateDefaultLayout", null, EventArgs.Empty));
                Assert.Equal(new[] { "CodeFlash", "CalibrationRam" }, Column(grid, 2));
                EditorApp.Unhook(editor);
            });
        }

        [Fact]
        public void EditedCells_GoToTheSegment_AddressesTakeHexOnly()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                var editor = Editor(config);
                var grid = (GridControl)Services.Get(editor, "gridControl");
                // MemorySegment[1] is shown in grid row 2, which Edit targets.
                IProjectMemorySegment segment = config.ConfigData.ConfigMemorySegments.MemorySegment[1].ProjectMemorySegment;
                void Edit(int col, string text)
                {
                    grid.CurrentCell.MoveTo(2, col);
                    grid.CurrentCell.Renderer.ControlValue = text;
                    Services.Call(editor, "OnCurrentCellEditingComplete", grid, EventArgs.Empty);
                }

                // Columns used: 2 name, 3 type, 4 location, 9 size; each edit is pushed through
                // the editing-complete handler.
                Edit(2, "Calib");
                Edit(3, "Calibration");
                Edit(4, "Extern");
                Edit(9, "0x1000");
                Assert.Equal(("Calib", MemorySegmentType.Calibration, MemorySegmentLocation.Extern, 0x1000UL), (segment.Name, segment.Type, segment.Location, segment.Size));
                // The end column is recalculated from the new size: 0xD0000000 + 0x1000 - 1 =
                // 0xD0000FFF.
                Assert.Equal(new[] { "Calib", "Calibration", "Extern", "0xD0000FFF" }, new[] { grid[2, 2].Text, grid[2, 3].Text, grid[2, 4].Text, grid[2, 8].Text });

                // Calls the validation handler directly; Cancel set to true means the text is
                // refused.
                bool Refused(int col, string text)
                {
                    grid.CurrentCell.MoveTo(2, col);
                    var e = new GridCurrentCellValidateStringEventArgs(text);
                    Services.Call(editor, "CurrentCellValidateString", grid, e);
                    return e.Cancel;
                }
                // 'G' is not a hex digit, so the size text is refused.
                Assert.True(Refused(9, "0x10G"));
                Assert.True(Refused(6, "12 34"));
                // Mixed-case hex digits after 0x are accepted.
                Assert.False(Refused(7, "0xAbC"));
                // The name column takes free text.
                Assert.False(Refused(2, "any name"));
                EditorApp.Unhook(editor);
            });
        }
    }
}
