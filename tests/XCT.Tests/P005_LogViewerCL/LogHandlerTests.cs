/*
 * Checks that LogHandler does not count an entry that was only half written when the file was
 * read. Once the rest of that entry is appended, ReadInputFileUpdate must report an update and
 * return the entry whole.
 */
using System.IO;
using System.Text;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using XCT.Tests.P006_LogViewer;
using Xunit;

namespace XCT.Tests.P005_LogViewerCL
{
    /// <summary>
    /// This collection turns off parallel runs for tests that share the logger configuration.
    /// </summary>
    [Collection("BaseLogging")]
    public class LogHandlerTests
    {
        [Fact]
        public void Update_KeepsAnEntryThatWasHalfWrittenAtTheLastRead()
        {
            string dir = LogFiles.NewDir();
            string path = LogFiles.Write(dir, "a.log", "Mod", 1, new[] { 3 });
            // Little-endian UTF-16 with no byte order mark matches the file LogFiles.Write made,
            // so no second mark lands mid-file.
            var utf16 = new UnicodeEncoding(false, false);
            File.AppendAllText(path, "<entry n=\"2\" t=\"17cb0a0c9b4a1800\" pro=\"42\" mod=\"Mod\" thd=\"7\" loc=\"M2\" cat=\"3\"><![CDATA[first half\r\n", utf16);
            var handler = new LogHandler { InputFile = path };
            Assert.True(handler.OpenInputFile() && handler.ReadInputFile());
            // The half-written second entry is not counted yet.
            Assert.Equal(1, handler.LineData.Lines);

            File.AppendAllText(path, "second half\r\n]]></entry>\r\n", utf16);
            // Mono takes the creation time from the write time; an old one keeps the file the same file.
            File.SetLastWriteTime(path, new System.DateTime(2020, 1, 1));
            Assert.Equal(LogHandler.FileStatus.Updated, handler.ReadInputFileUpdate());
            handler.CloseInputFile();

            Assert.Equal(2, handler.LineData.Lines);
            // The two CDATA lines are joined with ">>>" where the line break was; index 1 is the
            // second entry.
            Assert.Equal("first half>>>second half", handler.LineData.GetColumn(new CTableAttribute().GetLabel("cdata"))[1]);
            Directory.Delete(dir, true);
        }
    }
}
