using Xunit;

namespace XCT.Tests.P003_Bootstrapper
{
    [Collection("Setup")]
    public class SilentModeTests
    {
        [Fact]
        public void SilentInstallThenVerySilentUninstall()
        {
            using (var setup = new SetupRunner())
            {
                Assert.Equal(0, setup.Run("/silent /EULAAccepted /NoRestart /SkipOSCheck"));
                Assert.True(setup.IsInstalled(SetupRunner.ProductCode), setup.Output);

                Assert.Equal(0, setup.Run("/verysilent /uninstall /NoRestart /SkipOSCheck"));
                Assert.False(setup.IsInstalled(SetupRunner.ProductCode));
            }
        }

        [Theory]
        [InlineData("/silent /NoRestart /SkipOSCheck", 65538)]                   // EULA not accepted
        [InlineData("/silent /verysilent /EULAAccepted /NoRestart", 65572)]      // both silent switches
        [InlineData("/silent /EULAAccepted /NoRestart /AllowRestart", 65549)]    // contradicting restart switches
        public void SilentRunsEndWithTheirExitCodes(string arguments, int exitCode)
        {
            using (var setup = new SetupRunner())
            {
                Assert.Equal(exitCode & 0xFF, setup.Run(arguments));
                Assert.False(setup.IsInstalled(SetupRunner.ProductCode));
            }
        }
    }
}
