/*
 * Checks that CFWLog writes a warning into this process's log file with its module, calling
 * location and category, and that a trace-loop entry is left out by the category mask. The logger
 * is uninitialized before the file is read, and the file is opened with shared read/write access.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Cfw.Logging;
using Dorsavel.Chap.CodingFramework.LogClient;
using Xunit;

namespace XCT.Tests.P004_LogClient
{
    [Collection("BaseLogging")]
    public class CFWLogTests
    {
        [Fact]
        public void WriteLogsWithCallerAndCategoryMaskFiltersTraces()
        {
            // A fresh marker tells this run's lines apart from entries that other tests wrote to
            // the same per-process file.
            string marker = Guid.NewGuid().ToString("N");
            CFWLog.Write(CFWLog.ELogCategory.Warning, "warn {0}", marker);
            CFWLog.Write(CFWLog.ELogCategory.TraceLoop, "loop {0}", marker);
            CFWLog.Uninitialize();

            // The file is found by its process-id suffix; Single fails if there is no such file or
            // more than one.
            string file = Directory.GetFiles(new CLoggerClass().GetLogDirectory(), "*_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".log").Single();
            string text;
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Unicode))
            {
                text = reader.ReadToEnd();
            }
            string entry = text.Split('\n').Single(l => l.Contains("warn " + marker));
            Assert.Contains("mod=\"XCT.Tests\"", entry);
            Assert.Contains("loc=\"Void " + nameof(WriteLogsWithCallerAndCategoryMaskFiltersTraces) + "() in " + typeof(CFWLogTests).FullName + "\"", entry);
            // The warning is expected with category number 2.
            Assert.Contains("cat=\"2\"", entry);
            Assert.DoesNotContain("loop " + marker, text);
        }
    }
}
