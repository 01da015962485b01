namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Bootstrapper.Interfaces;
    using Logger;

    /// <summary>
    /// Represents a language source.
    /// </summary>
    public class LanguageSpecificFile : ILanguageSpecificFile
    {
        /// <summary>
        /// Gets or sets the ID of the language.
        /// </summary>
        public ELocale LanguageID { get; set; }

        /// <summary>
        /// Gets or sets the path of the source file.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The source for the requested locale is selected and checked for existence.
        /// If there is no specific locale source the default (english) is taken.
        /// If the english source is defined, but does not exist an empty string is returned.
        /// </summary>
        /// <param name="listOfFiles">List of files to lookup.</param>
        /// <param name="localeManager">Manager of current locale.</param>
        /// <returns>A file path of the desired locale. Can be empty, if english fallback version is missing.</returns>
        public static string GetLanguageSpecificFile(IList<ILanguageSpecificFile> listOfFiles, ILocaleManager localeManager)
        {
            string src = string.Empty;
            string defaultSrc = string.Empty;
            // The first entry for the current locale wins; for the default locale the last entry
            // seen before that is kept.
            foreach (ILanguageSpecificFile languageSpec in listOfFiles)
            {
                if (languageSpec.LanguageID == localeManager.CurrentLocale)
                {
                    src = languageSpec.Source;
                    break;
                }
                else if (languageSpec.LanguageID == ELocale.Default)
                {
                    defaultSrc = languageSpec.Source;
                }
            }

            // A locale entry with an empty Source also falls back to the default entry.
            if (string.IsNullOrEmpty(src))
            {
                src = defaultSrc;
            }

            if (File.Exists(src))
            {
                return src;
            }
            else
            {
                if (!string.IsNullOrEmpty(src))
                {
                    LogWriter.WriteLogError("Could not find file: '" + src + "'.");
                }

                // A missing locale file that differs from the default path is still returned, so
                // callers can get a path that does not exist.
                if (!String.Equals(src, defaultSrc, StringComparison.OrdinalIgnoreCase))
                {
                    return src;
                }
            }

            // Reached when the file is missing and is the default, or when no entry was found.
            return string.Empty;
        }
    }
}
