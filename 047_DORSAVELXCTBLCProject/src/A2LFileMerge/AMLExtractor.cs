/*
 * Finds the first A2ML block in A2L text, collapses its whitespace and lists each quoted struct
 * name found after the IF_DATA union header, skipping each struct body by counting braces. The
 * static RemoveAML works on raw A2L text and cuts out the first struct definition with a given
 * name, including one character after its closing brace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DORSAVEL.XCT.BLC.Project.A2LFileMerge
{
    public class AMLExtractor
    {
        private string _amlContent;
        /// <summary>
        /// The matching code relies on this exact single-spaced text. AMLExtractor collapses
        /// whitespace before comparing, while A2LFileMergePreparation compares it against raw
        /// trimmed lines.
        /// </summary>
        public static readonly string StartTag = "block \"IF_DATA\" taggedunion if_data";


        public AMLExtractor(string a2lContent)
        {
            var matchAmlBlock = Regex.Match(a2lContent, @"/begin A2ML.*?/end A2ML", RegexOptions.Singleline);
            if (matchAmlBlock.Success)
            {
                // Clean up whitespaces
                _amlContent = Regex.Replace(matchAmlBlock.Value, @"\s+", " ");
            }
        }

        public string[] GetAmlNames()
        {
            var amlNames = new List<string>();
            if (_amlContent != null)
            {
                var startIndex = _amlContent.IndexOf(StartTag);
                if (startIndex < 0)
                    return amlNames.ToArray();
                var index = startIndex + StartTag.Length;

                var cancel = false;
                while (!cancel)
                {
                    // _amlContent is shortened on each iteration, so the next search starts just
                    // after the previous struct's closing brace. A later call on the same instance
                    // searches only what is left.
                    _amlContent = _amlContent.Substring(index);

                    var matchAml = Regex.Match(_amlContent, "\"[a-zA-Z0-9_]+\" struct {");
                    if (!matchAml.Success)
                    {
                        cancel = true;
                    }
                    else
                    {
                        amlNames.Add(GetAmlName(matchAml));
                        index = matchAml.Index + matchAml.Length;
                        // Skip aml contents
                        index = GetClosingBracketPosition(_amlContent, index);
                    }
                }
            }

            return amlNames.ToArray();
        }

        private static int GetClosingBracketPosition(string content, int pos)
        {
            // The count starts at 1 because the caller passes a position just after an opening
            // brace. The returned index is just past the matching "}". For example, from "a { b }
            // } c" at 0 the count goes 2, 1, 0, ending after the second "}".
            var bracketsCount = 1;
            while (bracketsCount > 0)
            {
                var open = content.IndexOf("{", pos);
                if (open == -1)
                    open = content.Length;

                var close = content.IndexOf("}", pos);
                if (close == -1)
                    close = content.Length;

                if (open < close)
                {
                    bracketsCount++;
                    pos = open + 1;
                }
                else
                {
                    bracketsCount--;
                    pos = close + 1;
                }
            }
            return pos;
        }

        private static string GetAmlName(Match match)
        {
            return match.Value.Replace("\"", "").Replace(" struct {", "");
        }

        public static string RemoveAML(string a2lContent, string amlName)
        {
            var amlStart = "\"" + amlName + @"""\s+struct\s+{";

            var matchAml = Regex.Match(a2lContent, amlStart);

            if (matchAml.Success)
            {
                // The +1 skips one character past "{" before counting.
                var index = matchAml.Index + matchAml.Length + 1;

                var classCloseIndex = GetClosingBracketPosition(a2lContent, index);

                // classCloseIndex already points past "}", so the +1 also removes the next
                // character. In "\"X\" struct { a; };" the removal runs from the quote through the
                // ";".
                var structLength = classCloseIndex - matchAml.Index + 1;

                a2lContent = a2lContent.Remove(matchAml.Index, structLength);
            }

            return a2lContent;
        }
    }
}
