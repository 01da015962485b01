/*
 * Reads an A2L file's text using the detected encoding. Initialize asks AMLExtractor for the
 * struct names declared in the A2ML IF_DATA union and keeps only those that appear after a "/begin
 * IF_DATA" tag somewhere in the content. AmlUsed then checks an enum member's name against that
 * list, so it returns false for every value until Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project.A2LFileMerge
{
    public class A2LContentAnalyser
    {
        private readonly string _a2lContent;
        private List<string> _usedAmls = new List<string>();

        public A2LContentAnalyser(string filePath)
        {
            var encoding = TextFileEncodingDetector.DetectEncoding(filePath);
            _a2lContent = File.ReadAllText(filePath, encoding);
        }

        public void Initialize()
        {
            _usedAmls = new List<string>();

            var amlParser = new AMLExtractor(_a2lContent);
            var amlKeys = amlParser.GetAmlNames();

            foreach (var amlKey in amlKeys)
            {
                // The (?!\w) lookahead stops a short name from matching the start of a longer one,
                // so "XCP" does not match "XCPplus". A space is required after "/begin" and after
                // IF_DATA.
                if (Regex.Match(_a2lContent, @"/begin \s*?IF_DATA \s*?" + amlKey + @"(?!\w)", RegexOptions.Singleline).Success)
                {
                    _usedAmls.Add(amlKey);
                }
            }
        }

        public bool AmlUsed(SupportedAMLs aml)
        {
            return _usedAmls.Contains(aml.ToString());
        }
    }
}
