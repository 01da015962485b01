/*
 * Tests XCT's menu commands by running them inside the test application that Xct.Run starts.
 * Xct.Answering runs an action and hands each dialog it opens to a handler, and its result is
 * compared with the texts the tests expect. Other commands are checked through side effects
 * instead: a fake xdg-open script on PATH, the stored application language, or an exception raised
 * through a real mouse click in the message loop. Each test restores what it changes (PATH, a
 * static process field, the language) in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT;
using DORSAVEL.XCT.Controls;
using FunctionLibrary;
using Xunit;
using Xct = XCT.Tests.P053_UIPProject.Xct;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P032_XCT
{
    [Collection("FrameworkApplication")]
    public class XctCommandsTests
    {
        [Fact]
        public void DisclaimerAndOptions_ShowTheirDialogs()
        {
            // The option dialog manager and its pages are registered as extensions, so the Options
            // command has pages to list.
            Type manager = typeof(Solrolin.Framework.Core.GAL.SyncFusionUI.SfOptionDialogManager);
            Xct.Run(App.Extension("Application.GUI", App.Reflect("OptionDialogManager", manager, true))
                + App.Extension("Application.GUI.OptionDialog.OptionPages", App.Reflect("WindowManager", typeof(Solrolin.Framework.Core.GAL.SyncFusionUI.SfWindowManagerOptionDialogPage)))
                + App.Extension("Application.GUI.OptionDialog.OptionPages.XCT", App.Reflect("MainWindow", typeof(DORSAVEL.XCT.GUI.OptionDialog.WindowManagerOptionPage)),
                    App.Reflect("ApplicationStyle", typeof(DORSAVEL.XCT.GUI.OptionDialog.ApplicationStyleOptionPage)), App.Reflect("AvailableNwAdapters", typeof(DORSAVEL.XCT.GUI.OptionDialog.AdditionalNwAdapterOptionPage))), a =>
            {
                // The disclaimer command opens exactly one dialog, which is closed at once.
                Assert.Single(Xct.Answering(() => new ShowDisclaimerCmd().Run(), f => f.Close()));
                string[] pages = null;
                // Collects the type names of the page objects held in the Tag of every leaf node,
                // whatever the tree's depth.
                Assert.Equal(new[] { "Options" }, Xct.Answering(() => new ShowOptionsCmd().Run(), f => { pages = Leaves(Xct.All(f).OfType<Syncfusion.Windows.Forms.Tools.TreeViewAdv>().Single().Root).Select(n => n.Tag.GetType().Name).ToArray(); f.Close(); }));
                Assert.Contains("ApplicationStyleOptionPage", pages);
                Assert.Contains("AdditionalNwAdapterOptionPage", pages);
                // 028's and 045's main window pages (the same settings) may share one entry.
                Assert.Contains(pages, p => p.Contains("WindowManager"));
            }, typeof(DORSAVEL.XCT.XCT), typeof(DORSAVEL.XCT.GUI.OptionDialog.WindowManagerOptionPage), manager);
        }

        /// <summary>
        /// A node with no children is its own leaf. Otherwise the leaves of all its children are
        /// joined in order, so a root with no children yields the root itself.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Syncfusion.Windows.Forms.Tools.TreeNodeAdv> Leaves(Syncfusion.Windows.Forms.Tools.TreeNodeAdv node)
        {
            return node.Nodes.Count == 0 ? new[] { node } : node.Nodes.Cast<Syncfusion.Windows.Forms.Tools.TreeNodeAdv>().SelectMany(Leaves);
        }

        [Fact]
        public void OnlineHelpAndLogFolder_AreHandedToTheDesktop()
        {
            // The test folder receives a fake xdg-open script. Putting the folder first on PATH
            // makes the commands start it in place of any system one.
            string dir = App.NewDir(), path = Environment.GetEnvironmentVariable("PATH");
            // The script appends its first argument as a line to opened.txt, so the order of the
            // lines gives the order of the calls.
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + Path.Combine(dir, "opened.txt") + "\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(dir, "xdg-open") + "\"").WaitForExit();
            FieldInfo helpProcess = typeof(ShowOnlineHelpCmd).GetField("proces", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
                new ShowOnlineHelpCmd().Run();
                ((Process)helpProcess.GetValue(null)).WaitForExit();
                new OpenLogFilesFolderCmd().Run();
                // Waits up to 100 × 100 ms, that is 10 s, for the second line written by the log
                // folder command.
                for (int i = 0; i < 100 && File.ReadAllLines(Path.Combine(dir, "opened.txt")).Length < 2; i++)
                    System.Threading.Thread.Sleep(100);
                string[] opened = File.ReadAllLines(Path.Combine(dir, "opened.txt"));
                Assert.Equal(TempFiles.OnlineHelpFilePath, opened[0]);
                Assert.True(File.Exists(opened[0]));
                Assert.Equal(DorsavelGeneralDll.getDorsavelLogFilePath(), opened[1]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                // Clears the static process field, so later runs do not see this test's finished
                // process.
                helpProcess.SetValue(null, null);
            }
        }

        [Fact]
        public void AnUnhandledException_ShowsTheExceptionDialog()
        {
            // Creates the XCT object without running its constructor, only to call the private
            // OnException method directly.
            object xct = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(DORSAVEL.XCT.XCT));
            MethodInfo onException = typeof(DORSAVEL.XCT.XCT).GetMethod("OnException", BindingFlags.Instance | BindingFlags.NonPublic);
            string text = null;
            // An empty extension string is enough here; the exception dialog must open once and
            // show the exception's message in one of its controls.
            Xct.Run("", a => Assert.Single(Xct.Answering(() => onException.Invoke(xct, new object[] { new InvalidOperationException("broken on purpose") }),
                f => { text = string.Join(" ", Xct.All(f).Select(c => c.Text)); f.Close(); })));
            Assert.Contains("broken on purpose", text);
            // A command's exception that a click leaves in the message loop (Network Settings: the outside program is not here)
            // reaches OnException too (here the test application's), clicked through X as the menu is.
            Form form = new Form();
            Button button = new Button { Parent = form };
            // The first handler sets DialogResult, which ends the modal dialog after the click.
            // The second runs the network settings command, whose exception the click leaves in
            // the message loop.
            button.Click += delegate { form.DialogResult = DialogResult.Cancel; };
            button.Click += delegate { new DORSAVEL.XCT.UIP.HardwareList.OpenNetworkSettingsCmd().Run(); };
            Assert.Throws<System.ComponentModel.Win32Exception>(() => Xct.Run("", a => Xct.Answering(() => form.ShowDialog(), f =>
            {
                System.Drawing.Point p = button.PointToScreen(new System.Drawing.Point(5, 5));
                // A real mouse click at (5, 5) inside the button, sent through xdotool, so the
                // command's exception passes through the message loop as a menu click would.
                Process.Start("xdotool", "mousemove " + p.X + " " + p.Y + " click 1").WaitForExit();
            })));
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            form.Dispose();
        }

        [Fact]
        public void AboutAndLanguageSelection_ShowTheirDialogs_AndOnlyOkKeepsTheChosenLanguage()
        {
            // The language in effect before the test is restored in the finally block.
            string before = DorsavelGeneralDll.GetApplicationLanguage();
            try
            {
                Xct.Run("", a =>
                {
                    Assert.Equal(new[] { "About XCT" }, Xct.Answering(() => new AboutFormCmd().Run(), f => f.Close()));

                    // Picks a language different from the current one, so a change can be seen.
                    string other = before == "German" ? "French" : "German";
                    Action<Form> choose = f => { IconComboBox box = Xct.All(f).OfType<IconComboBox>().Single(); box.SelectedIndex = box.FindIndex(other); };
                    // Cancel must leave the language as it was.
                    Assert.Equal(new[] { "Language" }, Xct.Answering(() => new ShowDorsavelLanguageSelectionCmd().Run(), f => { choose(f); f.DialogResult = DialogResult.Cancel; }));
                    Assert.Equal(before, DorsavelGeneralDll.GetApplicationLanguage());

                    Xct.Answering(() => new ShowDorsavelLanguageSelectionCmd().Run(), f => { choose(f); f.DialogResult = DialogResult.OK; });
                    // Only OK stores the chosen language.
                    Assert.Equal(other, DorsavelGeneralDll.GetApplicationLanguage());
                }, typeof(DORSAVEL.XCT.XCT));
            }
            finally
            {
                DorsavelGeneralDll.SetApplicationLanguage(before);
            }
        }
    }
}
