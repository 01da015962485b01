using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.UIP.Project;
using Solrolin.Framework.Core.Commands;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P053_UIPProject
{
    [Collection("FrameworkApplication")]
    public class ProjectCommandsTests
    {
        /// <summary>The business command a menu command runs by its SAF name, recording what it gets.</summary>
        static Fake Blw(string name, out string extension, params System.Type[] assignments)
        {
            Fake blw = new Fake(typeof(ICommand), assignments);
            extension = App.Extension("XCT.BLW", Xct.Object(name, blw.Proxy));
            return blw;
        }

        [Fact]
        public void DeleteConfiguration_AsksFirst_AndDeletesTheActiveConfigurationOnOk()
        {
            IConfiguration config = Fake.Of<IConfiguration>();
            string blwNode;
            Fake blw = Blw("DeleteConfigurationCmd", out blwNode, typeof(IConfigAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("ConfigMessageForm", typeof(ConfigMessageForm))) + blwNode, a =>
            {
                Xct.Workspace.Values["ActiveConfiguration"] = config;

                var shown = Xct.Answering(() => new DeleteConfigurationCmd().Run(), Xct.Close(DialogResult.Cancel));
                Assert.Equal(new[] { "Delete Configuration Title" }, shown);
                Assert.DoesNotContain("Run", blw.Log);

                Xct.Answering(() => new DeleteConfigurationCmd().Run(), Xct.Close(DialogResult.OK));
                Assert.Same(config, blw.Values["Configuration"]);
                Assert.Contains("Run", blw.Log);
            }, typeof(DeleteConfigurationCmd), typeof(ConfigMessageForm));
        }
    }
}
