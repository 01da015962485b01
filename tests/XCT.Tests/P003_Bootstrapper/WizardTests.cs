using System;
using System.IO;
using System.Linq;
using Dorsavel.Genesis.BootstrapperConfiguration;
using Microsoft.Win32;
using Xunit;
using static XCT.Tests.P003_Bootstrapper.SetupRunner;

namespace XCT.Tests.P003_Bootstrapper
{
    /// <summary>The wizard, driven by mouse clicks (xdotool) on the X display the tests run in.</summary>
    [Collection("Setup")]
    public class WizardTests
    {
        private static readonly Action<SetupRunner>[] InstallSteps =
        {
            Next("Welcome to the setup"), AcceptEula, Next("End User License Agreement"), Next("Select component for installation"),
            Next("Ready to install"), Next("Installation completed")
        };

        [Fact]
        public void InstallThroughTheWizardThenRepairAndUninstallInMaintenanceMode()
        {
            using (var setup = new SetupRunner())
            {
                // Welcome, system check (passes by itself), EULA (accept), component selection, ready to install, progress, complete.
                Assert.Equal(0, setup.Run("/SkipOSCheck", InstallSteps));
                Assert.True(setup.IsInstalled(ProductCode), setup.Output);

                // The product is installed: the setup opens in maintenance mode.
                Assert.Equal(0, setup.Run("/SkipOSCheck", ChooseRepair, Next("Maintenance Mode"), Next("Ready to start the repair process"), Next("Repairing completed")));
                Assert.Contains("RepairCount=1", setup.Record(ProductCode));

                Assert.Equal(0, setup.Run("/SkipOSCheck", ChooseUninstall, Next("Maintenance Mode"), Next("Ready to start the uninstallation"), Next("Uninstallation completed")));
                Assert.False(setup.IsInstalled(ProductCode));
            }
        }

        [Fact]
        public void ModifyInstallsTheComponentTickedInMaintenanceMode()
        {
            using (var setup = new SetupRunner())
            {
                string defaults = Path.Combine(setup.Folder, "InstallationDefaultSettings.xml");
                File.WriteAllText(defaults, File.ReadAllText(defaults).Replace("Add-On\" SelectForTypicalInstallation=\"true", "Add-On\" SelectForTypicalInstallation=\"false"));
                Assert.Equal(0, setup.Run("/silent /EULAAccepted /NoRestart /SkipOSCheck /SkipChecksum"));
                Assert.False(setup.IsInstalled(AddOnCode));

                // Maintenance mode: modify (preselected), the add-on ticked, ready to install, progress, complete.
                Assert.Equal(0, setup.Run("/SkipOSCheck", Next("Maintenance Mode"), TickAddOn, Next("Select component to modify"), Next("Ready to start the modification"), Next("Modification completed")));
                Assert.True(setup.IsInstalled(AddOnCode), setup.Output);
            }
        }

        [Fact]
        public void MandatoryPackageKeepsItsTickOnTheComponentPageAndIsInstalled()
        {
            using (var setup = new SetupRunner())
            {
                // The sample product is the mandatory package: a click on its box (first node) leaves it ticked.
                Assert.Equal(0, setup.Run(
                    "/SkipOSCheck",
                    ClickWhenShown("Welcome to the setup", 566, 530),
                    ClickWhenShown("End User License Agreement", 6, 494),
                    ClickWhenShown("End User License Agreement", 566, 530),
                    ClickWhenShown("Select component for installation", 55, 91),
                    ClickWhenShown("Select component for installation", 566, 530),
                    ClickWhenShown("Ready to install", 566, 530),
                    ClickWhenShown("Installation completed", 566, 530)));
                Assert.True(setup.IsInstalled(ProductCode), setup.Output);
                Assert.True(setup.IsInstalled(AddOnCode));
            }
        }

        [Fact]
        public void RestartAskedForByAPackagePausesTheSetupAndResumesItAfterwards()
        {
            const string runOnce = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", resumeValue = "DORSAVEL_GENESIS_Resume";
            string resumeFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DORSAVEL", "SETUP", "Resume", "ResumeConfiguration");
            using (var setup = new SetupRunner())
            {
                try
                {
                    // The product returns 3010, which it lists as asking for an immediate restart.
                    File.AppendAllText(Path.Combine(setup.Folder, "Packages", "SamplePackage", "SamplePackage.msi"), "ReturnCode=3010\n");
                    setup.ChangeConfiguration(configuration => configuration.Packages.MSIPackage.First(p => p.ID == "GENESISBootstrapperSetup").Reboot = new Reboot
                    {
                        rebootNeededAfterInstall = BoolType.@true,
                        rebootTime = RebootRebootTime.Immediate,
                        rebootTimeSpecified = true,
                        RebootErrorCodes = new[] { new ErrorCode { code = 3010, onInstall = BoolType.@true } }
                    });

                    // The install stops after the product (IntermediateReboot, 65565); the user restarts now.
                    Assert.Equal(65565 & 0xFF, setup.Run("/SkipOSCheck /SkipChecksum", InstallSteps.Append(RestartNow).ToArray()));
                    Assert.False(setup.IsInstalled(AddOnCode));

                    // After the restart Windows runs the RunOnce entry and removes it: the setup resumes with the add-on.
                    string command;
                    using (var key = Registry.LocalMachine.OpenSubKey(runOnce, true))
                    {
                        command = (string)key.GetValue(resumeValue);
                        key.DeleteValue(resumeValue);
                    }

                    Assert.EndsWith("/resumeinstall", command);

                    // Welcome, system check, EULA and ready to install are passed by: component selection, progress, complete.
                    Assert.Equal(0, setup.Run(command.Substring(command.LastIndexOf('"') + 1), Next("Select component for installation"), Next("Installation completed")));
                    Assert.True(setup.IsInstalled(AddOnCode), setup.Output);
                    Assert.False(File.Exists(resumeFile));
                }
                finally
                {
                    File.Delete(resumeFile);
                    using (var key = Registry.LocalMachine.OpenSubKey(runOnce, true))
                    {
                        key?.DeleteValue(resumeValue, false);
                    }
                }
            }
        }

        [Fact]
        public void CancelAsksForConfirmationAndEndsTheSetup()
        {
            using (var setup = new SetupRunner())
            {
                // ErrorCode.CanceledByUser (65543), as far as Linux passes exit codes on.
                Assert.Equal(65543 & 0xFF, setup.Run("/SkipOSCheck", Next("Welcome to the setup"), Cancel("End User License Agreement"), ConfirmYes));
                Assert.False(setup.IsInstalled(ProductCode));
            }
        }
    }
}
