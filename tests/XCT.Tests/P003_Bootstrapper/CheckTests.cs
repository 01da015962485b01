/*
 * Tests the bootstrapper's install checks by running a sample setup silently through SetupRunner
 * and comparing exit codes. Most tests put a single blocker check into the configuration of the
 * GENESISBootstrapperSetup package. Some also first write fake product records into the setup's
 * database folder, then run with SilentChanged and read the low byte of the exit code. Other tests
 * change a package file, the registry or the default settings and expect the matching exit code.
 * The Setup collection keeps these tests from running in parallel with the other setup tests.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dorsavel.Genesis.BootstrapperConfiguration;
using DORSAVEL.GENESIS.Bootstrapper;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using Microsoft.Win32;
using Xunit;

namespace XCT.Tests.P003_Bootstrapper
{
    /// <summary>
    /// The system checks and the package blocker checks, each blocking or passing a silent install as its
    /// input says (exit codes as far as Linux passes them on: the low byte).
    /// </summary>
    [Collection("Setup")]
    public class CheckTests
    {
        /// <summary>
        /// The switches of a plain silent install with the EULA accepted, no restart and the OS
        /// check skipped.
        /// </summary>
        private const string Silent = "/silent /EULAAccepted /NoRestart /SkipOSCheck";

        // A changed configuration no longer matches the sample's checksum file.
        private const string SilentChanged = Silent + " /SkipChecksum";
        /// <summary>
        /// Every expected exit code is masked the same way, so it can be compared with what the
        /// process returns.
        /// </summary>
        private const int Blocked = (int)EExitReturnType.PackageBlocksSetup & 0xFF;

        /// <summary>
        /// executeOnInstall makes the check run during installation. The check list is replaced by
        /// a one-element array, so this check alone decides whether the setup is blocked.
        /// </summary>
        private static void AddBlockerCheck(SetupRunner setup, CheckBase check)
        {
            check.executeOnInstall = true;
            setup.ChangeConfiguration(configuration =>
                configuration.Packages.MSIPackage.First(p => p.ID == "GENESISBootstrapperSetup").InstallationBlockerChecks = new[] { check });
        }

        /// <param name="installed">Products recorded as installed before the run: product code, upgrade code, version.</param>
        private static int RunWithBlockerCheck(CheckBase check, params string[][] installed)
        {
            // Each call uses a fresh setup folder, which is disposed after the run, so records and
            // installs never carry over between calls.
            using (var setup = new SetupRunner())
            {
                Directory.CreateDirectory(setup.Database);
                foreach (var product in installed)
                {
                    // One file per product, named by its product code. For example {product,
                    // upgrade, "2.1"} writes the lines ProductCode=…, UpgradeCode=…,
                    // ProductVersion=2.1 and ProductName=Other.
                    File.WriteAllText(Path.Combine(setup.Database, product[0] + ".product"),
                        "ProductCode=" + product[0] + "\nUpgradeCode=" + product[1] + "\nProductVersion=" + product[2] + "\nProductName=Other\n");
                }

                AddBlockerCheck(setup, check);
                int exitCode = setup.Run(SilentChanged);
                // Exit code 0 and an installed product must go together, so a blocked run has to
                // leave the product uninstalled.
                Assert.Equal(exitCode == 0, setup.IsInstalled(SetupRunner.ProductCode));
                return exitCode;
            }
        }

        [Fact]
        public void RunningProcessBlocks()
        {
            // A real process named sleep runs for two minutes while the checks run; the finally
            // block kills it even when an assertion fails.
            using (var sleep = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
            {
                try
                {
                    // resultIfCheckNotExecutable is Success in both checks. The block can
                    // therefore come only from the running process being found, and the missing
                    // process name passes.
                    Assert.Equal(Blocked, RunWithBlockerCheck(new CheckForRunningProcess { processName = "sleep", resultIfCheckNotExecutable = ECheckResult.Success }));
                    Assert.Equal(0, RunWithBlockerCheck(new CheckForRunningProcess { processName = "no-such-process", resultIfCheckNotExecutable = ECheckResult.Success }));
                }
                finally
                {
                    sleep.Kill();
                }
            }
        }

        [Fact]
        public void MsiVersionOfAMissingProductBlocksAsConfigured()
        {
            // No product records are written, so the check cannot compare a version and the
            // configured fallback decides: Error blocks and Success installs.
            Func<ECheckResult, CheckMsiProductVersion> check = notExecutable => new CheckMsiProductVersion
            {
                MSIProductCode = SetupRunner.AddOnCode,
                MSIProductVersion = "1.0.0",
                compareOperator = CompareType.GreaterThanOrEqual,
                resultIfCheckNotExecutable = notExecutable
            };
            Assert.Equal(Blocked, RunWithBlockerCheck(check(ECheckResult.Error)));
            Assert.Equal(0, RunWithBlockerCheck(check(ECheckResult.Success)));
        }

        [Fact]
        public void InstalledVersionsAreComparedInFull()
        {
            const string product = "{12345678-0000-0000-0000-000000000001}";
            const string other = "{12345678-0000-0000-0000-000000000002}";
            const string upgrade = "{12345678-0000-0000-0000-0000000000AA}";

            // An installed version without a build part is x.y.0.0.
            Func<string, CheckMsiProductVersion> msiVersion = version => new CheckMsiProductVersion
            {
                MSIProductCode = product,
                MSIProductVersion = version,
                compareOperator = CompareType.GreaterThanOrEqual,
                resultIfCheckNotExecutable = ECheckResult.Error
            };
            Assert.Equal(0, RunWithBlockerCheck(msiVersion("2.1.0"), new[] { product, upgrade, "2.1" }));
            Assert.Equal(Blocked, RunWithBlockerCheck(msiVersion("2.2.0"), new[] { product, upgrade, "2.1" }));

            // One installation under the upgrade code that fails the comparison blocks, whichever is compared last.
            var parallel = new CheckParallelInstallation
            {
                MSIProductCode = "{" + Guid.Empty + "}",
                MSIUpgradeCode = upgrade,
                MSIProductVersion = "2.0",
                relevantVersionNumber = CheckParallelInstallationRelevantVersionNumber.MajorVersion,
                compareOperator = CompareType.GreaterThanOrEqual
            };
            // Majors 1 and 2: the first installation fails, so the setup is blocked.
            Assert.Equal(Blocked, RunWithBlockerCheck(parallel, new[] { product, upgrade, "1.5.0" }, new[] { other, upgrade, "2.5.0" }));
            // The same two versions in the other order still block.
            Assert.Equal(Blocked, RunWithBlockerCheck(parallel, new[] { product, upgrade, "2.5.0" }, new[] { other, upgrade, "1.5.0" }));
            // Majors 2 and 3 both pass, so the setup installs.
            Assert.Equal(0, RunWithBlockerCheck(parallel, new[] { product, upgrade, "2.5.0" }, new[] { other, upgrade, "3.0.0" }));
        }

        [Fact]
        public void ConfigurationWithoutUIElementsInstalls()
        {
            using (var setup = new SetupRunner())
            {
                // A configuration with no UI elements section must still install silently; the
                // runner's output is the failure message.
                setup.ChangeConfiguration(configuration => configuration.Global.UIElements = null);
                Assert.Equal(0, setup.Run(SilentChanged));
                Assert.True(setup.IsInstalled(SetupRunner.ProductCode), setup.Output);
            }
        }

        [Fact]
        public void FileVersionAndRegistryVersionBlockWhenTooLow()
        {
            const string key = @"SOFTWARE\XCT.Tests\Setup";
            string dll = typeof(object).Assembly.Location;   // the runtime library, which carries a file version
            Func<string, CheckFileVersion> fileVersion = version => new CheckFileVersion { filePath = dll, fileVersion = version, compareOperator = CompareType.GreaterThanOrEqual };
            Func<string, CheckRegistryKeyValue> registryVersion = version => new CheckRegistryKeyValue
            {
                Item = new Dorsavel.Genesis.BootstrapperConfiguration.RegistryKey { keyPath = key, keyName = "Version", keyValue = version },
                compareOperator = CheckRegistryKeyValueCompareOperator.VersionGreaterThanOrEqual,
                keyRoot = RegistryRootTypeGenesis.HKEY_LOCAL_MACHINE
            };
            try
            {
                // The value 2.1 is written and the key handle disposed before the runs read it.
                using (var value = Registry.LocalMachine.CreateSubKey(key))
                {
                    value.SetValue("Version", "2.1");
                }

                // The runtime library's file version is at least 4.0 but below 99.0.
                Assert.Equal(0, RunWithBlockerCheck(fileVersion("4.0")));
                Assert.Equal(Blocked, RunWithBlockerCheck(fileVersion("99.0")));
                // Against the stored 2.1: a minimum of 2.0 passes and a minimum of 2.2 blocks.
                Assert.Equal(0, RunWithBlockerCheck(registryVersion("2.0")));
                Assert.Equal(Blocked, RunWithBlockerCheck(registryVersion("2.2")));
            }
            finally
            {
                // The false argument means no exception if the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void CustomCheckDllBlocksWhenItsCheckFails()
        {
            // A failing check and a passing check each run in their own setup folder.
            foreach (var passes in new[] { false, true })
            {
                using (var setup = new SetupRunner())
                {
                    // The DLL is compiled into the sample package folder, where the check finds it
                    // by dllName with no extension; the class name matches the namespace and type
                    // in the compiled source.
                    CompileCustomCheck(Path.Combine(setup.Folder, "Packages", "SamplePackage", "SampleCheck.dll"), passes);
                    AddBlockerCheck(setup, new CustomCheckDll { dllName = "SampleCheck", fullyQualifiedClassType = "SampleCheck.Check" });
                    Assert.Equal(passes ? 0 : Blocked, setup.Run(SilentChanged));
                }
            }
        }

        [Fact]
        public void ChangedPackageFailsTheChecksum()
        {
            using (var setup = new SetupRunner())
            {
                // Appending a line changes the add-on package, so its checksum no longer matches.
                // The same changed package installs once /SkipChecksum is given.
                File.AppendAllText(Path.Combine(setup.Folder, "Packages", "SampleAddOn", "SampleAddOn.msi"), "ProductName=changed\n");
                Assert.Equal((int)EExitReturnType.NotValidSignatureOfSetupMsi & 0xFF, setup.Run(Silent));
                Assert.Equal(0, setup.Run(Silent + " /SkipChecksum"));
            }
        }

        [Fact]
        public void InstallationInProgressAndPendingRestartBlock()
        {
            const string inProgress = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\InProgress";
            const string rebootRequired = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
            using (var setup = new SetupRunner())
            {
                try
                {
                    // The key is only created, and the handle released at once; its presence is
                    // what the run reacts to.
                    Registry.LocalMachine.CreateSubKey(inProgress).Dispose();
                    // Each key is present alone during its run, with the matching wait switch, and
                    // is deleted before the next run. The last run, with both switches and neither
                    // key present, installs.
                    Assert.Equal((int)EExitReturnType.PreviousSetupStillInProgress & 0xFF, setup.Run(Silent + " /WaitForInstallationInProgress"));
                    Registry.LocalMachine.DeleteSubKeyTree(inProgress);

                    Registry.LocalMachine.CreateSubKey(rebootRequired).Dispose();
                    Assert.Equal((int)EExitReturnType.PreviousInstallationPendingRestart & 0xFF, setup.Run(Silent + " /WaitForPendingRestart"));
                    Registry.LocalMachine.DeleteSubKeyTree(rebootRequired);

                    Assert.Equal(0, setup.Run(Silent + " /WaitForInstallationInProgress /WaitForPendingRestart"));
                }
                finally
                {
                    // The keys are removed again in any case, with false so a missing key does not
                    // throw.
                    Registry.LocalMachine.DeleteSubKeyTree(inProgress, false);
                    Registry.LocalMachine.DeleteSubKeyTree(rebootRequired, false);
                }
            }
        }

        [Fact]
        public void TooLongSetupPathIsRefused()
        {
            // The folder name alone is 200 + 1 + 60 = 261 characters, over the 260 of MAX_PATH
            // before any parent path is added.
            using (var setup = new SetupRunner(new string('p', 200) + Path.DirectorySeparatorChar + new string('q', 60)))
            {
                Assert.Equal((int)EExitReturnType.PathLengthsMustNotExceedMaxPath & 0xFF, setup.Run(Silent));
            }
        }

        [Fact]
        public void DefaultValueOfAMissingFileFailsItsValidation()
        {
            using (var setup = new SetupRunner())
            {
                // The default settings file is read, its LICENSE_FILE parameter set to a missing
                // file with fileexists validation, and saved back. This is a changed
                // configuration, hence SilentChanged.
                string file = Path.Combine(setup.Folder, "InstallationDefaultSettings.xml");
                var settings = DORSAVEL.Genesis.BootstrapperXml.InstallationDefaultSettingsHandler.Deserialize(file);
                settings.Package.First(p => p.ID == "GENESISBootstrapperSetup").CustomParameters = new[]
                {
                    new Dorsavel.Genesis.BootstrapperDefaultSettings.Variable
                    {
                        name = "LICENSE_FILE", defaultValue = Path.Combine(setup.Root, "no-such.lic"),
                        validation = Dorsavel.Genesis.BootstrapperDefaultSettings.VariableValidation.fileexists
                    }
                };
                DORSAVEL.Genesis.BootstrapperXml.InstallationDefaultSettingsHandler.Save(settings, file);

                // The validation's own failure (GeneralFailure), not an unknown error from its message text.
                Assert.Equal(65547 & 0xFF, setup.Run(SilentChanged));
                // The failed validation must also leave the product uninstalled.
                Assert.False(setup.IsInstalled(SetupRunner.ProductCode));
            }
        }

        /// <summary>
        /// Compiles a check class whose Execute returns CheckPassed or CheckFailed as passes says,
        /// against System.dll and the assembly that defines ICustomCheck, into dllPath. Any compile
        /// error fails the test, with the errors as the message.
        /// </summary>
        private static void CompileCustomCheck(string dllPath, bool passes)
        {
            string source = @"
using System.Collections.Generic;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
namespace SampleCheck
{
    public class Check : System.MarshalByRefObject, ICustomCheck
    {
        public IGlobalVariables GlobalVariables { get; set; }
        public IInstallerPackage Package { get; set; }
        public void SetLocaleManager(ILocaleManager localeManager) { }
        public void Initialize() { }
        public ECustomCheckResult Execute(out Dictionary<ELocale, string> resultMessages)
        {
            resultMessages = new Dictionary<ELocale, string> { { ELocale.en_us, ""Sample check"" } };
            return ECustomCheckResult." + (passes ? "CheckPassed" : "CheckFailed") + @";
        }
    }
}";
            var parameters = new CompilerParameters(new[] { "System.dll", typeof(DORSAVEL.GENESIS.Bootstrapper.Interfaces.ICustomCheck).Assembly.Location }, dllPath);
            var result = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(parameters, source);
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>()));
        }
    }
}
