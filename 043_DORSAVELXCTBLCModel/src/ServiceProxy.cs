using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Class containes all referenced external services 
    /// e.g. services that are used by the BLC module
    /// 
    /// Provides references to zero container service instances of these services
    /// </summary>
    public class ServiceProxy: SAFWrapperProvider
    {
        private static ILogging m_sLogging;
        
        /// <summary>
        /// Zero container service instance of the Logging Service (DORSAVEL.ASC.XCT.Logging)
        /// </summary>
        public static ILogging Logging
        {
            // The lazy creation has no lock, so two threads reading at once may each create an
            // instance; the last write wins.
            get
            {
                // If creation fails, the field stays null and the next read tries again.
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging =
                            New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (System.Exception e)
                    {
                        // Failures go to the default application log, because the logging service
                        // itself is what could not be created.
                        DefaultApplicationLog.AddEntry(e);
                    }
                }
                // May return null after a failed creation, so callers must check for it.
                return m_sLogging;
            }
            // Setting a value skips the lazy creation, which lets callers put in their own
            // instance.
            set { m_sLogging = value; }
        }
        private static IResourceService m_sResourceService;

        /// <summary>
        /// Zero container service instance of the ResourceService Service (Framework.Services.ResourceService)
        /// </summary>
        public static IResourceService ResourceService
        {
            get
            {
                if (m_sResourceService == null)
                {
                    try
                    {
                        m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (System.Exception e)
                    {
                        // This reads Logging, which may itself be null after a failed creation, so
                        // this catch block can throw a NullReferenceException.
                        Logging.AddEntry(e.ToString(), DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                    }
                }
                // Null when creation failed; the next read tries again.
                return m_sResourceService;
            }
            set { m_sResourceService = value; }
        }
    }
}
