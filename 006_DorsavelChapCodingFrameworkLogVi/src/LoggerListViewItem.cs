/*
 * A list view row for one log line that carries its mark, selection, source line ID and current
 * and previous highlight colors. TruncateForDisplay makes a copy of the row with long cells
 * shortened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// This class carries the highlight colors and the marking
    /// and selection state of a log line.
    /// </summary>
    [Serializable]
    public class LoggerListViewItem : ListViewItem
    {
        public HighlightColor PreviousHighlight { get; set; } = new HighlightColor();
        public LoggerListViewItem(string[] items) : base(items) { }
        public IEnumerable<string> DataSource => SubItems.Cast<ListViewItem.ListViewSubItem>().Select(item => item.Text);

        public bool IsMarked { get; set; }
        public int RawLineID { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Reading builds a new HighlightColor from the row's own colors. Setting ignores
        /// null-or-empty values and keeps any color that is given as Color.Empty unchanged.
        /// </summary>
        public HighlightColor CurrentHighlight
        {
            get { return new HighlightColor { ForeColor = ForeColor, BackColor = BackColor }; }
            set
            {
                if(!HighlightColor.IsNullOrEmpty(value))
                {
                    ForeColor = value.ForeColor == Color.Empty? ForeColor : value.ForeColor;
                    BackColor = value.BackColor == Color.Empty? BackColor : value.BackColor;
                }
            }
        }

        private static string TruncateForDisplay(string text)
        {
            // Text longer than 259 characters is cut to 256 plus three dots, so the result is 259
            // characters long; for example, 300 characters become 259.
            if (text.Length > 259) text = text.Substring(0, 256) + "...";
            return text;
        }

        /// <summary>
        /// Builds the copy from the truncated sub-item texts, then sets Text and copies the mark,
        /// line ID and both highlights; IsSelected keeps its default of false.
        /// </summary>
        public LoggerListViewItem TruncateForDisplay() =>
            new LoggerListViewItem(
                    (from subitem in SubItems.Cast<ListViewItem.ListViewSubItem>()
                    select TruncateForDisplay(subitem.Text)).ToArray())
            {
                Text = Text,
                IsMarked = IsMarked,
                RawLineID = RawLineID,
                PreviousHighlight = PreviousHighlight,
                CurrentHighlight = CurrentHighlight
            };
    }
}
