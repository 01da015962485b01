/*
 * Checks that a toggle is on only when its name is listed in the file that DORSAVEL_TOGGLES_FILE
 * points to. It also checks that the first answer for a name is kept after the file changes. The
 * BaseLogging collection keeps it from running in parallel with that collection's other tests.
 */
using System;
using System.IO;
using Xunit;

namespace XCT.Tests.P015_FeatureToggle
{
    [Collection("BaseLogging")]
    public class FeatureToggleTests
    {
        [Fact]
        public void OnlyTogglesListedInTheSettingsFileAreOnAndAnswersAreKept()
        {
            string toggles = Path.GetTempFileName();
            File.WriteAllText(toggles, "# enabled toggles\nXCT_Test_On\n");
            Environment.SetEnvironmentVariable("DORSAVEL_TOGGLES_FILE", toggles);
            try
            {
                Assert.True(new QuaneRix.FeatureToggle.FeatureToggle("XCT_Test_On").Value);
                Assert.False(new QuaneRix.FeatureToggle.FeatureToggle("XCT_Test_Off").Value);
                File.WriteAllText(toggles, "XCT_Test_Off\n");
                Assert.False(new QuaneRix.FeatureToggle.FeatureToggle("XCT_Test_Off").Value); // the pool keeps the first answer
            }
            finally
            {
                // The variable is cleared and the file deleted even on failure, so later tests do
                // not read this list.
                Environment.SetEnvironmentVariable("DORSAVEL_TOGGLES_FILE", null);
                File.Delete(toggles);
            }
        }
    }
}
