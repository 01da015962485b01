namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;

    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Handles all localization strings used in Bootstrapper.
    /// </summary>
    public class LocaleManager : LocaleManagerBase, ILocaleManager
    {
        /// <summary>
        /// Property which helps to check whether translation is getting done or not.
        /// </summary>
        internal readonly string InvalidTranslation = "No translation found!";

        /// <summary>
        /// The component resource manager.
        /// </summary>
        private ComponentResourceManager localComponentResourceManager;

        /// <summary>
        /// The resource manager.
        /// </summary>
        private ResourceManager localResourceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocaleManager" /> class.
        /// </summary>
        internal LocaleManager()
        {
        }

        /// <summary>
        /// Assign component resource manager.
        /// </summary>
        /// <param name="type">Refers to type.</param>
        public void AssignComponentResourceManager(Type type)
        {
            // A new component manager replaces any earlier one. GetString searches it before the
            // main resource manager.
            this.localComponentResourceManager = new ComponentResourceManager(type);
        }

        /// <summary>
        /// Assign resource manager.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        public void AssignResourceManager(ResourceManager resourceManager)
        {
            this.localResourceManager = resourceManager;
        }

        /// <summary>
        /// This function adds additional allowed languages to existing allowed languages defined in LocaleManagerBase.
        /// </summary>
        /// <param name="furtherAllowedLanguages">
        /// The further allowed languages.
        /// </param>
        public void AssignFurtherAllowedLanguages(IList<ELocale> furtherAllowedLanguages)
        {
            if (furtherAllowedLanguages != null)
            {
                // Languages are appended without removing duplicates, so passing a language that
                // is already allowed lists it twice; null is ignored.
                this.InternalAllowedLanguages.AddRange(furtherAllowedLanguages);
            }
        }

        /// <summary>
        /// Assign component resource manager.
        /// </summary>
        /// <param name="type"> Refers to type</param>
        /// <remarks>Check whether passed type is empty if not then Assign component resource manager and assign resource manager.</remarks>
        public void AssignComponentAndMainResourceManager(Type type)
        {
            if (null != type)
            {
                this.AssignComponentResourceManager(type);
            }

            // The main Bootstrapper.NLS.Main resources are always assigned, even when type is null
            // and no component manager is set.
            this.AssignResourceManager(new ResourceManager("DORSAVEL.GENESIS.Bootstrapper.NLS.Main", Assembly.GetExecutingAssembly()));
        }

        /// <summary>
        /// This checks whether the passed string contain any string other than empty string.
        /// </summary>
        /// <param name="translated">
        /// The translated.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool IsTranslationValid(string translated)
        {
            // Both the "No translation found!" marker and null or empty strings count as missing,
            // so callers can test the result of any of the lookup methods with this.
            if (string.Compare(this.InvalidTranslation, translated, StringComparison.Ordinal) == 0 || string.IsNullOrEmpty(translated))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get translation from current selected culture of user or pass translation identifier in case translation fails.  //CR:8504
        /// </summary>
        /// <param name="id">
        /// Refers to id.
        /// </param>
        /// <returns>
        /// Returns translation corresponding to current selected culture otherwise pass translation identifier in case translation fails.
        /// </returns>
        public string GetBestTranslationOrID(string id)
        {
            var translatedText = this.GetBestTranslation(id);
            if (!this.IsTranslationValid(translatedText))
            {
                // The id itself is shown in place of a missing text, so the UI never shows an
                // empty string or the marker.
                translatedText = id;
            }

            return translatedText;
        }

        /// <summary>
        /// Get translation from current default culture of user or pass translation identifier in case GetDefaultTranslation fails.  //CR:8504
        /// </summary>
        /// <param name="id">
        /// Refers to id.
        /// </param>
        /// <returns>
        /// Returns translation corresponding to current default culture otherwise pass translation identifier in case GetDefaultTranslation fails.
        /// </returns>
        public string GetDefaultTranslationOrID(string id)
        {
            var translatedText = this.GetDefaultTranslation(id);
            if (!this.IsTranslationValid(translatedText))
            {
                translatedText = id;
            }

            return translatedText;
        }

        /// <summary>
        /// Get translated string for specified id considering current culture.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// String corresponding to id.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        protected override string GetString(string id)
        {
            // The component manager is searched first and the main manager second. A missing
            // managers and a failing lookup both return an empty string, never null and never the
            // marker.
            var result = string.Empty;

            try
            {
                // SwitchLanguage sets the current locale before the lookup, because GetString(id)
                // without a culture uses the thread's current UI culture.
                this.SwitchLanguage(this.CurrentLocale);

                if (this.localComponentResourceManager != null)
                {
                    result = this.localComponentResourceManager.GetString(id);
                }

                if (string.IsNullOrEmpty(result))
                {
                    if (this.localResourceManager == null)
                    {
                        return string.Empty;
                    }

                    result = this.localResourceManager.GetString(id);

                    if (string.IsNullOrEmpty(result))
                    {
                        result = string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                // not found ... nothing to be done.
                LogWriter.WriteLogWarning("There is no translation available for GetString('" + id + "').", e);
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// This function return default translation flows below operation.
        /// 1. Assign localComponentResourceManager to result by passing id and System.Globalization.CultureInfo.
        /// 2. If result is empty then assign localResourceManager to result by passing id and System.Globalization.CultureInfo.
        /// 3. If result is not empty , then return result.
        /// 4. If result is empty , then return empty string.
        ///    Else , 
        /// 1. Assign this.invalidTranslation to result.
        /// 2. Return result
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public override string GetDefaultTranslation(string id)
        {
            // An exception returns the marker InvalidTranslation, unlike GetString. A missing text
            // with no main manager returns an empty string.
            try
            {
                var result = string.Empty;

                if (this.localComponentResourceManager != null)
                {
                    result = this.localComponentResourceManager.GetString(id, new System.Globalization.CultureInfo(LocaleManagerBase.DefaultLocalization));
                }

                if (string.IsNullOrEmpty(result))
                {
                    if (this.localResourceManager == null)
                    {
                        return string.Empty;
                    }

                    result = this.localResourceManager.GetString(id, new System.Globalization.CultureInfo(LocaleManagerBase.DefaultLocalization));

                    if (string.IsNullOrEmpty(result))
                    {
                        result = string.Empty;
                    }
                }
                                         
                return result;
            }
            catch (Exception e)
            {
                // not found ... nothing to be done.
                LogWriter.WriteLogWarning("There is no default translation available for GetDefaultTranslation('" + id + "').", e);
            }

            return this.InvalidTranslation;
        }

        /// <summary>
        /// This function return specific translation as per input id passed and as per particular language .
        /// 1. Assign localComponentResourceManager to result by passing id and System.Globalization.CultureInfo.
        /// 2. If result is empty then assign localResourceManager to result by passing id and System.Globalization.CultureInfo.
        /// 3. If result is empty then return default translation.
        /// 4. Else return translated string for specified id considering language.
        /// 
        /// Else ,
        /// 1. assign this.invalidTranslation to result.
        /// 2. Return result.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="language">
        /// The language.
        /// </param>
        /// <returns>
        /// Returns string.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        protected override string GetSpecificTranslation(string id, ELocale language)
        {
            try
            {
                string result = string.Empty;
                // SetCultureIfAllowed chooses the culture for the requested language; an exception
                // from it is caught below and gives the marker.
                CultureInfo newCulture = new CultureInfo(this.SetCultureIfAllowed(language));

                if (this.localComponentResourceManager != null)
                {
                    result = this.localComponentResourceManager.GetString(id, newCulture);
                }

                if (string.IsNullOrEmpty(result))
                {
                    if (this.localResourceManager == null)
                    {
                        return string.Empty;
                    }

                    result = this.localResourceManager.GetString(id, newCulture);

                    if (string.IsNullOrEmpty(result))
                    {
                        result = string.Empty;
                    }
                }

                // An empty result for the requested language falls back to the default language.
                // That fallback can itself return an empty string or the marker.
                return result.Length > 0 ? result : this.GetDefaultTranslation(id);
            }
            catch (Exception e)
            {
                // not found ... nothing to be done.
                LogWriter.WriteLogWarning("There is no Specific translation available for GetDefaultTranslation('" + id + "').", e);
            }

            return this.InvalidTranslation;
        }

        /// <summary>
        /// Get translations as per format provider and parameters,
        /// 1. create dictionary<ELocale, string>.
        /// 2. for each iteration of AllowedLanguages, assign GetSpecificTranslation of id to translation. 
        ///     1. Assign String.Format of formatProvider,translation,parameters to translation,if parameter exit.
        ///     2. Add Key, language and translation to result dictionary.
        /// 
        /// Else ,
        /// 1. log the error.
        /// 2. Return null.
        /// </summary>
        /// <param name="formatProvider">
        /// Object Format Provider.
        /// </param>
        /// <param name="id">
        /// Refers to id.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// Return Dictionary of ELocale and List of string.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public Dictionary<ELocale, string> GetTranslatedMessageWithCultureInfo(IFormatProvider formatProvider, string id, params string[] parameters)
        {
            // Builds one entry per allowed language. A language listed twice makes Add throw, so
            // the whole call returns null and no partial dictionary is returned.
            Dictionary<ELocale, string> result = new Dictionary<ELocale, string>();

            try
            {
                foreach (ELocale language in this.AllowedLanguages)
                {
                    string translation = this.GetSpecificTranslation(id, language);

                    if (parameters != null && parameters.Any())
                    {
                        // When the translation is the marker or empty, the parameters are not
                        // used. A placeholder index higher than the parameter count makes Format
                        // throw, and the whole call returns null.
                        translation = string.Format(formatProvider, translation, parameters.ToArray());
                    }

                    result.Add(language, translation);
                }

                return result;
            }
            catch (Exception e)
            {
                LogWriter.WriteLogError("Error in getting translated message " + " for GetTranslatedMessageWithCultureInfo('" + id + "','" + parameters + "').", e);
            }

            return null;
        }

        /// <summary>
        /// Get translated message from resource file.
        /// </summary>
        /// <param name="id">
        /// Refers to id.
        /// </param>
        /// <param name="parameters">
        /// The strings.
        /// </param>
        /// <returns>
        /// Returns Dictionary of ELocale and List of string.
        /// </returns>
        public Dictionary<ELocale, string> GetTranslatedMessageWithCultureInfo(string id, params string[] parameters)
        {
            // Formats with the current culture, so numbers and dates in the parameters use the
            // user's settings whatever the target language is.
            return this.GetTranslatedMessageWithCultureInfo(CultureInfo.CurrentCulture, id, parameters);
        }
    }
}
