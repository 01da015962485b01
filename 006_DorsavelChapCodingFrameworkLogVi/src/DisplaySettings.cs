/*
 * Display options: a highlights-only flag and a highlighter that defaults to adding none.
 */
namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    public class DisplaySettings
    {
        public bool ShowHighlightsOnly { get; set; }
        public ILogHighlighter Highlighter { get; set; } = new DefaultLogHighlighter();
    }
}
