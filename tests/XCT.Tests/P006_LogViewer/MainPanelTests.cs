/*
 * Drives the MainPanel log viewer through its private event handlers, which are called by
 * reflection, and checks the merged list built from generated log files. Each test gets its own
 * temp directory and panel, created in the constructor and disposed in Dispose, and runs its steps
 * on the shared UI thread. Files are dropped onto the form and options are changed, then Apply
 * rebuilds the list. Rows are read through LoggerListView.ToString, one per virtual row. The
 * registry tests restore the logger settings they change in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using Dorsavel.Chap.CodingFramework.LogViewerGui;
using Xunit;

namespace XCT.Tests.P006_LogViewer
{
    /// <summary>
    /// The tests are in the shared collection because the panel reads and writes the logger
    /// configuration.
    /// </summary>
    [Collection("BaseLogging")]
    public class MainPanelTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own directory, which Dispose deletes together with its
        /// files.
        /// </summary>
        private readonly string _dir = LogFiles.NewDir();
        private MainPanel _panel;

        public MainPanelTests()
        {
            // The form is created on the UI thread, where every later call on it also runs.
            UiThread.Run(() => _panel = new MainPanel());
        }

        public void Dispose()
        {
            UiThread.Run(() => _panel.Dispose());
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Finds the field whether it is public or not; an unknown name gives a null reference
        /// exception.
        /// </summary>
        private T Get<T>(string field) => (T)typeof(MainPanel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_panel);
        private object Call(string method, params object[] args) => typeof(MainPanel).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_panel, args);
        private LoggerListView List => Get<LoggerListView>("listViewLogger");
        /// <summary>
        /// Each row is one tab-separated string of its cells, and the tests take the last cell as
        /// the message.
        /// </summary>
        private string[] Rows => Enumerable.Range(0, List.VirtualListSize).Select(List.ToString).ToArray();

        /// <summary>Drops the files onto the window, as the user does.</summary>
        private void Drop(params string[] files)
        {
            // Reading Handle makes sure the native list control exists before the drop.
            Assert.NotEqual(IntPtr.Zero, List.Handle);
            var data = new DataObject(DataFormats.FileDrop, files);
            // The handler gets the file names in FileDrop format with Copy effects, as it would
            // from a real drag.
            Call("CMainPanel_DragDrop", _panel, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        /// <summary>Marks the options changed and rebuilds the list, as switching back to the Viewer tab does.</summary>
        private void Apply()
        {
            // The options-changed event runs first, then UpdateListView rebuilds the list from the
            // changed options.
            Call("LoggerOptionsChangedEvent", _panel, EventArgs.Empty);
            Call("UpdateListView");
        }

        [Fact]
        public void DroppedFilesAreMergedIntoOneListWithAColumnPerAttribute()
        {
            UiThread.Run(() =>
            {
                // a.log holds entries 1 to 3 and b.log entries 1 to 2. Entries with the same
                // number share a timestamp, so the merged list alternates between the files, with
                // a.log's entry first on equal times.
                Drop(LogFiles.Write(_dir, "a.log", "ModA", 3, new[] { 3 }), LogFiles.Write(_dir, "b.log", "ModB", 2, new[] { 1 }));

                Assert.Equal(5, List.VirtualListSize);
                // The columns follow the entry attributes: n, t, the source file, pro, mod, thd,
                // loc, cat, then the message.
                Assert.Equal(new[] { "#", "Timestamp", "Logfile", "Process", "Module", "Thread", "Location", "Category", "Message" },
                    List.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] { "ModA text 1", "ModB text 1", "ModA text 2", "ModB text 2", "ModA text 3" }, Rows.Select(r => r.Split('\t').Last()));
                // Row 1 is b.log's first entry, which has category 1.
                Assert.Contains("(1) Error", Rows[1]);
            });
        }

        [Fact]
        public void RemovingAMergedFileDropsItsEntriesAndTheTitlesCount()
        {
            UiThread.Run(() =>
            {
                string a = LogFiles.Write(_dir, "a.log", "ModA", 3, new[] { 3 });
                Drop(a, LogFiles.Write(_dir, "b.log", "ModB", 2, new[] { 3 }));
                // With two files, the title names the first one and counts the rest.
                Assert.Equal(a + " (+1 others) - LogViewer", _panel.Text);

                // LogFile(s) tab: b.log selected, Remove, then back to the Viewer tab.
                var files = Get<ListView>("listViewFilesMerge");
                Assert.NotEqual(IntPtr.Zero, files.Handle);
                files.Items.Cast<ListViewItem>().Single(i => i.Text == "b.log").Selected = true;
                // Remove acts on the items selected in the files list.
                Call("btRemoveMerge_Click", _panel, EventArgs.Empty);
                Apply();
                Assert.Equal(new[] { "a.log" }, files.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(new[] { "ModA text 1", "ModA text 2", "ModA text 3" }, Rows.Select(r => r.Split('\t').Last()));
                Assert.Equal(a + " - LogViewer", _panel.Text);
            });
        }

        [Fact]
        public void CategoryModuleAndColumnFiltersHideWhatIsUnchecked()
        {
            UiThread.Run(() =>
            {
                // In a.log, cats[i % 2] gives entries 1 and 3 category 1 and entries 2 and 4
                // category 3. Both of b.log's entries have category 3.
                Drop(LogFiles.Write(_dir, "a.log", "ModA", 4, new[] { 3, 1 }), LogFiles.Write(_dir, "b.log", "ModB", 2, new[] { 3 }));
                var panel = _panel.m_Logger;
                panel.Modules.SetStatus("ModB", false);
                panel.Categories.SetStatus("(1) Error", false);
                panel.Attributes.SetStatus("Location", false);
                Apply();
                // Hiding ModB removes its 2 entries, and hiding category 1 removes a.log's entries
                // 1 and 3, which leaves entries 2 and 4.
                Assert.Equal(2, List.VirtualListSize);
                Assert.DoesNotContain("Location", List.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.All(Rows, r => Assert.Contains("(3) Info", r));

                // The checked lists write their state back through the handler the panel wires to them.
                var modules = Get<CheckedListBox>("cLBxModule");
                modules.SetItemChecked(modules.Items.IndexOf("ModB"), true);
                // The list box is passed as sender, as it is when the panel wires the handler to
                // it.
                Call("LoggerCategoriesChangedEvent", modules, EventArgs.Empty);
                Apply();
                // ModB's 2 entries come back while category 1 stays hidden, so 2 + 2 rows remain.
                Assert.Equal(4, List.VirtualListSize);
            });
        }

        [Fact]
        public void HighlightsColourErrorsAndOwnRulesAndCanHideTheRest()
        {
            UiThread.Run(() =>
            {
                // With cats[i % 4], entries 1 to 4 get categories 1, 2, 3 and 3. Row 0 is the only
                // category 1 line, and row 1 is category 2.
                Drop(LogFiles.Write(_dir, "a.log", "ModA", 4, new[] { 3, 1, 2, 3 }));
                Get<CheckBox>("checkHighlightErrors").Checked = true;
                Get<CheckBox>("checkHighlightWarnings").Checked = false;
                var rule = Get<HighlightManagementPanel>("pnlHighlights").Highlights.First();
                // Matches entry 4's message "ModA text 4" even though the letter case differs.
                rule.Criteria = "TEXT 4";
                rule.Highlight = new HighlightColor { BackColor = Color.Lime };
                Apply();
                Assert.Equal(Color.Red, List.Items[0].BackColor);                  // the error line
                Assert.Equal(List.Items[2].BackColor, List.Items[1].BackColor);    // warnings are not highlighted
                Assert.Equal(Color.Lime, List.Items[3].BackColor);                 // own rule on the message, any case

                Get<CheckBox>("checkHighlightsOnly").Checked = true;
                Apply();
                // Only the two coloured rows stay: the error line and the row that matches the
                // rule.
                Assert.Equal(2, List.VirtualListSize);
            });
        }

        [Fact]
        public void MarkersFindReferenceTimeAndGoToLineMoveTheSelection()
        {
            UiThread.Run(() =>
            {
                // Six entries fill rows 0 to 5, so row 4 holds entry 5.
                Drop(LogFiles.Write(_dir, "a.log", "ModA", 6, new[] { 3 }));
                List.EnsureLineIdVisible(4);
                Assert.Equal(new[] { 4 }, List.SelectedIndices.Cast<int>());

                Call("setStartRefTime", _panel, EventArgs.Empty);
                Assert.Equal(4, List.RefTimeIndex);
                // Entries are written 1 s apart starting from 08:00:00, so entry 5 is at 08:00:05.
                Assert.StartsWith("Reference: 08:00:05", Get<ToolStripStatusLabel>("toolStripStatusLabelInfo").Text);

                Get<ToolStripTextBox>("FindTexttoolStripTextBox").Text = "text 2";
                Call("findToolStripMenuItem_Click", _panel, EventArgs.Empty);
                // Only entry 2, in row 1, contains "text 2".
                Assert.Equal(new[] { 1 }, List.SelectedIndices.Cast<int>());

                Call("toogleMarker_Click", _panel, EventArgs.Empty);   // marks line 1
                List.EnsureLineIdVisible(3);
                // The only marker, on row 1, lies above row 3, so the search for the next marker
                // goes back to the start.
                Call("gotoNextMarkerToolStripMenuItem_Click", _panel, EventArgs.Empty);
                Assert.Equal(new[] { 1 }, List.SelectedIndices.Cast<int>());
            });
        }

        [Fact]
        public void GoToLineAndReferenceTimeWorkAfterFilteringHidesLines()
        {
            UiThread.Run(() =>
            {
                // With cats[i % 2], entries 1, 3 and 5 (rows 0, 2 and 4) have category 1.
                Drop(LogFiles.Write(_dir, "a.log", "ModA", 6, new[] { 3, 1 }));
                List.EnsureLineIdVisible(5);
                Call("setStartRefTime", _panel, EventArgs.Empty);
                Assert.Equal(5, List.RefTimeIndex);

                _panel.m_Logger.Categories.SetStatus("(1) Error", false);   // hides lines 0, 2 and 4
                Apply();
                Assert.Equal(3, List.VirtualListSize);
                List.EnsureLineIdVisible(0);
                Assert.Empty(List.SelectedIndices);
                List.RefTimeIndex = 0;
                Assert.Equal(0, List.RefTimeIndex);
            });
        }

        [Fact]
        public void ReloadAndAutoReloadAddWhatWasAppended()
        {
            UiThread.Run(() =>
            {
                // The first write uses first = 1, so the file starts with a byte-order mark.
                string file = LogFiles.Write(_dir, "a.log", "ModA", 2, new[] { 3 });
                Drop(file);
                // This adds entries 3 to 5. Since first is not 1, no second byte-order mark is
                // written in the middle of the file.
                LogFiles.Write(_dir, "a.log", "ModA", 3, new[] { 3 }, first: 3);
                Call("reloadToolStripMenuItem_Click", _panel, EventArgs.Empty);
                // A manual reload gives 2 + 3 entries.
                Assert.Equal(5, List.VirtualListSize);

                Get<CheckBox>("chkAutoreload").Checked = true;
                // Ticking the box starts the timer, and the Tick handler is then called directly
                // instead of waiting for it.
                Assert.True(Get<Timer>("timerReload").Enabled);
                LogFiles.Write(_dir, "a.log", "ModA", 1, new[] { 3 }, first: 6);
                Call("timerReload_Tick", _panel, EventArgs.Empty);
                Assert.Equal(6, List.VirtualListSize);
            });
        }

        [Fact]
        public void ClickOnAColumnSortsByIt()
        {
            UiThread.Run(() =>
            {
                // With cats[i % 4], entries 1 to 4 get categories 1, 2, 0 and 3, so the column
                // starts out unsorted.
                Drop(LogFiles.Write(_dir, "a.log", "ModA", 4, new[] { 3, 1, 2, 0 }));
                int category = List.Columns.Cast<ColumnHeader>().Single(c => c.Text == "Category").Index;
                Call("listViewLogger_ColumnClick", List, new ColumnClickEventArgs(category));
                // The first three characters of each Category cell are the number in parentheses.
                Assert.Equal(new[] { "(0)", "(1)", "(2)", "(3)" }, Rows.Select(r => r.Split('\t')[category].Substring(0, 3)));
            });
        }

        [Fact]
        public void SettingsAreKeptInLogViewerIniBetweenRuns()
        {
            UiThread.Run(() =>
            {
                string file = LogFiles.Write(_dir, "a.log", "ModA", 2, new[] { 3 });
                Drop(file);
                Get<CheckBox>("checkHighlightWarnings").Checked = true;
                Get<HighlightManagementPanel>("pnlHighlights").Highlights.First().Criteria = "keep me";
                // Closing the form stores the files, highlight options and rules in LogViewer.ini,
                // and a new panel reads them back.
                Call("CMainPanel_FormClosing", _panel, new FormClosingEventArgs(CloseReason.UserClosing, false));

                using (var next = new MainPanel())
                {
                    Assert.Equal(new[] { file }, next.m_Logger.InputFiles);
                    Assert.True(next.m_Logger.LogViewSettings.warning.Used);
                    Assert.Contains(next.m_Logger.LogViewSettings.highlights, h => h.Text == "keep me");
                }
            });
        }

        [Fact]
        public void RegistryTabWritesTheLoggerSettings()
        {
            UiThread.Run(() =>
            {
                var flush = Get<NumericUpDown>("nUDFlushLevel");
                decimal before = flush.Value;
                try
                {
                    flush.Value = before + 2;
                    // The change is written at once, and a new handler reads it back.
                    Assert.Equal((int)before + 2, new CLogRegistryHandler().FlushLevel);
                    Get<RadioButton>("rBModule").Checked = true;
                    Assert.True(new CLogRegistryHandler().FilterType.TypeModule);
                }
                finally
                {
                    // Puts back the shared logger settings for the tests that follow.
                    flush.Value = before;
                    Get<RadioButton>("rBCategory").Checked = true;
                }
            });
        }

        [Fact]
        public void RegistryTabWritesACategoryMaskWithTheTopBitSet()
        {
            UiThread.Run(() =>
            {
                var mask = Get<NumericUpDown>("nCategoryMask");
                decimal before = mask.Value;
                try
                {
                    // The unsigned value 0xFFFFFFFF reads back as a signed 32-bit value, which is
                    // -1.
                    mask.Value = 0xFFFFFFFF;
                    Assert.Equal(-1, new CLogRegistryHandler().CategoryMask);
                }
                finally
                {
                    mask.Value = before;
                }
            });
        }
    }
}
