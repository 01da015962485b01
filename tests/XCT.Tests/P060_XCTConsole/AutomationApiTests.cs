using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace XCT.Tests.P060_XCTConsole
{
    /// <summary>The sample scripts over the automation API, run against the stand-in devices.</summary>
    [Collection("FrameworkApplication")]
    public class AutomationApiTests
    {
        private static string Quote(string path) { return "'" + path + "'"; }

        [Fact]
        public void SearchForHardwareGivesUpAfterItsTimeOut()
        {
            var run = new ConsoleRunner().Run(Quote(ConsoleRunner.Sample("SearchHardware.py")));
            Assert.Contains("Searching for Hardware " + new string('.', 20) + "\n", run.Output);
            Assert.Contains("0 device(s) found", run.Output);
        }

        [Fact]
        public void A2LExportSettingsTakeVersionsAndXcpTransport()
        {
            var run = new ConsoleRunner().Run(Quote(ConsoleRunner.Sample("A2LExportSettings.py")));
            Assert.Contains("ETK/XETK export True, AML ETK_XETK_AML_2_11_0", run.Output);
            Assert.Contains("XCP 127.0.0.1:5555 tcp False udp True", run.Output);
            Assert.Contains("Invalid IP address specified: localhost", run.Output);
        }

        /// <summary>A project imported from the A2L sample and saved as project.xct in the run's folder (the scripts resolve
        /// relative paths against their own folder, so the run passes full ones).</summary>
        private static ConsoleRunner Imported(string devices = "")
        {
            var run = new ConsoleRunner(devices);
            run.Run(Quote(ConsoleRunner.Sample("ImportA2L.py")) + " " + Quote(ConsoleRunner.Sample("XetkS30.a2l")) + " "
                + Quote(ConsoleRunner.Sample("ProjectConfig.xml")) + " " + Quote(Path.Combine(run.Dir, "project.xct")));
            Assert.True(File.Exists(Path.Combine(run.Dir, "project.xct")), run.Output);
            return run;
        }

        [Fact]
        public void ProjectFromA2LFileLoadsWithItsConfigurationsAndSavesAs()
        {
            var run = Imported();
            Assert.Contains("configuration ", run.Output);
            Directory.CreateDirectory(Path.Combine(run.Dir, "flash"));
            run.Run(Quote(ConsoleRunner.Sample("Project.py")) + " " + string.Join(" ", new[] { "project.xct", "flash", "copy.xct" }.Select(f => Quote(Path.Combine(run.Dir, f)))));
            Assert.Contains("flash configuration imported: ", run.Output);
            Assert.True(File.Exists(Path.Combine(run.Dir, "copy.xct")), run.Output);
        }

        [Fact]
        public void DownloadToDeviceIsFollowedByAMatchingCompare()
        {
            var imported = Imported(ConsoleRunner.Xetk);
            var run = imported.Run(Quote(ConsoleRunner.Sample("Download.py")) + " " + Quote(Path.Combine(imported.Dir, "project.xct")));
            Assert.Contains("Downloading the configuration to the device succeeded", run.Output);
            Assert.Contains("device matches configuration: True", run.Output);
        }

        [Fact]
        public void DeviceObjectsReachTheDevice()
        {
            var run = new ConsoleRunner(ConsoleRunner.Xetk).Run(Quote(ConsoleRunner.Sample("Device.py")));
            Assert.Contains("alias 'bench-1', address 127.0.0.2", run.Output);
            Assert.Contains("are not supported!", run.Output);
            Assert.Contains("firmware ", run.Output);
            Assert.Contains("ECU memory: 11 22 33 44", run.Output);
            Assert.Contains("calibration wake-up: True", run.Output);
            var states = Regex.Matches(run.Output, "ECU reset state (\\d+)");
            Assert.NotEqual(states[0].Groups[1].Value, states[1].Groups[1].Value);
            Assert.Contains("rebooted", run.Output);
        }
    }
}
