/*
 * Keeps lazily created static instances of the logging, resource, error-buffer and error-messaging
 * services, which all callers share. Each getter obtains its service from the inherited New<T>
 * using a string key and caches it in a static field on first access. If creation throws, the
 * getter logs the exception and returns null. Because the field stays null, the next access tries
 * again.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core.Logging;

using Solrolin.Framework.Services.ResourceService;
using DORSAVEL.XCT.ASC.ErrorHandling;

using FunctionLibrary.SAFWrapping;



namespace DORSAVEL.XCT.GUI.ErrorHandling
{
    /// <summary>
    /// internal service container also used by ErrorMessaging.cs
    /// </summary>
    class ServiceProxy : SAFWrapperProvider
    {       
        /// <summary>
        /// These fields are filled only by the getters below. A null value means the service has
        /// not been created yet or the last attempt failed.
        /// </summary>
        private static ILogging m_sLogging;                     
        private static IResourceService m_sResourceService;        
        private static IErrorBuffer m_sErrorBuffer; 
        private static IErrorMessaging m_sErrorMessaging; 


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
					catch (Exception e)
					{
						// The logging service itself could not be created, so the failure is
						// written to DefaultApplicationLog instead.
						DefaultApplicationLog.AddEntry(e);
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
                    catch (Exception e)
                    {
                        // The failure is logged through the Logging property, which may create the
                        // logging service at this point if it does not exist yet.
                        Logging.AddEntry(e.ToString(), LoggingLevel.ERROR); 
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
                        m_sErrorBuffer = New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch (Exception e)
                    {
                        Logging.AddEntry(e); 
                    }
                }              
                // Returns null when creation failed, and ErrorMessaging treats that as an empty
                // buffer.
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
                        m_sErrorMessaging = New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch (Exception e)
                    {
                        Logging.AddEntry(e); 
                    }
                }

                // Returns null if creation threw, so callers must check the result before using
                // it.
                return m_sErrorMessaging; 
            }
        }
    }
}
