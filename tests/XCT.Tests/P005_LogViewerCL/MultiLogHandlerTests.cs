using System.IO;
using System.Linq;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using XCT.Tests.P006_LogViewer;
using Xunit;

namespace XCT.Tests.P005_LogViewerCL
{
    [Collection("BaseLogging")]
    public class MultiLogHandlerTests
    {
        /// <summary>
        /// Choices 1 to 4 select comma, semicolon, pipe and tab.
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
            handler.RemoveInputFiles();
            // The module name contains the separator itself. The export must strip it, giving
            // "ModA".
            handler.AddInputFile(LogFiles.Write(dir, "a.log", "Mod" + separator + "A", 2, new[] { 3 }));
            Assert.True(handler.OpenInputFiles() && handler.ReadInputFiles());
            handler.LineData.SetAttribFilter(handler.Attributes.UsedLabels);
            handler.CSVDelimiter = choice;

            string csv = Path.Combine(dir, "out.csv");
            Assert.True(handler.DumpToCSVFile(csv));
            handler.CloseInputFiles();

            string[] lines = File.ReadAllLines(csv);
            // One header line, plus one line per log line.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("#" + separator + "Timestamp" + separator, lines[0]);
            Assert.Contains("\"ModA\"" + separator, lines[1]);
            // Each row ends with a separator after its last value.
            Assert.EndsWith("\"ModA text 2\"" + separator, lines[2]);
            Directory.Delete(dir, true);
        }
    }
}
