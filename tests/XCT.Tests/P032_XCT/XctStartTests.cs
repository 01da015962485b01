using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace XCT.Tests.P032_XCT
{
    /// <summary>XCT.exe started as the README starts it (bin/ at the root), in a home of its own.</summary>
    [Collection("FrameworkApplication")]
    public class XctStartTests
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "bin"));

        static Process Start(string home)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "XCT.exe") + "\"") { UseShellExecute = false, WorkingDirectory = Bin };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        [Fact(Skip = "Waits for XCT.GUI.ApplicationLogControl and XCT.GUI.ErrorWarningListControl (no part holds them; XCT.ASC.Logging and the main window need them) and for the Requires of the Sf* plug-in XML of 037/038/053/056/057")]
        public void Start_ReachesTheMainWindow_AndASecondStartEndsAtOnce()
        {
            string home = Path.Combine(Path.GetTempPath(), "xcthome_" + Guid.NewGuid().ToString("N"));
            // The disclaimer is skipped when HKCU\Software\DORSAVEL\ETKTools\4.2 ADS_All is 1 (Mono keeps HKCU under $HOME/.mono).
            string key = Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "dorsavel", "etktools", "4.2");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"ADS_All\" type=\"int\">1</value></values>");
            string log = Path.Combine(home, ".local", "share", "DORSAVEL", "XCT.log");

            Process first = Start(home);
            try
            {
                string text = "";
                for (int i = 0; i < 120 && !text.Contains("Application state 'Run'"); i++)
                {
                    Thread.Sleep(500);
                    text = File.Exists(log) ? File.ReadAllText(log) : "";
                }
                Assert.Contains("Application state 'Run'", text);
                Thread.Sleep(2000);
                Assert.False(first.HasExited);
                Assert.DoesNotContain("Failed to create main window", File.ReadAllText(log));
                Assert.DoesNotContain("Failed to start the application", File.ReadAllText(log));
                // The templates were copied to the user's folder.
                Assert.True(File.Exists(Path.Combine(home, ".config", "DORSAVEL", "XCT", "WindowManager.properties.xml")));

                Process second = Start(home);
                Assert.True(second.WaitForExit(20000));
                Assert.False(first.HasExited);
            }
            finally
            {
                if (!first.HasExited) first.Kill();
            }
        }
    }
}
