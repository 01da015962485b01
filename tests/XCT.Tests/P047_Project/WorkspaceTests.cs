using System;
using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using XCT.Tests.P049_BLW;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>The workspace's devices: what it makes of the hardware a search found.</summary>
    [Collection("FrameworkApplication")]
    public class WorkspaceTests
    {
        /// <summary>
        /// The stand-in devices hold no configuration, so the workspace derives no model for them: it drops each and logs
        /// an entry that names the device's type.
        /// </summary>
        [Fact]
        public void Search_LogsTheTypeOfADeviceOfUnknownModel()
        {
            DeviceCommandTests.Run(ws =>
            {
                string settings = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Asap1bAccess.StandIn.xml");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Asap1bAccess.StandIn.xml"), settings);
                Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", settings);
                int start;
                lock (TestLog.Entries) start = TestLog.Entries.Count;
                BlwApp.SearchStandIns();
                // The search restarts the hardware poll; the update waits for the hardware lock the poll's tick holds.
                lock (SAF.New<DORSAVEL.XCT.HAC.Project.IHardware>("XCT.HAC.Hardware").Synchronization.SyncRoot)
                    ws.Update();

                Assert.Empty(ws.Devices);
                lock (TestLog.Entries)
                    Assert.Contains(TestLog.Entries.Skip(start), e => e.Contains("Unknown device of type 'XETK-S30.1'"));
            });
        }
    }
}
