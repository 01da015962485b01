using System;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.GUI.ConfigFeatureEditor
{
    /// <summary>
    /// Creates the logging and resource services on first use and keeps them for the process
    /// lifetime.
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        private static ILogging m_sLogging;
        private static IResourceService m_sResourceService;

        /// <summary>
        /// This method returns the service interface of the logging service and instantiate it, if necessary.
        /// </summary>
        /// <value>The reference to the logging wrapper interface.</value>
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
                    catch (Exception ex)
                    {
                        // Logging itself failed to load, so the error goes to the default
                        // application log instead.
                        DefaultApplicationLog.AddEntry(ex);
                    }
                }

                // Returns null if creation failed; the next access tries again.
                return m_sLogging;
            }
        }


        /// <summary>
        /// This method returns the service interface of the resource service and instantiate it, if necessary.
        /// </summary>
        /// <value>The reference to the resource service interface.</value>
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
                        // If logging is also unavailable, Logging returns null and this call
                        // throws inside the catch block.
                        Logging.AddEntry(ex);
                    }
                }

                // Null when loading failed, so callers such as ComparisonWrapper get an exception
                // when they use it.
                return m_sResourceService;
            }
        }
    }
}
