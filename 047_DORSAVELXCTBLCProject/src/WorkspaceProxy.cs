/*
 * Lazily creates and caches one workspace and one application settings object through
 * SAFWrapperProvider under fixed names, so later reads return the same instance.
 */
using System;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Provides access to code components derived from IWorkspace.
    /// </summary>
    public class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace = null;

        /// <summary>
        /// Gets or sets the workspace object.
        /// </summary>
        public static IWorkspace Workspace
        {
            get
            {
                try
                {
                    if (m_sWorkspace == null)
                        m_sWorkspace = SAFWrapperProvider.New<IWorkspace>("XCT.BLC.Workspace");

                    return m_sWorkspace;
                }
                catch (Exception e)
                {
                    ServiceProxy.Logging.AddEntry(e);
                    // A failed creation is logged and returns null, and the cache stays null, so
                    // the next read tries again.
                    return null;
                }
            }
            // Assigning null makes the next read create a new workspace.
            set   
            { m_sWorkspace = value; }
        }

        private static IApplicationSettings applicationSettings = null;

        internal static IApplicationSettings ApplicationSettings
        {
            get
            {
                // Unlike Workspace, this getter lets creation exceptions reach the caller.
                if (applicationSettings == null)
                    applicationSettings = SAFWrapperProvider.New<IApplicationSettings>("XCT.BLC.ApplicationSettings");
                return applicationSettings;
            }
        }
    }
}
