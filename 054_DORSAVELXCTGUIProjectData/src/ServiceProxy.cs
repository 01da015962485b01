/*
 * Lazily creates and caches shared service objects through New<T> with a string key, and adds
 * helpers that format and parse hexadecimal and unsigned values. Each service property builds its
 * object on first read and keeps it in a static field. A failed creation leaves the field null, so
 * the next read tries again. Logging reports its own failures to the default application log,
 * while the other services report theirs through Logging.
 */
using System;
using System.Globalization;

using Solrolin.Framework.Core.Logging;

using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.ErrorHandling;

using FunctionLibrary.SAFWrapping;

using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.GUI.ProjectData
{
    internal class ServiceProxy : SAFWrapperProvider
    {
        #region Fields
        /// <summary>
        /// The cached services are static, so one object of each serves every caller in the process
        /// once it has been created.
        /// </summary>
        private static ILogging m_sLogging = null;

        private static IResourceService m_sResourceService = null;

        private static IErrorBuffer m_sErrorBuffer = null;

        private static IErrorMessaging m_sErrorMessaging = null;
        #endregion


        #region Properties
        internal static ILogging Logging
        {
            get
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        // Logging cannot report its own failure through itself, so the catch below
                        // falls back to the default application log.
                        m_sLogging = New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception exc)
                    {
                        DefaultApplicationLog.AddEntry(exc.ToString(), MessageType.Error);
                    }
                }
                return m_sLogging;
            }
        }

        internal static IResourceService ResourceService
        {
            get
            {
                if (m_sResourceService == null)
                {
                    try
                    {
                        m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception exc)
                    {
                        // Failures are written through Logging, and are dropped if it could not
                        // be created either.
                        if (Logging != null)
                            Logging.AddEntry(exc.ToString(), LoggingLevel.Error);
                    }
                }
                return m_sResourceService;
            }
        }

        internal static IErrorBuffer ErrorBuffer
        {
            get
            {
                if (m_sErrorBuffer == null)
                {
                    try
                    {
                        m_sErrorBuffer = New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch (Exception exc)
                    {
                        Logging.AddEntry(exc);
                    }
                }
                return m_sErrorBuffer;
            }
        }

        internal static IErrorMessaging ErrorMessaging
        {
            get
            {
                if (m_sErrorMessaging == null)
                {
                    try
                    {
                        m_sErrorMessaging = New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception exc)
                    {
                        Logging.AddEntry(exc);
                    }
                }
                return m_sErrorMessaging;
            }
        }

        internal static bool IsDesigner
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Methods
        internal static string GetHexString(IFormattable value)
        {
            // For example, 255 gives "0xFF" (length 4), so counter is 6 and six passes give
            // "0x000000FF". Text of ten characters or more gets no padding because counter is then
            // zero or negative.
            string hexString = string.Format("0x{0}", value.ToString("X", CultureInfo.InvariantCulture));
            int counter = 10 - hexString.Length;
            for (int i = 0; i < counter; i++)
            {
                // Each pass adds one zero right after the prefix, and the hex digits never hold an
                // "x", so only the prefix matches.
                hexString = hexString.Replace("0x", "0x0");
            }
            return hexString;
        }

        internal static bool ValidHexValue(object value, out ulong newValue)
        {
            // Null, or a value whose text is empty, fails early with 0 as the output.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }
            // Strips a lowercase "0x" and parses the rest as hex. "0x" alone, non-hex text or a
            // value above ulong.MaxValue returns false instead of wrapping.
            return (ulong.TryParse(value.ToString().Replace("0x", ""), NumberStyles.HexNumber, null, out newValue));
        }

        internal static bool ValidHexValue(object value, out uint newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }
            // Same as the ulong overload but limited to 32 bits, so "0x100000000" returns false.
            return (uint.TryParse(value.ToString().Replace("0x", ""), NumberStyles.HexNumber, null, out newValue));
        }

        internal static bool ValidUlongValue(object value, out ulong newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }
            // Parses plain decimal with the current culture, so hex text such as "0xFF" returns
            // false here.
            return (ulong.TryParse(value.ToString(), out newValue));
        }
        #endregion
    }
}
