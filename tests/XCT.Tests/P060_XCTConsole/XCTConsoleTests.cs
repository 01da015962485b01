/*
 * Checks how XCTConsole handles a missing script, script arguments and the exit code, and how it
 * reports errors. Each test runs the console once through ConsoleRunner and reads its output, exit
 * code and, for errors, its log file in the run's HOME folder.
 */
using Xunit;

namespace XCT.Tests.P060_XCTConsole
{
    [Collection("FrameworkApplication")]
    public class XCTConsoleTests
    {
        [Fact]
        public void MissingScriptGivesTheCommandLineError()
        {
            // An empty argument string means no script name at all.
            var run = new ConsoleRunner().Run("");
            Assert.Contains("Too few arguments. Correct usage: XCTConsole <script name> [arguments...]", run.Output);
            Assert.DoesNotContain("Processed script successfully", run.Output);
            Assert.Equal(1, run.ExitCode);
        }

        [Fact]
        public void ScriptGetsItsArgumentsAndItsExitCodeEndsTheProgram()
        {
            // The three words after the script path reach the script as its arguments.
            var run = new ConsoleRunner().Run("'" + ConsoleRunner.Sample("Arguments.py") + "' one two three");
            Assert.Contains("arguments: one two three", run.Output);
            Assert.Equal(3, run.ExitCode);
        }

        [Fact]
        public void ErrorsArePrintedRedAndLoggedToXctLog()
        {
            var run = new ConsoleRunner();
            // The script loads a project that does not exist, so the console must report an error.
            System.IO.File.WriteAllText(System.IO.Path.Combine(run.Dir, "fail.py"), "XCT.LoadProject('missing.xct')\n");
            // The relative name works because the runner starts the console in run.Dir.
            run.Run("fail.py", terminal: true);
            string message = "An error occurred: No such accessible file " + System.IO.Path.Combine(run.Dir, "missing.xct");
            Assert.Contains("\u001b[31mXCT: " + message, run.Output);
            Assert.Contains("Error: System.ApplicationException: " + message, run.Log);
            Assert.Equal(1, run.ExitCode);
        }
    }
}
