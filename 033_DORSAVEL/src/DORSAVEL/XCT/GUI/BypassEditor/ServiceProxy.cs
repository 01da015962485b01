/*
 * Gives the bypass editor lazily created framework services plus helpers that format and parse
 * numeric cell text. Each service property creates its instance through SAF.New, using a fixed
 * string name, on the first access that finds the field null. If creation throws, the exception is
 * logged and null is returned, and the next access tries again. The static fields are shared by
 * every caller in the editor.
 */
using System;
using System.Resources;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Services.ResourceService;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.GUI.ErrorHandling;

namespace DORSAVEL.XCT.GUI.BypassEditor
{
	internal class ServiceProxy
	{
        private static ILogging m_sLogging = null;
        private static IResourceService m_sResourceService= null;

        private static IErrorBuffer m_sErrorBuffer = null;
        private static IErrorMessaging m_sErrorMessaging = null;

		internal static ILogging Logging
		{
			get
			{
				// A failed creation leaves the field null, so a later access retries it.
				if (m_sLogging == null)
				{
					try
					{
						m_sLogging = SAF.New<ILogging>("XCT.ASC.Logging");
					}
					catch (Exception ex)
					{
						// Logging is the service that failed here, so the error goes to the
						// default application log.
						DefaultApplicationLog.AddEntry(ex.ToString());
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
                        m_sResourceService = SAF.New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception ex)
                    {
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
                if (m_sErrorBuffer == null)
                {
                    try
                    {
                        m_sErrorBuffer = SAF.New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch(Exception ex)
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
                if (m_sErrorMessaging == null)
                {
                    try
                    {
                        m_sErrorMessaging = SAF.New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }
                return m_sErrorMessaging;
            }
        }

        /// <summary>
        /// The getter returns false unconditionally.
        /// </summary>
        internal static bool IsDesigner
        {
            get
            {

                return false;
            }
        }

		/// <summary>
		/// Formats the value in invariant uppercase hex with a "0x" prefix, then left-pads with
		/// zeros to 10 characters. For example, 255 gives "0xFF" (length 4), so six passes each
		/// insert a zero after the prefix, giving "0x000000FF". Values longer than 8 hex digits
		/// give a negative fill count and are left unpadded.
		/// </summary>
		internal static string GetHexString(IFormattable value)
		{
			var hexString = String.Format("0x{0}", value.ToString("X", System.Globalization.CultureInfo.InvariantCulture));
            int fillingLength = 10 - hexString.Length;
            for (int i = 0; i < fillingLength; ++i)
            {
                hexString = hexString.Replace("0x", "0x0");
            }
            return hexString;
		}

		/// <summary>
		/// Null or empty text returns false with 0. Otherwise every "0x" is removed, because
		/// NumberStyles.HexNumber does not accept a prefix; "0x1A" parses to 26.
		/// </summary>
		internal static bool ValidHexValue(object value, out ulong newValue)
		{
			if ((value == null) || (String.IsNullOrEmpty(value.ToString())))
			{
				newValue = 0;
				return false;
			}
			return ulong.TryParse(value.ToString().Replace("0x", ""), System.Globalization.NumberStyles.HexNumber,
				null, out newValue);
		}
        /// <summary>
        /// Same as the ulong overload, except that values above 0xFFFFFFFF fail to parse.
        /// </summary>
        internal static bool ValidHexValue(object value, out uint newValue)
        {
            if ((value == null) || (String.IsNullOrEmpty(value.ToString())))
            {
                newValue = 0;
                return false;
            }
            return uint.TryParse(value.ToString().Replace("0x", ""), System.Globalization.NumberStyles.HexNumber,
                null, out newValue);
        }
		
		/// <summary>
		/// Parses decimal text with ulong.TryParse's default style and current culture; hex text
		/// such as "0x10" fails.
		/// </summary>
		internal static bool ValidUlongValue(object value, out ulong newValue)
		{
			if ((value == null) || (String.IsNullOrEmpty(value.ToString())))
			{
				newValue = 0;
				return false;
			}
			return ulong.TryParse(value.ToString(), out newValue);
		}
	}
}
