/*
 * Turns an A2L file into a template of placeholder tags. It first makes sure an A2ML block exists,
 * records the XCPplus IF_DATA version and cuts out the listed AML struct definitions. It then
 * walks the text line by line, dropping configured section paths and inserting %...% tags at fixed
 * anchor lines. A2LFileSectionPath tracks the /begin nesting and decides what to skip, while
 * A2LPanicMode swallows a skipped section's lines up to its /end. PrepareFileContent or
 * PrepareContent must run before GetResultingContent, because _lines stays null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project.A2LFileMerge
{
    public class A2LFileMergePreparation
    {
        private List<string> _lines;
        private readonly string _filePath;
        private readonly string[] _amlsToBeRemoved;
        /// <summary>
        /// Stays empty unless a "/begin IF_DATA XCPplus &lt;word&gt;" header is found; it then
        /// holds that trailing word.
        /// </summary>
        public string XcpAmlVersion { get; private set; } = string.Empty;

        private const string RegexXcpVersion = @"/begin\s+IF_DATA\s+XCPplus\s+[a-zA-Z0-9_]+";
        /// <summary>
        /// Lazy and Singleline, so it spans lines but matches only up to the first "/end A2ML".
        /// </summary>
        private const string RegexA2MLBlock = "/begin A2ML.*?/end A2ML";

        /// <summary>
        /// Each tag is written into the output as its own literal line, or two tags share a line in
        /// one case, at the anchor points chosen in PrepareContent.
        /// </summary>
        private const string TagSpecificComments = "%SpecificComments%";
        private const string TagCalibrationMethod = "%CalibrationMethod%";
        private const string TagMemorySegments = "%MemorySegments%";
        private const string TagSynchronizedDmaStim = "%SynchronizedDmaStim%";
        private const string TagBeginIfDataEtkXetk = "%BeginIfDataEtkXetk%";
        private const string TagDevices = "%Devices%";
        private const string TagTpBlob = "%TpBlob%";
        private const string TagRasters = "%Rasters%";
        private const string TagEndIfDataEtkXetk = "%EndIfDataEtkXetk%";
        private const string TagEvents = "%Events%";
        private const string TagA2ML = "%AML%";
        private const string SectionIfData = "IF_DATA";
        private const string SectionModPar = "MOD_PAR";
        private const string SectionDaq = "DAQ";

        /// <summary>
        /// An empty A2ML block whose only content is the IF_DATA union header, so the %AML% tag can
        /// still be placed after AMLExtractor.StartTag. The doubled braces produce a single "{".
        /// </summary>
        private static readonly string A2MLBlockSkeleton = $"/begin A2ML\n{AMLExtractor.StartTag} {{\n}};\n/end A2ML\n";

        private readonly A2LFileSectionPath _currentSectionPath;
        private readonly A2LPanicMode _panicMode = new A2LPanicMode();

        public A2LFileMergePreparation(string filePath, string[] sectionsToBeRemoved, string[] amlsToBeRemoved)
        {
            _filePath = filePath;
            // sectionsToBeRemoved is copied into a List by A2LFileSectionPath, so it must not be
            // null.
            _currentSectionPath = new A2LFileSectionPath(sectionsToBeRemoved);
            // A null AML list becomes empty and the removal loop does nothing.
            _amlsToBeRemoved = amlsToBeRemoved ?? new string[0];
        }

        public void PrepareFileContent()
        {
            var encoding = TextFileEncodingDetector.DetectEncoding(_filePath);
            var content = File.ReadAllText(_filePath, encoding);

            PrepareContent(content);
        }

        protected void PrepareContent(string inputText)
        {
            EnsureA2MLBlockExistence(ref inputText);
            ReadXcpAmlVersion(inputText);

            foreach (var amlName in _amlsToBeRemoved)
            {
                // Only the first struct definition with each name is removed.
                inputText = AMLExtractor.RemoveAML(inputText, amlName);
            }

            _lines = new List<string>();
            _lines.Add(TagSpecificComments);

            _currentSectionPath.Reset();

            var input = PreProcess(inputText);

            // CRLF is normalised so that splitting on '\n' leaves no trailing '\r' on lines.
            var lines = input.Replace("\r\n", "\n").Split('\n');
            foreach (var line in lines)
            {
                // While panic mode is active, each line up to and including the matching /end is
                // dropped without touching the section path.
                if (_panicMode.IsPanicMode(line))
                    continue;

                // Decisions use the trimmed, comment-stripped text, but the original line is what
                // gets written.
                var processedLine = RemoveComments(line);

                if (processedLine.StartsWith(BeginTag()))
                {
                    (string sectionName, string skipSection) = GetSectionNames(processedLine);

                    // If the current path plus this section matches a skipped path, the /begin
                    // line is dropped, and then every line up to the first one starting with "/end
                    // <name>" is dropped as well.
                    if (_currentSectionPath.SkipSubSection(sectionName))
                    {
                        _panicMode.Set(skipSection);
                        continue;
                    }

                    _currentSectionPath.Append(sectionName);
                }

                // %Events% goes just before "/end DAQ" when the exact path ".../DAQ/EVENT" is
                // listed as skipped. IsSkippedPath does no wildcard matching.
                if (processedLine.Trim().Equals(EndTag(SectionDaq)))
                {
                    var path = _currentSectionPath.AppendToPathCopy("EVENT");
                    if (_currentSectionPath.IsSkippedPath(path))
                        _lines.Add(TagEvents);
                }

                // %CalibrationMethod% and %MemorySegments% land inside MOD_PAR, just before its
                // /end line.
                var endModulePar = processedLine.StartsWith(EndTag(SectionModPar));
                if (endModulePar)
                {
                    _lines.Add(TagCalibrationMethod);
                    _lines.Add(TagMemorySegments);
                }

                // Any "/end " line pops one level, whatever its section name.
                if (processedLine.StartsWith(EndTag()))
                {
                    _currentSectionPath.Pop();
                }

                _lines.Add(line);

                // %AML% follows the IF_DATA union header line, placing it inside the A2ML block.
                if (processedLine.StartsWith(AMLExtractor.StartTag))
                {
                    _lines.Add(TagA2ML);
                }

                // After "/end MOD_PAR" this block of tags sits outside MOD_PAR, separated by blank
                // lines. %Rasters% and %EndIfDataEtkXetk% share one line.
                if (endModulePar)
                {
                    _lines.Add("");
                    _lines.Add(TagSynchronizedDmaStim);
                    _lines.Add("");
                    _lines.Add(TagBeginIfDataEtkXetk);
                    _lines.Add(TagDevices);
                    _lines.Add("");
                    _lines.Add(TagTpBlob);
                    _lines.Add(""); 
                    _lines.Add($"{TagRasters}{TagEndIfDataEtkXetk}");
                }
            }
        }

        private static string PreProcess(string input)
        {
            //Make sure a closing sub section is on it's own line
            input = CleanupLineBreaks(input, @"end");
            // End tags are split first, then begin tags. Each pass only splits a tag that has
            // non-space text before it on the same line.
            input = CleanupLineBreaks(input, @"begin");

            return input;
        }

        /// <summary>
        /// To simplify the parsing of the A2L file's content, I clean the input such
        /// that all tags opening or closing a subsection are on their own line.
        /// 
        /// /begin PARENT /begin CHILD /end CHILD /end PARENT
        ///  ==> ...
        /// /begin PARENT
        ///  /begin CHILD
        ///  /end CHILD
        /// /end PARENT
        ///
        /// /begin PARENT /end PARENT
        ///  ==> ...
        /// /begin PARENT
        /// /end PARENT
        ///
        /// /begin PARENT /*comment */ /begin CHILD     => Replaced in RemoveComments before check
        /// 
        /// </summary>
        /// <param name="input">The A2L file content</param>
        /// <returns>Cleaned A2L file content</returns>
        private static string CleanupLineBreaks(string input, string tag)
        {
            var result = input;
            do
            {
                input = result;
                // Regex.Replace matches never overlap, so one pass can miss a tag. In "x /end A
                // /end B", the first match "x /end A" consumes "A", leaving " /end B" without its
                // leading \S. The loop repeats until a pass changes nothing. A tag must be
                // followed by a space and a token, so a bare "/end" at the end of a line is left
                // alone.
                result = Regex.Replace(input, @"\S[^\S\n]+/" + tag + @" \S+", match => match.Value.Replace("/" + tag, "\n/" + tag));
            } while (!input.Equals(result));

            return result;
        }

        private static void EnsureA2MLBlockExistence(ref string inputText)
        {
            if (!Regex.Match(inputText, RegexA2MLBlock, RegexOptions.Singleline).Success)
            {
                // The block goes after the end of the line holding "/begin MODULE". If that text
                // is missing, IndexOf gives -1 and the search starts at 0, so the block goes after
                // the first line. If there is no newline either, it goes at position 0.
                var insertPos = inputText.IndexOf("/begin MODULE") + 1;
                insertPos = inputText.IndexOf('\n', insertPos) + 1;

                inputText = inputText.Insert(insertPos, A2MLBlockSkeleton);
            }
        }

        private void ReadXcpAmlVersion(string inputText)
        {
            var matchXcpAml = Regex.Match(inputText, RegexXcpVersion, RegexOptions.Singleline);
            if (matchXcpAml.Success)
            {
                // "/begin IF_DATA XCPplus abc_1" splits into begin, IF_DATA, XCPplus, abc_1, and
                // the last token, "abc_1", becomes the version.
                var versions = Regex.Matches(matchXcpAml.Value, @"[a-zA-Z0-9_]+", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).ToArray();
                XcpAmlVersion = versions[versions.Length - 1];
            }
        }

        /// <summary>
        /// "/begin IF_DATA XCPplus x" yields tokens begin, IF_DATA, XCPplus, so the method returns
        /// ("IF_DATA:XCPplus", "IF_DATA"). The first value extends the path and the second is used
        /// to find the /end. A line needs at least two tokens, and an IF_DATA line needs three.
        /// </summary>
        private static (string sectionName, string skipSection) GetSectionNames(string line)
        {
            var matches = Regex.Matches(line, @"[a-zA-Z0-9_]+").Cast<Match>().Select(m => m.Value).ToArray();
            var skipSection = matches[1];
            if (skipSection == SectionIfData)
            {
                skipSection += ":" + matches[2];
            }

            return (skipSection, matches[1]);
        }

        private static string RemoveComments(string line)
        {
            // Only comments that open and close on the same line are removed. The lazy match
            // strips each comment separately.
            return Regex.Replace(line, @"/\*.*?\*/", "").Trim();
        }

        public string GetResultingContent()
        {
            // Lines are always joined with "\n", whatever line endings the input used.
            var resultingContent = string.Join("\n", _lines);
            return resultingContent;
        }

        /// <summary>
        /// With the default argument this yields "/begin ", so StartsWith matches any begin tag
        /// that is followed by a space.
        /// </summary>
        private static string BeginTag(string section = "")
        {
            return $"/begin {section}";
        }

        private static string EndTag(string section = "")
        {
            return $"/end {section}";
        }
    }
}
