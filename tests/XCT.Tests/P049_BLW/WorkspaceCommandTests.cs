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
