using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action sets the workspace to extended view.
    /// </summary>
    public class SetViewExtendedModeCmd :
        IMenuCommand
    {
        #region ICommand Members

        /// <summary>
        /// This methode sets the workspace to extended view as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                ICommand viewMode = SAFWrapperProvider.New<ICommand>("XCT.BLW.SetViewExtendedModeCmd");
                viewMode.Run();
            }
            catch (Exception exc)
            {
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        #endregion

        #region ICommandUI Members

        /// <summary>
        /// Updates the user interface.
        /// </summary>
        /// <param name="context">Current context.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Shown checked only while the workspace is in extended mode; with no workspace it is
            // unchecked.
            if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Mode == UserMode.Extended)
                context.Checked = true;
            else
                context.Checked = false;
        }

        #endregion
    }
}
