using System;
using System.Diagnostics;
using System.IO;

namespace XCT.Tests.P060_XCTConsole
{
    /// <summary>
    /// Runs bin/XCTConsole.exe as the README does (MONO_IOMAP=all mono bin/XCTConsole.exe script args) in a new
    /// folder with its own HOME (application data, XCT.log), against the stand-in devices of the settings given.
    /// </summary>
    public class ConsoleRunner
    {
        public static readonly string Repo = FindRepo();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "xctconsole_" + Guid.NewGuid().ToString("N"));
        public int ExitCode;
        public string Output;

        public ConsoleRunner(string devices = null)
        {
            Directory.CreateDirectory(Dir);
            if (devices != null)
                File.WriteAllText(Path.Combine(Dir, "devices.xml"), "<Asap1bAccessStandIn>" + devices + "</Asap1bAccessStandIn>");
        }

        public static string Sample(string name) { return Path.Combine(Repo, "bin", "Samples", name); }

        public string Log { get { return File.ReadAllText(Path.Combine(Dir, ".local", "share", "DORSAVEL", "XCT.log")); } }

        /// <summary>Runs the console; with terminal, inside a pseudo terminal (script) so its colours show.</summary>
        public ConsoleRunner Run(string arguments, bool terminal = false)
        {
            string exe = Path.Combine(Repo, "bin", "XCTConsole.exe");
            var info = terminal
                ? new ProcessStartInfo("script", "-qec \"mono '" + exe + "' " + arguments.Replace("\"", "\\\"") + "\" /dev/null")
                : new ProcessStartInfo("mono", "'" + exe + "' " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.WorkingDirectory = Dir;
            info.EnvironmentVariables["HOME"] = Dir;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["TERM"] = "xterm";
            string settings = Path.Combine(Dir, "devices.xml");
            if (File.Exists(settings))
                info.EnvironmentVariables["ASAP1B_STANDIN_SETTINGS"] = settings;
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                if (!process.WaitForExit(180000))
                {
                    process.Kill();
                    throw new TimeoutException(Output);
                }
                ExitCode = process.ExitCode;
            }
            return this;
        }

        private static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
