/*
 * LanguageEntry keeps a language type, language and country codes and a numeric ID together in one
 * record.
 */
using DORSAVEL.StandardDialogs.Resources;
using System.Runtime.InteropServices;

namespace DORSAVEL.StandardDialogs.HelperClasses
{
    /// <summary>
    /// Class for storing all important Language Details like LanguageType and LangaugeCode
    /// </summary>
    [ComVisible(false)]
    class LanguageEntry
    {
        public ELanguageType LanguageType { get; set; }
        public string LanguageCode { get; set; }
        public string CountryCode { get; set; }
        public int LanguageID { get; set; }

        /// <summary>
        /// No argument is checked, so null codes are stored as given.
        /// </summary>
        public LanguageEntry(ELanguageType lType, string lCode, string country, int lID)
        {
            LanguageType = lType;
            LanguageCode = lCode;
            CountryCode = country;
            LanguageID = lID;
        }
    }

}
