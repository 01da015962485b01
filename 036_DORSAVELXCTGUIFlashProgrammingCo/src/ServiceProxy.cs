/*
 * Resolves four services by name through SAF.New on first use and caches each in a static field
 * shared by the whole assembly. A failed lookup is logged and leaves the field null, so that
 * getter returns null and the next access tries again. Logging failures go to the default
 * application log, while the other three getters report theirs through the Logging property.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Services.ResourceService;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.GUI.ErrorHandling;

namespace DORSAVEL.XCT.GUI.FlashProgramming.Controls
{
	internal class ServiceProxy
	{
		private static ILogging m_sLogging = null;
		private static IResourceService m_sResourceService = null;
		private static IErrorBuffer m_sErrorBuffer = null;
		private static IErrorMessaging m_sErrorMessaging = null;

		internal static ILogging Logging
		{
			get
			{
				if (m_sLogging == null)
				{
					try
					{
						m_sLogging = SAF.New<ILogging>("XCT.ASC.Logging");
					}
					catch (Exception ex)
					{
						// Logging cannot report its own failure, so the exception text goes to the
						// default application log instead.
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
	}
}
