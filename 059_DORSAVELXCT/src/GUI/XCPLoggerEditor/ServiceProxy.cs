/*
 * Lazily creates service instances through SAFWrapperProvider.New by service name and keeps them
 * in static fields shared across the editor.
 */
using System;

using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.GUI.XCPLoggerEditor
{
    using FunctionLibrary.SAFWrapping;
    #region Services
    internal class ServiceProxy : SAFWrapperProvider
    {
        internal static ILogging Logging
        {
            get
            {
                // On failure the error goes to the framework's default application log, null is
                // returned, and the next access tries again.
                if (null == m_sLogging)
                {
                    try
                    {
                        m_sLogging = SAFWrapperProvider.New<ILogging   >("XCT.ASC.Logging");
                    }
                    catch (Exception e)
                    {
                        Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(e.ToString(), Solrolin.Framework.Core.Logging.MessageType.Error);
                    }
                }
                return m_sLogging;
            }
        }

		internal static Solrolin.Framework.Services.ResourceService.IResourceService ResourceService
		{
			get
			{
				if (null == m_sResourceService)
				{
					try
					{
						m_sResourceService = SAFWrapperProvider.New<Solrolin.Framework.Services.ResourceService.IResourceService>("Framework.Services.ResourceService");
					}
					catch (Exception e)
					{
						// Failures here are reported through the Logging property above, which
						// creates the logging service first if it has not been created yet.
						Logging.AddEntry(e.ToString(), LoggingLevel.Error);
					}
				}
				return m_sResourceService;
			}
		}

		private static ILogging m_sLogging;
        private static Solrolin.Framework.Services.ResourceService.IResourceService m_sResourceService;
	}

	#endregion

	#region Workspace
	internal static class WorkspaceProxy
	{
		internal static BLC.Project.IWorkspace Workspace
		{
			get
			{
				if (null == m_sWorkspace)
				{
					try
					{
						m_sWorkspace = SAFWrapperProvider.New<BLC.Project.IWorkspace>("XCT.BLC.Workspace");
					}
					catch (Exception e)
					{
						// A failure leaves the field null, so this read returns null and later
						// reads retry creation.
						ServiceProxy.Logging.AddEntry(e);
					}
				}
				return m_sWorkspace;
			}
		}

		private static BLC.Project.IWorkspace m_sWorkspace;
	}
	#endregion
}
