namespace FunctionLibrary
{
    /// <summary> This class is used to configure application specific data online help component. </summary>
    /// <code>
    /// new HelpCore(new XCTOnlineHelpAppInfo());
    /// </code>
    public class XCTOnlineHelpAppInfo : Dorsavel.Base.UI.Framework.Help.HelpCore.IApplicationInfo
    {
        #region IApplicationInfo Member
        /// <value> Function returns application name. </value>
        public string ApplicationName
        {
            // Product name given to the help component.
            get
            {
                return "XCT";
            }
        }
        /// <value> Function returns the online help directory's path. </value>
        public string HelpDirPath
        {
            get
            {
                return TempFiles.OnlineHelpDir;
            }
        }
        #endregion IApplicationInfo Member
    }

    /// Class to get the proper localized help file based the current culture.
    public class XCTOnlineHelpManager : Dorsavel.Base.UI.Framework.Help.HelpCore.IHelpFileLocalizer
    {
        #region Constructor

        public XCTOnlineHelpManager() { }

        #endregion Constructor

        #region IHelpFileLocalizer

        /// <summary>
        /// Culture name such as "en-US", used both for the support check and as the key into
        /// CultureMapping.
        /// </summary>
        public string CurrentCulture { get { return DorsavelGeneralDll.CurrentCultureInfo.Name; } }

        /// <summary>
        /// Returns the localized default help file name.
        /// </summary>
        /// <param name="extension">The extension of the help file</param>
        /// <returns>The name of the help file for the current culture, or for the default culture if the current one is not supported</returns>
        public string GetLocalizedDefaultFileName(string extension){ return GetLocalizedHelpFileName("XCT", extension); }

        /// <summary>
        /// Returns the localized help file name.
        /// </summary>
        /// <param name="helpFile">The helpfile</param>
        /// <param name="extension">The extension of the help file</param>
        /// <returns>The name of the help file for the current culture, or for the default culture if the current one is not supported</returns>
        public string GetLocalizedHelpFileName(string helpFile,string extension) 
        {
            string cultureNameUsed;
            // Both conditions are needed: the culture must be one of the two listed below and also
            // have a CultureMapping entry, else English is used.
            if (IsCultureSupported() && DorsavelGeneralDll.CultureMapping.TryGetValue(CurrentCulture, out cultureNameUsed))
            {
                // Example: helpFile "XCT", extension "chm" and a mapped suffix S give "XCTS.chm";
                // the extension is passed without its dot.
                return helpFile + cultureNameUsed + "." + extension;
            }
            else
            {
                // Fallback needs an "en-US" entry in CultureMapping; without one the indexer
                // throws.
                cultureNameUsed = DorsavelGeneralDll.CultureMapping["en-US"];
                return helpFile + cultureNameUsed + "." + extension;
            }
        }

        #endregion IHelpFileLocalizer

        #region Private members
        /// <summary>
        /// Returns true if the actual culture is supported, otherwise false
        /// </summary>
        /// <returns>True if the actual culture is supported, otherwise false</returns>
        private bool IsCultureSupported()
        {
            // Only English and Japanese have help files; adding a language means adding a case
            // here.
            switch (CurrentCulture)
            {
                case "en-US":
                case "ja-JP":
                    return true;
                default:
                    return false;
            }
        }
        #endregion Private members
    }
}
