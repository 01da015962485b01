/*
 * Drives the standard dialogs inside a separate application domain. Each [Fact] passes a static
 * method name and a fresh directory to GuiApp.InDomain. That method sets up a dialog, arms Answer,
 * then calls the blocking ShowDialog. Answer's timer fires during the modal loop, runs a check
 * against the newest visible form and closes the form if the check left it open, so ShowDialog
 * returns and the asserts can read what the check captured. Find and All walk the control tree, so
 * controls are reached without knowing the dialogs' field names. CheckReboot writes registry
 * values under HKEY_LOCAL_MACHINE and deletes its own key afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.StandardDialogs;
using Microsoft.Win32;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;
using GuiApp = XCT.Tests.P028_SyncFusionUI.GuiApp;

namespace XCT.Tests.P009_StandardDialogs
{
    /// <summary>The dialogs run in a domain of their own: kernel32 reaches the native stand-in through the config beside the assembly.</summary>
    public class StandardDialogsTests
    {
        /// <summary>Runs the check on the dialog form when it shows, then closes it unless the check did.</summary>
        private static void Answer(Action<Form> check)
        {
            // A WinForms timer ticks on the thread that pumps messages, so it can fire while
            // ShowDialog's modal loop blocks the test. The 200 ms interval only sets how often it
            // polls until the form appears.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The last visible form in OpenForms is the dialog just shown. If no form is
                // visible yet, the tick returns and the timer keeps polling.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // Stopping before the check means the check runs at most once, even if it pumps
                // messages or takes longer than one interval.
                timer.Stop();
                try
                {
                    check(form);
                }
                finally
                {
                    // Closing in finally ends the modal loop even when the check throws. If the
                    // check already closed the form, for example by clicking a button, the form is
                    // left alone.
                    if (form.Visible)
                        form.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Depth-first, pre-order search: a child is tested before its descendants, and the first
        /// match in control order wins. It returns null when nothing matches, so callers that use
        /// the result directly fail with NullReferenceException if the control is absent.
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

        [Fact]
        public void Disclaimer_ShowsTheSystemLanguageSwitchesLanguageAndOnlyAcceptGivesOk()
        {
            GuiApp.InDomain(GetType(), nameof(Disclaimer), App.NewDir());
        }

        public static void Disclaimer(string dir)
        {
            // The dialog's starting language is expected to follow LANG. The French assert on the
            // shown text depends on this.
            Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
            using (DisclaimerDialog dialog = new DisclaimerDialog())
            {
                dialog.DialogType = EApplicationDialogType.XCT;
                string shown = null, switched = null, title = null;
                Answer(form =>
                {
                    title = form.Text;
                    RichTextBox text = Find<RichTextBox>(form, t => true);
                    shown = text.Text;
                    ComboBox languages = Find<ComboBox>(form, c => true);
                    // Setting SelectedItem from code does not raise SelectionChangeCommitted,
                    // which WinForms raises only for user input. That is why the handler is
                    // invoked through reflection on the next line.
                    languages.SelectedItem = languages.Items.Cast<object>().Single(i => i.ToString() == "German");
                    // The user's choice of a language (the combo box's SelectionChangeCommitted).
                    form.GetType().GetMethod("ComboLanguageSelection_SelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { languages, EventArgs.Empty });
                    // Read after the handler ran, so it holds the text in the newly chosen
                    // language.
                    switched = text.Text;
                    // Accept is expected to set DialogResult.OK and close the form. Answer's
                    // finally then finds the form hidden and does nothing.
                    Find<Button>(form, b => b.Text == "Accept").PerformClick();
                });
                // ShowDialog blocks until the timer's check has closed the form, so the captured
                // strings can only be asserted afterwards.
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal("DORSAVEL XCT Safety Advice", title);
                Assert.Contains("Cliquez pour voir", shown);
                Assert.Contains("Klicken Sie hier", switched);
            }
            using (DisclaimerDialog dialog = new DisclaimerDialog())
            {
                dialog.DialogType = EApplicationDialogType.DORSAVEL;
                // A plain Close on a modal form yields Cancel, so leaving without Accept must not
                // give OK.
                Answer(form => form.Close());
                Assert.NotEqual(DialogResult.OK, dialog.ShowDialog());
            }
        }

        [Fact]
        public void AboutSupportAndStartupScreen_ShowTheirTexts()
        {
            GuiApp.InDomain(GetType(), nameof(AboutSupportStartup), App.NewDir());
        }

        public static void AboutSupportStartup(string dir)
        {
            using (AboutDialog about = new AboutDialog())
            {
                about.DialogType = EApplicationDialogType.INCA;
                about.SubHeadline = "Version 1.0";
                about.Content = "Licensed to the tests";
                string[] texts = null;
                string title = null;
                // All flattens every descendant, so texts of nested controls are included too.
                Answer(form => { title = form.Text; texts = All(form).Select(c => c.Text).ToArray(); });
                about.ShowDialog();
                Assert.Equal("About INCA", title);
                Assert.Contains("Version 1.0", texts);
                Assert.Contains("Licensed to the tests", texts);
            }
            using (SupportDialog support = new SupportDialog())
            {
                support.DialogType = EApplicationDialogType.ETK;
                string texts = null;
                // Joining into one string lets Contains match a contact that sits inside a longer
                // label text.
                Answer(form => texts = string.Join("|", All(form).Select(c => c.Text)));
                support.ShowDialog();
                // ETK has a contact of its own in Europe; the other regions show their default.
                Assert.Contains("support.etk@dorsavel.example", texts);
                Assert.Contains("support.usa@dorsavel.example", texts);
            }
            using (StartupScr startup = new StartupScr(EApplicationDialogType.INCA))
            {
                // Show is non-modal and returns at once. DoEvents lets pending updates be
                // processed before the form is inspected.
                startup.Show();
                startup.InformationText = "Loading plug-ins";
                startup.ProgressBarValue = 40;
                Application.DoEvents();
                // No modal loop is running here, so the form is read directly instead of through
                // Answer.
                Form form = Application.OpenForms.Cast<Form>().Last();
                Assert.True(form.Visible);
                Assert.Equal(40, Find<ProgressBar>(form, p => true).Value);
                Assert.Contains("Loading plug-ins", All(form).Select(c => c.Text));
                startup.Close();
                Assert.False(form.Visible);
            }
        }

        /// <summary>
        /// Pre-order flattening: each control is followed by all its descendants, recursively. Find
        /// stops at the first match, while this returns every control.
        /// </summary>
        private static Control[] All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        [Fact]
        public void CheckReboot_ShowsOnlyWhileTheShutdownTimeIsTheOneOfTheInstallation()
        {
            GuiApp.InDomain(GetType(), nameof(CheckReboot), App.NewDir());
        }

        public static void CheckReboot(string dir)
        {
            // A unique key per run keeps runs from sharing state. The key is removed in finally.
            string regPath = @"SOFTWARE\DORSAVEL\Test" + Guid.NewGuid().ToString("N");
            byte[] shutdown = { 1, 2, 3, 4 };
            // The system's ShutdownTime and the installation's value get identical bytes, which is
            // the case where the dialog is expected to appear.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Windows", "ShutdownTime", shutdown, RegistryValueKind.Binary);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + regPath, "STimeDuringInst", shutdown, RegistryValueKind.Binary);
            try
            {
                using (CheckRebootDialog check = new CheckRebootDialog())
                {
                    check.RegPath = regPath;
                    string message = null;
                    Answer(form =>
                    {
                        message = Find<Label>(form, l => l.Text.Contains("reboot")).Text;
                        Find<Button>(form, b => b.Text == "Reboot").PerformClick();
                    });
                    // 2 is what CheckAndShow returns once Reboot is clicked in the shown dialog.
                    // The label captured beforehand must name the application.
                    Assert.Equal(2, check.CheckAndShow());
                    Assert.Contains("INCA", message);

                    // A shutdown after the installation: no dialog.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Windows", "ShutdownTime", new byte[] { 9, 9 }, RegistryValueKind.Binary);
                    // With differing bytes CheckAndShow returns 0 and shows nothing. Answer is not
                    // armed here, so a dialog that did appear would block the test.
                    Assert.Equal(0, check.CheckAndShow());
                }
            }
            finally
            {
                // With false, no exception is thrown if the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(regPath, false);
            }
        }
    }
}
