/*
 * Lazily creates one shared workspace through SAFWrapperProvider and caches it in a static field.
 */
using System;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    internal class WorkspaceProxy
    {
        private static IWorkspace m_sWorkspace = null;

        /// <summary>
        /// Reference to the managed BLC.
        /// </summary>
        internal static IWorkspace Workspace
        {
            get
            {
                if (m_sWorkspace == null)
                {
                    // If creation throws, the exception is logged and null is returned; the field
                    // stays null, so the next access tries again.
                    try
                    {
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
    }
}
