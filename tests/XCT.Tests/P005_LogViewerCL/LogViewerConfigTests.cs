/*
 * Saves a LogViewerConfig to LogViewer.ini in a fresh temp directory and reloads it twice. It
 * checks that a tab delimiter survives and that a removed column is still gone after a second
 * save.
 */
using System.IO;
using System.Linq;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using XCT.Tests.P006_LogViewer;
using Xunit;

namespace XCT.Tests.P005_LogViewerCL
{
    public class LogViewerConfigTests
    {
        [Fact]
        public void TabDelimiterAndRemovedColumnsAreKeptAfterSaving()
        {
            string dir = LogFiles.NewDir();
            string ini = Path.Combine(dir, "LogViewer.ini");
            var config = new LogViewerConfig(new IniFile(ini));
            config.Delimiter = "\t";
            config.LogViewSet.columns.Add(new Column { Id = "Module", Width = 80 });
            config.LogViewSet.columns.Add(new Column { Id = "Message", Width = 300 });
            config.Persist();

            config = new LogViewerConfig(new IniFile(ini));
            Assert.Equal("\t", config.Delimiter);
            // Removing the first column and saving again must replace the stored column list, not
            // add to it.
            config.LogViewSet.columns.RemoveAt(0);
            config.Persist();

            config = new LogViewerConfig(new IniFile(ini));
            Assert.Equal(new[] { "Message" }, config.LogViewSet.columns.Select(c => c.Id));
            Directory.Delete(dir, true);
        }
    }
}
