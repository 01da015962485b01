/*
 * Turns category identifiers, the digits "0" to "9", into labels that put the number in front of
 * the name; it uses a fixed dictionary and the same null-on-miss lookup as the attribute table.
 */
using System.Collections.Generic;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public class CTableCategory : ILabelTable
    {
        #region getter / setter

        /// <summary>
        /// Keys are strings, not ints, so a caller holding a numeric category must convert it
        /// first, e.g. 2 to "2".
        /// </summary>
        public static class Categories
        {
            public const string Exception = "0";
            public const string Error = "1";
            public const string Warning = "2";
            public const string Info = "3";
            public const string TraceModule = "4";
            public const string TraceClass = "5";
            public const string TraceFunction = "6";
            public const string TraceLoop = "7";
            public const string TraceData = "8";
            public const string TracePerformance = "9";
        }

        static readonly IDictionary<string, string> _labels = new Dictionary<string, string> 
        {
            { Categories.Exception, "(0) Exception" },
            { Categories.Error, "(1) Error" },
            { Categories.Warning, "(2) Warning" },
            { Categories.Info, "(3) Info" },
            { Categories.TraceModule, "(4) TraceModule" },
            { Categories.TraceClass, "(5) TraceClass" },
            { Categories.TraceFunction, "(6) TraceFunction" },
            { Categories.TraceLoop, "(7) TraceLoop" },
            { Categories.TraceData, "(8) TraceData" },
            { Categories.TracePerformance, "(9) TracePerformance" },
        };

        /// <summary>
        /// Returns null for anything outside the ten keys: "2" gives "(2) Warning", while "10" or "
        /// 2" give null; a null identifier throws ArgumentNullException from TryGetValue.
        /// </summary>
        public string GetLabel(string identifier)
        {
	        string strLabel;
	        if ( !_labels.TryGetValue(identifier, out strLabel))
	            return null;
	        return strLabel;
        }
        #endregion
    }
}
