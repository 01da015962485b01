/*
 * Tests the tabbing manager and its configuration view against fakes instead of a real main
 * window. The first test records the views the fake main window is asked to show and remove. It
 * opens and closes one configuration through the factory-made manager and inspects the TabbingForm
 * and its project-data page. The second test closes a TabbingForm directly with a fake
 * close-project command. The command's UserCanceled answer decides whether the form is disposed.
 * Both tests register their objects as extension nodes and run inside Xct.Run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.ProjectData.Controls;
using DORSAVEL.XCT.GUI.Tabbing;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.UIP.Tabbing;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Syncfusion.Windows.Forms.Tools;
using Xunit;
using XCT.Tests.P053_UIPProject;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P057_Tabbing
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, never in parallel.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class TabbingTests
    {
        /// <summary>
        /// The tabbing manager opens one configuration view per configuration in the main window,
        /// with the pages of XCT.GUI.TabPage, brings it to the front when opened again, and removes
        /// and disposes it on close.
        /// </summary>
        [Fact]
        public void ConfigurationView_OpensOncePerConfiguration_WithItsPages_AndCloses()
        {
            // Every view passed to ShowView or RemoveView is kept in order, so the asserts can
            // count calls and compare instances.
            Fake mainWindow = new Fake(typeof(IMainWindow));
            List<IView> shown = new List<IView>(), removed = new List<IView>();
            mainWindow.Calls["ShowView"] = args => { shown.Add((IView)args[0]); return null; };
            mainWindow.Calls["RemoveView"] = args => { removed.Add((IView)args[0]); return null; };
            Fake windowManager = new Fake(typeof(IWindowManager));
            // The window manager fake returns the recording main window from its MainWindow
            // property.
            windowManager.Values["MainWindow"] = mainWindow.Proxy;

            // The four nodes register the fake window manager, TabbingForm as the configuration
            // view, ProjectDataEditor as the single tab page and TabbingManager itself.
            string nodes = App.Extension("Application.GUI", Xct.Object("WindowManager", windowManager.Proxy))
                + App.Extension("XCT.GUI", App.Reflect("ConfigurationView", typeof(TabbingForm)))
                + App.Extension("XCT.GUI.TabPage", App.Reflect("ProjectDataEditor", typeof(ProjectDataEditor)))
                + App.Extension("XCT.UIP", App.Reflect("TabbingManager", typeof(TabbingManager), true));
            Xct.Run(nodes, a =>
            {
                IConfiguration config = Fake.Of<IConfiguration>();
                // The name is what the view is expected to show as its title.
                Fake.Get(config).Values["Name"] = "Config1";
                ITabbingManager manager = SAF.New<ITabbingManager>("XCT.UIP.TabbingManager");

                manager.Open(config);
                // The second Open for the same configuration is expected to show the same view
                // again, not create another.
                manager.Open(config);

                TabbingForm view = Assert.IsType<TabbingForm>(shown[0]);
                Assert.Equal(2, shown.Count);
                Assert.Same(view, shown[1]);
                Assert.Same(config, view.Configuration);
                Assert.Equal("Config1", view.Text);
                // Single also proves ProjectDataEditor appears on exactly one page of the view.
                TabPageAdv page = Xct.All(view).OfType<TabPageAdv>().Single(p => p.Tag is ProjectDataEditor);
                Assert.Equal("Project Data", page.Text);
                Assert.Same(config, ((ProjectDataEditor)page.Tag).Configuration);

                manager.Close(config);
                // Assert.Single fails if Close removed the view more than once or not at all.
                Assert.Same(view, Assert.Single(removed));
                Assert.True(view.IsDisposed);
            }, typeof(TabbingForm), typeof(ProjectDataEditor), typeof(DORSAVEL.XCT.GUI.Project.MessageForm));
        }

        /// <summary>
        /// Closing a configuration view runs the close-project command for its project (which asks
        /// to save); when the user cancels there, the view stays open.
        /// </summary>
        [Fact]
        public void ClosingAView_ClosesItsProject_UnlessTheUserCancels()
        {
            // The fake close-project command records its property values and calls; its
            // UserCanceled answer is read from the cancel flag.
            Fake close = new Fake(typeof(DORSAVEL.XCT.UIP.Project.ICloseProjectCmd));
            bool cancel = true;
            // The lambda reads cancel on each call, so setting the flag later changes the next
            // close.
            close.Calls["get_UserCanceled"] = args => cancel;
            string nodes = App.Extension("Application.GUI.MainWindow.MenuSystem.Items", Xct.Object("CloseProjectCmdObject", close.Proxy)) + App.Extension("XCT.GUI.TabPage");
            Xct.Run(nodes, a =>
            {
                IConfiguration config = Fake.Of<IConfiguration>();
                // The later Assert.Same needs this chain of fakes to return the same project
                // object on each read.
                IProject project = config.ConfigData.ProjectData.Project;
                TabbingForm view = new TabbingForm();
                view.Configuration = config;
                view.Show();

                view.Close();
                // With UserCanceled true the close is refused and the form is not disposed.
                Assert.False(view.IsDisposed);
                Assert.Same(project, close.Values["Project"]);
                // The command was still given the project and run, even though the close was
                // canceled.
                Assert.Contains("Run", close.Log);

                cancel = false;
                // With cancel now false the same close ends in disposal.
                view.Close();
                Assert.True(view.IsDisposed);
            }, typeof(TabbingForm), typeof(DORSAVEL.XCT.GUI.Project.MessageForm));
        }
    }
}
