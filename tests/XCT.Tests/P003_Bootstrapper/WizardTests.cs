using Xunit;
using static XCT.Tests.P003_Bootstrapper.SetupRunner;

namespace XCT.Tests.P003_Bootstrapper
{
    /// <summary>The wizard, driven by mouse clicks (xdotool) on the X display the tests run in.</summary>
    [Collection("Setup")]
    public class WizardTests
    {
        [Fact]
        public void InstallThroughTheWizardThenRepairAndUninstallInMaintenanceMode()
        {
            using (var setup = new SetupRunner())
            {
                // Welcome, system check, EULA (accept), component selection, ready to install, progress, complete.
                Assert.Equal(0, setup.Run("/SkipOSCheck", Next, Next, AcceptEula, Next, Next, Next, Wait(8000), Next));
                Assert.True(setup.IsInstalled(ProductCode), setup.Output);

                // The product is installed: the setup opens in maintenance mode.
                Assert.Equal(0, setup.Run("/SkipOSCheck", ChooseRepair, Next, Next, Wait(8000), Next));
                Assert.Contains("RepairCount=1", setup.Record(ProductCode));

                Assert.Equal(0, setup.Run("/SkipOSCheck", ChooseUninstall, Next, Next, Wait(8000), Next));
                Assert.False(setup.IsInstalled(ProductCode));
            }
        }

        [Fact]
        public void CancelAsksForConfirmationAndEndsTheSetup()
        {
            using (var setup = new SetupRunner())
            {
                // ErrorCode.CanceledByUser (65543), as far as Linux passes exit codes on.
                Assert.Equal(65543 & 0xFF, setup.Run("/SkipOSCheck", Next, Cancel, ConfirmYes));
                Assert.False(setup.IsInstalled(ProductCode));
            }
        }
    }
}
