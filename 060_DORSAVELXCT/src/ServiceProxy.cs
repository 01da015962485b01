/*
 * Provides lazily created, process-wide logging and resource services obtained from SAF by
 * extension name. Each getter creates its service on first access. If creation fails, the getter
 * logs the failure, returns null, and retries on the next access.
 */
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.PropertyService;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT
{
    internal class ServiceProxy
    {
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
                    catch (System.Exception ex)
                    {
                        // Failures here go to the default application log, because the logging
                        // service is the thing that could not be created.
                        DefaultApplicationLog.AddEntry(ex);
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
                    catch (System.Exception ex)
                    {
                        // Resource service failures are recorded through the Logging property
                        // above, which creates the logging service if needed.
                        Logging.AddEntry(ex.ToString(), LoggingLevel.Error);
                    }
                }
                return m_sResourceService; 
            }
        }

		private static ILogging m_sLogging = null;
		private static IResourceService m_sResourceService = null;
    }
}
