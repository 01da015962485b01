/*
 * Gives lazily created static access to the workspace and the application settings, both built
 * through SAFWrapperProvider on first use. A failure creating the workspace is logged and yields
 * null until a later access succeeds.
 */
using System;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.Project
{
    class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace;

        /// <summary>
        /// instance of the workspace
        /// </summary>
        internal static IWorkspace Workspace
        {
            get
            {
                if (m_sWorkspace == null)
                {
                    try
                    {
                        // The workspace supplies the Projects collection that the shutdown routine
                        // walks and empties.
                        m_sWorkspace = SAFWrapperProvider.New<IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                }
                return m_sWorkspace;
            }
        }

        /// <summary>
        /// instance of the application settings
        /// </summary>
        private static IApplicationSettings applicationSettings;
        internal static IApplicationSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    // Unlike Workspace, this creation is not wrapped in a try block, so an
                    // exception from SAFWrapperProvider reaches the caller, and the next access
                    // tries again.
                    applicationSettings = SAFWrapperProvider.New<IApplicationSettings>("XCT.BLC.ApplicationSettings");
                }
                return applicationSettings;
            }
        }

    }
}
