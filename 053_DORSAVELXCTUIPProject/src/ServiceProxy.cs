/*
 * Holds the shared logging, resource, error buffer and error messaging services, created on first
 * use through SAFWrapperProvider and cached in static fields. A failed creation is caught and
 * reported, the field stays null, the getter returns null and the next access tries again.
 * Failures creating logging are written to the default application log. Failures creating the
 * other services are sent to the Logging property, so asking for any of them may also create
 * logging.
 */
using System;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.ErrorHandling;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.UIP.Project
{
    class ServiceProxy : SAFWrapperProvider
    {
        private static ILogging m_sLogging = null;
        /// <summary>
        /// instance of the logging
        /// </summary>
        internal static ILogging Logging
        {
            get
            {
                // There is no locking, so two threads reaching this check at the same time can
                // each create an instance and the last assignment wins.
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging = SAFWrapperProvider.New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex)
                    {
                        // Logging itself cannot be used to report its own failure, so the
                        // framework's default application log takes the entry.
                        DefaultApplicationLog.AddEntry(ex.ToString(), MessageType.Error);
                    }
                }
                return m_sLogging;
            }
        }

        private static IResourceService m_sResourceService = null;
        /// <summary>
        /// instance of the resource service
        /// </summary>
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
                    catch (Exception ex)
                    {
                        // Logging may be null here when its own creation failed, so the entry is
                        // only written when a logger exists.
                        if (Logging != null)
                            Logging.AddEntry(ex);
                    }
                }
                return m_sResourceService;
            }
        }

        private static IErrorBuffer m_sErrorBuffer = null;
        /// <summary>
        /// instance of the error buffer
        /// </summary>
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
                    catch (Exception ex)
                    {
                        // Unlike ResourceService, Logging is used here without a null check.
                        Logging.AddEntry(ex);
                    }
                }
                return m_sErrorBuffer;
            }
        }

        private static IErrorMessaging m_sErrorMessaging = null;
        /// <summary>
        /// instance of the error messaging
        /// </summary>
        internal static IErrorMessaging ErrorMessaging
        {
            get
            {
                if (m_sErrorMessaging == null)
                {
                    try
                    {
                        m_sErrorMessaging = SAFWrapperProvider.New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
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
