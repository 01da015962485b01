using System.Collections.Generic;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// Gives the highlight of a log line from its attributes (name, value); null for none.
    /// </summary>
    public interface ILogHighlighter
    {
        HighlightColor GetHighlight(IEnumerable<KeyValuePair<string, string>> entry);
    }
}
