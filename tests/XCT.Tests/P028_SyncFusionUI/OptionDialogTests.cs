/*
 * Tests the option dialog in a new application domain. It ships the option dialog's plug-in
 * description beside the GUI descriptions and starts the main window from
 * MainWindowTests.MenuPlugin. While the dialog is open, a timer tick on the UI thread reads its
 * page tree, edits the Main Window page and presses OK. Once the dialog has closed, the test
 * checks the collected categories and the values written to the WindowManager property set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Services.PropertyService;
using Syncfusion.Windows.Forms.Tools;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P028_SyncFusionUI
{
    [Collection("FrameworkApplication")]
    public class OptionDialogTests
    {
        /// <summary>
        /// The body runs through GuiApp.InDomain, so the GUI layer's static state is new for this
        /// test.
        /// </summary>
        [Fact]
        public void OptionDialog_ShowsThePagesAndAppliesTheirValues()
        {
            GuiApp.InDomain(GetType(), nameof(Options), App.NewDir());
        }

        /// <summary>
        /// Same depth-first search as in MainWindowTests: descendants only, each child before its
        /// children, first match or null.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                if (found != null && match(found))
                    return found;
                found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Public and static, because DomainRunner invokes it by name with the folder as its only
        /// argument.
        /// </summary>
        public static void Options(string dir)
        {
            GuiApp.Ship(dir, "DORSAVEL.XCT.GUI.OptionDialog.plugin.xml");
            GuiApp.Run(dir, MainWindowTests.MenuPlugin, window =>
            {
                string[] categories = null;
                Exception failure = null;
                // The steps after ShowOptionDialog expect the dialog to be closed, so the dialog
                // is driven from this tick. The tick polls every 200 ms until the dialog is found
                // and visible.
                Timer timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    SfOptionDialog dialog = Application.OpenForms.OfType<SfOptionDialog>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible)
                        return;
                    // Stopped before acting, so a later tick cannot press OK a second time.
                    timer.Stop();
                    try
                    {
                        TreeViewAdv tree = Find<TreeViewAdv>(dialog, t => true);
                        TreeNodeAdv appearance = tree.Nodes.Cast<TreeNodeAdv>().Single(n => n.Text == "Appearance");
                        // The names are sorted, so the assertion below does not depend on the
                        // tree's order.
                        categories = appearance.Nodes.Cast<TreeNodeAdv>().Select(n => n.Text).OrderBy(t => t).ToArray();
                        tree.SelectedNode = appearance.Nodes.Cast<TreeNodeAdv>().Single(n => n.Text == "Main Window");
                        // Each page node carries its page control in Tag. The assertion checks
                        // that the page is hosted in the dialog's m_pnlPage panel.
                        Control page = (Control)tree.SelectedNode.Tag;
                        Assert.Same(page.Parent, Find<Panel>(dialog, p => p.Name == "m_pnlPage"));
                        Find<ComboBox>(page, c => c.Name == "m_cbxWindowState").SelectedIndex = 3;
                        Find<NumericUpDown>(page, c => c.Name == "m_spnWidth").Value = 1000;
                        // The values chosen here are checked below through the property set, which
                        // shows that OK applied them.
                        Find<Button>(dialog, b => b.Name == "m_btnOk").PerformClick();
                    }
                    catch (Exception ex)
                    {
                        // A failure inside the tick would otherwise be lost in the message loop.
                        // Keeping it and closing the dialog lets ShowOptionDialog return, and the
                        // failure is rethrown below.
                        failure = ex;
                        dialog.Close();
                    }
                };
                timer.Start();
                SAF.New<ISfOptionDialogManager>("Application.GUI.OptionDialogManager").ShowOptionDialog("Application.GUI.OptionDialog.OptionPages");
                // Stops the timer in case no tick saw the dialog.
                timer.Stop();
                if (failure != null)
                    throw failure;

                Assert.Equal(new[] { "Application Style", "Main Window" }, categories);
                IPropertySet set = SAF.New<IPropertyService>("Framework.Services.PropertyService").GetPropertySet("WindowManager");
                Assert.Equal("restore", set.GetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", null));
                // The width of 1000 set on the page reaches the property set as the number 1000.
                Assert.Equal(1000, set.GetProperty("Appearance.MainWindow.Startup.Size.Width", null));
            });
        }
    }
}
