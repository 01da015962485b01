/*
 * Lets the user choose models in a form and adds them as new configurations to the active project,
 * through a business-layer command created by name. The form receives the project before it is
 * shown; after OK, the command receives the project and the models the form collected. Errors
 * follow the same pattern as the other project commands: clear the shared error messaging, do the
 * work, then show and clear any reported errors under this command's title. OnUpdateUI lets the
 * active project decide, through CanAppendNewConfiguration, whether the item is enabled.
 */
using FunctionLibrary.SAFWrapping;
using System;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.Project
{
    //######################################################################################################
    /// <summary>
    /// A PSL handler which adds new configurations to a project.
    /// </summary>
    //------------------------------------------------------------------------------------------------------
    public class AddNewConfigurationCmd : IMenuCommand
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
                // Starts from an empty error list, so only errors from this run are counted and
                // shown below.
                ServiceProxy.ErrorMessaging.ClearErrors();

                IProject project = null;

                try
                {
                    if (WorkspaceProxy.Workspace != null)
                    {
                        project = WorkspaceProxy.Workspace.ActiveProject;
                    }

                    // No active project means no form is opened; the problem is only logged, not
                    // added to the error buffer.
                    if (project == null)
                    {
                        ServiceProxy.Logging.AddResourceEntry(
                            "Text.Workspace.ErrorWhileAddingNewConfigurations",
                            LoggingLevel.Error);
                    }
                    else
                    {
                        IAddNewConfigForm addNewConfigForm = SAFWrapperProvider.New<IAddNewConfigForm>("XCT.GUI.AddNewConfigForm");
                        // The project is assigned before ShowDialog, and Models is read from the
                        // form only after it closes with OK.
                        addNewConfigForm.Project = project;

                        // On any result other than OK, the business command is never created and
                        // nothing is changed.
                        if (addNewConfigForm.ShowDialog() == DialogResult.OK)
                        {
                            ICommand cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.AddNewConfigurationCmd");

                            if (cmd is IProjectAssignment)
                            {
                                (cmd as IProjectAssignment).Project = project;
                            }

                            // Models are passed only when the command implements
                            // IModelListAssignment; otherwise the command runs with just the
                            // project.
                            if (cmd is IModelListAssignment)
                            {
                                (cmd as IModelListAssignment).Models = addNewConfigForm.Models;
                            }

                            cmd.Run();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // There is no separate DisplayableException branch here, so whatever the
                    // exception, its text goes only to the log and the buffer gets an empty entry.
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add("");
                }

                // The collected errors are shown once under the add-configuration title and
                // prefix, then cleared so later commands do not show them again.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    var caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.AddNewConfiguration.Title");
                    var prefix = ServiceProxy.ResourceService.LoadString("Text.Dialog.AddNewConfiguration.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(caption, prefix);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // Failures while showing the errors are only logged, so the menu handler does not
                // throw.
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
            if (WorkspaceProxy.Workspace != null)
            {
                if (WorkspaceProxy.Workspace.ActiveProject != null)
                {
                    // With an active project, enabling depends solely on the project's own
                    // CanAppendNewConfiguration answer; in every other case the item is disabled.
                    context.Enabled = WorkspaceProxy.Workspace.ActiveProject.CanAppendNewConfiguration();
                }
                else
                {
                    context.Enabled = false;
                }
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
