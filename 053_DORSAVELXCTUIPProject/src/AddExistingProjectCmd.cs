/*
 * Lets the user pick an existing project file in an open-file dialog and hands its path, together
 * with the workspace's active project, to a business-layer command created by name through
 * SAFWrapperProvider. Run first clears the shared error messaging, then does the work. If the
 * error messaging then reports errors, it shows them in one dialog under this command's title and
 * clears them again. OnUpdateUI enables the menu item only when a workspace with an active project
 * exists and a node for the business-layer command is registered in SAF.
 */
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using System;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.Project
{
    //######################################################################################################
    /// <summary>
    /// A PSL handler which adds an existing project file to the active project.
    /// </summary>
    //------------------------------------------------------------------------------------------------------
    public class AddExistingProjectCmd : IMenuCommand
    {
        #region Implementation of ICommand

        //------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Performs the PSL handler operation.
        /// </summary>
        //------------------------------------------------------------------------------------------------------
        public void Run()
        {
            try
            {
                // Clears errors left over from earlier commands, so the count checked after the
                // work reflects only this run.
                ServiceProxy.ErrorMessaging.ClearErrors();

                IProject project = null;

                try
                {
                    if (WorkspaceProxy.Workspace != null)
                    {
                        project = WorkspaceProxy.Workspace.ActiveProject;
                    }

                    // Without an active project nothing is added and the dialog is never opened;
                    // the failure is written to the log rather than put into the error buffer.
                    if (project == null)
                    {
                        ServiceProxy.Logging.AddResourceEntry(
                            "Text.Workspace.ErrorWhileAddingExistingProject",
                            LoggingLevel.Error);
                    }
                    else
                    {
                        var fileDialog = new OpenFileDialog
                            {
                                Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.AddExistingProject.Title"),
                                Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project.ExtensionFilter1")
                            };

                        if (fileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // The command is resolved by name at run time, and its inputs are set
                            // only through the optional assignment interfaces, so a command
                            // implementing neither still runs, just without the path or the
                            // project.
                            ICommand cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.AddExistingProjectCmd");

                            if (cmd is IFilePathAssignment)
                            {
                                (cmd as IFilePathAssignment).FilePath = fileDialog.FileName;
                            }

                            if (cmd is IProjectAssignment)
                            {
                                (cmd as IProjectAssignment).Project = project;
                            }

                            cmd.Run();
                        }
                    }
                }
                catch (DisplayableException ex)
                {
                    // A DisplayableException carries text meant for the user, so its message goes
                    // into the error buffer as well as the log.
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add(ex.Message);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged in full, and only an empty entry goes to the
                    // error buffer, so an error is recorded without showing the exception text.
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add("");
                }

                // Errors raised by the business command or by the catches above are shown together
                // here, after the inner try, so a failure still reaches the user once.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    var caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.AddExistingProject.Title");
                    var prefix = ServiceProxy.ResourceService.LoadString("Text.Dialog.AddExistingProject.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(caption, prefix);
                    // Clearing after showing keeps these errors from appearing again in the next
                    // command that checks the count.
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // The outer catch only logs, so a failure while loading strings or showing errors
                // never leaves this menu handler.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        //------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Performs the PSL UI update operation.
        /// </summary>
        /// <param name="context">Context object used to communicate with the PSL handler.</param>
        //------------------------------------------------------------------------------------------------------
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Checking the SAF node keeps the item disabled when the business command named in Run
            // cannot be created.
            if (WorkspaceProxy.Workspace != null && SAF.HasNode("XCT.BLW.AddExistingProjectCmd"))
            {
                context.Enabled = WorkspaceProxy.Workspace.ActiveProject != null;
            }
            else
            {
                context.Enabled = false;
            }
        }
        #endregion
    }
    //######################################################################################################
}
