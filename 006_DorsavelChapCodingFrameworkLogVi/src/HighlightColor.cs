using System;
using System.Drawing;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// Fore and back colour of a highlighted log line; Color.Empty keeps the line's own colour.
    /// </summary>
    [Serializable]
    public class HighlightColor
    {
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;

        /// <summary>
        /// True for null and for a highlight that sets neither colour.
        /// </summary>
        public static bool IsNullOrEmpty(HighlightColor highlight)
        {
            return highlight == null || (highlight.ForeColor == Color.Empty && highlight.BackColor == Color.Empty);
        }
    }
}
