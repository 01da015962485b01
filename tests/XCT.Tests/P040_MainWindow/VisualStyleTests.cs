/*
 * Tests that the application style option page switches the main window's visual style. The
 * extensions register the property service with XML property sets and a fake window manager under
 * Application.GUI. The fake's MainWindow value is a real SfWdiMainWindowEx, reached through that
 * window manager. Choosing the fifth style and applying it must set Office2007 on the window and
 * on its docking manager, with exactly one change event.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.MainWindow;
using DORSAVEL.XCT.GUI.OptionDialog;
using Solrolin.Framework.Core.GAL;
using Syncfusion.Windows.Forms.Tools;
using Xunit;
using Fake = XCT.Tests.P053_UIPProject.Fake;
using Xct = XCT.Tests.P053_UIPProject.Xct;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P040_MainWindow
{
    [Collection("FrameworkApplication")]
    public class VisualStyleTests
    {
        [Fact]
        public void ApplicationStylePage_SwitchesTheMainWindowsStyle()
        {
            // A proxy for IWindowManager whose Values dictionary holds what its members answer.
            Fake windowManager = new Fake(typeof(IWindowManager));
            string extensions = App.Extension("Framework.Services", App.Reflect("PropertyService", typeof(Solrolin.Framework.Services.PropertyService.PropertyService), true))
                + App.Extension("Framework.Services.PropertyService", App.Reflect("XML", typeof(Solrolin.Framework.Services.PropertyService.XmlPropertySet)))
                + App.Extension("Application.GUI", Xct.Object("WindowManager", windowManager.Proxy));
            Xct.Run(extensions, a =>
            {
                SfWdiMainWindowEx window = new SfWdiMainWindowEx();
                try
                {
                    // Set before the page is created.
                    windowManager.Values["MainWindow"] = window;
                    int changed = 0;
                    window.OnVisualStyleChanged += (s, e) => changed++;
                    ApplicationStyleOptionPage page = new ApplicationStyleOptionPage();
                    ComboBox styles = Xct.All(page).OfType<ComboBox>().Single();
                    // The page starts at index 0; index 4 is the style that turns out as
                    // Office2007.
                    Assert.Equal(0, styles.SelectedIndex);
                    styles.SelectedIndex = 4;
                    page.Apply();
                    Assert.Equal(VisualAppearance.Office2007, window.VisualStyle);
                    Assert.Equal(1, changed);
                    // The docking manager sits in a private field, so it is read by reflection.
                    DockingManager docking = (DockingManager)typeof(SfWdiMainWindowEx).GetField("m_dockingManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                    Assert.Equal(Syncfusion.Windows.Forms.VisualStyle.Office2007, docking.VisualStyle);
                }
                finally
                {
                    // The window hooks the application's idle event and the menu colour event; they are let go with it.
                    Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), window, "OnIdle");
                    // Delegates made for the same instance and method compare equal, so these
                    // removals find the handlers the window added; without them, the static events
                    // would keep the disposed window referenced.
                    Syncfusion.Windows.Forms.Office2003Colors.MenuColorsChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), window, "OnMenuColorsChanged");
                    window.Dispose();
                }
            }, typeof(DORSAVEL.XCT.XCT), typeof(ApplicationStyleOptionPage));
        }
    }
}
