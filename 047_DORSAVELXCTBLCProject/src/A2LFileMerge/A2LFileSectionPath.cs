/*
 * Tracks the nesting of /begin sections as a slash-separated string such as
 * "/PROJECT/MODULE/IF_DATA:XCPplus" and checks paths against a configured list. The caller must
 * balance Append and Pop. SkipSubSection compares segment by segment and accepts "..." as a
 * wildcard, while IsSkippedPath needs an exact match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSAVEL.XCT.BLC.Project.A2LFileMerge
{
    public class A2LFileSectionPath
    {
        private const string WildcardPathItem = "...";

        private string _path = string.Empty;
        private readonly List<string> _skippedPaths;

        public A2LFileSectionPath(string[] skippedPaths)
        {
            _skippedPaths = new List<string>(skippedPaths);
        }

        public void Reset()
        {
            _path = string.Empty;
        }

        public void Append(string section)
        {
            AppendInternal(ref _path, section);
        }

        public string AppendToPathCopy(string section)
        {
            var path = _path;
            AppendInternal(ref path, section);
            return path;
        }

        public bool IsSkippedPath(string path)
        {
            return _skippedPaths.Contains(path);
        }

        private static void AppendInternal(ref string path, string section)
        {
            path += $"/{section}";
        }

        public void Pop()
        {
            var index = _path.LastIndexOf('/');
            // Needs at least one appended section. On an empty path LastIndexOf returns -1 and
            // Substring throws.
            _path = _path.Substring(0, index);
        }

        public bool SkipSubSection(string subSection)
        {
            var newPath = _path;
            AppendInternal(ref newPath, subSection);

            foreach (var skippedPath in _skippedPaths)
            {
                if (ComparePaths(skippedPath, newPath))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool ComparePaths(string path1, string path2)
        {
            var split1 = path1.Split('/');
            var split2 = path2.Split('/');

            // Both strings start with "/", so segment 0 is empty. Because the lengths must be
            // equal, a wildcard stands for exactly one segment: "/.../MODULE" matches
            // "/PROJECT/MODULE" but not "/A/B/MODULE".
            if (split1.Length != split2.Length)
            {
                return false;
            }

            for (var i = 0; i < split1.Length; i++)
            {
                // A wildcard is accepted on either side of the comparison.
                var isWildcard = split1[i].Equals(WildcardPathItem) || split2[i].Equals(WildcardPathItem);
                if (!isWildcard && !split1[i].Equals(split2[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
