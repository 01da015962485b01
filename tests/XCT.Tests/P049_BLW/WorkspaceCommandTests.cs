/*
 * Runs workspace commands in a started application and checks what they change: the device models
 * in the workspace, the devices the hardware search finds, and the user mode. Each test starts an
 * application of its own through BlwApp.Run.
 */
using System;
using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Commands;
using Xunit;

namespace XCT.Tests.P049_BLW
{
    [Collection("FrameworkApplication")]
    public class WorkspaceCommandTests
    {
        [Fact]
        public void RefreshModels_LoadsTheShippedModelsIntoTheWorkspace()
        {
            BlwApp.Run(ws =>
            {
                BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                IModel model = ws.Models.Find("XETK-S30.1");
                Assert.NotNull(model);
                Assert.Equal(1u, model.ModelData.GroupId);
            });
        }

        [Fact]
        public void RefreshHardware_SearchesTheSelectedAdapters()
        {
            BlwApp.Run(ws =>
            {
                BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                BlwApp.SearchStandIns();
                // Both stand-in devices answer; without a configuration on them the workspace lists none yet.
                var hardware = Solrolin.Framework.Core.SAF.New<DORSAVEL.XCT.HAC.Project.IHardware>("XCT.HAC.Hardware");
                // The hardware service comes straight from SAF, so this counts its own device
                // list, which is separate from the workspace's list checked next.
                Assert.Equal(2, hardware.Devices.Count);
                Assert.Empty(ws.Devices);
            });
        }

        [Fact]
        public void ViewMode_ExtendedAndBackToStandard()
        {
            BlwApp.Run(ws =>
            {
                // Checking after each command shows that the standard command undoes the extended
                // one rather than leaving ws.Mode set to Extended.
                BlwApp.Cmd<ICommand>("SetViewExtendedModeCmd");
                Assert.Equal(UserMode.Extended, ws.Mode);
                BlwApp.Cmd<ICommand>("SetViewStandardModeCmd");
                Assert.Equal(UserMode.Standard, ws.Mode);
            });
        }
    }
}
