/*
 * Chooses and applies the installer's UI language, trying the command line, then a value stored in
 * the registry for the setup package, or else the operating system. Each source becomes an
 * ELocale, which SetCultureIfAllowed maps to a culture string. SwitchLanguage applies that string
 * to the current thread's UI culture and falls back to en-us when the locale is not allowed or the
 * culture cannot be created. The chosen locale lives in a static field shared by every instance.
 * Derived classes supply the lookups that GetBestTranslation chains.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Logger;
using Microsoft.Win32;
namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Base class defining all methods needed for LocaleManager.
    /// </summary>
    public abstract class LocaleManagerBase
    {
        /// <summary>
        /// Culture string used whenever a locale is not allowed or cannot be applied.
        /// DefaultLocalizationEnumValue is the matching locale.
        /// </summary>
        public static readonly string DefaultLocalization = "en-us";

        public static readonly ELocale DefaultLocalizationEnumValue = ELocale.en_us;

        /// <summary>
        /// Static, so a language switched through one instance is what CurrentLocale reports on
        /// every instance. Until SwitchLanguage runs, it holds the enum's default value.
        /// </summary>
        private static ELocale currentLocale;

        /// <summary>
        /// Languages a locale may be switched to. The constructor adds en_us and derived classes
        /// can add more, so the en_us fallbacks below stay within the allowed set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = " assembly that raises this warning is not meant to be a reusable library")]
        protected List<ELocale> InternalAllowedLanguages { get; private set; }

        /// <summary>
        /// Returns the same list object, not a copy, so changes made through this interface show up
        /// in InternalAllowedLanguages.
        /// </summary>
        public IList<ELocale> AllowedLanguages
        {
            get
            {
                return InternalAllowedLanguages;
            }
        }

        /// <summary>
        /// Gets the current locale
        /// </summary>
        /// <value>
        /// The current locale
        /// </value>
        public ELocale CurrentLocale
        {
            get { return currentLocale; }
        }

        /// <summary>
        /// Gets resource by id, error if not found.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>resource localized as requested or placeholder if it does not exits.</returns>
        protected abstract string GetString(string id);

        /// <summary>
        /// Gets resource by id, falls back to default language if unable to find translation.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>resource localized as requested or default language version if it does not exist.</returns>
        public abstract string GetDefaultTranslation(string id);

        /// <summary>
        /// Gets resource by id in a specific language
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="language">The language.</param>
        /// <returns>resource localized as requested or empty result if it does not exist.</returns>
        protected abstract string GetSpecificTranslation(string id, ELocale language);

        protected LocaleManagerBase()
        {
            InternalAllowedLanguages = new List<ELocale>();
            InternalAllowedLanguages.Add(ELocale.en_us);
        }

        /// <summary>
        /// Switches to a new language.
        /// </summary>
        /// <param name="locale">The selected locale.</param>
        /// <returns>Locale/culture as string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Current culture must be set in any case. Ignore all exceptions.")]
        public string SwitchLanguage(ELocale locale)
        {
            var localeString = this.SetCultureIfAllowed(locale);
            if (!this.AllowedLanguages.Contains(locale))
            {
                locale = ELocale.en_us;
            }

            // If the thread's UI culture already has the same two-letter language, the culture is
            // left alone and only the locale is recorded. Example: with a UI culture of en-GB the
            // name is en, and en-us starts with en, so the thread keeps en-GB.
            if (localeString.StartsWith(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, StringComparison.CurrentCultureIgnoreCase))
            {
                currentLocale = locale;
                return localeString;
            }

            // Logged before the culture is created, so it appears even when the attempt below
            // fails.
            LogWriter.WriteLogDebug("Language switched to: '" + localeString + "'.");
            try
            {
                // Creating a CultureInfo from an unknown name can throw. The catch then sets both
                // the thread culture and the recorded locale back to en-us/en_us, so the two stay
                // consistent.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(localeString);
            }
            catch (Exception)
            {
                locale = ELocale.en_us;
                LogWriter.WriteLogDebug("Language '" + localeString + "' is not supported, switching back to default.");
                localeString = LocaleManagerBase.DefaultLocalization;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(LocaleManagerBase.DefaultLocalization);
            }

            currentLocale = locale;
            return localeString;
        }

        /// <summary>
        /// Configures the language according to the Operating System language if configured so in the manifest.
        /// </summary>
        public void TryToSwitchToOSLanguage()
        {
            // A specific culture such as de-DE is reduced to its neutral parent, de, before
            // conversion.
            var ci = CultureInfo.InstalledUICulture;
            var newLocale = ConvertLanguage(ci.IsNeutralCulture ? ci : ci.Parent);

            SwitchLanguage(newLocale);
        }

        /// <summary>
        /// Takes the specified culture info and returns the corresponding locale.
        /// </summary>
        /// <param name="ci">The culture info object</param>
        /// <returns>The locale corresponding to the culture info</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public ELocale ConvertLanguage(CultureInfo ci)
        {
            try
            {
                // Enum.Parse without ignoreCase matches ELocale member names exactly and throws
                // when none match. Member names cannot contain a hyphen, so the two Chinese tags
                // are first rewritten to the member name zh_Hans. Any other hyphenated tag ends in
                // the catch and yields the default locale.
                var culture = ci.IetfLanguageTag;

                if (string.Compare(culture, "zh-Hans", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(culture, "zh-cn", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    culture = "zh_Hans";
                }

                return (ELocale)Enum.Parse(typeof(ELocale), culture);
            }
            catch (Exception ex)
            {
                // if the above conversion throws an exception, which it shouldn't, then use the default language
                LogWriter.WriteLogDebug("Converting OS language '" + ci.IetfLanguageTag + "' failed. May not be supported by Installer.", ex);
            }

            return LocaleManagerBase.DefaultLocalizationEnumValue;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        protected string SetCultureIfAllowed(ELocale localeToSet)
        {
            var localString = LocaleManagerBase.DefaultLocalization;

            try
            { // is this a valid allowed language
                if (this.AllowedLanguages.Contains(localeToSet))
                {
                    switch (localeToSet)
                    {
                        case ELocale.en_us:
                            localString = LocaleManagerBase.DefaultLocalization;
                            break;

                        case ELocale.zh_Hans:
                            localString = "zh-cn";
                            break;

                        default:
                            localString = Enum.GetName(typeof(ELocale), localeToSet);
                            break;
                    }
                }
                else
                {
                    localString = LocaleManagerBase.DefaultLocalization;
                }
            }
            catch (Exception ex)
            {
                // On any failure, the en-us value set before the try is returned.
                LogWriter.WriteLogDebug("Converting locale to string failed, when switching language. Using defaultLanguage", ex);
            }

            return localString;
        }

        /// <summary>
        /// If switching to the UserLocale is allowed this method switches to the current ui language.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are handled to provide a fail safe")]
        public bool TryToSwitchToUserPreselectedLanguage()
        {
            // The command-line language takes precedence. It is matched case-insensitively against
            // each locale's description. First throws when nothing matches, which is logged as an
            // error and falls through to the registry language.
            if (BootstrapperLogic.Instance.GlobalVariables != null)
            {
                var commandLineSetupCulture = BootstrapperLogic.Instance.GlobalVariables.SetupLanguageInCommandLine;

                if (!string.IsNullOrEmpty(commandLineSetupCulture))
                {
                    try
                    {
                        LogWriter.WriteLogDebug(string.Format(CultureInfo.InvariantCulture, "Trying to convert SetupLanguage provided in command line '{0}' to locale", commandLineSetupCulture));
                        ELocale locale = Enum.GetValues(typeof(ELocale)).Cast<ELocale>().First(v => commandLineSetupCulture.Equals(v.GetDescription(), StringComparison.OrdinalIgnoreCase));
                        LogWriter.WriteLogDebug(string.Format(CultureInfo.InvariantCulture, "SetupLanguage provided in command line '{0}' is translated to locale '{1}'", commandLineSetupCulture, locale));
                        this.SwitchLanguage(locale);
                        return true;
                    }
                    catch
                    {
                        LogWriter.WriteLogError(string.Format(CultureInfo.InvariantCulture, "Converting SetupLanguage provided in command line '{0}' to locale failed.", commandLineSetupCulture));
                    }
                }
            }

            // Null or empty covers both a missing value and an unusable one, for which
            // GetLanguageFromRegistry returns null.
            var culture = GetLanguageFromRegistry();
            if (string.IsNullOrEmpty(culture))
            {
                return false;
            }

            CultureInfo cultureInfo;
            try
            {
                cultureInfo = new CultureInfo(culture);
            }
            catch
            {
                return false;
            }

            // Returns true once a language has been applied, even if ConvertLanguage fell back to
            // the default because no locale matched.
            var storedLocale = ConvertLanguage(cultureInfo.IsNeutralCulture ? cultureInfo : cultureInfo.Parent);

            this.SwitchLanguage(storedLocale);
            return true;
        }

        /// <summary>
        /// Reads the Language value stored under HKLM for the setup package's version and returns
        /// it as a culture string. It returns an empty string when the package, key or value is
        /// missing or reading fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "cultureInfo is created and will ignore method results")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "cultureInfo is created and hence we will get a unused variable")]
        private string GetLanguageFromRegistry()
        {
            var language = string.Empty;
            try
            {
                var setupPackage = (BootstrapperLogic.Instance.GetSetupPackage());
                if (setupPackage == null)
                {
                    return string.Empty;
                }

                var productRegKey = setupPackage.PackageVariables["PRODREGBASE"];
                if (string.IsNullOrEmpty(productRegKey))
                {
                    return string.Empty;
                }

                // Drops the last path segment, so SOFTWARE\A\B becomes SOFTWARE\A, and the package
                // version then selects the subkey below it. With no backslash, LastIndexOf returns
                // -1, Substring throws, and the catch returns empty.
                productRegKey = productRegKey.Substring(0, productRegKey.LastIndexOf('\\'));

                // The registry view follows the package's architecture, so a package not marked
                // x64 reads the 32-bit view even on a 64-bit system.
                var viewToRead = setupPackage.ProcessorArchitecture == EProcessorArchitecture.x64 ? RegistryView.Registry64 : RegistryView.Registry32;

                var productRegKeyObject = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, viewToRead).OpenSubKey(productRegKey, false);
                if (productRegKeyObject == null)
                {
                    return string.Empty;
                }

                var packageRegKeyObject = productRegKeyObject.OpenSubKey(setupPackage.Version);

                if (packageRegKeyObject != null)
                {
                    // A value that is not a string becomes null through the as cast and is
                    // returned as such below.
                    language = packageRegKeyObject.GetValue("Language") as string;

                    packageRegKeyObject.Close();
                }

                productRegKeyObject.Close();
            }
            catch
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(language))
            {
                return language;
            }

            try
            {
                // A value matching a locale description is turned into its culture string under
                // AllowedLanguages, so a disallowed language becomes en-us. When nothing matches,
                // the raw value is kept if it is a valid culture name, and null is returned
                // otherwise. The local CultureInfo exists only for that test.
                var locale = Enum.GetValues(typeof(ELocale)).Cast<ELocale>().First(v => language.Equals(v.GetDescription(), StringComparison.OrdinalIgnoreCase));

                language = this.SetCultureIfAllowed(locale);
            }
            catch
            {
                try
                {
                    var cultureInfo = new CultureInfo(language);
                }
                catch
                {
                    return null;
                }
            }

            return language;
        }

        /// <summary>
        /// Returns the translation for the current language. When GetString gives an empty string,
        /// it returns the default-language translation instead.
        /// </summary>
        public string GetBestTranslation(string id)
        {
            var result = this.GetString(id);

            if (result.Length > 0)
            {
                return result;
            }

            return this.GetDefaultTranslation(id);
        }
    }
}
