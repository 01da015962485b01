/*
 * Translates short attribute identifiers into column labels through a fixed dictionary; callers
 * pass an identifier and get back its label or null.
 */
using System.Collections.Generic;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public class CTableAttribute : ILabelTable
    {
        #region getter / setter

        /// <summary>
        /// Identifier keys as strings; each one needs an entry in _attributes below, or GetLabel
        /// returns null for it.
        /// </summary>
        public static class Attributes
        {
            public const string Index = "n";
            public const string Timestamp = "t";
            public const string Logfile = "fil";
            public const string Process = "pro";
            public const string Module = "mod";
            public const string Stack = "stk";
            public const string Thread = "thd";
            public const string Location = "loc";
            public const string Category = "cat";
            public const string Message = "cdata";
        }

        static readonly IDictionary<string, string> _attributes = new Dictionary<string, string> 
        {
            { Attributes.Index, "#" },
            { Attributes.Timestamp, "Timestamp" },
            { Attributes.Logfile, "Logfile" },
            { Attributes.Process, "Process" },
            { Attributes.Module, "Module" },
            { Attributes.Stack, "Stack" },
            { Attributes.Thread, "Thread" },
            { Attributes.Location, "Location" },
            { Attributes.Category, "Category" },
            { Attributes.Message, "Message" },
        };

        /// <summary>
        /// Lookup is case-sensitive, and an unknown identifier yields null instead of throwing:
        /// "thd" gives "Thread", while "THD" gives null. A null identifier makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public string GetLabel(string identifier)
        {
	        string strLabel;
	        if ( !_attributes.TryGetValue(identifier, out strLabel))
	            return null;
	        return strLabel;
        }
        #endregion
    }
}
