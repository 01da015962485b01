/*
 * Gives the commands of this namespace shared, lazily created access to logging, resources, an
 * error buffer and error messaging. Each property creates its service through SAF.New on first
 * access, stores it in a static field and returns that same instance afterwards. When creation
 * throws, the failure is logged and the property returns null. The next access tries again,
 * because the field is still null.
 */
using System;
using Solrolin.Framework.Core;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Core.Logging;
using DORSAVEL.XCT.GUI.ErrorHandling;

namespace DORSAVEL.XCT.BLW.Project
{
	class ServiceProxy
	{
        #region Private Memebers
        /// <summary>
        /// Cached service instances, shared by all callers in the process and null until the first
        /// successful creation.
        /// </summary>
        private static ILogging m_sLogging;
        private static IResourceService m_sResourceService;
        private static IErrorBuffer m_sErrorBuffer;
        private static IErrorMessaging m_sErrorMessaging;
        #endregion
        #region Public Properties
        internal static ILogging Logging
		{
			get
			{
				if( m_sLogging == null )
				{
					try
					{
					    m_sLogging = SAF.New<ILogging>("XCT.ASC.Logging");
					}
					catch( Exception pException )
					{
						// Logging itself could not be created, so the failure goes to the
						// framework's default application log instead.
						DefaultApplicationLog.AddEntry( pException.ToString(), MessageType.Error );
					}
				}
				return m_sLogging;
			}
		}

		internal static IResourceService ResourceService
		{
			get
			{
				if( m_sResourceService == null )
				{
					try
					{
						m_sResourceService = SAF.New<IResourceService>( "Framework.Services.ResourceService" );
					}
					catch( Exception pException )
					{
						// These failures go through Logging, and are dropped if it could not be
						// created either.
						if( Logging != null )
							Logging.AddEntry( pException.ToString(), LoggingLevel.Error );
					}
				}
				return m_sResourceService;
			}
		}
        internal static IErrorBuffer ErrorBuffer
        {
            get
            {
                if(m_sErrorBuffer == null)
                {
                    try
                    {
                        m_sErrorBuffer = SAF.New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                    }
                    catch(Exception pException)
                    {
                        Logging.AddEntry(pException);
                    }
                }
                return m_sErrorBuffer;
            }
        }
        internal static IErrorMessaging ErrorMessaging
        {
            get
            {
                if(m_sErrorMessaging == null)
                {
                    try
                    {
                        m_sErrorMessaging = SAF.New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                    }
                    catch(Exception pException)
                    {
                        Logging.AddEntry(pException);
                    }
                }
                return m_sErrorMessaging;
            }
        }
        #endregion
	}
}
