/*
 * Tests the XCP logger tab page against real projects created through EditorApp. WithToggle forces
 * the persistent-logger feature toggle on or off around each test and puts the pool back
 * afterwards. NewEditor builds the page from the tab-page node when the first configuration of a
 * new project arrives and records every visibility change. Set and Grid reach the page's private
 * grid and ApplyValue method to enter values as a user would. The tests check visibility per user
 * mode, the row count with and without the toggle, rejected input, saving to the project file and
 * the comparison with another configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.XCPLoggerEditor;
using QuaneRix.FeatureToggle;
using Solrolin.Framework.Core.Commands;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using XCT.Tests.P035_DistabEditor;
using XCT.Tests.P049_BLW;

namespace XCT.Tests.P059_XcpLogger
{
    /// <summary>
    /// Sharing the collection keeps these tests from running in parallel with others that touch the
    /// same static toggle pool.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class LoggerEditorTests
    {
        /// <summary>
        /// Key of the persistent-logger entry in the feature toggle pool.
        /// </summary>
        const string Toggle = "ETKSW_7182_PersistentLoggerCfg";

        /// <summary>Runs the body with the persistent-logger toggle on or off, and gives the toggle pool its old state back.</summary>
        static void WithToggle(bool on, Action body)
        {
            // The pool is a private static dictionary, so it is read by reflection with a null
            // target.
            var pool = (Dictionary<string, FeatureToggleValue>)typeof(FeatureTogglePool).GetField("_featureToggleValues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // TryGetValue leaves old null when the toggle had no entry, and the finally block then
            // removes it instead of restoring it.
            pool.TryGetValue(Toggle, out FeatureToggleValue old);
            pool[Toggle] = new FeatureToggleValue(on);
            try { body(); }
            finally { if (old == null) pool.Remove(Toggle); else pool[Toggle] = old; }
        }

        /// <summary>A new project of the model; its logger page is made from the XCT.GUI.TabPage node when the configuration comes in (as the configuration view does).</summary>
        static LoggerEditor NewEditor(IWorkspace ws, List<bool> visibility, string model = "XETK-S30.1")
        {
            // The handler only builds an editor for the first configuration, so configurations
            // added later by a test do not replace it.
            LoggerEditor editor = null;
            ws.OnAddConfigEventHandler += (c, e) =>
            {
                if (editor != null) return;
                editor = (LoggerEditor)Solrolin.Framework.Core.SAF.New<DORSAVEL.XCT.GUI.Tabbing.ITabPage>("XCT.GUI.TabPage.LoggerEditor");
                // Subscribing before Configuration is assigned records the visibility change that
                // assignment may cause.
                editor.VisibilityChanged += (page, visible) => visibility.Add(visible);
                editor.Configuration = c;
            };
            // Creating the project raises the add-config event that fills editor; editor stays
            // null if no configuration is added.
            EditorApp.NewProject(ws, model);
            return editor;
        }

        static GridControl Grid(LoggerEditor editor) => DistabEditorTests.Field<GridControl>(editor, "_gridControl");

        /// <summary>Enters a value in the value cell of a row, as the user does.</summary>
        static void Set(LoggerEditor editor, int row, string text)
        {
            GridControl grid = Grid(editor);
            // Column 3 is the value column; row numbers count from 1.
            grid.CurrentCell.MoveTo(row, 3);
            grid.CurrentCell.Renderer.ControlValue = text;
            // ApplyValue is private and is what commits the typed text, as leaving the cell would.
            DistabEditorTests.Call(editor, "ApplyValue");
        }

        [Fact]
        public void LoggerSettings_EditedInTestMode_ReachTheProjectFile_ARejectedAddressKeepsTheOld()
        {
            WithToggle(false, () => EditorApp.Run(ws =>
            {
                var visibility = new List<bool>();
                LoggerEditor editor = NewEditor(ws, visibility);
                // Outside test mode the page is never shown.
                Assert.DoesNotContain(true, visibility);
                ws.Mode = UserMode.TestMode;
                Assert.True(visibility[visibility.Count - 1]);
                // Without the toggle the grid has seven rows; with it an eighth Config mode row
                // appears.
                Assert.Equal(7, Grid(editor).RowCount);

                Set(editor, 1, "True");
                // Enabling the logger shows its default multicast address in row 4.
                Assert.Equal("239.255.42.1", Grid(editor)[4, 3].Text);
                Set(editor, 4, "239.1.2.3");
                Set(editor, 4, "239.1.2");
                Assert.Equal("239.1.2.3", Grid(editor)[4, 3].Text);
                Set(editor, 5, "6000");
                // The debug log is entered in hex: "0x3" is stored as 3.
                Set(editor, 7, "0x3");

                // Reopen reads the project back, so the asserts check what was written to the
                // file.
                IXcpLogger logger = EditorApp.Reopen(editor.Configuration.Project).Configurations[0].ConfigData.XcpLogger;
                Assert.True(logger.Enabled);
                Assert.Equal("239.1.2.3", logger.MulticastAddress);
                // The port is kept as a string, "6000", not a number.
                Assert.Equal("6000", logger.MulticastPort);
                Assert.Equal(3ul, logger.DebugLog);

                // Two mode changes outside test mode keep the user's Enabled for the return to test mode.
                ws.Mode = UserMode.Extended;
                // Two mode changes away from test mode turn Enabled off in the data.
                ws.Mode = UserMode.Standard;
                Assert.False(editor.Configuration.ConfigData.XcpLogger.Enabled);
                // Returning to test mode gives back the user's Enabled value.
                ws.Mode = UserMode.TestMode;
                Assert.True(editor.Configuration.ConfigData.XcpLogger.Enabled);
                // Each test leaves the workspace in Standard mode before returning.
                ws.Mode = UserMode.Standard;
            }));
        }

        [Fact]
        public void ConfigModeRow_WithTheToggle_AndDifferencesToAnotherConfiguration()
        {
            WithToggle(true, () => EditorApp.Run(ws =>
            {
                LoggerEditor editor = NewEditor(ws, new List<bool>());
                ws.Mode = UserMode.TestMode;
                IProject project = editor.Configuration.Project;
                Set(editor, 1, "True");
                Assert.Equal(8, Grid(editor).RowCount);
                // Row 8 holds the label in column 2 and its value in column 3.
                Assert.Equal("Config mode", Grid(editor)[8, 2].Text);
                Set(editor, 8, "Standard");
                Assert.Equal(XCPLoggerConfigMode.Standard, editor.Configuration.ConfigData.XcpLogger.ConfigMode);

                // The command adds a second XETK-S30.1 configuration to the same project, which
                // becomes Configurations[1].
                BlwApp.Cmd<ICommand>("AddNewConfigurationCmd", c => { ((IProjectAssignment)c).Project = project; ((IModelListAssignment)c).Models = new[] { ws.Models.Find("XETK-S30.1") }; });
                IConfiguration other = project.Configurations[1];
                other.ConfigData.XcpLogger.Enabled = true;
                other.ConfigData.XcpLogger.MulticastPort = "7000";
                ComboBox compare = DistabEditorTests.Field<ComboBox>(editor, "_cbDifferences");
                // The drop-down handler is invoked directly, as opening the list would, before an
                // item is selected.
                DistabEditorTests.Call(editor, "OnDropDown", compare, EventArgs.Empty);
                compare.SelectedItem = other.Identifier;
                // Comparing with a differing configuration grows the grid to 10 rows, with
                // differences such as the port in red.
                Assert.Equal(10, Grid(editor).RowCount);
                Assert.Equal("7000", Grid(editor)[6, 3].Text);
                Assert.Equal(Color.Red, Grid(editor)[6, 3].TextColor);
                Assert.Equal("Persistent", Grid(editor)[10, 3].Text);

                // Against a disabled logger every differing property gets its row, Enabled's included.
                other.ConfigData.XcpLogger.Enabled = false;
                // UpdateGrid is called so the grid is rebuilt against the changed logger.
                DistabEditorTests.Call(editor, "UpdateGrid");
                Assert.Equal(11, Grid(editor).RowCount);
                // One more row than before, so the Persistent value moves from row 10 to row 11.
                Assert.Equal("Persistent", Grid(editor)[11, 3].Text);
                ws.Mode = UserMode.Standard;
            }));
        }

        [Fact]
        public void Page_StaysHidden_ForAModelWithoutLogger_AndSwitchesTheLoggerOff()
        {
            WithToggle(false, () => EditorApp.Run(ws =>
            {
                var visibility = new List<bool>();
                // XETK-S21.0 is a model whose page stays hidden.
                LoggerEditor editor = NewEditor(ws, visibility, "XETK-S21.0");
                editor.Configuration.ConfigData.XcpLogger.Enabled = true;
                ws.Mode = UserMode.TestMode;
                Assert.DoesNotContain(true, visibility);
                // Entering test mode switches off a logger that was enabled beforehand for this
                // model.
                Assert.False(editor.Configuration.ConfigData.XcpLogger.Enabled);
                ws.Mode = UserMode.Standard;
            }));
        }
    }
}
