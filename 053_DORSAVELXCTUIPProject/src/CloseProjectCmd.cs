/*
 * Closes a project from the menu, and first asks whether to save it when it has unsaved changes.
 * Run takes the handed project or else the workspace's active one. It shows a save prompt whose
 * wording depends on an invalid-configuration check and runs the business-layer save command on
 * Yes. It then runs the business-layer close command when the project reports no changes or the
 * user chose No. Exceptions from these steps are logged and recorded, and any errors gathered
 * during the run are shown in one dialog at the end.
 */
using System;
using System.Windows.Forms;
using System.Text;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;

using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.UIP.Project
{
	/// <summary>
	/// Command to close a project
	/// </summary>
	public class CloseProjectCmd : ICloseProjectCmd
	{
		#region ICloseProjectCmd members

        /// <summary>
        /// Set only when the save prompt is cancelled, or when a modified project ends up not
        /// closed; the flag is reset at the start of each run.
        /// </summary>
        private bool m_bUserCanceled;
        public bool UserCanceled
        {
            get
            {
                return m_bUserCanceled;
            }
        }

        /// <summary>
        /// Project resolved for the current run; reassigned at the start of every Run.
        /// </summary>
        private IProject m_pProject;
        /// <summary>
        /// Kept across runs: once set, every later Run on the same instance closes this project
        /// instead of the active one, until it is set to null again.
        /// </summary>
        private IProject m_pHandedProject;
        /// <summary>
        /// Write-only: the project to close; when none is handed, the workspace's active project
        /// is closed.
        /// </summary>
        public IProject Project
        {
            set
            {
                m_pHandedProject = value;
            }
        }

		#endregion

        #region IMenuCommand Members
        
        public void Run()
        {
            try
            {
                ICommand command;
                bool close;
                bool filesExported = false;


                close = true;
                // Reset here so that UserCanceled reflects only this run.
                m_bUserCanceled = false;


                // Errors left by earlier commands are cleared so the final error dialog shows only
                // what this run produced.
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {


                    m_pProject = m_pHandedProject;
                    if (m_pProject == null && WorkspaceProxy.Workspace != null)
                    {
                        m_pProject = WorkspaceProxy.Workspace.ActiveProject;
                    }

                    // With neither a handed nor an active project, the error is only logged and
                    // nothing is closed.
                    if (m_pProject == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while closing a project! The active project is not defined!", LoggingLevel.Error);
                    }
                    else
                    {
                        if (m_pProject.ModificationController.Modified)
                        {
                            DialogResult ret;
                            IProjectMessageForm messageForm;
                            // A temporary project gets a form from which a name and file path are
                            // read back on Yes; the other form is given the project itself.
                            if (m_pProject.IsTemporary)
                            {
                                messageForm =
                                    SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.TempProjectMessageForm");

                            }
                            else
                            {
                                messageForm =
                                    SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.ProjectMessageForm");
                                messageForm.Project = m_pProject;
                            }

                            string invalidConfigurationName;
                            // The check picks the dialog content. With no invalidity, the plain
                            // save-before-closing strings and the unsaved image are used.
                            // Otherwise the caption names the project, the message names the
                            // reported configuration and the kind of invalidity, and an error
                            // image is shown.
                            var invalidityType = InvalidConfigurations.CheckProjectValidity(m_pProject, out invalidConfigurationName);
                            messageForm.Title = invalidityType == EInvalidtyType.None ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Title") : ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Title1");
                            messageForm.Caption = invalidityType == EInvalidtyType.None ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Caption") :  string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Caption"), m_pProject.Name);
                            messageForm.Message = invalidityType == EInvalidtyType.None ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Message") : string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Message"), invalidConfigurationName, InvalidConfigurations.GetString(invalidityType));
                            messageForm.Image = invalidityType == EInvalidtyType.None ? ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Unsaved") : ServiceProxy.ResourceService.LoadBitmap("Image.Save.ConfigFeature.Error128x128");
                            messageForm.Buttons = MessageBoxButtons.YesNoCancel;
                            ret = messageForm.ShowDialog();


                            // Yes saves and then closes, No closes without saving, and Cancel
                            // leaves the project open and sets UserCanceled.
                            if (ret == DialogResult.Yes)
                            {
                                ServiceProxy.ErrorMessaging.ClearErrors();

                                // Saving a temporary project turns it into a regular one: the name
                                // entered in the form also becomes its identifier, and the chosen
                                // path becomes its file path.
                                if (m_pProject.IsTemporary)
                                {
                                    m_pProject.Name = (messageForm as ITempProjectMessageForm).ProjectName;
                                    m_pProject.Identifier = m_pProject.Name;
                                    m_pProject.FilePath = (messageForm as ITempProjectMessageForm).FilePath;
                                    m_pProject.IsTemporary = false;
                                }
                                try
                                {
                                    command = SAFWrapperProvider.New<ICommand>("XCT.BLW.SaveProjectCmd");
                                    // The save command receives the project only if it implements
                                    // IProjectAssignment.
                                    if (command is IProjectAssignment)
                                    {
                                        (command as IProjectAssignment).Project = m_pProject;
                                    }
                                    command.Run();
                                }
                                catch (Exception ex)
                                {
                                    // A save failure is logged and recorded but not rethrown, so
                                    // the close check below still runs and decides from the
                                    // project's modified state.
                                    ServiceProxy.Logging.AddEntry(ex);
                                    ServiceProxy.ErrorBuffer.Add("");
                                }
                            }
                            else if (ret == DialogResult.No)
                            {
                                close = false;
                            }
                            else if (ret == DialogResult.Cancel)
                            {
                                m_bUserCanceled = true;
                            }
                        }

                        if (filesExported == false)
                        {
                            // Closing happens when the project reports no changes at this point,
                            // for example after the save above, or when the user chose No. Cancel,
                            // or Yes with the project still modified afterwards, leaves Modified
                            // true and close true, so the else branch keeps the project open.
                            if ((m_pProject.ModificationController.Modified == false) || (close == false))
                            {
                                ServiceProxy.ErrorMessaging.ClearErrors();
                                try
                                {
                                    command = SAFWrapperProvider.New<ICommand>("XCT.BLW.CloseProjectCmd");
                                    if (command is IProjectAssignment)
                                    {
                                        (command as IProjectAssignment).Project = m_pProject;
                                    }

                                    command.Run();
                                }
                                catch (Exception ex)
                                {
                                    ServiceProxy.Logging.AddEntry(ex);
                                    ServiceProxy.ErrorBuffer.Add("");
                                }
                            }
                            else
                            {
                                // Reached on Cancel and when the project is still modified after
                                // Yes, so callers see both cases as a cancelled close.
                                m_bUserCanceled = true;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add("");
                }
                // Errors recorded during the run are shown together under the close-project title,
                // then cleared for the next command.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string caption;
                    string text;

                    caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Title");
                    text = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(caption, text);
                    ServiceProxy.ErrorMessaging.ClearErrors();

                }
            }
            catch (Exception ex)
            {
                // The outermost catch only logs, so even a failure while showing errors does not
                // escape Run.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Enabled only while there is an active project, even though Run can also close a handed
        /// project.
        /// </summary>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            if (WorkspaceProxy.Workspace != null)
            {
                context.Enabled = (WorkspaceProxy.Workspace.ActiveProject != null);
            }
            else
            {
                context.Enabled = false;
            }
        }

        #endregion
    }
}
