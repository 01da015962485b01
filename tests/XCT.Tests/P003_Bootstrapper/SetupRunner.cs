using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Dorsavel.Genesis.BootstrapperConfiguration;
using DORSAVEL.Genesis.BootstrapperXml;

namespace XCT.Tests.P003_Bootstrapper
{
    /// <summary>
    /// A copy of Setup.exe with the sample input in a folder of its own, run as the user runs it
    /// (mono Setup.exe ...), with its own Windows Installer product record (MSI_STANDIN_DB).
    /// </summary>
    public sealed class SetupRunner : IDisposable
    {
        private static readonly string[] Program =
        {
            "Setup.exe", "Setup.exe.config", "DORSAVEL.GENESIS.Bootstrapper.dll", "DORSAVEL.GENESIS.Bootstrapper.dll.config",
            "Bootstrapper.Interfaces.dll", "DORSAVEL.GENESIS.Logger.dll", "WebInstaller.Common.dll", "Microsoft.Deployment.WindowsInstaller.dll",
            "System.Resources.Extensions.dll", "System.Memory.dll", "System.Buffers.dll", "System.Runtime.CompilerServices.Unsafe.dll",
            "System.Numerics.Vectors.dll", "System.DirectoryServices.AccountManagement.dll", "libNativeSetup.so", "InstallationDefaultSettings.xml"
        };

        public const string ProductCode = "{11111111-2222-3333-4444-555555555555}";
        public const string AddOnCode = "{66666666-7777-8888-9999-AAAAAAAAAAAA}";

        public SetupRunner(string folderName = null)
        {
            Root = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
            Folder = folderName == null ? Root : Path.Combine(Root, folderName);
            Database = Path.Combine(Root, "msi");
            string source = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Folder);
            foreach (var file in Program)
            {
                File.Copy(Path.Combine(source, file), Path.Combine(Folder, file));
            }

            foreach (var dir in new[] { "config", "Packages", "EULA" })
            {
                CopyFolder(Path.Combine(source, dir), Path.Combine(Folder, dir));
            }
        }

        public string Root { get; }

        public string Folder { get; }

        public string Database { get; }

        /// <summary>The temporary folder of the setup (TMPDIR).</summary>
        public string Temp => Path.Combine(Root, "tmp");

        public string Output { get; private set; }

        public bool IsInstalled(string productCode) => File.Exists(Path.Combine(Database, productCode.ToUpperInvariant() + ".product"));

        public string Record(string productCode) => File.ReadAllText(Path.Combine(Database, productCode.ToUpperInvariant() + ".product"));

        /// <summary>The configuration of this copy, read and written by the setup's own handler.</summary>
        public void ChangeConfiguration(Action<Configuration> change)
        {
            string file = Path.Combine(Folder, "config", "InstallationConfiguration");
            var configuration = InstallationConfigurationHandler.Deserialize(file);
            change(configuration);
            InstallationConfigurationHandler.Save(configuration, file);
        }

        /// <summary>Runs Setup.exe; while it runs, each GUI step is sent to its window.</summary>
        public int Run(string arguments, params Action<SetupRunner>[] steps)
        {
            var start = new ProcessStartInfo("mono", "Setup.exe " + arguments)
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MSI_STANDIN_DB"] = Database;
            start.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Temp).FullName;
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                foreach (var step in steps)
                {
                    step(this);
                }

                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                }

                process.WaitForExit();
                Output = output.Result + error.Result;

                // Linux passes on the low byte of an exit code only (the setup's codes are 65536 and up).
                return process.ExitCode;
            }
        }

        // Points inside the wizard window (client coordinates) of its buttons and of the page controls the tests use;
        // each click waits for the headline of the page it is meant for (NLS/Main.resx).
        public static Action<SetupRunner> Next(string page) => ClickWhenShown(page, 566, 530);
        public static Action<SetupRunner> Cancel(string page) => ClickWhenShown(page, 694, 530);
        public static readonly Action<SetupRunner> AcceptEula = ClickWhenShown("End User License Agreement", 6, 494);
        public static readonly Action<SetupRunner> ChooseRepair = ClickWhenShown("Maintenance Mode", 52, 211);
        public static readonly Action<SetupRunner> ChooseUninstall = ClickWhenShown("Maintenance Mode", 52, 275);
        public static readonly Action<SetupRunner> TickAddOn = ClickWhenShown("Select component to modify", 55, 107);

        /// <summary>"OK" of the restart question (restart now is preselected), once it shows.</summary>
        public static readonly Action<SetupRunner> RestartNow = ClickWhenShown("Restart Confirmation", 367, 209, "Restart Confirmation");

        /// <summary>"Yes" of the cancel confirmation, the newest window of the setup, once its question shows.</summary>
        public static readonly Action<SetupRunner> ConfirmYes = ClickWhenShown("Are you sure you want to cancel the setup", 195, 89, newest: true);

        /// <summary>
        /// Clicks at a point of the setup window (or of the window named) once a control of it shows the text, e.g. a
        /// page's headline (under Mono each control's text names its X window; the page is set up before its headline
        /// shows).
        /// </summary>
        public static Action<SetupRunner> ClickWhenShown(string text, int x, int y, string window = "Sample Product", bool newest = false) => runner =>
        {
            WaitForWindow(false, text);
            Xdotool($"mousemove --window {WaitForWindow(newest, window)} {x} {y} click 1");
        };

        private static string WaitForWindow(bool newest, string name)
        {
            for (int i = 0; i < 60; i++)
            {
                string ids = Xdotool($"search --onlyvisible --name \"{name}\"").Trim();
                if (ids.Length > 0)
                {
                    var all = ids.Split('\n');
                    return newest ? all.Last() : all.First();
                }

                Thread.Sleep(1000);
            }

            throw new TimeoutException("The setup window did not show: " + name);
        }

        private static string Xdotool(string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }

            foreach (var dir in Directory.GetDirectories(source))
            {
                CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
