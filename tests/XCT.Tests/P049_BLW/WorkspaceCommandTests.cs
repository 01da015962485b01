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
            // The search runs only when the program's .bin file stands beside it.
            string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Environment.GetCommandLineArgs()[0])).Replace(".exe", ".bin");
            File.WriteAllText(bin, "");
            BlwApp.Run(ws =>
            {
                BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                // The user selects the loopback address, where the stand-in devices answer.
                var adapters = Solrolin.Framework.Core.SAF.New<DORSAVEL.XCT.HAC.Project.INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
                adapters.UpdateNwAdapters();
                foreach (var adapter in adapters.NetworkAdapters)
                    for (int i = 0; i < adapter.ipAddList.Count; i++)
                        if (adapter.ipAddList[i].StartsWith("127."))
                            adapter.selectedByUserList.Add((uint)i);
                BlwApp.Cmd<ICommand>("RefreshHardwareCmd");
                // Both stand-in devices answer; without a configuration on them the workspace lists none yet.
                var hardware = Solrolin.Framework.Core.SAF.New<DORSAVEL.XCT.HAC.Project.IHardware>("XCT.HAC.Hardware");
                Assert.Equal(2, hardware.Devices.Count);
                Assert.Empty(ws.Devices);
            });
        }

        [Fact]
        public void ViewMode_ExtendedAndBackToStandard()
        {
            BlwApp.Run(ws =>
            {
                BlwApp.Cmd<ICommand>("SetViewExtendedModeCmd");
                Assert.Equal(UserMode.Extended, ws.Mode);
                BlwApp.Cmd<ICommand>("SetViewStandardModeCmd");
                Assert.Equal(UserMode.Standard, ws.Mode);
            });
        }
    }
}
