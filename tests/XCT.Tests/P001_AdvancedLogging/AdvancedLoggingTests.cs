/*
 * Checks that the application log pad lists logged entries and that its context menu commands
 * copy, save and clear them. The work runs in the static LogPad method, which the test names to
 * GuiApp.InDomain along with a fresh directory. LogPad opens the pad through a framework command
 * and writes two entries to the application log. It then pumps messages until the pad's list shows
 * them, and drives the Copy, Save and Clear menu items in that order. Find locates controls by
 * walking the form's control tree, and Click opens the context menu to reach an item.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.Logging;
using Solrolin.GUI.Logging.AdvancedLoggingCtrl;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;
using GuiApp = XCT.Tests.P028_SyncFusionUI.GuiApp;

namespace XCT.Tests.P001_AdvancedLogging
{
    [Collection("FrameworkApplication")]
    public class AdvancedLoggingTests
    {
        [Fact]
        public void ApplicationLogPad_ShowsEntriesAndItsContextCommandsCopySaveAndClear()
        {
            GuiApp.InDomain(GetType(), nameof(LogPad), App.NewDir());
        }

        /// <summary>
        /// Depth-first search: each child is returned if it is a T, otherwise its own subtree is
        /// searched, so the first match in control order wins; null means no control of that type
        /// exists below parent.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Opens the context menu of the control and clicks the item with the text.</summary>
        private static void Click(Control control, string text)
        {
            ContextMenuStrip strip = control.ContextMenuStrip;
            // The strip is shown before the item is looked up and its Enabled state asserted.
            strip.Show(control, 5, 5);
            ToolStripItem item = strip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
            Assert.True(item.Enabled);
            // The menu is closed before the click, so the item's action, which may open a modal
            // dialog, runs with no menu open.
            strip.Close();
            item.PerformClick();
        }

        public static void LogPad(string dir)
        {
            string saved = Path.Combine(dir, "saved.log");
            GuiApp.Run(dir, MenuPlugin, window =>
            {
                // The command opens the log pad in the main window; the entries are added after
                // the pad exists.
                SAF.New<ICommand>("Application.GUI.Commands.ShowApplicationLog").Run();
                DefaultApplicationLog.AddEntry("First entry", MessageType.Info);
                DefaultApplicationLog.AddEntry("Second entry", MessageType.Error);
                // The pad's update timer brings the entries into its list.
                AdvLoggingCtrl control = null;
                ListView list = null;
                // The assignments inside the condition fill control and list for the asserts
                // below; pumping stops once the message column of some row reads "Second entry".
                GuiApp.Pump(() => (control = Find<AdvLoggingCtrl>((Form)window)) != null &&
                    (list = Find<ListView>(control)).Items.Cast<ListViewItem>().Any(i => i.SubItems[2].Text == "Second entry"));

                Assert.True(control.Visible);
                // The column order makes sub-item index 2 the Message column that the searches
                // here rely on.
                Assert.Equal(new[] { "Level", "Time", "Message" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                string[] messages = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray();
                Assert.Contains("First entry", messages);
                Assert.Contains("Second entry", messages);

                Click(control, "Copy to clipboard");
                Assert.Contains("Second entry", Clipboard.GetText());

                // Save asks for the file name; the dialog is answered when it shows.
                Timer timer = new Timer { Interval = 300 };
                // Every 300 ms the timer looks for the newest visible form other than the main
                // window, which is the save dialog once it is open; before that the tick returns
                // and the timer keeps running.
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != window && f.Visible);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    ComboBox fileName = dialog.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    // A dialog without an editable file name box or an accept button is closed
                    // instead, so the blocking Click returns.
                    if (fileName == null || dialog.AcceptButton == null)
                    {
                        dialog.Close();
                        return;
                    }
                    fileName.Text = saved;
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                // The click blocks while the modal save dialog is open; the timer ticks are
                // handled by the dialog's own message loop.
                Click(control, "Save...");
                // Stopped here as well, for the case where no dialog ever showed.
                timer.Stop();
                Assert.Contains("First entry", File.ReadAllText(saved));

                Click(control, "Clear");
                Assert.Empty(list.Items);
            });
        }

        /// <summary>
        /// The same menu plug-in as the main window tests, so the pad's command is available.
        /// </summary>
        private static string MenuPlugin { get { return XCT.Tests.P028_SyncFusionUI.MainWindowTests.MenuPlugin; } }
    }
}
