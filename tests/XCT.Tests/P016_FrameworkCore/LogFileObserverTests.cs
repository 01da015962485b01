/*
 * Runs a TestApplication whose framework observer is a LogFileObserver and checks the log file.
 * RunAndLog writes a minimal Framework.xml, runs an app whose body adds one Debug entry, and
 * returns the text of XCT.log. The last test drives an observer directly to check SplitAndMove
 * rotation and counted names. The collection runs these tests one at a time.
 */
using System.IO;
using System.Text.RegularExpressions;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P016_FrameworkCore
{
    [Collection("FrameworkApplication")]
    public class LogFileObserverTests
    {
        private static string RunAndLog(string dir, string message, System.Func<App, ILogObserver> observer)
        {
            File.WriteAllText(Path.Combine(dir, "Framework.xml"), App.Plugin("Main", "", true));
            // Observer is read when the framework creates its logging observer, so it has to be
            // set before Run.
            App app = new App(dir) { Observer = observer, Body = a => DefaultApplicationLog.AddEntry(message, MessageType.Debug) };
            app.Run();
            // Failures in the body land in Caught rather than leaving Run, so this assert surfaces
            // them.
            Assert.Null(app.Caught);
            return File.ReadAllText(Path.Combine(dir, "XCT.log"));
        }

        [Fact]
        public void XctPolicies_WriteTimedFrameworkLogAnewOnEachStart()
        {
            string dir = App.NewDir();
            // TestApplication points LogFiles at dir, so this is the same XCT.log that RunAndLog
            // reads.
            System.Func<App, ILogObserver> xct = a => new LogFileObserver(Path.Combine(a.GetDirectory(FrameworkDirectory.LogFiles), "XCT.log"), LogFilePolicy.OverwriteAfterRestart, ObserverDepth.Deep, 1024, 16, LogTimePolicy.UTC);

            string first = RunAndLog(dir, "first run", xct);
            // Running twice in the same directory: OverwriteAfterRestart must leave only the
            // second run's entries.
            string second = RunAndLog(dir, "second run", xct);

            Assert.StartsWith("Log file: " + Path.Combine(dir, "XCT.log"), first);
            // Multiline makes ^ and $ match at each line, and \r? also accepts CRLF line endings.
            Assert.Matches(new Regex(@"^\[\d\d:\d\d:\d\d\] Debug: first run\r?$", RegexOptions.Multiline), first);
            Assert.Contains("Application state 'Run'.", first);
            Assert.Contains("second run", second);
            Assert.DoesNotContain("first run", second);
        }

        [Fact]
        public void ConsolePolicy_LogsEveryLevelWithTime()
        {
            string dir = App.NewDir();
            string log = RunAndLog(dir, "script done", a => new LogFileObserver(Path.Combine(dir, "XCT.log"), LogFilePolicy.Default));

            Assert.Matches(new Regex(@"^\[\d\d:\d\d:\d\d\] Debug: script done\r?$", RegexOptions.Multiline), log);
            Assert.Matches(new Regex(@"^\[\d\d:\d\d:\d\d\] Application down\.\r?$", RegexOptions.Multiline), log);
        }

        [Fact]
        public void SplitAndMove_RotatesOverAnEarlierRunsFileAndTakesACountedName()
        {
            string dir = App.NewDir();
            string path = Path.Combine(dir, "Sample.log");
            string moved = Path.Combine(dir, "(001).Sample.log");
            File.WriteAllText(moved, "earlier run");
            // A limit of 1 with thirty entries of over sixty characters forces splits. The earlier
            // run's "(001)." file gets overwritten, and the newest entry stays in the current
            // file.
            var observer = new LogFileObserver(path, LogFilePolicy.SplitAndMove, ObserverDepth.Debug, 1, 0, LogTimePolicy.None);
            for (int i = 0; i < 30; i++)
                observer.AddLogEntry(System.DateTime.Now, "entry " + i + new string('x', 60), MessageType.Debug);
            observer.Dispose();

            Assert.DoesNotContain("earlier run", File.ReadAllText(moved));
            Assert.Contains("entry 29", File.ReadAllText(path));

            new LogFileObserver(Path.Combine(dir, "Counted.log"), LogFilePolicy.SplitAndMove, ObserverDepth.Debug, 1024, 16,
                LogTimePolicy.None, LogHeaderPolicy.WriteHeader, "%Directory%/%Name%_%Counter%%Extension%").Dispose();
            // The %Counter% part expands to nothing here, so constructing the observer creates
            // Counted_.log.
            Assert.True(File.Exists(Path.Combine(dir, "Counted_.log")));
        }
    }
}
