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

        /// <summary>The stand-in XETK-S30.1 at 127.0.0.2.</summary>
        public const string Xetk = "<Device serialNumber='XETK-S30.1-A-0001001' systemSerialNumber='0001001' etkType='0x5000' systemType='0x3000100' "
            + "ipAddress='127.0.0.2' subnetMask='255.0.0.0' macAddress='00-00-5E-00-53-01' hostName='xetk-0001001' search='Etk' baseId='5' extensionId='1' "
            + "hardwareName='XETK-S30.1' firmwareVersion='0x010200' />";

        /// <summary>The configuration a device of model XETK-S30.1 holds.</summary>
        public const string XetkConfiguration = "<ETK_XETK_DATA><PROJECT_ID>P1</PROJECT_ID><ETK_XETK_DEVICES><AMLVersion>ETK_XETK_AML_VERSION_2_11_0</AMLVersion>"
            + "<XETKS><XETK><DEVICE_ID>0</DEVICE_ID><XETK_CONFIG_PAIRS><CONFIG><PARAMETER>Extension</PARAMETER><VALUE>1</VALUE></CONFIG>"
            + "<CONFIG><PARAMETER>CpuType</PARAMETER><VALUE>MPC5777M</VALUE></CONFIG></XETK_CONFIG_PAIRS></XETK></XETKS>"
            + "</ETK_XETK_DEVICES><TP_BLOB><BYTE_ORDER>BYTE_ORDER_MSB_LAST</BYTE_ORDER></TP_BLOB><MEMORY_SEGMENTS /></ETK_XETK_DATA>";

        /// <summary>
        /// A run against the stand-in devices given (none: an empty network), searched on the loopback adapter the
        /// saved adapter settings select; a device with a configuration holds the XETK-S30.1 one.
        /// </summary>
        public ConsoleRunner(string devices = "", bool configured = true)
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "devices.xml"), "<Asap1bAccessStandIn>" + devices + "</Asap1bAccessStandIn>");
            string state = Path.Combine(Dir, "devices.state", "XETK-S30.1-A-0001001");
            Directory.CreateDirectory(state);
            if (configured)
                File.WriteAllText(Path.Combine(state, "configuration.xml"), XetkConfiguration);
            string settings = Path.Combine(Dir, ".config", "DORSAVEL", "XCT");
            Directory.CreateDirectory(settings);
            File.WriteAllText(Path.Combine(settings, "NWAdapterSettings.xml"), "<NetworkAdapterSettings><SelectedAddress adapter='lo' ipAddress='127.0.0.1' /></NetworkAdapterSettings>");
        }

        public static string Sample(string name) { return Path.Combine(Repo, "bin", "Samples", name); }

        public string Log { get { return File.ReadAllText(Path.Combine(Dir, ".local", "share", "DORSAVEL", "Log", "XCT.log")); } }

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
            info.RedirectStandardInput = true;
            info.WorkingDirectory = Dir;
            info.EnvironmentVariables["HOME"] = Dir;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["TERM"] = "xterm";
            info.EnvironmentVariables["ASAP1B_STANDIN_SETTINGS"] = Path.Combine(Dir, "devices.xml");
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
