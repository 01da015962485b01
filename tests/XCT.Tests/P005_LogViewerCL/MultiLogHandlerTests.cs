/*
 * Tests MultiLogHandler in two ways. The first test exports one log file to CSV with each of the
 * four separators. The second checks that an update completes an entry that was half written at
 * the first read. Each test adds a single file, opens and reads it, acts, then closes the files
 * and deletes the temporary folder.
 */
using System.IO;
using System.Linq;
using System.Text;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using XCT.Tests.P006_LogViewer;
using Xunit;

namespace XCT.Tests.P005_LogViewerCL
{
    [Collection("BaseLogging")]
    public class MultiLogHandlerTests
    {
        /// <summary>
        /// Each choice maps to the separator given beside it.
        /// </summary>
        [Theory]
        [InlineData(1, ",")]
        [InlineData(2, ";")]
        [InlineData(3, "|")]
        [InlineData(4, "\t")]
        public void CsvExportUsesTheChosenSeparatorAndDropsItFromValues(int choice, string separator)
        {
            string dir = LogFiles.NewDir();
            var handler = new MultiLogHandler();
            // Clearing the list first ensures the handler reads only the file added next.
            handler.RemoveInputFiles();
            // The module name contains the separator, so the export must remove it from the value:
            // with "," the name "Mod,A" is written as "ModA".
            handler.AddInputFile(LogFiles.Write(dir, "a.log", "Mod" + separator + "A", 2, new[] { 3 }));
            Assert.True(handler.OpenInputFiles() && handler.ReadInputFiles());
            // The filter is set to every used label, so every column is exported.
            handler.LineData.SetAttribFilter(handler.Attributes.UsedLabels);
            handler.CSVDelimiter = choice;

            string csv = Path.Combine(dir, "out.csv");
            Assert.True(handler.DumpToCSVFile(csv));
            handler.CloseInputFiles();

            string[] lines = File.ReadAllLines(csv);
            // There is one header line plus one line for each of the two entries.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("#" + separator + "Timestamp" + separator, lines[0]);
            Assert.Contains("\"ModA\"" + separator, lines[1]);
            // Each line ends with a separator after its last value, the CDATA text.
            Assert.EndsWith("\"ModA text 2\"" + separator, lines[2]);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Update_KeepsAnEntryThatWasHalfWrittenAtTheLastRead()
        {
            string dir = LogFiles.NewDir();
            string path = LogFiles.Write(dir, "a.log", "Mod", 1, new[] { 3 });
            var utf16 = new UnicodeEncoding(false, false);
            File.AppendAllText(path, "<entry n=\"2\" t=\"17cb0a0c9b4a1800\" pro=\"42\" mod=\"Mod\" thd=\"7\" loc=\"M2\" cat=\"3\"><![CDATA[first half\r\n", utf16);
            var handler = new MultiLogHandler();
            handler.RemoveInputFiles();
            handler.AddInputFile(path);
            Assert.True(handler.OpenInputFiles() && handler.ReadInputFiles());
            Assert.Equal(1, handler.LineData.Lines);

            File.AppendAllText(path, "second half\r\n]]></entry>\r\n", utf16);
            // Mono takes the creation time from the write time; an old one keeps the file the same file.
            File.SetLastWriteTime(path, new System.DateTime(2020, 1, 1));
            // The handler reports an addition; LogHandler reports the same change as
            // FileStatus.Updated.
            Assert.Equal(UpdateType.Addition, handler.ReadInputFilesUpdate());
            handler.CloseInputFiles();

            Assert.Equal(2, handler.LineData.Lines);
            // Unlike LogHandler's result, the line break before "]]>" also becomes ">>>" here.
            Assert.Equal("first half>>>second half>>>", handler.LineData.GetColumn(new CTableAttribute().GetLabel("cdata"))[1]);
            Directory.Delete(dir, true);
        }
    }
}
