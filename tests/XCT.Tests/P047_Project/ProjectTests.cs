using System;
using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using Solrolin.Framework.Core.Commands;
using XCT.Tests.P049_BLW;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>A project's file and its configurations' trace windows.</summary>
    [Collection("FrameworkApplication")]
    public class ProjectTests
    {
        /// <summary>A save that cannot write the file (its folder is a file) tells the caller, who keeps the changes.</summary>
        [Fact]
        public void Save_ToAFolderThatIsAFile_Throws()
        {
            BlwApp.Run(ws =>
            {
                string dir = P016_FrameworkCore.TestApplication.NewDir();
                IProject project = BlwApp.NewProject(ws, Path.Combine(dir, "P.xct"));
                File.WriteAllText(Path.Combine(dir, "file"), "");
                Assert.Throws<DisplayableException>(() => project.Save(Path.Combine(dir, "file", "P.xct")));
            });
        }

        /// <summary>Appending models renumbers every repeated device id to one no configuration holds.</summary>
        [Fact]
        public void Append_WithRepeatedDeviceIds_LeavesUniqueIds()
        {
            BlwApp.Run(ws =>
            {
                IProject project = BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "D.xct"));
                IModel model = ws.Models.Find("XETK-S30.1");
                project.Append(new[] { model, model }, false);
                ulong[] ids = { 1, 1, 2 };
                for (int i = 0; i < 3; i++)
                    project.Configurations[i].ConfigData.DeviceId = ids[i];

                project.Append(new IModel[] { model }, false);
                Assert.Equal(4, project.Configurations.Select(c => c.ConfigData.DeviceId).Distinct().Count());
            });
        }

        /// <summary>A flash configuration has no folder to go to in a project that was never saved: the import says so.</summary>
        [Fact]
        public void ImportFlashConfiguration_IntoAnUnsavedProject_AsksToSaveIt()
        {
            BlwApp.Run(ws =>
            {
                BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                IConfiguration config = ws.Projects.New("Unsaved").Create(ws.Models.Find("XETK-S30.1"), false, false);
                var e = Assert.Throws<ApplicationException>(() => config.ConfigData.FlashConfiguration.ImportFlashConfiguration(P016_FrameworkCore.TestApplication.NewDir()));
                Assert.Contains("Save it before importing a flash configuration", e.Message);
            });
        }

        /// <summary>
        /// Reconfigurable ranges made fixed size: where the average size of the allowed handles is above the maximum
        /// handle size, handles of the maximum size cover the whole range.
        /// </summary>
        [Fact]
        public void ConvertLertV3EmuRanges_AboveTheMaximumHandleSize_CoverTheWholeRange()
        {
            BlwApp.Run(ws =>
            {
                ICalibrationHandles handles = BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "L.xct")).ProjectData.CalibrationHandles;
                ILertV3ConfigData lert = handles.LertV3ConfigData;
                lert.MinimumHandleRange = 0;
                lert.MaximumHandleRange = 1;
                lert.MinimumHandleSize = 0x100;
                lert.MaximumHandleSize = 0x1000;
                lert.AddNewEmuRange();
                lert.EmuRanges[0].Address = 0x80000000;
                lert.EmuRanges[0].Size = 0x4000;

                handles.ConvertLertV3EmuRangesToFixedSize();
                Assert.Equal(new[] { 0x80000000UL, 0x80001000UL, 0x80002000UL, 0x80003000UL }, handles.Select(h => h.OriginalAddress).ToArray());
                Assert.All(handles, h => Assert.Equal(0x1000u, h.Size));
            });
        }

        /// <summary>Start, end and size of a trace window agree with an inclusive end: an end equal to the start is one address.</summary>
        [Fact]
        public void TraceWindow_EndEqualToStart_HasSizeOne()
        {
            BlwApp.Run(ws =>
            {
                IConfiguration config = BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "T.xct"), "XETK-S21.0").Configurations[0];
                ITraceWindow window = config.ConfigData.TraceWindows.CreateNewTraceWindow();
                window.StartAddress = 0x1000;
                window.Size = 0x100;
                Assert.Equal(0x10FFUL, window.EndAddress);
                window.EndAddress = 0x1000;
                Assert.Equal(1UL, window.Size);
            });
        }
    }
}
