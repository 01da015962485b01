using System;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.ASC.ErrorHandling
{
    /// ***************************************************************************************************
    /// <summary>
    /// Helper class which provides all services which are used by the assembly.
    /// </summary>
    /// ***************************************************************************************************
    internal class ServiceProxy : SAFWrapperProvider
    {
        private static Logging.ILogging m_sLogging;
        private static IErrorBuffer m_sErrorBuffer;
        private static Solrolin.Framework.Services.ResourceService.IResourceService m_sResourceService;

        /// ***************************************************************************************************
        /// <summary>
        /// Creates or retrieves a logging instance which can be used to log events while processing that interface.
        /// </summary>
        /// <remarks>
        /// Note: This method does not throw any exceptions 
        /// </remarks>
        /// ***************************************************************************************************
        internal static Logging.ILogging Logging
        {
            get
            {
                // Lazy creation is not synchronized, so concurrent first calls may each create an
                // instance and the last one is kept. A failed creation leaves the field null and
                // is retried on the next access.
                if (m_sLogging == null)
                {
                    try
                    {
                        // The string is the service name passed to the wrapper provider; it must
                        // match the registered logging service.
                        m_sLogging = New<Logging.ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex)
                    {
                        // Logging itself is unavailable here, so the exception goes to the
                        // framework's default application log instead.
                        Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(ex);
                    }
                }

                return m_sLogging;
            }
        }

        /// ***************************************************************************************************
        /// <summary>
        /// Creates or retrieves the error buffer instance.
        /// </summary>
        /// <remarks>
        /// Note: This method does not throw any exceptions 
        /// </remarks>
        /// ***************************************************************************************************
        internal static IErrorBuffer ErrorBuffer
        {
            get
            {
                if (m_sErrorBuffer == null)
                {
                    try
                    {
                        m_sErrorBuffer = New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch (Exception ex)
                    {
                        // The Logging getter may still return null after its own failure, so it is
                        // checked before use.
                        if (Logging != null)
                            Logging.AddEntry(ex);
                    }
                }

                return m_sErrorBuffer;
            }
        }
        /// ***************************************************************************************************
        /// <summary>
        /// Creates or retrieves the resource service instance.
        /// </summary>
        /// <remarks>
        /// Note: This method does not throw any exceptions 
        /// </remarks>
        /// ***************************************************************************************************
        internal static Solrolin.Framework.Services.ResourceService.IResourceService ResourceService
        {
            get
            {
                if (m_sResourceService == null)
                {
                    try
                    {
                        m_sResourceService = New<Solrolin.Framework.Services.ResourceService.IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception ex)
                    {
                        // ResourceService failures are logged through the same Logging property;
                        // callers must handle a null result, as ErrorBuffer.Add does.
                        if (Logging != null)
                            Logging.AddEntry(ex.ToString(), ASC.Logging.LoggingLevel.Error);
                    }
                }

                return m_sResourceService;
            }
        }
    }
}
