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
        static IConfiguration Import([CallerFilePath] string here = "")
        {
            BlwApp.Cmd<ICommand>("RefreshModelsCmd");
            var import = BlwApp.Cmd<IImportA2LFileCmd>("ImportA2lFileCmd", c => c.FilePath = Path.Combine(Path.GetDirectoryName(here), "..", "P049_BLW", "Samples", "XetkS30.a2l"));
            return BlwApp.Cmd<IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = import.ProjectFilePath).Project.Configurations.Single();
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
                Assert.Contains("max priority exceeded '10ms' '16'", raster.ErrorMessage);
            });
        }
    }
}
