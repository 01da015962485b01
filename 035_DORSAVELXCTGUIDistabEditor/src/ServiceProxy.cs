/*
 * Lazily creates and caches process-wide service instances, each requested by a string key through
 * the inherited generic New factory, and adds helpers that format and parse hexadecimal and
 * unsigned 64-bit values. If creation throws, the exception is logged, the property returns null
 * and the next access tries again. ResourceService, ErrorBuffer and ErrorMessaging report their
 * failures through Logging, so a failed Logging creation is retried from inside those getters too.
 */
using System;
using System.Globalization;
using Solrolin.Framework.Core.Logging;

using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Services.ResourceService;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.ErrorHandling;

namespace DORSAVEL.XCT.GUI.DistabEditor
{
    internal class ServiceProxy : SAFWrapperProvider
    {
        /// <summary>
        /// Static caches behind the properties below; each stays null until its first successful
        /// creation and is shared by all callers afterwards.
        /// </summary>
        private static ILogging m_sLogging;
        private static IResourceService m_sResourceService;
        private static IErrorBuffer m_sErrorBuffer;
        private static IErrorMessaging m_sErrorMessaging;

        internal static ILogging Logging
        {
            get
            {
                if (m_sLogging is null)
                {
                    try
                    {
                        m_sLogging = New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex)
                    {
                        // Logging itself failed, so the error goes to DefaultApplicationLog
                        // instead of recursing into this property.
                        DefaultApplicationLog.AddEntry(ex.ToString(), MessageType.Error);
                    }
                }
                return m_sLogging;
            }
        }

        internal static IResourceService ResourceService
        {
            get
            {
                if (m_sResourceService is null)
                {
                    try
                    {
                        m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception ex)
                    {
                        // If Logging could not be created either, this call is made on a null
                        // reference.
                        Logging.AddEntry(ex);
                    }
                }
                return m_sResourceService;
            }
        }

        internal static IErrorBuffer ErrorBuffer
        {
            get
            {
                if (m_sErrorBuffer is null)
                {
                    try
                    {
                        m_sErrorBuffer = New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }
                return m_sErrorBuffer;
            }
        }

        internal static IErrorMessaging ErrorMessaging
        {
            get
            {
                if (m_sErrorMessaging is null)
                {
                    try
                    {
                        m_sErrorMessaging = New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }
                return m_sErrorMessaging;
            }
        }

        internal static bool IsDesigner => false;

        #region Additional functionality for hex and U64 values
        /// <summary>
        /// Pads to ten characters, meaning eight hex digits: 255 gives "0xFF", length 4, so six
        /// passes give "0x000000FF". Longer results are returned unpadded.
        /// </summary>
        internal static string GetHexString(IFormattable value)
        {
            string hexString = $"0x{value.ToString("X", CultureInfo.InvariantCulture)}";
            int maxU64HexLength = 10;
            int missingZeros = maxU64HexLength - hexString.Length;
            for (int i = 0; i < missingZeros; i++)
            {
                // Each pass inserts one zero after the prefix; uppercase "X" output never contains
                // another "0x".
                hexString = hexString.Replace("0x", "0x0");
            }
            return hexString;
        }

        /// <summary>
        /// Removes every "0x" because NumberStyles.HexNumber does not accept a prefix. Null or
        /// empty input yields 0 and false, and values above the ulong range make TryParse return
        /// false.
        /// </summary>
        internal static bool ValidHexValue(object value, out ulong newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }

            return ulong.TryParse(value.ToString().Replace("0x", ""), NumberStyles.HexNumber, null, out newValue);
        }

        /// <summary>
        /// Same as the ulong overload, but limited to the 32-bit uint range.
        /// </summary>
        internal static bool ValidHexValue(object value, out uint newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }

            return uint.TryParse(value.ToString().Replace("0x", ""), NumberStyles.HexNumber, null, out newValue);
        }

        /// <summary>
        /// Parses plain decimal digits with the default style, so hex text such as "0x1F" returns
        /// false.
        /// </summary>
        internal static bool ValidUlongValue(object value, out ulong newValue)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                newValue = 0;
                return false;
            }

            return ulong.TryParse(value.ToString(), out newValue);
        }
        #endregion
    }
}
