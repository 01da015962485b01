/*
 * Saves every project of the workspace to its current file and then clears the workspace's
 * modified flag. If a save throws, the remaining projects are not saved, the flag stays set, and
 * the exception is only logged.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class SaveAllCmd : ICommand
    {
        #region ICommand Member
        public void Run()
        {
            try
            {
                if(WorkspaceProxy.Workspace != null &&
                    WorkspaceProxy.Workspace.Projects != null)
                {
                    foreach(DORSAVEL.XCT.BLC.Project.IProject pProject in WorkspaceProxy.Workspace.Projects)
                    {
                        pProject.Save();
                    }
                    WorkspaceProxy.Workspace.ModificationController.Modified = false;
                }
            }
            catch (Exception pException)
            {
                ServiceProxy.Logging.AddEntry(pException);
            }
        }
        #endregion
    }
}
