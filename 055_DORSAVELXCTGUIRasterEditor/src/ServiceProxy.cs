/*
 * Gives the raster editor shared, lazily created access to framework services (logging, resources,
 * error buffer, error messaging) and adds helpers for hex display and parsing. Each service is
 * obtained by name through the inherited New<T> factory on first access and cached in a static
 * field. If creation throws, the field stays null, null is returned, and the next access tries
 * again.
 */
using System;
using System.Globalization;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.ErrorHandling;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Proxies services by loading them from SAF.
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        private static ILogging m_sLogging;

        internal static ILogging Logging
        {
            get
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging = New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (System.Exception e)
                    {
                        // Logging itself is unavailable here, so the failure goes to the default
                        // application log.
                        DefaultApplicationLog.AddEntry(e.ToString(), MessageType.Warning);
                    }
                }
                return m_sLogging;
            }
        }

        private static IResourceService m_sResourceService;

        /// <summary>
        /// Failures are written to Logging, and are dropped when Logging is null as well.
        /// </summary>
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
                    catch (Exception e)
                    {
                        if (Logging != null)
                            Logging.AddEntry(e.ToString(), LoggingLevel.Info);
                    }
                }
                return m_sResourceService;
            }
        }

        private static IErrorBuffer m_sErrorBuffer;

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
                    catch (Exception e)
                    {
                        Logging.AddEntry(e);
                    }
                }
                return m_sErrorBuffer;
            }
        }

        private static IErrorMessaging m_sErrorMessaging;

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
                    catch (Exception e)
                    {
                        Logging.AddEntry(e);
                    }
                }
                return m_sErrorMessaging;
            }
        }

        internal static bool IsDesigner => false;

        internal static string GetHexString(IFormattable value)
        {
            string returnValue = String.Format("0x{0}", value.ToString("X", CultureInfo.InvariantCulture));
            // The target width is ten characters: the prefix plus eight hex digits.
            int numOfZeroes = 10 - returnValue.Length;
            for (int number = 0; number < numOfZeroes; number++)
            {
                // Example: 0x1F formats to "0x1F" (length 4), so six zeros are inserted after the
                // prefix, giving "0x0000001F". Values with more than eight hex digits get no
                // padding.
                returnValue = returnValue.Replace("0x", "0x0");
            }
            return returnValue;
        }

        internal static bool ValidHexValue(object value, out ulong newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }
            // Every lowercase "0x" is removed before parsing, and NumberStyles.HexNumber accepts
            // no prefix. So "0x10" and "10" both give 16, while "0X10" fails.
            return ulong.TryParse(value.ToString().Replace("0x", ""), NumberStyles.HexNumber, null, out newValue);
        }

        internal static bool ValidHexValue(object value, out uint newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }
            // Same as the ulong overload, but values above uint range, such as "0x100000000",
            // return false.
            return uint.TryParse(value.ToString().Replace("0x", ""), NumberStyles.HexNumber, null, out newValue);
        }

        internal static bool ValidUlongValue(object value, out ulong newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }
            // Parses decimal, not hex, so "0x10" fails here.
            return ulong.TryParse(value.ToString(), out newValue);
        }
    }
}
