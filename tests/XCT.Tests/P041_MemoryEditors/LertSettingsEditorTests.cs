using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.MemoryEditors;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using XCT.Tests.P053_UIPProject;

namespace XCT.Tests.P041_MemoryEditors
{
    /// <summary>The LERT settings and calibration handles under the memory layout editor, on a new XETK-S30.1 project.</summary>
    [Collection("FrameworkApplication")]
    public class LertSettingsEditorTests
    {
        [Fact]
        public void FixedSizeMode_CalibrationHandlesAddEditResetRemove_MeasurementOnly()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                var page = new MemoryLayoutEditor();
                page.Configuration = config;
                object lert = Services.Get(page, "lertSettingsEditor");
                var handleEditor = (CalibrationHandleEditor)Services.Get(lert, "staticHandleEditor");
                ICalibrationHandles handles = config.Project.ProjectData.CalibrationHandles;
                var grid = (GridControl)Services.Get(handleEditor, "calibHandles");
                string[] Column(int col) => Enumerable.Range(1, grid.RowCount).Select(r => grid[r, col].Text).ToArray();
                void Edit(int row, int col, string text)
                {
                    grid.CurrentCell.MoveTo(row, col);
                    grid.CurrentCell.Renderer.ControlValue = text;
                    Services.Call(handleEditor, "CurrentCellEditingComplete", grid, EventArgs.Empty);
                }

                // the new project starts in fixed size mode with the handle of the CPU's default overlay layout
                Assert.True(handles.IsLertVersionActive(LertVersions.V01_Old));
                Assert.Equal(1, handles.Count);

                handleEditor.OnAddNewHandle(null, EventArgs.Empty);
                handleEditor.OnAddNewHandle(null, EventArgs.Empty);
                Assert.Equal(3, handles.Count);
                // the handles no longer match the CPU's default layout: all are refused, in the error colour
                Assert.Equal(new[] { "Invalid size", "Invalid size", "Invalid size" }, Column(1));
                Assert.Equal(Color.LightPink, grid[1, 1].BackColor);

                // a handle set to 'not used' shows no status and no emulated address to edit; another takes an address
                Edit(1, 7, "Not used");
                Edit(2, 6, "0xD0000100");
                Assert.Equal(new[] { "", "Invalid size", "Invalid size" }, Column(1));
                Assert.False(grid[1, 6].Enabled);
                Assert.Equal(0xD0000100UL, ((ICalibrationHandle)grid[2, 3].Tag).EmulatedAddress);

                // reset: every handle is used again, dynamically, without an emulated address
                handleEditor.OnResetAllHandles(null, EventArgs.Empty);
                Assert.Equal(new[] { "Dynamic", "Dynamic", "Dynamic" }, Column(7));
                Assert.Equal(new[] { "", "", "" }, Column(6));

                grid.Selections.SelectRange(GridRangeInfo.Row(1), true);
                grid.CurrentCell.MoveTo(1, 0);
                Xct.Answering(() => handleEditor.OnRemoveSelectedHandles(null, EventArgs.Empty), Xct.Close(DialogResult.Yes));
                Assert.Equal(2, handles.Count);
                Assert.Equal(2, grid.RowCount);

                Services.Call(lert, "OnActivateMeasurementOnly", null, EventArgs.Empty);
                Assert.True(handles.IsLertVersionActive(LertVersions.None));
                EditorApp.Unhook(page);
            });
        }

        /// <summary>Fixed and reconfigurable size may be active together; single page and ECU buffered calibration stand alone.</summary>
        [Fact]
        public void LertModes_OnlyFixedAndReconfigurableSizeCombine()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                var page = new MemoryLayoutEditor();
                page.Configuration = config;
                object lert = Services.Get(page, "lertSettingsEditor");
                ICalibrationHandles handles = config.Project.ProjectData.CalibrationHandles;
                LertVersions[] Active() => handles.ActiveLertVersions.OrderBy(v => v).ToArray();

                // fixed size is active from the CPU's default overlay layout
                Services.Call(lert, "OnActivateReconfigurableSize", null, EventArgs.Empty);
                Assert.Equal(new[] { LertVersions.V01_Old, LertVersions.V02_Reconfig }, Active());
                Services.Call(lert, "OnActivateSinglePage", null, EventArgs.Empty);
                Assert.Equal(new[] { LertVersions.V05_SinglePage }, Active());
                Services.Call(lert, "OnActivateEcuBufferedCalibration", null, EventArgs.Empty);
                Assert.Equal(new[] { LertVersions.LertV06_EcuBufferedCalibration }, Active());
                // the fixed size item toggles
                Services.Call(lert, "OnActivateFixedSize", null, EventArgs.Empty);
                Services.Call(lert, "OnActivateFixedSize", null, EventArgs.Empty);
                Assert.DoesNotContain(LertVersions.V01_Old, Active());
                EditorApp.Unhook(page);
            });
        }

        /// <summary>An upload into the configuration the editor shows keeps the device's fixed size handle (measurement only before).</summary>
        [Fact]
        public void Upload_KeepsTheDevicesFixedSizeHandle()
        {
            string shipped = Environment.GetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS");
            try
            {
                EditorApp.Run("XETK-S30.1", (ws, config) =>
                {
                    var page = new MemoryLayoutEditor();
                    page.Configuration = config;
                    IDevice device = P049_BLW.DeviceCommandTests.SearchConfiguredDevice(ws, config.Project.FilePath);
                    P049_BLW.BlwApp.Cmd<Solrolin.Framework.Core.Commands.ICommand>("UploadConfigurationCmd", c => { ((IDeviceAssignment)c).Device = device; ((IConfigAssignment)c).Configuration = config; });
                    Assert.True(config.Project.ProjectData.CalibrationHandles.IsLertVersionActive(LertVersions.V01_Old));
                    Assert.Single(config.Project.ProjectData.CalibrationHandles);
                    EditorApp.Unhook(page);
                });
            }
            finally { Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", shipped); }
        }
    }
}
