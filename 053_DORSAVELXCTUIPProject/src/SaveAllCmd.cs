/*
 * Saves every project in the workspace by running a SaveProjectCmd for each, then clears the
 * workspace's modified flag. Each SaveProjectCmd clears, collects and shows its own errors, and
 * routes temporary projects through the save-as dialog, so failures and prompts appear per
 * project. The error check here covers only exceptions from this loop. The menu item is enabled
 * only while at least one project exists.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action saves all projects of the workspace into their files.
    /// </summary>
    public class SaveAllCmd :
        IMenuCommand
    {
        #region ICommand Members

        /// <summary>
        /// This methode saves all projects as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Projects != null)
                    {
                        foreach (IProject project in WorkspaceProxy.Workspace.Projects)
                        {
                            // A fresh command per project; setting InternalProject stops it from
                            // falling back to the active project.
                            SaveProjectCmd command = new SaveProjectCmd();

                            command.InternalProject = project;

                            command.Run();                            
                        }

                        // Reached whenever the loop completes; SaveProjectCmd catches its own
                        // exceptions, so a failed or cancelled save of one project neither stops
                        // the loop nor prevents this reset.
                        WorkspaceProxy.Workspace.ModificationController.Modified = false;
                    }
                }
                catch (Exception exc)
                {
                    ServiceProxy.Logging.AddEntry(exc);
                    // The exception details are in the log; the buffer entry is empty text.
                    ServiceProxy.ErrorBuffer.Add("");
                }

                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Title");
                    string description = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(title, description);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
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
            if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Projects != null)
            {
                // A workspace with zero projects disables the item; one or more enables it.
                context.Enabled = WorkspaceProxy.Workspace.Projects.Count > 0;
            }
            else
            {
                context.Enabled = false;
            }
        }       

        #endregion
    }
}
