/*
 * Drives the DISTAB editor page of a new project the way a user would, through its private fields
 * and handlers by reflection. NewEditor creates the page when the workspace reports the added
 * configuration, and Choose selects a DISTAB version in the combo box. Details returns the single
 * details control shown for that version, while Edit and Click type into its grids and press its
 * menu items. Results are checked on the project and configuration data, some after
 * EditorApp.Reopen. Every editor made is recorded so that Run can detach its DISTAB 17 details
 * from Application.Idle when the body ends, even on failure.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.DistabEditor.Controls;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using Xct = XCT.Tests.P053_UIPProject.Xct;
using Editor = DORSAVEL.XCT.GUI.DistabEditor.Controls.DistabEditor;

namespace XCT.Tests.P035_DistabEditor
{
    [Collection("FrameworkApplication")]
    public class DistabEditorTests
    {
        /// <summary>
        /// Both helpers look up only non-public instance members of the runtime type. A wrong name
        /// yields a null member and so a NullReferenceException. Exceptions thrown by an invoked
        /// method arrive wrapped in a TargetInvocationException.
        /// </summary>
        internal static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        internal static void Call(object o, string name, params object[] a) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a);

        /// <summary>Types a value into a cell of a details grid and ends the edit, as the user does.</summary>
        static void Edit(object details, string grid, int row, int col, string text)
        {
            GridControl g = Field<GridControl>(details, grid);
            // The cell is made current and given its text before the editing-complete handler is
            // called directly, with the grid as sender.
            g.CurrentCell.MoveTo(row, col);
            g[row, col].Text = text;
            Call(details, "OnCurrentCellEditingComplete", g, EventArgs.Empty);
        }

        /// <summary>Clicks a menu item of the details (its state as the idle handler sets it), answering Yes to the question.</summary>
        static void Click(object details, string item)
        {
            // OnIdle is called by hand so the menu items get their Enabled state before the click;
            // PerformClick does nothing on a disabled item.
            Call(details, "OnIdle", null, EventArgs.Empty);
            Xct.Answering(() => Field<ToolStripMenuItem>(details, item).PerformClick(), Xct.Close(DialogResult.Yes));
        }

        /// <summary>
        /// Static, so it collects the editors of a whole Run; Run empties it after detaching them.
        /// </summary>
        static readonly System.Collections.Generic.List<Editor> made = new System.Collections.Generic.List<Editor>();

        /// <summary>
        /// Runs the body in the editors' application; the DISTAB17 details of the pages it made leave the
        /// application's idle event afterwards (they join it for good when made).
        /// </summary>
        static void Run(Action<IWorkspace> body)
        {
            try { EditorApp.Run(body); }
            finally
            {
                // CreateDelegate with the same target and method yields a delegate equal to the
                // one the details added, which lets -= remove it. The DISTAB 17 details are found
                // under key 17 of the editor's detailedDialogsMap.
                MethodInfo onIdle = typeof(DynamicDistabEditor).GetMethod("OnIdle", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (Editor editor in made)
                    Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Field<System.Collections.Generic.Dictionary<uint, UserControl>>(editor, "detailedDialogsMap")[17], onIdle);
                made.Clear();
            }
        }

        /// <summary>A new project of the model; its DISTAB page is made from the XCT.GUI.TabPage node when the configuration comes in (as the configuration view does).</summary>
        static Editor NewEditor(IWorkspace ws, string model = "XETK-S30.1")
        {
            Editor editor = null;
            // The handler stays attached to the workspace, so later configurations fire it too.
            // The captured null check makes each NewEditor call keep only its first configuration.
            // If NewProject adds none, null is returned.
            ws.OnAddConfigEventHandler += (c, e) => { if (editor == null) { editor = (Editor)Solrolin.Framework.Core.SAF.New<DORSAVEL.XCT.GUI.Tabbing.ITabPage>("XCT.GUI.TabPage.DistabEditor"); made.Add(editor); editor.Configuration = c; } };
            EditorApp.NewProject(ws, model);
            return editor;
        }

        /// <summary>
        /// Setting SelectedItem takes effect like a user's choice; the tests below see it as the
        /// DISTAB version of the project data.
        /// </summary>
        static void Choose(Editor editor, string version) => Field<ComboBox>(editor, "cbDistabVersion").SelectedItem = version;

        /// <summary>
        /// Single throws unless exactly one control sits in the group box, so switching versions
        /// must replace the old details.
        /// </summary>
        static DynamicDistabEditor Details(Editor editor) => (DynamicDistabEditor)Field<GroupBox>(editor, "grpDetails").Controls.Cast<Control>().Single();

        [Fact]
        public void VersionChoice_OffersTheModelsVersions_ShowsTheirDetails_AndIsSaved()
        {
            Run(ws =>
            {
                Editor editor = NewEditor(ws);
                IProject project = editor.Configuration.Project;
                ComboBox combo = Field<ComboBox>(editor, "cbDistabVersion");
                // The offered versions depend on the model: XETK-S30.1 offers 13, 16 and 17, while
                // XETK-S21.0 below offers 13 only.
                Assert.Equal(new[] { "<undefined>", "13", "16", "17 and later" }, combo.Items.Cast<string>());
                Assert.Empty(Field<GroupBox>(editor, "grpDetails").Controls);

                Choose(editor, "13");
                Assert.Equal(13u, project.ProjectData.DistabConfiguration.Version);
                // Version 13 shows an EmptyDistabEditor; the "17 and later" entry stores 17.
                Assert.IsType<EmptyDistabEditor>(Field<GroupBox>(editor, "grpDetails").Controls.Cast<Control>().Single());
                Choose(editor, "17 and later");
                Assert.Equal(17u, project.ProjectData.DistabConfiguration.Version);
                // Row 1 is the area present before any is added. Column 2 is the memory id column,
                // which takes CPU core 1 in the next test.
                Assert.Equal("Global", Field<GridControl>(Details(editor), "ecuGrid")[1, 2].Text);

                Assert.Equal(17u, EditorApp.Reopen(project).ProjectData.DistabConfiguration.Version);

                // a model with DISTAB 13 only offers no other version
                Assert.Equal(new[] { "<undefined>", "13" }, Field<ComboBox>(NewEditor(ws, "XETK-S21.0"), "cbDistabVersion").Items.Cast<string>());
            });
        }

        [Fact]
        public void LegacyDistab15_OfTheConfiguration_IsShownWithItsDetails()
        {
            Run(ws =>
            {
                Editor editor = NewEditor(ws);
                IDistabConfiguration distab = editor.Configuration.Project.ProjectData.DistabConfiguration;
                // The version is set on the data, not through the combo, so the page must follow a
                // change made to the configuration itself. Version 15 also shows no details.
                distab.Version = (uint)DistabVersion.LEGACY_DISTAB15;
                Assert.IsType<EmptyDistabEditor>(Field<GroupBox>(editor, "grpDetails").Controls.Cast<Control>().Single());
                Assert.Equal(15u, distab.Version);
            });
        }

        [Fact]
        public void Distab17Areas_MemoryIdsAddressesAlignment_AreEditedAndSaved_ARejectedValueKeepsTheOld()
        {
            Run(ws =>
            {
                Editor editor = NewEditor(ws);
                Choose(editor, "17 and later");
                DynamicDistabEditor details = Details(editor);
                GridControl areas = Field<GridControl>(details, "ecuGrid");

                Click(details, "_menuAddEcuArea");
                // Adding one area gives two rows, so the new area is row 2.
                Assert.Equal(2, areas.RowCount);
                Edit(details, "ecuGrid", 2, 2, "CPU core 1");
                Edit(details, "ecuGrid", 2, 3, "0x1000");
                Edit(details, "ecuGrid", 2, 4, "0x200");
                Edit(details, "ecuGrid", 2, 5, "zz");
                // zz is rejected, and the cell shows its earlier value in the grid's hex format.
                Assert.Equal("0x00000000", areas[2, 5].Text);
                // In the general grid, row 3 sets the alignment of every area, 8 giving
                // AlignTo8Bytes, and row 2 sets the start address of the ECU event list.
                Edit(details, "generalGrid", 3, 3, "8");
                Edit(details, "generalGrid", 2, 3, "0x4000");

                IDistabConfiguration distab = EditorApp.Reopen(editor.Configuration.Project).ProjectData.DistabConfiguration;
                // Single throws unless exactly one area has memory id Core_1.
                IEcuAreaDefinitions core1 = distab.EcuAreasDefinitions.EcuAreas.Single(a => a.DistabMemId == EDistabMemId.Core_1);
                Assert.Equal(0x1000ul, core1.ConfigAreaStartAddress);
                Assert.Equal(0x200ul, core1.ConfigAreaSize);
                Assert.All(distab.EcuAreasDefinitions.EcuAreas, a => Assert.Equal(ETableAlignment.AlignTo8Bytes, a.TableAlignment));
                Assert.Equal(0x4000ul, distab.EcuEventList.StartAddress);
            });
        }

        [Fact]
        public void Distab17Limits_Triggers_PriorityRanges_AddEditRemove()
        {
            Run(ws =>
            {
                Editor editor = NewEditor(ws);
                Choose(editor, "17 and later");
                DynamicDistabEditor details = Details(editor);
                IConfigData data = editor.Configuration.ConfigData;
                IDistabConfiguration distab = editor.Configuration.Project.ProjectData.DistabConfiguration;

                Click(details, "_menuAddAllTrigger");
                int triggers = data.ActiveTriggers.HardwareTriggers.Length;
                Assert.True(triggers > 0);
                Assert.Equal(triggers, Field<GridControl>(details, "triggerGrid").RowCount);
                Edit(details, "triggerGrid", 1, 3, "Indirect");
                // Row 1 is the first hardware trigger, so the type typed into its column 3 lands
                // in HardwareTriggers[0].
                Assert.Equal(ETriggerType.Indirect, data.ActiveTriggers.HardwareTriggers[0].TriggerType);
                // The remove item acts on the selected rows, so row 1 is selected first.
                Field<GridControl>(details, "triggerGrid").Selections.SelectRange(GridRangeInfo.Row(1), true);
                Click(details, "_menuRemoveTrigger");
                Assert.Equal(triggers - 1, data.ActiveTriggers.HardwareTriggers.Length);

                Click(details, "_menuAddAcqChannelRannge");
                Edit(details, "acqGrid", 3, 2, "1");
                Edit(details, "acqGrid", 3, 3, "-4");
                // The negative value is not kept, and the cell falls back to 0. The 4 typed next
                // becomes the range's LastPriority.
                Assert.Equal("0", Field<GridControl>(details, "acqGrid")[3, 3].Text);
                Edit(details, "acqGrid", 3, 3, "4");
                Assert.Equal(4ul, data.DataAcquisition.PriorityRanges.Single().LastPriority);

                Click(details, "_menuAddPerformanceLimitation");
                Click(details, "_menuAddOverallPerformance");
                Edit(details, "coreGrid", 4, 3, "5000");
                Edit(details, "coreGrid", 3, 4, "9000");
                // Row 4, column 3 holds the core limitation's variables per second, and row 3,
                // column 4 the overall bytes per second, as these asserts read them.
                Assert.Equal(5000ul, distab.CorePerformances.Performances.Single().VariablesPerSecond);
                Assert.Equal(9000ul, distab.OverallEcuPerformance.BytesPerSecond);
                Field<GridControl>(details, "coreGrid").Selections.SelectRange(GridRangeInfo.Row(3), true);
                Click(details, "_menuRemovePerformance");
                // Removing row 3, the overall row, leaves the overall performance present but
                // disabled.
                Assert.False(distab.OverallEcuPerformance.Enabled);
            });
        }

        [Fact]
        public void ConfigurationTakenAway_LeavesTheDetailsWithoutTheOldDistab()
        {
            Run(ws =>
            {
                Editor editor = NewEditor(ws);
                Choose(editor, "17 and later");
                DynamicDistabEditor details = Details(editor);
                editor.Configuration = null;
                // With no configuration left, the idle update must disable adding areas instead of
                // still working on the old DISTAB.
                Call(details, "OnIdle", null, EventArgs.Empty);
                Assert.False(Field<ToolStripMenuItem>(details, "_menuAddEcuArea").Enabled);
            });
        }
    }
}
