using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using Solrolin.Framework.Core.Commands;
using XCT.Tests.P049_BLW;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>The A2L export of a project and the import of the exported file.</summary>
    [Collection("FrameworkApplication")]
    public class A2lRoundTripTests
    {
        static string Sample(string name, [CallerFilePath] string here = "") { return Path.Combine(Path.GetDirectoryName(here), "Samples", name); }

        static IProject Import(string a2l)
        {
            BlwApp.Cmd<ICommand>("RefreshModelsCmd");
            var import = BlwApp.Cmd<IImportA2LFileCmd>("ImportA2lFileCmd", c => c.FilePath = a2l);
            return BlwApp.Cmd<IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = import.ProjectFilePath).Project;
        }

        /// <summary>Segments (name, type, range), rasters (name, id, priority, minimal time, timer) and handles (number, addresses, size).</summary>
        static string Describe(IProject project)
        {
            IProjectData data = project.ProjectData;
            return string.Join("; ", data.ProjectMemorySegments.MemorySegment.Select(s => s.Name + " " + s.Type + " " + s.VirtualAddress.ToString("X") + " " + s.Size.ToString("X")).OrderBy(s => s)
                .Concat(project.Configurations[0].ConfigData.ConfigRasters.ConfigRaster.Where(r => r.Enabled)
                    .Select(r => r.ProjectRaster.Name + " " + r.ProjectRaster.ID + " " + r.ProjectRaster.Priority + " " + r.ProjectRaster.RasterMinTime + " timer " + ((ITimerTrigger)r.Trigger).TimerId))
                .Concat(data.CalibrationHandles.Select(h => "handle " + h.Handle + " " + h.OriginalAddress.ToString("X") + " " + h.Size.ToString("X") + " " + h.EmulatedAddress.ToString("X"))));
        }

        /// <summary>
        /// A project from an A2L with code, data and variables segments, two timer rasters and a moveable handle (written as
        /// the export writes it: number, original address, size) is exported with the ETK_XETK entries, as A2L > Export A2L
        /// Entries does; the exported file imports again into a project with the same segments, rasters and handle.
        /// </summary>
        [Fact]
        public void ExportedA2l_ImportsAgainWithTheSameSegmentsRastersAndHandles()
        {
            BlwApp.Run(ws =>
            {
                string dir = P016_FrameworkCore.TestApplication.NewDir(), a2l = Path.Combine(dir, "Bench.a2l"), exported = Path.Combine(dir, "Exported.a2l");
                File.WriteAllText(a2l, File.ReadAllText(Sample("Bench.a2l")).Replace("    /end MOD_PAR",
                    "      /begin CALIBRATION_METHOD \"FixedSizeMoveableEmuRAM\" 1\n        /begin CALIBRATION_HANDLE 0 0x00800000 0x1000\n        /end CALIBRATION_HANDLE\n      /end CALIBRATION_METHOD\n    /end MOD_PAR"));
                IProject imported = Import(a2l);
                File.WriteAllText(exported, imported.GetA2lExport(A2lCommandTests.EtkExportSettings(imported)).A2LExport);

                string again = Describe(Import(exported));
                Assert.Equal("Calib MEMORY_SEGMENT_3 D0010000 10000; EcuVars Var D0040000 2000; Program CODE_BLOCK 80020000 40000; "
                    + "fast5ms 1 1 5000 timer 1; slow50ms 2 2 50000 timer 2; handle 0 800000 1000 FFFFFFFF", again);
                Assert.Equal(Describe(imported), again);
            });
        }

        /// <summary>The A2L export as A2L > Export A2L Entries writes it with the ETK_XETK, XCP and Synchronize DMA Start
        /// with Stimulation entries checked.</summary>
        static string Export(IProject project)
        {
            IGeneralProjectData general = project.ProjectData.GeneralProjectData;
            IA2LExportSettings settings = A2lCommandTests.EtkExportSettings(project);
            settings.XcpExport = true;
            settings.SelectedXcpVersion = FunctionLibrary.Converters.VersionStringToValue(general.XcpAmlVersion);
            settings.IpAddress = general.IPAddress;
            settings.Port = general.XcpPort;
            settings.Tcp = true;
            settings.TransportLayerIntanceTcp = general.TcpTransportLayerInstance;
            settings.SyncDmaStimExport = true;
            return project.GetA2lExport(settings).A2LExport;
        }

        /// <summary>
        /// A new XETK-S21.0 project with the Bypass-Editor's defaults (DMA mailbox 0xD007FF00), DISTAB 13 and a timer raster
        /// is exported, the file imported and the new project exported again: each block the patterns below find in the
        /// first export (the module's IF_DATA ETK_XETK with devices, TP_BLOB and rasters; SYNCHRONIZED_DMA_STIM; each memory
        /// segment's IF_DATA ETK_XETK, in any order; XCP on TCP with the Project Data tab's address, port and transport layer
        /// instance) stands the same in the second.
        /// </summary>
        [Fact]
        public void ExportedXetkS21Project_ExportsAgainWithTheSameIfData()
        {
            string[] blocks =
            {
                @"/begin IF_DATA ETK_XETK\s+/begin ETK_XETK_LIST.*?/end IF_DATA",
                @"/begin IF_DATA SYNCHRONIZED_DMA_STIM.*?/end IF_DATA",
                @"/begin MEMORY_SEGMENT\s+[^\r\n]*\s+/begin IF_DATA ETK_XETK.*?/end IF_DATA",
                @"/begin XCP_ON_TCP_IP.*?/end XCP_ON_TCP_IP",
            };
            BlwApp.Run(ws =>
            {
                string dir = P016_FrameworkCore.TestApplication.NewDir(), exported = Path.Combine(dir, "Exported.a2l");
                IProject project = BlwApp.NewProject(ws, Path.Combine(dir, "S21.xct"), "XETK-S21.0");
                // The Project Data tab's defaults (the highest AML versions) and network settings, the Bypass-Editor's "Set to
                // default", a DISTAB version (an A2L without DISTAB_CFG imports as DISTAB 13) and a raster with a new timer.
                project.ProjectData.GeneralProjectData.InitializeEtkXetkAmlVersion("2.11.0");
                project.ProjectData.GeneralProjectData.InitializeXcpAmlVersion("1.4");
                project.ProjectData.BypassMethods.SynchronizedDmaStim.SetToDefault();
                project.ProjectData.DistabConfiguration.Version = 13;
                project.ProjectData.GeneralProjectData.IPAddress = "10.1.2.33";
                project.ProjectData.GeneralProjectData.XcpPort = 1803;
                project.ProjectData.GeneralProjectData.TcpTransportLayerInstance = "ETH1";
                IConfigData config = project.Configurations[0].ConfigData;
                config.ConfigRasters.CreateConfigRaster();
                config.Triggers.CreateTimerTrigger(config.ConfigRasters.ConfigRaster[0], 10);
                string first = Export(project);
                File.WriteAllText(exported, first);
                string second = Export(Import(exported));

                Assert.Contains("0xD007FF00", first);
                foreach (string block in blocks)
                {
                    Func<string, string[]> found = text => Regex.Matches(text, block, RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).OrderBy(v => v).ToArray();
                    Assert.NotEmpty(found(first));
                    Assert.Equal(found(first), found(second));
                }
            });
        }
    }
}
