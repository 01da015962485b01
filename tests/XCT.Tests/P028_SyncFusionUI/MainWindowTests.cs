/*
 * Tests the GUI main window built from one test plug-in description, MenuPlugin, which declares
 * the window, a pad, a status bar, two bars, menu items and their layout. Each test body is a
 * public static method that GuiApp.InDomain runs by name in a new application domain. The folder
 * is passed as the only argument, and GuiApp.Run calls the steps once the main window is idle,
 * then closes it. The first test drives menus, command state, the pad, a status bar and views. The
 * second test runs two domains on the same folder, so only what the first run left in that folder
 * reaches the second. Because every domain is new, StateCommand's static fields start at their
 * initial values in each run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Services.PropertyService;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P028_SyncFusionUI
{
    /// <summary>A menu command whose state the test sets; counts its runs.</summary>
    public class StateCommand : IMenuCommand
    {
        /// <summary>
        /// Static, so the test can set the state that the command instance created by the framework
        /// reports. In a new domain Enabled starts true and Checked starts false.
        /// </summary>
        public static bool Enabled = true, Checked;
        /// <summary>
        /// Counts Run calls across all instances. A click on the Standard bar item must raise it
        /// from 0 to 1.
        /// </summary>
        public static int Runs;
        public void Run() { Runs++; }
        /// <summary>
        /// Copies the static state into the item's context. The menu shows it on its next update.
        /// </summary>
        public void OnUpdateUI(IMenuItemContext context) { context.Enabled = Enabled; context.Checked = Checked; }
    }

    /// <summary>
    /// A type of its own, so that Find can pick out the pad's control by type alone.
    /// </summary>
    public class NotesControl : TextBox { }

    /// <summary>
    /// A view whose interior is a Form. The test checks that the form becomes an MDI child and
    /// takes TabText as its caption in place of "Document".
    /// </summary>
    public class TestView : IView
    {
        public readonly Form Form = new Form { Text = "Document" };
        public string TabText { get { return "Document 1"; } }
        public string Tooltip { get { return ""; } }
        public object TabIcon { get { return null; } }
        public object Interior { get { return Form; } }
    }

    /// <summary>
    /// Runs in the shared collection, so these tests never overlap with other framework application
    /// tests.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class MainWindowTests
    {
        /// <summary>
        /// Builds the command and assembly attributes from the type's full name and its assembly's
        /// file path, so the plug-in description can load the test assembly's own classes.
        /// </summary>
        private static string Cmd(Type type) { return "command=\"" + type.FullName + "\" assembly=\"" + type.Assembly.Location + "\""; }

        /// <summary>
        /// The main window is a singleton SfWdiMainWindow. The Notes pad shows Test.Controls.Notes,
        /// and the layout puts State, a separator and Exit under File, with View (holding Notes)
        /// after File. State sits alone on Standard. OptionDialogTests reuses this description.
        /// </summary>
        public static readonly string MenuPlugin =
              App.Extension("Application.GUI", "<Reflect extension=\"MainWindow\" type=\"Solrolin.Framework.Core.GAL.SyncFusionUI.SfWdiMainWindow\" assembly=\"" + typeof(SfMainFrameBarManager).Assembly.Location + "\" singleton=\"true\"/>")
            + App.Extension("Test.Controls", App.Reflect("Notes", typeof(NotesControl)),
                "<SfStatusBar extension=\"Status\" dock=\"Bottom\" height=\"22\"><OrderedReflect extension=\"Text\" type=\"" + typeof(SfStatusBarPanel).FullName + "\" assembly=\"" + System.IO.Path.Combine(GuiApp.BinDir, "SyncFusionUI.dll") + "\"/></SfStatusBar>")
            + App.Extension("Test.Pads", "<SfPad extension=\"Notes\" text=\"Notes\" position=\"right\" control=\"Test.Controls.Notes\" singleton=\"true\"/>")
            + App.Extension("Application.GUI.MainWindow.MenuSystem.Bars", "<SfMenuBar extension=\"Main\" name=\"Main Menu\" is_main_menu=\"true\"/>", "<SfToolBar extension=\"Standard\" name=\"Standard\"/>")
            + App.Extension("Application.GUI.MainWindow.MenuSystem.Items",
                "<SfSubMenuItem extension=\"File\" id=\"File\" label=\"&amp;File\" category=\"File\"/>",
                "<SfSubMenuItem extension=\"View\" id=\"View\" label=\"&amp;View\" category=\"View\"/>",
                "<SfMenuItem extension=\"State\" id=\"File.State\" label=\"State\" category=\"File\" " + Cmd(typeof(StateCommand)) + "/>",
                "<SfMenuItem extension=\"Exit\" id=\"File.Exit\" label=\"Exit\" category=\"File\" " + Cmd(typeof(SfApplicationCloseCommand)) + "/>",
                "<SfShowPadMenuItem extension=\"Notes\" id=\"View.Notes\" label=\"Notes\" category=\"View\" pad=\"Test.Pads.Notes\"/>")
            + App.Extension("Application.GUI.MainWindow.MenuSystem.Layout",
                "<SfMenuBarRef extension=\"Main\" bar=\"Main Menu\"><SfSubMenuItemRef extension=\"File\" id=\"File\"><SfMenuItemRef extension=\"State\" id=\"File.State\"/>"
                + "<SfMenuSeparator extension=\"Sep\" after=\"State\"/><SfMenuItemRef extension=\"Exit\" id=\"File.Exit\" after=\"Sep\"/></SfSubMenuItemRef>"
                + "<SfSubMenuItemRef extension=\"View\" id=\"View\" after=\"File\"><SfMenuItemRef extension=\"Notes\" id=\"View.Notes\"/></SfSubMenuItemRef></SfMenuBarRef>",
                "<SfMenuBarRef extension=\"Standard\" bar=\"Standard\"><SfMenuItemRef extension=\"State\" id=\"File.State\"/></SfMenuBarRef>");

        /// <summary>
        /// Depth-first search of the descendants of parent, never parent itself. Each child is
        /// tested before its own children and before later siblings, and the first match is
        /// returned, or null if none matches.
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
        /// Finds a bar through the ToolStrip whose Text equals the bar's name attribute, for
        /// example "Main Menu" or "Standard".
        /// </summary>
        private static ToolStrip Bar(Form form, string name) { return Find<ToolStrip>(form, s => s.Text == name); }

        [Fact]
        public void MainWindow_BuildsMenusRunsCommandsShowsPadsAndViews()
        {
            // GetType() and the method name are enough for DomainRunner, which looks the method up
            // again inside the new domain.
            GuiApp.InDomain(GetType(), nameof(MenusPadsViews), App.NewDir());
        }

        /// <summary>
        /// Must stay public and static with one string parameter, because DomainRunner calls it
        /// through reflection with no instance and the folder as its argument.
        /// </summary>
        public static void MenusPadsViews(string dir)
        {
            GuiApp.Run(dir, MenuPlugin, window =>
            {
                // The main window is itself a Form, so the cast gives direct access to its
                // controls and state.
                Form form = (Form)window;
                Assert.True(form.Visible);
                // The cast expects only submenu items on the main bar, in layout order: File, then
                // View because of after="File".
                ToolStripMenuItem[] menus = Bar(form, "Main Menu").Items.Cast<ToolStripMenuItem>().ToArray();
                Assert.Equal(new[] { "&File", "&View" }, menus.Select(m => m.Text));

                // OnUpdateUI of the command sets enabled and checked of its item before the menu opens.
                StateCommand.Enabled = false;
                menus[0].ShowDropDown();
                // A separator's text is shown as "", so the expected order State, separator, Exit
                // proves that the layout's after attributes were applied.
                Assert.Equal(new[] { "State", "", "Exit" }, menus[0].DropDownItems.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "" : i.Text));
                Assert.False(menus[0].DropDownItems[0].Enabled);
                // Hiding the menu before changing the state lets the next ShowDropDown update the
                // item again.
                menus[0].HideDropDown();
                StateCommand.Enabled = true;
                StateCommand.Checked = true;
                menus[0].ShowDropDown();
                Assert.True(menus[0].DropDownItems[0].Enabled);
                Assert.True(((ToolStripMenuItem)menus[0].DropDownItems[0]).Checked);
                menus[0].HideDropDown();
                // The Standard bar holds only State, so item 0 is its button. One click makes Runs
                // exactly 1, since the count starts at 0 in this domain.
                Bar(form, "Standard").Items[0].PerformClick();
                Assert.Equal(1, StateCommand.Runs);

                // The show pad item docks the pad and is checked while it shows; a second click hides it.
                Func<ToolStripMenuItem> notes = () => { menus[1].ShowDropDown(); ToolStripMenuItem item = (ToolStripMenuItem)menus[1].DropDownItems[0]; menus[1].HideDropDown(); return item; };
                // Each call to notes() opens and closes the View menu, so the item's checked state
                // is refreshed before it is read. The first click shows the pad.
                notes().PerformClick();
                // Gives the window 100 ms of message handling, so the pad is docked before it is
                // looked up.
                GuiApp.Pump(100);
                // The pad's control is the only NotesControl in the window, so any match will do.
                NotesControl pad = Find<NotesControl>(form, c => true);
                Assert.True(pad.Visible);
                Assert.True(notes().Checked);
                notes().PerformClick();
                GuiApp.Pump(100);
                // The second click hides the pad again, and the item's check mark follows.
                Assert.False(notes().Checked);

                // A status bar with its panels, as the menu system's controls are made.
                Syncfusion.Windows.Forms.Tools.StatusBarAdv status = SAF.New<Syncfusion.Windows.Forms.Tools.StatusBarAdv>("Test.Controls.Status");
                Assert.Equal(DockStyle.Bottom, status.Dock);
                Assert.IsType<SfStatusBarPanel>(status.Panels.Single());

                // Views are tabbed MDI children; removing one closes it.
                TestView view = new TestView();
                // Records every OnViewClose raised, so the test can prove removal raised it
                // exactly once.
                List<string> events = new List<string>();
                window.OnViewClose += (s, e) => events.Add("close");
                window.ShowView(view);
                GuiApp.Pump(100);
                // Showing the view makes its form an MDI child of the main window, with TabText as
                // the caption.
                Assert.Same(form, view.Form.MdiParent);
                Assert.Equal("Document 1", view.Form.Text);
                Assert.Same(view, window.Views.Single());
                window.RemoveView(view);
                GuiApp.Pump(100);
                Assert.Empty(window.Views);
                // Removing the only view empties Views and raises OnViewClose once.
                Assert.Equal(new[] { "close" }, events);
            });
        }

        /// <summary>
        /// The two runs share a folder but not a domain, so the layout can reach CheckLayout only
        /// through what ChangeLayout left in the folder.
        /// </summary>
        [Fact]
        public void MainWindow_KeepsSizeStateAndBarLayoutBetweenRuns()
        {
            string dir = App.NewDir();
            GuiApp.InDomain(GetType(), nameof(ChangeLayout), dir);
            GuiApp.InDomain(GetType(), nameof(CheckLayout), dir);
        }

        public static void ChangeLayout(string dir)
        {
            GuiApp.Run(dir, MenuPlugin, window =>
            {
                Form form = (Form)window;
                // Sets the start-up run mode in the WindowManager property set. CheckLayout then
                // expects a Normal window state and the height set here.
                SAF.New<IPropertyService>("Framework.Services.PropertyService").GetPropertySet("WindowManager").SetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", "restore");
                form.Size = new Size(640, 480);
                // Reads the private bar manager field of AbstractMdiMainWindow through reflection.
                // Renaming that field breaks this line.
                SfMainFrameBarManager bars = (SfMainFrameBarManager)typeof(AbstractMdiMainWindow).GetField("m_mainFrameBarManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                bars.Bars.Cast<Syncfusion.Windows.Forms.Tools.XPMenus.Bar>().Single(b => b.BarName == "Standard").Visible = false;
                // Lets the hidden bar and the new size take effect before GuiApp.Run closes the
                // window.
                GuiApp.Pump(100);
            });
        }

        public static void CheckLayout(string dir)
        {
            GuiApp.Run(dir, MenuPlugin, window =>
            {
                Form form = (Form)window;
                // Both the Normal state and the 480 height come from ChangeLayout's run.
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                // The width is scaled by the font on showing (AutoScaleBaseSize), so the height tells
                // the restored size.
                Assert.Equal(480, form.Height);
                // The Standard bar stays hidden as ChangeLayout left it, while the main menu bar
                // is shown.
                Assert.False(Bar(form, "Standard").Visible);
                Assert.True(Bar(form, "Main Menu").Visible);
            });
        }
    }
}
