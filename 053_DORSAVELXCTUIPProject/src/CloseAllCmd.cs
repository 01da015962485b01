/*
 * Closes the workspace's projects one at a time, always taking the first one in the Projects
 * collection on each pass. A modified project brings up a Yes/No/Cancel form. Yes saves it through
 * a business-layer save command, first giving a temporary project the name and path entered in the
 * form. No closes it without saving, and Cancel ends the whole operation. Closing uses a
 * business-layer close command, and the loop stops when the collection is empty or a project is
 * still in it after the close attempt. Errors from saving and from closing are each shown right
 * away under their own titles. A final check shows any errors from the surrounding code.
 */
using FunctionLibrary.SAFWrapping;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.UIP.Project
{
    //######################################################################################################

    /// <summary>
    /// PSL command which closes all projects of the workspace.
    /// </summary>
    public class CloseAllCmd : IMenuCommand
    {
        /// <summary>
        /// Closes all projects one after another, asking to save modified ones.
        /// Cancelling the save question stops the operation.
        /// </summary>
        public void Run()
        {
            try
            {
                // Errors from earlier commands are cleared so the checks below count only what
                // this run produced.
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Projects != null)
                    {
                        // Count and the enumerator are read again on every pass, because the close
                        // command is expected to remove the project it closed, so the next pass
                        // handles the new first project.
                        while (WorkspaceProxy.Workspace.Projects.Count > 0)
                        {
                            IEnumerator<IProject> projectEnumerator = WorkspaceProxy.Workspace.Projects.GetEnumerator();
                            // The return value of MoveNext is not checked; the Count test above is
                            // what guarantees that Current holds an element.
                            projectEnumerator.MoveNext();
                            IProject project = projectEnumerator.Current;

                            if (project != null)
                            {
                                // ok is set to false only when the user answers No, and that
                                // forces the close below even though the project is still
                                // modified.
                                bool ok = true;

                                if (project.ModificationController.Modified)
                                {
                                    IProjectMessageForm messageForm;

                                    // A temporary project gets the form that also asks for a name
                                    // and a path, and it is not given the project; only the
                                    // regular form has its Project set.
                                    if (project.IsTemporary)
                                    {
                                        messageForm = SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.TempProjectMessageForm");
                                    }
                                    else
                                    {
                                        messageForm = SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.ProjectMessageForm");
                                        messageForm.Project = project;
                                    }

                                    string configurationName = null;
                                    // The validity check picks between a plain save-before-closing
                                    // prompt and a warning naming the invalid configuration and
                                    // its type; configurationName is used only in the invalid
                                    // case.
                                    var invalidtyType = InvalidConfigurations.CheckProjectValidity(project, out configurationName);
                                    messageForm.Title = (invalidtyType == EInvalidtyType.None)
                                      ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Title")
                                      : ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Title");
                                    messageForm.Caption = (invalidtyType == EInvalidtyType.None)
                                      ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Caption")
                                      : string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Caption"), project.Name);
                                    messageForm.Message = (invalidtyType == EInvalidtyType.None)
                                      ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Message")
                                      : string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Message"), configurationName, InvalidConfigurations.GetString(invalidtyType));
                                    messageForm.Image = (invalidtyType == EInvalidtyType.None)
                                      ? ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Unsaved")
                                      : ServiceProxy.ResourceService.LoadBitmap("Image.Save.ConfigFeature.Error128x128");
                                    // Three buttons map to the three branches below: save,
                                    // discard, or stop closing projects.
                                    messageForm.Buttons = MessageBoxButtons.YesNoCancel;

                                    DialogResult result = messageForm.ShowDialog();

                                    if (result == DialogResult.Yes)
                                    {
                                        // Clears again so that any errors shown after saving
                                        // belong only to the save.
                                        ServiceProxy.ErrorMessaging.ClearErrors();
                                        if (project.IsTemporary)
                                        {
                                            // A temporary project takes its name, an identifier
                                            // equal to that name, and a file path from the form,
                                            // and loses its temporary flag before the save command
                                            // sees it.
                                            project.Name = (messageForm as ITempProjectMessageForm).ProjectName;
                                            project.Identifier = project.Name;
                                            project.FilePath = (messageForm as ITempProjectMessageForm).FilePath;
                                            project.IsTemporary = false;
                                        }

                                        try
                                        {
                                            ICommand cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.SaveProjectCmd");
                                            if (cmd is IProjectAssignment)
                                            {
                                                (cmd as IProjectAssignment).Project = project;
                                            }
                                            cmd.Run();
                                        }
                                        catch (Exception cmdEx)
                                        {
                                            ServiceProxy.Logging.AddEntry(cmdEx);
                                            // An empty buffer entry makes the count below
                                            // non-zero, so a failed save is reported while the
                                            // details stay in the log.
                                            ServiceProxy.ErrorBuffer.Add("");
                                        }

                                        // Save errors are shown and cleared here, so they are not
                                        // shown again under the close-project title.
                                        if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                                        {
                                            string caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Title");
                                            string prefix = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Error");

                                            ServiceProxy.ErrorMessaging.ShowErrors(caption, prefix);
                                            ServiceProxy.ErrorMessaging.ClearErrors();
                                        }
                                    }
                                    else if (result == DialogResult.No)
                                    {
                                        // No: the project is closed below without saving, and its
                                        // changes are lost.
                                        ok = false;
                                    }
                                    else
                                    {
                                        // Cancel, or any other result, leaves the while loop, so
                                        // this project and all the remaining ones stay open; the
                                        // final error check still runs.
                                        break;
                                    }

                                }

                                // A project is closed when it was never modified, when the save
                                // cleared its modified flag, or when the user chose No. If saving
                                // left it modified, it is not closed here, so it is still first on
                                // the next pass and the user is asked again.
                                if (!project.ModificationController.Modified || !ok)
                                {
                                    // Clears again so the count after closing reflects only the
                                    // close command.
                                    ServiceProxy.ErrorMessaging.ClearErrors();

                                    try
                                    {
                                        ICommand cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.CloseProjectCmd");
                                        if (cmd is IProjectAssignment)
                                        {
                                            (cmd as IProjectAssignment).Project = project;
                                        }
                                        cmd.Run();
                                    }
                                    catch (Exception cmdEx)
                                    {
                                        ServiceProxy.Logging.AddEntry(cmdEx);
                                        ServiceProxy.ErrorBuffer.Add("");
                                    }

                                    // Close errors are shown under the close-project title as soon
                                    // as they occur, before the loop goes on or stops.
                                    if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                                    {
                                        string caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Title");
                                        string prefix = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Error");

                                        ServiceProxy.ErrorMessaging.ShowErrors(caption, prefix);
                                        ServiceProxy.ErrorMessaging.ClearErrors();
                                    }

                                    // A project that could not be closed stays first, so the
                                    // operation ends here.
                                    if (WorkspaceProxy.Workspace.Projects.Contains(project))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions outside the per-project save and close steps end the loop and are
                    // recorded as an empty buffer entry after being logged.
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add("");
                }

                // This last check shows errors from the surrounding code, because errors from
                // saving and closing have already been shown and cleared inside the loop.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Title");
                    string prefix = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(caption, prefix);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // Failures while showing errors are only logged, so the menu handler never throws.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Enables the menu item if the workspace holds at least one project.
        /// </summary>
        /// <param name="context">Context of the command.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Projects != null)
            {
                // Only the project count matters; whether any project is modified does not affect
                // enabling.
                context.Enabled = WorkspaceProxy.Workspace.Projects.Count > 0;
            }
            else
            {
                context.Enabled = false;
            }
        }
    }

    //######################################################################################################
}
