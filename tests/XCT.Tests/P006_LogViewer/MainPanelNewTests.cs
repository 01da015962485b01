/*
 * Runs the newer main panel with centralized logging switched on through a temporary toggles file.
 * It checks that the log configuration tab writes through to the logger: the settings path, the
 * filter type, the maximum file size and category filtering, each as seen by new CLogConfiguration
 * and CLoggerClass instances. The panel is built on the shared UI thread. The environment variable
 * and the toggles file are reset in finally, so later tests in the collection see no toggle.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cfw.Logging;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using Dorsavel.Chap.CodingFramework.LogViewerGui;
using Xunit;

namespace XCT.Tests.P006_LogViewer
{
    [Collection("BaseLogging")]
    public class MainPanelNewTests
    {
        [Fact]
        public void WithCentralizedLoggingTheLogConfigurationTabSetsTheComLogger()
        {
            string toggles = Path.GetTempFileName();
            File.WriteAllText(toggles, "SyR_29295_CentralizedLoggingConfig\n");
            Environment.SetEnvironmentVariable("DORSAVEL_TOGGLES_FILE", toggles);
            try
            {
                Assert.True(FeatureToggle.IsToggleEnabled("SyR_29295_CentralizedLoggingConfig"));
                UiThread.Run(() =>
                {
                using (var panel = new MainPanelNew())
                {
                    // Reads a private control by field name; if the name is wrong, GetField
                    // returns null and the call throws.
                    T Get<T>(string name) => (T)typeof(MainPanelNew).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                    Assert.EndsWith(@"LoggingConfiguration\LogViewer.ini", panel.m_Logger.Config.Path);

                    Get<RadioButton>("rBNone").Checked = true;
                    Get<NumericUpDown>("nUDMaxFileSize").Value = 7;
                    var config = new CLogConfiguration();
                    Assert.Equal(CLogConfiguration.CFilter.TFilter.None, config.FilterType.Filter);
                    // The control's value is in megabytes: 7 gives 7 * 1024 * 1024 bytes.
                    Assert.Equal(7UL * 1024 * 1024, config.MaxFileSize);
                    Assert.Equal(1, new CLoggerClass().CheckFilters(7, "any"));   // no filter: TraceLoop is logged

                    // Restoring the defaults before choosing category filtering brings back the
                    // default mask, and under that mask category 7 is dropped.
                    typeof(MainPanelNew).GetMethod("btnRestoreDefaults_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { panel, EventArgs.Empty });
                    Get<RadioButton>("rBCategory").Checked = true;
                    Assert.Equal(0, new CLoggerClass().CheckFilters(7, "any"));   // mask 15: TraceLoop is not
                }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("DORSAVEL_TOGGLES_FILE", null);
                File.Delete(toggles);
            }
        }
    }
}
