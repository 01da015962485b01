/*
 * Tests the hardware settings grid by reaching its private grid control, text box and handlers
 * through reflection, because the tests drive them without a visible form. Each test runs inside
 * EditorApp.Run, which supplies a configuration. The test sets any data it needs, shows the grid
 * and types into the value column, column 3, of a row found by its label in column 2. It then
 * checks both the cell text and the business object behind that row. Edit always moves the current
 * cell before it calls the editing-complete handler, so the handler acts on the intended row.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.TimerTrigger.Controls;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Syncfusion.Windows.Forms.Grid;
using XCT.Tests.P049_BLW;
using XCT.Tests.P055_RasterEditor;
using Xunit;

namespace XCT.Tests.P058_TimerTrigger
{
    /// <summary>The HW settings grid and its handlers on a new XETK-S30.1 configuration: the user edits the value column.</summary>
    [Collection("FrameworkApplication")]
    public class HwSettingsGridTests
    {
        /// <summary>
        /// Reads the private field holding the grid control; the cast and GetValue assume the field
        /// exists and is a GridControl.
        /// </summary>
        static GridControl Grid(HwSettingsGrid settings) =>
            (GridControl)typeof(HwSettingsGrid).GetField("hwSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);

        /// <summary>
        /// Assigns the configuration, then calls UpdateGrid so rows reflect any data the test set
        /// beforehand.
        /// </summary>
        static HwSettingsGrid Show(IConfiguration config)
        {
            var settings = new HwSettingsGrid { Configuration = config };
            settings.UpdateGrid();
            return settings;
        }

        /// <summary>
        /// Scans rows 1 through RowCount for the label in column 2; First throws if no row carries
        /// that label.
        /// </summary>
        static int Row(GridControl grid, string label) => Enumerable.Range(1, grid.RowCount).First(r => grid[r, 2].Text == label);

        /// <summary>Types the text into the value cell of the row and completes the edit; returns what the cell shows then.</summary>
        static string Edit(HwSettingsGrid settings, string label, string text)
        {
            GridControl grid = Grid(settings);
            int row = Row(grid, label);
            grid.CurrentCell.MoveTo(row, 3);
            // Sets both the active editor's value and the cell text, so the typed text is present
            // in both before the handler runs.
            grid.CurrentCell.Renderer.ControlValue = text;
            grid[row, 3].Text = text;
            // Invokes the private handler with the grid as sender, as the grid event would.
            typeof(HwSettingsGrid).GetMethod("OnCurrentCellEditingComplete", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, new object[] { grid, System.EventArgs.Empty });
            // Returns the text after the handler, which may have kept, rewritten or reverted the
            // typed value.
            return grid[row, 3].Text;
        }

        /// <summary>
        /// The edits must land on the page switch method object taken from the project before the
        /// grid was shown.
        /// </summary>
        [Fact]
        public void PageSwitchRows_WriteTheProjectsPageSwitchMethod_AndARefusedValueKeepsTheOldOne()
        {
            EditorApp.Run(config =>
            {
                IPageSwitchMethod psm = config.Project.ProjectData.PageSwitchMethod;
                HwSettingsGrid settings = Show(config);
                GridControl grid = Grid(settings);
                // The untouched Setup Time shows 100, the starting value this test expects.
                Assert.Equal("100", grid[Row(grid, "Setup Time"), 3].Text);

                Assert.Equal("250", Edit(settings, "Setup Time", "250"));
                Assert.Equal(250u, psm.Mailbox.SetupTime);
                Edit(settings, "Page Switch Mailbox Address", "0x8000");
                Assert.Equal(0x8000ul, psm.Mailbox.Address);
                // "soon" is not a number; the cell reverts to 250 and the setup time stays 250.
                Assert.Equal("250", Edit(settings, "Setup Time", "soon"));
                Assert.Equal(250u, psm.Mailbox.SetupTime);

                // "not used" as version switches the page switch method off and grays its rows.
                Edit(settings, "Pageswitching Method Version", "Not Used");
                // Choosing the version both changes the data and disables the value cells of
                // dependent rows.
                Assert.Equal(PsmVersion.VersionNotUsed, psm.Version);
                Assert.False(grid[Row(grid, "Setup Time"), 3].Enabled);
            });
        }

        /// <summary>Assigning the configuration loads the grid and the ID box, so leaving the box keeps the device ID.</summary>
        [Fact]
        public void AssignedConfiguration_IsShown_AndLeavingTheIdBoxKeepsTheDeviceId()
        {
            EditorApp.Run(config =>
            {
                config.ConfigData.DeviceId = 5;
                var settings = new HwSettingsGrid { Configuration = config };
                // No UpdateGrid call here: the assignment alone must have filled the Setup Time
                // row.
                Assert.Equal("100", Grid(settings)[Row(Grid(settings), "Setup Time"), 3].Text);
                // SetDeviceId runs with the box as loaded, so the stored id of 5 must survive the
                // round trip.
                typeof(HwSettingsGrid).GetMethod("SetDeviceId", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, null);
                Assert.Equal(5u, config.ConfigData.DeviceId);
            });
        }

        /// <summary>
        /// Enabling the section before Show makes its rows editable.
        /// </summary>
        [Fact]
        public void CalWakeUpRows_WriteTheConfigurationsWakeUpData()
        {
            EditorApp.Run(config =>
            {
                ICalibrationWakeup wakeUp = config.ConfigData.CalibrationWakeupEnable.CalibrationWakeupData;
                // The rows of a switched-off section are grayed and take no edits.
                config.ConfigData.CalibrationWakeupEnable.Enabled = true;
                HwSettingsGrid settings = Show(config);
                Assert.Equal("0x1234", Edit(settings, "Cal Wake Up Pattern Addresss", "0x1234"));
                Assert.Equal(0x1234ul, wakeUp.CalToolPresentAddress);
                // 5000000000 exceeds the uint range of 4294967295; both the cell and EcuTimeout
                // end at 0.
                Assert.Equal("0", Edit(settings, "Cal Wake Up ECU Timeout", "5000000000"));
                Assert.Equal(0u, wakeUp.EcuTimeout);
            });
        }

        /// <summary>
        /// Enabling the code check section before Show lets the pattern length edit reach Data.
        /// </summary>
        [Fact]
        public void AccRows_WriteTheConfigurationsCodeCheckData()
        {
            EditorApp.Run(config =>
            {
                IAdvancedCodeCheck check = config.ConfigData.AdvancedCodeCheckEnable.Data;
                config.ConfigData.AdvancedCodeCheckEnable.Enabled = true;
                HwSettingsGrid settings = Show(config);
                Edit(settings, "ACC Pattern Length", "16");
                Assert.Equal(16u, check.PatternLength);
            });
        }

        /// <summary>
        /// A second project supplies the compared configuration, and a second configuration in the
        /// first project supplies a clashing device id.
        /// </summary>
        [Fact]
        public void ComparedConfiguration_ShowsItsOtherValueInARedRowBeneath_AndTheSameDeviceIdIsInvalid()
        {
            EditorApp.Run(config =>
            {
                IWorkspace ws = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                BlwApp.Cmd<ICommand>("NewProjectCmd", c =>
                {
                    ((IFilePathAssignment)c).FilePath = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Other.xct");
                    ((IProjectNameAssignment)c).ProjectName = "Other";
                    ((IModelListAssignment)c).Models = new[] { ws.Models.Find("XETK-S30.1") };
                });
                // The new project is the last in the workspace list; its first configuration is
                // the one compared.
                IConfiguration other = ws.Projects.Cast<IProject>().Last().Configurations[0];
                other.Project.ProjectData.PageSwitchMethod.Mailbox.SetupTime = 77;

                HwSettingsGrid settings = Show(config);
                settings.ComparedConfiguration = other;
                GridControl grid = Grid(settings);
                int row = Row(grid, "Setup Time");
                // The compared value sits one row below the edited row, in the value column, drawn
                // in red.
                Assert.Equal("77", grid[row + 1, 3].Text);
                Assert.Equal(Color.Red, grid[row + 1, 3].TextColor);

                // The device id typed for this configuration must differ from the other configurations' of the project.
                BlwApp.Cmd<ICommand>("AddNewConfigurationCmd", c => { ((IProjectAssignment)c).Project = config.Project; ((IModelListAssignment)c).Models = new[] { ws.Models.Find("XETK-S30.1") }; });
                // Id 7 now belongs to the project's second configuration, so typing 7 for the
                // first must clash.
                config.Project.Configurations[1].ConfigData.DeviceId = 7;
                var deviceId = (System.Windows.Forms.TextBox)typeof(HwSettingsGrid).GetField("_textBoxDeviceId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);
                foreach (string id in new[] { "7", "8" })
                {
                    deviceId.Text = id;
                    typeof(HwSettingsGrid).GetMethod("SetDeviceId", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, null);
                    // "7" clashes and leaves Valid false; "8" is unique and makes it true.
                    Assert.Equal(id == "8", settings.Valid);
                }
                // Only the last, unique id 8 is expected in the configuration.
                Assert.Equal(8u, config.ConfigData.DeviceId);
            });
        }
    }
}
