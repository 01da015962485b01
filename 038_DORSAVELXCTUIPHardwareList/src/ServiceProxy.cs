/*
 * Lazily creates and caches four application services in static fields shared by every command in
 * this assembly: logging, resources, the error buffer and error messaging. Each getter creates its
 * service on first use through SAFWrapperProvider.New with a fixed service name, then returns the
 * cached instance afterwards. A failed creation is caught and logged and leaves the field null, so
 * the getter returns null and tries again on the next access.
 */
using System;

using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Core.Logging;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.ErrorHandling;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// This is the proxy class for different application services.
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        #region member variables

        /// <summary>
        /// Backing fields for the getters below; null means the service is not yet created or the
        /// last attempt failed.
        /// </summary>
        private static ILogging m_sLogging;
        private static IResourceService m_sResourceService;
        private static IErrorBuffer m_sErrorBuffer;
        private static IErrorMessaging m_sErrorMessaging;

        #endregion

        #region public properties

        internal static ILogging Logging
        {
            get 
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging = SAFWrapperProvider.New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception the_exception)
                    {
                        // Logging cannot report its own failure, so this getter writes to
                        // DefaultApplicationLog instead of going through ServiceProxy.Logging.
                        DefaultApplicationLog.AddEntry(the_exception.ToString(), MessageType.Error);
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
                        m_sResourceService = SAFWrapperProvider.New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception the_exception)
                    {
                        // Failures to create the resource service are logged as text at Debug
                        // level, while the other getters pass the exception object.
                        ServiceProxy.Logging.AddEntry(the_exception.ToString(), LoggingLevel.Debug);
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
                        m_sErrorBuffer = SAFWrapperProvider.New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch (Exception the_exception)
                    {
                        ServiceProxy.Logging.AddEntry(the_exception);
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
                        // Commands call ClearErrors before their work, then CountErrors and
                        // ShowErrors through this service afterwards.
                        m_sErrorMessaging = SAFWrapperProvider.New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception the_exception)
                    {
                        ServiceProxy.Logging.AddEntry(the_exception);
                    }
                }
                return m_sErrorMessaging; 
            }
        }
        #endregion
    }
}
