/*
 * Creates the shared workspace on first access through SAFWrapperProvider.New and caches it for
 * later calls. If creation fails, the error is logged through ServiceProxy.Logging, null is
 * returned, and the next access tries again.
 */
using System;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
    internal class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace;

        #region Properties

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
                    catch (Exception exc)
                    {
                        ServiceProxy.Logging.AddEntry(exc);
                    }
                }
                return m_sWorkspace;
            }
        }

        #endregion
    }
}
