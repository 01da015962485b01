/*
 * Lazily creates the workspace and the application settings through SAF.New and caches them in
 * static fields.
 */
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using System;
using System.Resources;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;

using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.GUI.BypassEditor
{
	internal class WorkspaceProxy
	{
        private static IWorkspace m_sWorkspace = null;
        private static IApplicationSettings applicationSettings = null;

        internal static IWorkspace Workspace
        {
            get
            {
                if (m_sWorkspace == null)
                {
                    try
                    {
                        m_sWorkspace = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception ex)
                    {
                        // On failure the workspace stays null and the next access retries.
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                }
                return m_sWorkspace;
            }
        }

        internal static IApplicationSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    // Unlike Workspace, a creation exception here is not caught and reaches the
                    // caller.
                    applicationSettings = SAF.New<IApplicationSettings>("XCT.BLC.ApplicationSettings");
                }
                return applicationSettings;
            }
        }
	}
}
