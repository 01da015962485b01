using System;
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
        public void FixedSizeMode_CalibrationHandlesAddRemoveReset_MeasurementOnly()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                var page = new MemoryLayoutEditor();
                page.Configuration = config;
                object lert = Services.Get(page, "lertSettingsEditor");
                var handleEditor = (CalibrationHandleEditor)Services.Get(lert, "staticHandleEditor");
                ICalibrationHandles handles = config.Project.ProjectData.CalibrationHandles;

                Services.Call(lert, "OnActivateFixedSize", null, EventArgs.Empty);
                Assert.True(handles.IsLertVersionActive(LertVersions.V01_Old));

                handleEditor.OnAddNewHandle(null, EventArgs.Empty);
                handleEditor.OnAddNewHandle(null, EventArgs.Empty);
                var grid = (GridControl)Services.Get(handleEditor, "calibHandles");
                Assert.Equal(2, handles.Count);
                Assert.Equal(2, grid.RowCount);

                grid.Selections.SelectRange(GridRangeInfo.Row(1), true);
                grid.CurrentCell.MoveTo(1, 0);
                Xct.Answering(() => handleEditor.OnRemoveSelectedHandles(null, EventArgs.Empty), Xct.Close(DialogResult.Yes));
                Assert.Equal(1, handles.Count);
                Assert.Equal(1, grid.RowCount);

                Services.Call(lert, "OnActivateMeasurementOnly", null, EventArgs.Empty);
                Assert.True(handles.IsLertVersionActive(LertVersions.None));
            });
        }
    }
}
