using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dorsavel.Chap.CodingFramework.LogViewerCL;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    public class LoggerListView : ListView
    {
        private MultiLogHandler m_LogHandler;
        private DisplaySettings m_Settings;
        private List<LoggerListViewItem> m_LineBuffer;
        private int m_actIndex;
        private readonly FieldInfo _internalVirtualListSizeField;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

        // Table CTableCategory
        private CTableCategory m_tblCat = new CTableCategory();

        // Table CTableAttribute
        private CTableAttribute m_tblAtt = new CTableAttribute();

        // Reference time
        private int m_refTimeIndex = -1;
        private static readonly HighlightColor _referenceTime = new HighlightColor()
            { ForeColor = Color.White, BackColor = Color.Black };
        private static readonly HighlightColor _marked = new HighlightColor()
            { ForeColor = Color.Blue, BackColor = Color.Empty };
        private readonly ToolTip m_tooltip = new ToolTip();

        public LoggerListView() : base()
        {
            _internalVirtualListSizeField =
                typeof(ListView).GetField("virtualListSize", BindingFlags.Instance | BindingFlags.NonPublic);

            AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            AllowColumnReorder = true;
            DoubleBuffered = true;
            FullRowSelect = true;
            MultiSelect = true;
            Name = "loggerListViewLogger";
            TabIndex = 0;
            UseCompatibleStateImageBehavior = false;
            View = View.Details;
            VirtualMode = true;
            ItemSelectionChanged += localItemSelectionChanged;
            LoggerEventHandler manager = new LoggerEventHandler();
            manager.MouseMove += LoggerMouseMove;
            manager.MouseLeave += LoggerMouseLeave;
            manager.MouseWheel += LoggerMouseWheel;
            manager.AddControl(this);
            manager.StartListening();
        }

        private void LoggerMouseMove(Control control)
        {
            Point local = control.PointToClient(Cursor.Position);
            ListView view = (ListView)control;
            ListViewHitTestInfo info = view.HitTest(local.X, local.Y);
            if (view.Visible && info.Item != null && info.SubItem != null)
            {
                Rectangle mouse = new Rectangle(local.X, local.Y, 1, 1);
                int messageIndex = m_LogHandler.Attributes.GetUsedLabelIndex("Message");
                Rectangle itemBounds = messageIndex < 0 ? new Rectangle(0, 0, 0, 0) : info.Item.SubItems[messageIndex].Bounds;

                if (mouse.IntersectsWith(itemBounds))
                {
                    int rawlineId = ((LoggerListView)view).m_LineBuffer[info.Item.Index].RawLineID;
                    string tooltip = m_LogHandler.LineData.GetTooltip(rawlineId);

                    local.Offset(4, 4);

                    m_tooltip.Show(tooltip, info.Item.ListView, local.X, local.Y, 200000);
                }
                else
                {
                    m_tooltip.Hide(view);
                }
            }
            else
            {
                m_tooltip.Hide(view);
            }
        }

        private void LoggerMouseLeave(Control control)
        {
            m_tooltip.Hide(control);
        }

        private void LoggerMouseWheel(Control control)
        {
            m_tooltip.Hide(control);
        }

        public void Initialize(MultiLogHandler theLogHandler)
        {
            m_LogHandler = theLogHandler;
        }

        public string ToString(int index)
        {
            return string.Join("\t", m_LineBuffer[index].DataSource);
        }

        private int GetCategoryIndex() => FindItemLabelIndexFromHashTable("cat");
        private int GetThreadIndex() => FindItemLabelIndexFromHashTable("thd");
        private int GetMessageIndex() => FindItemLabelIndexFromHashTable("cdata");
        private int FindItemLabelIndexFromHashTable(string itemName)
        {
            string label = m_tblAtt.GetLabel(itemName);
            if (label != null)
            {
                for (int loop = 0; loop < m_LogHandler.Attributes.Count; loop++)
                {
                    if (label == (string)m_LogHandler.Attributes.Labels[loop])
                    {
                        return loop;
                    }
                }
            }
            return -1;
        }

        public DateTime ToTime(int index)
        {
            DateTime retNoTime = new DateTime();

            if (index >= m_LineBuffer.Count)
            {
                return retNoTime;
            }
            try
            {
                int idxTime = m_LogHandler.Attributes.GetUsedLabelIndex("Timestamp");
                if (idxTime >= 0 && idxTime < m_LineBuffer[index].SubItems.Count)
                {
                    DateTime.TryParse(m_LineBuffer[index].SubItems[idxTime].Text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out retNoTime);
                }
                return retNoTime;
            }
            catch (NullReferenceException) {/*should never happen but can if no time can be found */}
            catch (ArgumentOutOfRangeException) {/*ok idxTime can be negative - thats okay - return default time*/ }
            return retNoTime;
        }

        public int RefTimeIndex
        {
            get => m_refTimeIndex;
            set
            {
                if (m_LineBuffer != null && value < m_LineBuffer.Count)
                {
                    if (-1 != m_refTimeIndex && m_refTimeIndex < m_LineBuffer.Count)
                    {
                        m_LineBuffer[m_refTimeIndex].CurrentHighlight = m_LineBuffer[m_refTimeIndex].PreviousHighlight;
                        RedrawItems(m_refTimeIndex, m_refTimeIndex, true);
                    }
                    if (value > -1)
                    {
                        m_LineBuffer[value].PreviousHighlight = m_LineBuffer[value].CurrentHighlight;
                        m_LineBuffer[value].CurrentHighlight = _referenceTime;
                        RedrawItems(value, value, true);
                    }
                    m_refTimeIndex = Math.Max(value, -1);
                }
            }
        }

        private IEnumerable<int> RetrieveCurrentlySelectedLineIDs() => SelectedIndices.Cast<int>()
            .Where(index => m_LineBuffer.Count > index)
            .Select(index => m_LineBuffer[index].RawLineID)
            .ToArray();

        private void AddLine(int indexCategory, int indexMessage, int indexThreadId, int columnIndexHashNumber)
        {
            if (m_LogHandler.LineData.ValidFilterPos())
            {
                List<string> data = m_LogHandler.LineData.GetPosListAllColumns();

                var highlight = m_Settings.Highlighter.GetHighlight(new[]
                {
                    new KeyValuePair<string, string>("cdata", indexMessage >= 0 ? data[indexMessage] : string.Empty),
                    new KeyValuePair<string, string>("thd", indexThreadId >= 0 ? data[indexThreadId] : string.Empty),
                    new KeyValuePair<string, string>("cat", indexCategory >= 0 ? data[indexCategory] : string.Empty),
                });

                if (m_Settings.ShowHighlightsOnly && HighlightColor.IsNullOrEmpty(highlight))
                {
                    return;
                }

                LoggerListViewItem item = new LoggerListViewItem(m_LogHandler.LineData.GetPosList().ToArray());
                item.RawLineID = m_LogHandler.LineData.ActiveLineIndex;
                item.CurrentHighlight = highlight;
                if (-1 != columnIndexHashNumber)
                {
                    item.SubItems[columnIndexHashNumber].Text = item.RawLineID.ToString("d6");
                }

                m_LineBuffer.Add(item);
            }
        }

        private void ApplySelectionToLines(IEnumerable<int> selectedIds)
        {
            if (selectedIds == null)
            {
#if DEBUG
                Debug.WriteLine("SelectedIds were null");
#endif
                return;
            }

            foreach (int idx in selectedIds)
            {
                LoggerListViewItem selLine = m_LineBuffer.OrderBy(x => x.RawLineID).LastOrDefault(x => x.RawLineID <= idx);

                if (selLine == null)
                {
#if DEBUG
                        Debug.WriteLine($"Selected line is null");
#endif
                    continue;
                }

                int actualIndex = m_LineBuffer.IndexOf(selLine);

                if (-1 == actualIndex || Items.Count <= actualIndex)
                {
#if DEBUG
                        Debug.WriteLine($"Couldn't find seleced line in visual representation - idx: {idx} selLine.RawId {selLine.RawLineID} actIdx {actualIndex} ");
#endif
                    continue;
                }

                SelectedIndices.Add(actualIndex);
            }
        }
        private ViewState SaveViewState() => new ViewState
        {
            ColumnWidths = Columns.Cast<ColumnHeader>().ToDictionary(value => value.Text, value => value.Width),
            SelectedIDs = RetrieveCurrentlySelectedLineIDs()
        };

        private class ViewState
        {
            public IDictionary<string, int> ColumnWidths { get; set; }
            public IEnumerable<int> SelectedIDs { get; set; }
        }

        private void ApplyViewState(ViewState state)
        {
            IEnumerable<ColumnHeader> columns = Columns.OfType<ColumnHeader>();
            foreach (KeyValuePair<string, int> entry in state.ColumnWidths)
            {
                ColumnHeader col = columns.FirstOrDefault(value => value.Text == entry.Key);
                if (col != null)
                {
                    col.Width = entry.Value;
                }
            }

            ApplySelectionToLines(state.SelectedIDs);
        }

        public void UpdateLines(bool resetColumns, bool resetData)
        {
            BeginUpdate();

            int indexTheCategory = GetCategoryIndex();
            int indexTheMessage = GetMessageIndex();
            int indexTheThread = GetThreadIndex();
            int indexTheHashNumber = m_LogHandler.Attributes.GetUsedLabelIndex("#");  // Look up "#" parameter

            ViewState oldState = SaveViewState();

            //reset column heads if required
            if (resetColumns)
            {
                Columns.Clear(); // Clear() in virtual mode: items come from the buffer; Mono refuses Items.Clear() there
                SelectedIndices.Clear();
            }

            if (resetData)
            {
                m_LineBuffer = new List<LoggerListViewItem>();

                //goto the first position in the filter set
                m_LogHandler.LineData.ResetPos();
            }

            //walk through the filter set and add the lines to the display
            do
            {
                AddLine(indexTheCategory, indexTheMessage, indexTheThread, indexTheHashNumber);
            } while (m_LogHandler.LineData.NextPos()); //this moves to the next valid item or returns false if we are at the end



            if (resetData && 1 < m_LogHandler.InputFiles.Count)
            {
                // sort after time if we have more than one file 
                int indexTime = m_LogHandler.Attributes.UsedLabels.IndexOf("Timestamp");
                OrderBy(indexTime);
                // update the hashIndex
                if (indexTheHashNumber != -1)
                {
                    for (int lineCount = 0; lineCount < m_LineBuffer.Count; lineCount++)
                    {
                        m_LineBuffer[lineCount].SubItems[indexTheHashNumber].Text = lineCount.ToString("d6");
                    }
                }
            }


            if (m_LineBuffer != null)
            {
                SetVirtualListSize(m_LineBuffer.Count);
            }

            if (resetColumns)
            {
                // add in the columns
                for (int loop = 0; loop < m_LogHandler.Attributes.UsedCount; loop++)
                {
                    Columns.Add((string)m_LogHandler.Attributes.UsedLabels[loop], -1, HorizontalAlignment.Left);
                }

                AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }

            ApplyViewState(oldState);

            EndUpdate();
        }

        public void Reconfigure(DisplaySettings theSettings)
        {
            m_Settings = theSettings;

            UpdateLines(true, true);
        }

        private static bool SubItemContains(ListViewItem item, string sFind)
        {
            if (string.IsNullOrEmpty(sFind))
            {
                return false;
            }
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>()
                .Any(subItem => subItem.Text.IndexOf(sFind, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            base.OnRetrieveVirtualItem(e);
            e.Item = m_LineBuffer[e.ItemIndex].TruncateForDisplay();
        }

        private void localItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            m_actIndex = e.ItemIndex;
        }

        public void FindNext(string textToFind)
        {
            for (int i = 0; i < m_LineBuffer.Count - 1; i++)
            {
                int j = (m_actIndex + 1 + i) % m_LineBuffer.Count;  // Search in the whole list
                if (SubItemContains(m_LineBuffer[j], textToFind))
                {
                    SelectedIndices.Remove(m_actIndex);
                    m_actIndex = j;
                    SelectedIndices.Add(m_actIndex);
                    EnsureVisible(m_actIndex);
                    break;
                }
            }
        }

        public void ToggleMarker()
        {
            if (m_LineBuffer != null && m_actIndex < m_LineBuffer.Count && m_actIndex >= 0)
            {
                LoggerListViewItem item = m_LineBuffer[m_actIndex];

                if (!item.IsMarked)
                {
                    item.PreviousHighlight = item.CurrentHighlight;
                    item.CurrentHighlight = _marked;
                    item.IsMarked = true;
                }
                else
                {
                    item.CurrentHighlight = item.PreviousHighlight;
                    item.IsMarked = false;
                }
            }
        }

        public void GotoNextMarker()
        {
            for (int i = 0; i < m_LineBuffer.Count - 1; i++)
            {
                int j = (m_actIndex + 1 + i) % m_LineBuffer.Count; // Search in the whole list
                if (m_LineBuffer[j].IsMarked)
                {
                    SelectedIndices.Remove(m_actIndex);
                    m_actIndex = j;
                    SelectedIndices.Add(m_actIndex);
                    EnsureVisible(m_actIndex);
                    break;
                }
            }
        }

        public void EnsureLineIdVisible(long id)
        {
            List<LoggerListViewItem> helperList = new List<LoggerListViewItem>(m_LineBuffer);
            // sort becaue the line buffer might not be sorted by line number
            helperList.Sort((LoggerListViewItem A, LoggerListViewItem B) =>
            {
                return string.Compare(A.Text, B.Text);
            });


            LoggerListViewItem selectLine = null;
            for (int i = helperList.Count - 1; i >= 0; i--)
            {
                if (int.Parse(helperList[i].Text) <= id)
                {
                    selectLine = helperList[i];
                    break;
                }
            }

            SelectedIndices.Clear();
            for (int i = 0; i < m_LineBuffer.Count; i++)
            {
                LoggerListViewItem item = m_LineBuffer[i];
                if (selectLine != null && item.Text == selectLine.Text)
                {
                    FocusedItem = item;
                    SelectedIndices.Add(i);
                    EnsureVisible(i);
                }
            }
        }

        private IntPtr SendMessage(int msg, int wparam, int lparam)
        {
            return SendMessage(new HandleRef(this, Handle), msg, wparam, lparam);
        }

        public void SetVirtualListSize(int size)
        {
            if (size < 0)
            {
                throw new ArgumentException("ListViewVirtualListSizeInvalidArgument");
            }
            if (_internalVirtualListSizeField != null) _internalVirtualListSizeField.SetValue(this, size); else VirtualListSize = size; //this is the magic trick... (Mono has no such field: the property sets the size)
            if (IsHandleCreated && VirtualMode && !DesignMode)
            {
                SendMessage(4143, size, 2);
            }
        }

        public void OrderBy(int columnIndex)
        {
            if (columnIndex < 0)
            {
                return;
            }

            m_LineBuffer.ForEach(logEntry => logEntry.IsSelected = false);

            foreach (int index in SelectedIndices.Cast<int>())
            {
                if (index < m_LineBuffer.Count)
                {
                    m_LineBuffer[index].IsSelected = true;
                }
            }

            m_LineBuffer.Sort(delegate (LoggerListViewItem a, LoggerListViewItem b)
            {
                int i = (columnIndex < a.SubItems.Count).CompareTo(columnIndex < b.SubItems.Count);
                if (0 == i && columnIndex < a.SubItems.Count)
                {
                    i = String.Compare(a.SubItems[columnIndex].Text, b.SubItems[columnIndex].Text, StringComparison.Ordinal);
                    if (0 == i)
                    {
                        i = String.Compare(a.SubItems[0].Text, b.SubItems[0].Text, StringComparison.Ordinal);
                    }
                }
                return i;
            }
            );

            SelectedIndices.Clear();
            for (int index = 0; index < m_LineBuffer.Count; index++)
            {
                if (m_LineBuffer[index].IsSelected)
                {
                    SelectedIndices.Add(index);
                }
            }

            this.Refresh();
        }
    }
}
