/*
 * Runs copies of Setup.exe without the wizard and checks their exit codes and the product records
 * in the runner's database. Each test builds a fresh SetupRunner, may first change the package
 * file, the configuration or the default settings, then runs the setup once or twice with silent
 * switches. A second Run on the same runner reuses the same database, so an uninstall sees the
 * first run's install.
 */
using System.IO;
using System.Linq;
using Dorsavel.Genesis.BootstrapperConfiguration;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using Microsoft.Win32;
using Xunit;

namespace XCT.Tests.P003_Bootstrapper
{
    /// <summary>
    /// Sharing the "Setup" collection with WizardTests keeps xUnit from running these tests in
    /// parallel with it, since both change machine-wide registry keys.
    /// </summary>
    [Collection("Setup")]
    public class SilentModeTests
    {
        [Fact]
        public void SilentInstallThenVerySilentUninstall()
        {
            using (var setup = new SetupRunner())
            {
                // Setup.Output is the failure message, so a failed install shows the setup's own
                // console output.
                Assert.Equal(0, setup.Run("/silent /EULAAccepted /NoRestart /SkipOSCheck"));
                Assert.True(setup.IsInstalled(SetupRunner.ProductCode), setup.Output);

                // This works only because the runner's database still holds the record from the
                // install above.
                Assert.Equal(0, setup.Run("/verysilent /uninstall /NoRestart /SkipOSCheck"));
                Assert.False(setup.IsInstalled(SetupRunner.ProductCode));
            }
        }

        [Fact]
        public void FailedSilentInstallLeavesTheLogMailForTheMailClient()
        {
            const string mailClient = @"SOFTWARE\Clients\Mail";
            using (var setup = new SetupRunner())
            {
                // The appended line sets the code the package returns, the same way the restart
                // test makes it return 3010, so this install fails.
                File.AppendAllText(Path.Combine(setup.Folder, "Packages", "SamplePackage", "SamplePackage.msi"), "ReturnCode=1603\n");
                // With error reporting switched on for the setup package, the failed run writes
                // the log mail that is checked below.
                setup.ChangeConfiguration(configuration => configuration.Packages.MSIPackage.First(p => p.ID == "GENESISBootstrapperSetup").Variables =
                    new[] { new Variable { name = "ENABLE_ERROR_REPORTING", defaultvalue = "Yes" } });
                try
                {
                    // The default value of this key names the mail client the setup finds.
                    using (var key = Registry.LocalMachine.CreateSubKey(mailClient))
                    {
                        key.SetValue(string.Empty, "Sample Mail");
                    }

                    Assert.NotEqual(0, setup.Run("/silent /EULAAccepted /NoRestart /SkipOSCheck /SkipChecksum"));
                }
                finally
                {
                    // The key is removed even when Run throws; false keeps a missing key from
                    // raising an error.
                    Registry.LocalMachine.DeleteSubKeyTree(mailClient, false);
                }

                // First() throws if no .eml file was written to the run's TMPDIR, which fails the
                // test.
                string mail = File.ReadAllText(Directory.GetFiles(setup.Temp, "*.eml").First());
                Assert.Contains("Subject: Sample Product V1.0.0", mail);
                Assert.Contains("attachment; filename=BACKUP_Setup.", mail);   // the zip of the logs
            }
        }

        [Fact]
        public void PackageLinkedByItsCombinationIdInstallsWithItsParent()
        {
            using (var setup = new SetupRunner())
            {
                // The add-on is not preselected and comes first: only its link to the setup package selects it.
                string defaults = Path.Combine(setup.Folder, "InstallationDefaultSettings.xml");
                // The default settings are changed through their own handler, so the file keeps
                // the format the setup reads.
                var settings = DORSAVEL.Genesis.BootstrapperXml.InstallationDefaultSettingsHandler.Deserialize(defaults);
                settings.Package.First(p => p.ID == "SampleAddOn").SelectForTypicalInstallation = Dorsavel.Genesis.BootstrapperDefaultSettings.BoolType.@false;
                DORSAVEL.Genesis.BootstrapperXml.InstallationDefaultSettingsHandler.Save(settings, defaults);
                setup.ChangeConfiguration(configuration =>
                {
                    configuration.PackageSets[0].PackageOrder = configuration.PackageSets[0].PackageOrder.Reverse().ToArray();
                    // The add-on gets a combination ID, and the setup package lists that ID rather
                    // than a package ID as its dependent.
                    configuration.Packages.MSIPackage.First(p => p.ID == "SampleAddOn").combinationID = "SampleAddOns";
                    configuration.Packages.MSIPackage.First(p => p.ID == "GENESISBootstrapperSetup").DependentPackages =
                        new DependentPackages { PackageRef = new[] { new PackageRef { ID = "SampleAddOns" } } };
                });
                Assert.Equal(0, setup.Run("/silent /EULAAccepted /NoRestart /SkipOSCheck /SkipChecksum"));
                Assert.True(setup.IsInstalled(SetupRunner.AddOnCode), setup.Output);
            }
        }

        /// <summary>
        /// The expected codes are masked to their low byte below, because only that byte reaches
        /// the test on Linux.
        /// </summary>
        [Theory]
        [InlineData("/silent /NoRestart /SkipOSCheck", (int)EExitReturnType.SilentInstallAbortedWithoutEnforceEulaAccept)]   // EULA not accepted
        [InlineData("/silent /verysilent /EULAAccepted /NoRestart", 65572)]      // both silent switches
        [InlineData("/silent /EULAAccepted /NoRestart /AllowRestart", 65549)]    // contradicting restart switches
        public void SilentRunsEndWithTheirExitCodes(string arguments, int exitCode)
        {
            using (var setup = new SetupRunner())
            {
                // For example, 65572 & 0xFF is 36, the code that remains of 65572 after Linux
                // keeps only the low byte.
                Assert.Equal(exitCode & 0xFF, setup.Run(arguments));
                // None of these runs may leave the product installed.
                Assert.False(setup.IsInstalled(SetupRunner.ProductCode));
            }
        }
    }
}
