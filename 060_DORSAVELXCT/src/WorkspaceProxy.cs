/*
 * Gives process-wide, lazily created access to the workspace and the application settings.
 */
using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT
{
    internal class WorkspaceProxy
    {
        internal static IWorkspace Workspace
        {
            get
            {
                // A failed workspace creation is logged and returns null; the next access tries
                // again.
                if (m_sWorkspace == null)
                {
                    try
                    {
                        m_sWorkspace = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }

                }
                return m_sWorkspace;
            }
        }

		public static IApplicationSettings ApplicationSettings
		{
			get
			{
				// Unlike with Workspace, creation errors here are not caught and reach the caller.
				if (applicationSettings == null)
				{
					applicationSettings = SAF.New<IApplicationSettings>("XCT.BLC.ApplicationSettings");
				}
				return applicationSettings;
			}
		}

		private static IApplicationSettings applicationSettings = null;
		private static IWorkspace m_sWorkspace = null;
	}
}
