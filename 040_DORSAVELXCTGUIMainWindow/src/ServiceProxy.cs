/*
 * Gives the main window lazily created, process-wide access to six services. Each property builds
 * its service on first use with the inherited New call and a service name, caches it in a static
 * field, and returns the cached instance afterwards. A failed creation is logged and the property
 * returns null; because the field stays null, the next access tries again. Every property except
 * Logging reports its failures through Logging, so a failure elsewhere may also create the logging
 * service at that point.
 */
namespace DORSAVEL.XCT.GUI.MainWindow
{
    using System;
    using Solrolin.Framework.Services.PropertyService;
    using Solrolin.Framework.Services.ResourceService;
    using Solrolin.Framework.Services.StringUtilityService;

    using DORSAVEL.XCT.ASC.ErrorHandling;
    using DORSAVEL.XCT.ASC.Logging;
    using DORSAVEL.XCT.GUI.ErrorHandling;

    using FunctionLibrary.SAFWrapping;

    /// <summary>
    /// All members are static, and the base class supplies the generic New factory that every
    /// property calls.
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        /// <summary>
        /// Static, so one instance per service is shared by every caller in the process; null means
        /// it is not yet created or the last creation failed.
        /// </summary>
        private static ILogging m_sLogging;

        private static IResourceService m_sResourceService;

        private static IPropertyService m_sPropertyService;

        private static IErrorBuffer m_sErrorBuffer;

        private static IErrorMessaging m_sErrorMessaging;

        private static IStringUtilityService m_sStringUtilityService;

        /// <summary>
        ///     Gets an instance of the logging service.
        /// </summary>
        /// <value>An instance of <see cref="DORSAVEL.XCT.ASC.Logging.ILogging" />.</value>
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
                    catch (Exception exception)
                    {
                        // Failures here go to the framework's default application log, since the
                        // logging service being built cannot record its own creation failure.
                        Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(
                            exception.ToString(), 
                            Solrolin.Framework.Core.Logging.MessageType.Error); 
                    }
                }

                // Null when creation failed, and callers receive it unchanged.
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
                    catch (Exception exception)
                    {
                        // Logs the exception text at Error level through the Logging property,
                        // which creates the logging service first if it does not exist yet.
                        Logging.AddEntry(exception.ToString(), LoggingLevel.Error);
                    }
                }

                return m_sResourceService;
            }
        }
        internal static IPropertyService PropertyService
        {
            get
            {
                if (m_sPropertyService == null)
                {
                    try
                    {
                        m_sPropertyService = New<IPropertyService>("Framework.Services.PropertyService");
                    }
                    catch (Exception exception)
                    {
                        Logging.AddEntry(exception.ToString(), LoggingLevel.Error);
                    }
                }

                return m_sPropertyService;
            }
        }

        /// <summary>
        /// Gets an instance of the error buffer service.
        /// </summary>
        /// <value>An instance of <see cref="IErrorBuffer"/>.</value>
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
                    catch (Exception exception)
                    {
                        // Passes the exception object itself to the AddEntry overload that takes
                        // an exception, unlike the string-and-level form used for the resource,
                        // property and string utility services.
                        Logging.AddEntry(exception);
                    }
                }

                // Stays null until a creation attempt succeeds, so a null error buffer is possible
                // here.
                return m_sErrorBuffer;
            }
        }

        /// <summary>
        /// Gets an instance of the error messaging service.
        /// </summary>
        /// <value>An instance of <see cref="IErrorMessaging"/>.</value>
        internal static IErrorMessaging ErrorMessaging
        {
            get
            {
                if (m_sErrorMessaging == null)
                {
                    try
                    {
                        m_sErrorMessaging = New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception exception)
                    {
                        Logging.AddEntry(exception);
                    }
                }

                return m_sErrorMessaging;
            }
        }

        internal static IStringUtilityService StringUtilityService
        {
            get
            {
                if (m_sStringUtilityService == null)
                {
                    try
                    {
                        m_sStringUtilityService = New<IStringUtilityService>("Framework.Services.StringUtilityService");
                    }
                    catch (Exception exception)
                    {
                        Logging.AddEntry(exception.ToString(), LoggingLevel.Error);
                    }
                }

                return m_sStringUtilityService;
            }
        }
    }
}
