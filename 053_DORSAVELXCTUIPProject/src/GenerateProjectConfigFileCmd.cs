/*
 * Generates a project configuration file for a project taken from InternalProject or, when that is
 * unset, from the workspace's active project. Run clears pending errors and opens a form where the
 * user names the project and picks a target path. The form's OK button stays disabled until
 * OnFilePathChanged sees a non-empty path. On OK, the project's Name and Identifier are both set
 * to the entered name. A framework command is then built by name, given the path, project and
 * radio-button choices, and run. Errors collected on the way are shown in one dialog at the end
 * and then cleared.
 */
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using System;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using System.Linq;

namespace DORSAVEL.XCT.UIP.Project
{
    public class GenerateProjectConfigFileCmd : IMenuCommand
    {
        /// <summary>
        /// Project set from outside through InternalProject. When it is non-null it takes
        /// precedence over the workspace's active project in Run, and since it is never reset here,
        /// it stays in use for later runs of the same instance.
        /// </summary>
        private IProject m_pProject = null;
        public IProject InternalProject 
        {
            set
            {
                m_pProject = value;
            }
        }

        /// <summary>
        /// Handler for the form's AfterFilePathChanged event: OK is enabled exactly when the path
        /// is neither null nor empty, e.g. clearing the path field disables OK again.
        /// </summary>
        private void OnFilePathChanged(ITempProjectMessageForm sender)
        {
            bool bDisableOk = String.IsNullOrEmpty(sender.FilePath);
            sender.EnableButton(DialogResult.OK, !bDisableOk);
        }

        #region ICommand Members

        #region Run

        public void Run()
        {
            try
            {
                ICommand pCommand = null;
                IProject pActiveProject = null;

                //The actions below should only be executed, if there really is an active a project
                //(Otherwise the application may crash.)
                ServiceProxy.ErrorMessaging.ClearErrors();
                // Errors were cleared just before this block, so the check at the end only reports
                // problems raised during this run.
                try
                {
                    if (m_pProject != null)
                    {
                        pActiveProject = m_pProject;
                    }
                    else if (WorkspaceProxy.Workspace != null)
                    {
                        pActiveProject = WorkspaceProxy.Workspace.ActiveProject;
                    }

                    // Without a project, no form is shown; the problem is logged and an empty
                    // entry is added to the error buffer.
                    if (pActiveProject == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while saving a project! The active project is not defined!", ASC.Logging.LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else
                    {
                        string sTargetFilePath = null;
                        IGenerateProjectConfigFileForm pFileForm =
                        SAFWrapperProvider.New<IGenerateProjectConfigFileForm>("XCT.GUI.GenerateProjectConfigFileForm");

                        pFileForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectConfigFile.Title");
                        pFileForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectConfigFileBeforeClosing.Caption");
                        pFileForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectConfigFileBeforeClosing.Message");
                        pFileForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Unsaved");
                        // The calibration-handle choice is offered only if at least one active
                        // Lert version is neither None nor UCB16. For example, active versions
                        // {None, UCB16} disable it, a list containing any other value enables it,
                        // and an empty list disables it because Any returns false.
                        bool calibrationHandleChoiceEnabled = pActiveProject.ProjectData.CalibrationHandles.ActiveLertVersions.Any(v => v != LertVersions.None && v != LertVersions.UCB16);
                        pFileForm.SetCalibrationHandleChoiceEnabled(calibrationHandleChoiceEnabled);
                        pFileForm.Buttons = MessageBoxButtons.OKCancel;
                        // OK starts disabled because the form opens without a path;
                        // OnFilePathChanged, subscribed on the next line, enables it once a path
                        // is entered.
                        pFileForm.EnableButton(DialogResult.OK, false);
                        pFileForm.AfterFilePathChanged += new FormEventHandler(OnFilePathChanged);

                        if (pFileForm.ShowDialog() == DialogResult.OK)
                        {
                            // The project is renamed before the file is generated, and the rename
                            // stays on the project even if generation then fails.
                            pActiveProject.Name = pFileForm.ProjectName;
                            pActiveProject.Identifier = pFileForm.ProjectName;
                            sTargetFilePath = pFileForm.FilePath;

                            // A null path skips generation and the success dialog; an empty string
                            // is not caught by this check, though the OK button stays disabled for
                            // it.
                            if (sTargetFilePath != null)
                            {
                                //Create command to generate the project config file
                                pCommand = SAFWrapperProvider.New<ICommand>("XCT.BLW.GenerateProjectConfigFileCmd");
                                if (pCommand is IFilePathAssignment)
                                {
                                   ((IFilePathAssignment)pCommand).FilePath = sTargetFilePath;
                                }
                                if (pCommand is IProjectAssignment)
                                {
                                    ((IProjectAssignment)pCommand).Project = pActiveProject;
                                }
                                // Radio-button choices are copied from the form only when the
                                // command supports them. The type check comes before the as-cast,
                                // so casted is never null inside this block.
                                if (pCommand is IProjectConfigFileRadioButtonsSelection)
                                {
                                    var casted = pCommand as IProjectConfigFileRadioButtonsSelection;
                                    casted.RadioButtonCalibrationHandlesSelection = pFileForm.RadioButtonCalibrationHandlesSelection;
                                    casted.RadioButtonFixedDistabSelection = pFileForm.RadioButtonFixedDistabSelection;
                                }
                                pCommand.Run();

                                IMessageFormExtended pMsgForm_ =
                                SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");

                                //Show a message that a file was created sucessfully and offer to open it
                                pMsgForm_.Title = ServiceProxy.ResourceService.LoadString("Text.GenerateProjectConfigFile.FileCreatedSucessfully");
                                pMsgForm_.Caption = ServiceProxy.ResourceService.LoadString("Text.GenerateProjectConfigFile.FileCreatedSucessfully");
                                pMsgForm_.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.GenerateProjectConfigFile.OpenFile"), sTargetFilePath);
                                pMsgForm_.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                                pMsgForm_.Buttons = MessageBoxButtons.YesNo;

                                if (pMsgForm_.ShowDialog() == DialogResult.Yes)
                                {
                                    // Yes opens the generated file with the shell's default
                                    // handler for its type.
                                    System.Diagnostics.Process.Start(sTargetFilePath);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                   // Failures inside the inner block are logged and recorded, but the error dialog
                   // below still runs.
                   ServiceProxy.Logging.AddEntry(exception);
                   ServiceProxy.ErrorBuffer.Add("");
                }

                //Show all errors if they occurred
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string header = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectConfigFile.Title");
                    string message = ServiceProxy.ResourceService.LoadString("Text.Dialog.GenerateProjectConfigFile.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(header, message);
                    // Errors are cleared after display so the next command starts with an empty
                    // list.
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // The outer catch only logs; it covers failures while clearing, counting or
                // showing errors.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        #endregion

        #region OnUpdateUI

        /// <summary>
        /// Handles the OnUpdateUI event.
        /// </summary>
        /// <param name="context">The IMenuItemContext.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            if (WorkspaceProxy.Workspace != null)
            {
                // Enabled whenever the workspace has an active project. InternalProject is not
                // considered here, so with no active project the item stays disabled even if
                // InternalProject was set.
                context.Enabled = WorkspaceProxy.Workspace.ActiveProject != null;
            }
            else
            {
                context.Enabled = false;
            }
        }
        #endregion

        #endregion
    }
}
