using System;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.ConfigFeatureEditor
{
    internal class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace;

        /// <summary>
        /// This method returns the interface to the Workspace and instantiate it, if necessary.
        /// </summary>
        /// <value>The reference to the workspace.</value>
        internal static IWorkspace Workspace
        {
            get
            {
                if (m_sWorkspace == null)
                {
                    try
                    {
                        // Created through the service proxy's factory, so it depends on the same
                        // loading mechanism as the services.
                        m_sWorkspace = ServiceProxy.New<IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                }

                // Null if creation failed; each later access retries.
                return m_sWorkspace;
            }
        }
    }
}
