/*
 * Lazily gets the workspace from SAFWrapperProvider.New and caches it. A failure is logged through
 * ServiceProxy.Logging and null is returned, so the next access tries again.
 */
using DORSAVEL.XCT.BLC.Project;

using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.Tabbing
{
    internal static class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace = null;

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
                    catch (System.Exception exc)
                    {
                        ServiceProxy.Logging.AddEntry(exc);
                    }
                }
                return m_sWorkspace;
            }
        }
    }
}
