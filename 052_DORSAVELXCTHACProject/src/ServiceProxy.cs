/*
 * Lazily gets and caches the logging service, the resource service and the network adapter manager
 * in static fields shared by the whole assembly. Each getter calls the inherited New with a key
 * only while its field is still null. If that call throws, the getter returns null and tries again
 * on the next access. Errors from creating Logging go to the framework default application log,
 * and errors from the other two go through Logging. CreateInstance builds an implementation type
 * by reflection and returns it typed as its interface.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Helper class which provides all services which are used by the assembly.
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        /// <summary>
        /// Null until New succeeds; a null value here makes the next Logging access try again.
        /// </summary>
        private static ILogging m_sLogging;
        private static IResourceService m_sResourceService;
        private static INetworkAdapterManager m_sNetworkAdapterManager;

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
                        // Logging is the service that just failed, so the exception can only go to
                        // the framework's default log.
                        Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(ex);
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
                        // Logging may itself be null when its creation failed; the check keeps the
                        // catch block from throwing a NullReferenceException.
                        if (Logging != null)
                            Logging.AddEntry(ex);
                    }
                }

                return m_sResourceService;
            }
        }

        internal static INetworkAdapterManager NetworkAdapterManager
        {
            get
            {
                if (m_sNetworkAdapterManager == null)
                {
                    try
                    {
                        m_sNetworkAdapterManager = New<INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
                    }
                    catch (Exception ex)
                    {
                        if (Logging != null)
                            Logging.AddEntry(ex);
                    }
                }

                return m_sNetworkAdapterManager;
            }
        }

        /// <summary>
        /// Creates an instance of the implementation with the given constructor arguments.
        /// </summary>
        internal static TInterface CreateInstance<TImplementation, TInterface>(params object[] args)
            where TImplementation : TInterface
        {
            // Activator picks the constructor whose parameters match args and throws
            // MissingMethodException when none does; the where constraint guarantees the cast to
            // TInterface succeeds.
            return (TInterface)Activator.CreateInstance(typeof(TImplementation), args);
        }
    }
}
