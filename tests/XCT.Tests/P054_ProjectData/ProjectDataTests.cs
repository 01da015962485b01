using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.ProjectData.Controls;
using Xunit;
using XCT.Tests.P053_UIPProject;

namespace XCT.Tests.P054_ProjectData
{
    [Collection("FrameworkApplication")]
    public class ProjectDataTests
    {
        /// <summary>
        /// The project data page takes address, mask and XCP port from the selected device once
        /// its IP settings are fixed.
        /// </summary>
        [Fact]
        public void ProjectDataPage_TakesNetworkSettingsFromTheSelectedDevice()
        {
            Xct.Run("", a =>
            {
                IConfiguration config = Fake.Of<IConfiguration>();
                Fake data = Fake.Get(config).At("Project.ProjectData.GeneralProjectData");
                data.At("ModificationController").Values["Parent"] = Fake.Get(config).At("Project.ProjectData").Proxy;
                IDevice device = Fake.Of<IDevice>();
                Fake.Get(device).Values["FEtkPortID"] = 2;
                Fake ip = Fake.Get(device).At("HardwareDevice.IPSettings");
                ip.Values["Address"] = 0x1401A8C0u;
                ip.Values["SubnetMask"] = 0x00FFFFFFu;

                ProjectDataEditor editor = new ProjectDataEditor();
                // The button and its handler are private and are reached by reflection; if either
                // is renamed, GetField or GetMethod returns null and the test fails there.
                Button take = (Button)typeof(ProjectDataEditor).GetField("_bTakeNetworkSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                // Before any selection change there is no device to take the settings from.
                Assert.False(take.Enabled);
                editor.Configuration = config;
                Xct.Workspace.Values["ActiveDevice"] = device;
                Xct.Workspace.Raise("OnChangeSelectionEventHandler", null, null);
                // Fixed has not been set yet, so it reads as its default value and the button
                // stays disabled.
                Assert.False(take.Enabled);

                ip.Values["Fixed"] = true;
                ip.Raise("IPSettingsModified");
                Assert.True(take.Enabled);

                typeof(ProjectDataEditor).GetMethod("OnTakeNetworkSettingsFromDevice", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { take, System.EventArgs.Empty });
                Assert.Equal("192.168.1.20", data.Values["IPAddress"]);
                Assert.Equal("255.255.255.0", data.Values["SubnetMask"]);
                Assert.Equal(A2LExportConstants.DEFAULT_XCP_PORT + 1, data.Values["XcpPort"]);
            }, typeof(ProjectDataEditor), typeof(DORSAVEL.XCT.GUI.Project.MessageForm));
        }
    }
}
