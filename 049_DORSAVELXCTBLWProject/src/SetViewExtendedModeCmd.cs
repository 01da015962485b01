/*
 * Switches the workspace to the Extended user mode; does nothing if no workspace could be
 * obtained.
 */
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class SetViewExtendedModeCmd : ICommand
    {
        #region ICommand Member
        public void Run()
        {
			if(WorkspaceProxy.Workspace != null)
            {
                WorkspaceProxy.Workspace.Mode = DORSAVEL.XCT.BLC.Project.UserMode.Extended;
            }
        }
        #endregion
    }
}
