/*
 * Lazily creates the shared workspace through SAF.New on first access and caches it in a static
 * field. If creation throws, the error is logged, null is returned, and the next access tries
 * again.
 */
using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.BLW.Project
{
    class WorkspaceProxy
    {
        #region Private Memebers
        private static IWorkspace m_sWorkspace;
        #endregion
        #region Public Properties
        internal static IWorkspace Workspace
        {
            get
            {
				if( m_sWorkspace == null )
				{
					try
					{
                        m_sWorkspace = SAF.New<IWorkspace>("XCT.BLC.Workspace");
					}
					catch( Exception pException )
					{
						ServiceProxy.Logging.AddEntry( pException );
					}
				}
				return m_sWorkspace;
            }
        }
        #endregion
    }
}
