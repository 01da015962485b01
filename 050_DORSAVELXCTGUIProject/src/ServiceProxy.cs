/*
 * Gives this assembly lazily created, cached access to the logging and resource services, which it
 * obtains by name through SAFWrapperProvider.New. If creation fails, the error goes to a fallback
 * log and the property returns null. Because the cache stays null after a failure, the next access
 * tries again.
 */
using System;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.GUI.Project
{
    internal class ServiceProxy : SAFWrapperProvider
    {
        private static ILogging m_sLogging = null;
        private static IResourceService m_sResourceService = null;

        #region Properties

        internal static ILogging Logging
        {
            get
            {
                // Creation is attempted only while nothing is cached, and again after every failed
                // attempt.
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging = ServiceProxy.New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception exc)
                    {
                        // Logging cannot report its own failure, so the error is written to
                        // DefaultApplicationLog instead.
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
                        m_sResourceService = ServiceProxy.New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception exc)
                    {
                        // The logging service is reached through its own lazy property and may
                        // itself be null, hence the check before writing.
                        ILogging logging = Logging;
                        if (logging != null)
                        {
                            logging.AddEntry(exc.ToString(), LoggingLevel.Error);
                        }
                    }
                }
                return m_sResourceService;
            }
        }

        #endregion
    }
}
