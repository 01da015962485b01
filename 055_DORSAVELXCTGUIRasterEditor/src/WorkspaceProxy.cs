/*
 * Creates the workspace service on first access and shares it through a static field. A failed
 * creation is logged and yields null, and the next access tries again.
 */
using System;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Class to proxy Workspace service
    /// </summary>
    internal class WorkspaceProxy
    {
        static IWorkspace m_sWorkspace;

        static internal IWorkspace Workspace {
            get {
                if (m_sWorkspace == null) {
                    try {
                        // Creation is attempted only while the cached field is null.
                        m_sWorkspace = SAFWrapperProvider.New<IWorkspace>("XCT.BLC.Workspace");
                    } catch (Exception ex) {
                        // After logging, the field stays null, so callers receive null and must
                        // allow for it.
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                }
                return m_sWorkspace;
            }
        }
    }
}
