using System.Collections.Generic;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// Default highlighter based on default log structure - no highlights
    /// </summary>
    public class DefaultLogHighlighter : ILogHighlighter
    {
        static public HighlightColor Default { get; } = new HighlightColor(); // no highlight

        /// <summary>
        /// The entry is ignored, and every row gets the same shared instance.
        /// </summary>
        public HighlightColor GetHighlight(IEnumerable<KeyValuePair<string,string>> entry)
        {
            return Default;
        }
    }
}
