/*
 * Picks a highlight color for a log entry by checking the specifications in order. The first one
 * whose attribute has a non-empty value in the entry, and whose predicate accepts that value,
 * decides the color. If none matches, the result is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    public class LogSpecHighlighter : ILogHighlighter
    {
        public class HighlightSpecification
        {
            public string Attribute { get; set; }
            public HighlightColor Highlight { get; set; }
            /// <summary>
            /// By default the matcher rejects every value, so a specification with no matcher never
            /// highlights.
            /// </summary>
            public Predicate<string> CriteriaMatcher { get; set; } = value => false;
        }

        public IEnumerable<HighlightSpecification> Highlights { get; set; }
            = Enumerable.Empty<HighlightSpecification>();

        public HighlightColor GetHighlight(IEnumerable<KeyValuePair<string, string>> entry)
        {
            foreach(var highlight in Highlights)
            {
                // Only the first pair with a matching key is checked. Later duplicates of that key
                // are ignored.
                string value = entry.Where(log => log.Key == highlight.Attribute)
                    .Select(log => log.Value)
                    .FirstOrDefault();

                if (!string.IsNullOrEmpty(value) && highlight.CriteriaMatcher(value))
                {
                    return highlight.Highlight;
                }
            }

            return null;
        }
    }
}
