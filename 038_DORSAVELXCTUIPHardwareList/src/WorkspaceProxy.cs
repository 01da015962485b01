/*
 * Lazily creates and caches the workspace and application settings services in static fields. The
 * workspace getter logs a failed creation and returns null, which the commands treat as having no
 * active device, project or configuration.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// This is the proxy class for the workspace service.
    /// </summary>
    internal class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace;

        private static IApplicationSettings applicationSettings;

        internal static IWorkspace Workspace
        {
            get
            {
                if (m_sWorkspace == null)
                {
                    try
                    {
                        m_sWorkspace = SAFWrapperProvider.New<IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception the_exception)
                    {
                        ServiceProxy.Logging.AddEntry(the_exception);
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
                    // There is no try here, so an exception from New reaches the caller and the
                    // field stays null; the next access tries again.
                    applicationSettings = SAFWrapperProvider.New<IApplicationSettings>("XCT.BLC.ApplicationSettings");
                }
                return applicationSettings;
            }
        }
    }
}
