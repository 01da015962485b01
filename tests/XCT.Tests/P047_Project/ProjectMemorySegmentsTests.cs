using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using XCT.Tests.P049_BLW;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>A project's memory segments as they are read from hardware descriptions and memory descriptors.</summary>
    [Collection("FrameworkApplication")]
    public class ProjectMemorySegmentsTests
    {
        static IProjectMemorySegments Segments(IWorkspace ws)
        {
            return BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "M.xct"), "XETK-S21.0").ProjectData.ProjectMemorySegments;
        }

        static string Describe(IProjectMemorySegment s) { return s.Name + " " + s.Type + " " + s.VirtualAddress.ToString("X") + " " + s.Size.ToString("X"); }

        /// <summary>
        /// Populating without overwriting keeps the project's segments: the one the input lists at the same address and
        /// size (there a calibration flash segment) keeps its name and type, and the input's new segment is added.
        /// </summary>
        [Fact]
        public void Populate_WithoutOverwrite_KeepsTheProjectSegments()
        {
            BlwApp.Run(ws =>
            {
                IProjectMemorySegments segments = Segments(ws);
                string[] before = segments.MemorySegment.Select(Describe).ToArray();
                Assert.NotEmpty(before);
                IProjectMemorySegment first = segments.MemorySegment[0];
                var data = new ETK_XETK_DATA
                {
                    MEMORY_SEGMENTS = new[]
                    {
                        new MEMORY_SEGMENT { NAME = "Renamed", ADDRESS = first.VirtualAddress, SIZE = first.Size, PRG_TYPE = prgType.DATA, MEMORY_TYPE = memoryType.FLASH,
                            IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK { WRITE_AT_DATA_UPDATE = IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.USE_FILE, WRITE_AT_DATA_UPDATESpecified = true } },
                        new MEMORY_SEGMENT { NAME = "Added", ADDRESS = 0xFFFF0000, SIZE = 0x100, PRG_TYPE = prgType.VARIABLES, MEMORY_TYPE = memoryType.RAM },
                    },
                };

                segments.Populate(data, false);
                Assert.Equal(before.Concat(new[] { "Added Var FFFF0000 100" }).OrderBy(s => s), segments.MemorySegment.Select(Describe).OrderBy(s => s));
            });
        }
    }
}
