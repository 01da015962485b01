/*
 * Lazily creates the logging and resource services on first property access, resolving each by a
 * string name through the inherited New<T> and caching it in a static field. Resource service
 * creation errors are reported through the Logging property, so a first failed resource lookup can
 * also trigger logging creation.
 */
using System;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.GUI.MemoryEditors
{
	/// <summary>
	/// This class provides the references to the services used in this comp.
	/// </summary>
	internal class ServiceProxy : SAFWrapperProvider
	{
		private static ILogging m_sLogging;
		private static IResourceService m_sResourceService;

		#region Services

		internal static ILogging Logging
		{
			get
			{
				// If creation throws, the field stays null, so callers get null and the next get
				// tries again.
				if (m_sLogging == null)
				{
					try
					{
						// We use XCT.ASC services here
						m_sLogging = New<ILogging>("XCT.ASC.Logging");
					}
					catch (Exception ex)
					{
						// No more logging:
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
				if (m_sResourceService == null)
				{
					try
					{
						m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
					}
					catch (Exception ex)
					{
						Logging.AddEntry(ex.ToString(), LoggingLevel.Error);
					}
				}

				return m_sResourceService;
			}
		}

		#endregion
	}
}
