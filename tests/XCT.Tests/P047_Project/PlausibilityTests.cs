using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using Solrolin.Framework.Core.Commands;
using XCT.Tests.P049_BLW;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>The plausibility rules of a configuration: memory segments against the MCU's memory, raster priorities against the model.</summary>
    [Collection("FrameworkApplication")]
    public class PlausibilityTests
    {
        static string Log { get { lock (TestLog.Entries) return string.Join("\n", TestLog.Entries); } }

        /// <summary>The sample project: an XETK-S30.1 on an MPC5777M, its calibration RAM inside the MCU's data RAM.</summary>
        static IConfiguration Import(string a2l = "../P049_BLW/Samples/XetkS30.a2l", [CallerFilePath] string here = "")
        {
            BlwApp.Cmd<ICommand>("RefreshModelsCmd");
            var import = BlwApp.Cmd<IImportA2LFileCmd>("ImportA2lFileCmd", c => c.FilePath = Path.Combine(Path.GetDirectoryName(here), a2l));
            return BlwApp.Cmd<IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = import.ProjectFilePath).Project.Configurations.Single();
        }

        /// <summary>
        /// The validity check the A2L export and the download make: a project from an A2L with code, data and variables
        /// segments and two timer rasters passes it, and so does a new project with the MCU's default memory layout.
        /// </summary>
        [Fact]
        public void ProjectFromA2l_AndNewProjectWithTheDefaultLayout_PassTheValidityCheck()
        {
            BlwApp.Run(ws =>
            {
                IConfiguration config = Import("Samples/Bench.a2l");
                string invalid;
                Assert.True(EInvalidtyType.NoError == config.Project.CheckProjectValidity(true, out invalid), invalid + ": " + config.CheckConfigValidity(false) + Log);
                Assert.Equal(3, config.ConfigData.ConfigMemorySegments.MemorySegment.Count);
                Assert.Equal(2, config.ConfigData.ConfigRasters.ConfigRaster.Count(r => r.Enabled && r.Trigger is ITimerTrigger));

                IProject created = BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Default.xct"));
                Assert.True(EInvalidtyType.NoError == created.CheckProjectValidity(true, out invalid), invalid + ": " + created.Configurations[0].CheckConfigValidity(false) + Log);
            });
        }

        [Fact]
        public void MemorySegment_OutsideTheMcuMemoryIsInvalid()
        {
            BlwApp.Run(ws =>
            {
                IConfiguration config = Import();
                IConfigMemorySegment calRam = config.ConfigData.ConfigMemorySegments.MemorySegment.Single(s => s.ProjectMemorySegment.Name == "CalRam");
                Assert.Equal(MemorySegmentStatus.Valid, calRam.Status);

                calRam.ProjectMemorySegment.VirtualAddress = 0x50000000;
                config.Project.PlausibilityCheck();
                Assert.Equal(MemorySegmentStatus.Invalid, calRam.Status);
            });
        }

        [Fact]
        public void RasterPriority_ZeroAndAboveTheModelMaximumAreErrors()
        {
            BlwApp.Run(ws =>
            {
                IConfiguration config = Import();
                IProjectRaster raster = config.ConfigData.ConfigRasters.ConfigRaster.Single().ProjectRaster;
                Assert.Null(raster.ErrorMessage);

                raster.PriorityNoPlausiCheck = 0;
                config.Project.PlausibilityCheck();
                Assert.Contains("priority is zero '10ms'", raster.ErrorMessage);

                // The model allows priorities up to 16.
                raster.PriorityNoPlausiCheck = 17;
                config.Project.PlausibilityCheck();
                Assert.Contains("The priority of raster '10ms' exceeds the maximum priority '16'.", raster.ErrorMessage);
            });
        }

        /// <summary>
        /// The fixed size calibration settings of full emulation are checked against the MCU's full emulation handle
        /// group, from which they take their defaults: on an MCU that has no other handle group, and on one whose other
        /// handle group allows fewer handles.
        /// </summary>
        [Fact]
        public void LertV2_IsCheckedAgainstTheFullEmulationHandleGroup()
        {
            const string fullEmu = "<DATA_Emulation_FULLEMU><HandleGroupFullEmu><HandleRange_Lower>2</HandleRange_Lower><HandleRange_Upper>8</HandleRange_Upper>"
                + "<HandleSize_Lower>0x100</HandleSize_Lower><HandleSize_Upper>0x1000</HandleSize_Upper><HandleSize_Active>0x400</HandleSize_Active></HandleGroupFullEmu></DATA_Emulation_FULLEMU>";
            const string v3 = "<DATA_Emulation_V3><HandleGroup><HandleRange_Lower>0</HandleRange_Lower><HandleRange_Upper>4</HandleRange_Upper>"
                + "<HandleSize_Lower>0x100</HandleSize_Lower><HandleSize_Upper>0x1000</HandleSize_Upper></HandleGroup></DATA_Emulation_V3>";
            BlwApp.Run(ws =>
            {
                foreach (string groups in new[] { fullEmu, v3 + fullEmu })
                {
                    string file = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Cpu.xml");
                    File.WriteAllText(file, "<XctCpuDescription>" + groups + "</XctCpuDescription>");
                    var mcu = new DORSAVEL.XCT.BLC.Model.Mcu();
                    mcu.LoadCpuDescriptionFile(file);

                    var lert = new LertV2ConfigData(null);
                    lert.Populate(mcu);
                    lert.Mcu = mcu;
                    Assert.Null(lert.ErrorMessage);
                    lert.MaximumHandleRange = 9;
                    Assert.Equal("The maximum handle range 9 is above the upper handle range 8 of the microcontroller.", lert.ErrorMessage);
                }
            });
        }
    }
}
