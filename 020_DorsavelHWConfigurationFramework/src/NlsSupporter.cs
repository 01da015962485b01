using System.Globalization;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Contains methods for NLS support.
    /// </summary>
    public class NlsSupporter
    {
        /// <summary>
        /// Calls String.Format with the given string and the given parameters.
        /// <para>The current culture is used to format the string</para>
        /// </summary>
        /// <param name="resourceString">the string to format</param>
        /// <param name="parameters">the parameters to be replaced in the string.
        /// <para>Use the parameters-array as replacements for {#}-Tags in "format", where
        /// "#" represents the position of the parameter in the array parameters.
        /// {0} is the first position.</para></param>
        /// <returns>Formatted string.</returns>
        public static string FormatString(string resourceString, params object[] parameters)
        {
            // Uses the current culture, so numbers and dates in messages follow the user's locale.
            return string.Format(CultureInfo.CurrentCulture, resourceString, parameters);
        }
    }
}
