/*
 * Saves a project under a path the user picks: the project set through InternalProject, or else
 * the workspace's active project. Temporary projects go through a message form where the user
 * enters a name and path, with OK enabled only while the path is non-empty. Other projects must
 * pass the invalid-configuration check and then use a standard save dialog. The chosen path and
 * project go to a separately created save-as command. Afterwards, a temporary project's old file
 * is deleted and the project is marked as no longer temporary.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.ASC.Logging;

using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action saves the current project under a new file name.
    /// </summary>
    public class SaveProjectAsCmd :
        IMenuCommand
    {
        #region Fields (1) 

        /// <summary>
        /// Null makes Run fall back to the active project; SaveProjectCmd sets it when forwarding a
        /// temporary project.
        /// </summary>
        private IProject m_pProject;

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Sets the internal project instance to save as.
        /// </summary>
        public IProject InternalProject
        {
            set
            {
                m_pProject = value;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        /// <summary>
        /// Called if the file path of the selected is forms item has changed. 
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        private void OnFilePathChanged(ITempProjectMessageForm sender)
        {
            // Runs on each path change, so clearing the field disables OK again; an empty string
            // and null both count as invalid.
            bool name_invalid = string.IsNullOrEmpty(sender.FilePath);
            sender.EnableButton(DialogResult.OK, !name_invalid);
        }


        /// <summary>
        /// This methode saves the current project under a new file name as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                // backup holds the old file path to delete after a temporary project is saved;
                // path stays null when the configuration check fails, and then nothing is saved.
                string backup = null;
                string path = null;
                IProject project = null;
            
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    // get project
                    if (m_pProject != null)
                    {
                        project = m_pProject;
                    }
                    else
                    {
                        if (WorkspaceProxy.Workspace != null)
                            project = WorkspaceProxy.Workspace.ActiveProject;
                    }

                    if (project == null)
                    {
                        // A missing project is logged as fatal, with an empty text added to the
                        // error buffer.
                        ServiceProxy.Logging.AddEntry("Error while saving a config project file! The active project is not defined!", LoggingLevel.Fatal);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else
                    {
                        if (project.IsTemporary)
                        {
                            // Backup current project file path
                            backup = project.FilePath;

                            // For a temporary project, invalid configurations only change the
                            // wording and image of the form, with the project name in the caption;
                            // they do not block the save as in the other branch.
                            bool valid = !InvalidConfigurations.HasInvalidConfigurations(project);

                            IProjectMessageForm messageform = SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.TempProjectMessageForm");
                            // The cast requires the form to implement both interfaces; otherwise
                            // the InvalidCastException lands in the catch below.
                            ITempProjectMessageForm tempform = (ITempProjectMessageForm)messageform;
                            messageform.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectAs.Title");
                            messageform.Caption = valid ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Caption") :
                                String.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Caption"), 
                                              project.Name);
                            messageform.Message = valid ? ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Message") :
                                ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationSaveAs.Message");
                            messageform.Image = (valid ? ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Unsaved") :
                                ServiceProxy.ResourceService.LoadBitmap("Image.Save.ConfigFeature.Error128x128"));
                            messageform.Buttons = MessageBoxButtons.OKCancel;
                            // OK starts disabled until OnFilePathChanged sees a non-empty path.
                            messageform.EnableButton(DialogResult.OK, false);
                            tempform.AfterFilePathChanged += OnFilePathChanged;

                            if (messageform.ShowDialog() != DialogResult.OK)
                                return;

                            // we gave our temporary project a new name and path now
                            project.Name = tempform.ProjectName;
                            // Name and Identifier both take the entered name before the save
                            // command runs, so the file is written under the new name.
                            project.Identifier = tempform.ProjectName;

                            path = tempform.FilePath;
                        }
                        else if (InvalidConfigurations.CheckConfigurations(project))
                        {
                            SaveFileDialog saveas_dialog = new SaveFileDialog();
                            saveas_dialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectAs.Title");
                            saveas_dialog.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project.ExtensionFilter1");

                            try
                            {
                                backup = project.FilePath;
                                // The dialog is prefilled with the current folder and file name;
                                // if deriving them from the stored path throws, the catch reopens
                                // the dialog without a file name.
                                saveas_dialog.InitialDirectory = System.IO.Path.GetDirectoryName(backup);
                                saveas_dialog.FileName = System.IO.Path.GetFileName(backup);

                                if (saveas_dialog.ShowDialog() != DialogResult.OK)
                                    return;
                            }
                            catch(Exception)
                            {
                                saveas_dialog.FileName = null;

                                if (saveas_dialog.ShowDialog() != DialogResult.OK)
                                    return;
                            }

                            path = saveas_dialog.FileName;
                        }
                        
                        if (path != null)
                        {
                            ICommand saveAs = SAFWrapperProvider.New<ICommand>("XCT.BLW.SaveProjectAsCmd");
                            if (saveAs is IFilePathAssignment)
                                (saveAs as IFilePathAssignment).FilePath = path;
                            if (saveAs is IProjectAssignment)
                                (saveAs as IProjectAssignment).Project = project;

                            saveAs.Run();

                            // IsTemporary is still true here because it is cleared only after the
                            // save; failures while deleting the old temp file are ignored, so the
                            // completed save is not reported as failed.
                            if (project.IsTemporary)
                            {
                                try
                                {
                                    if (backup != null)
                                        System.IO.File.Delete(backup);
                                }
                                catch(Exception)
                                {}

                                // From now on, SaveProjectCmd saves this project directly instead
                                // of routing it here.
                                project.IsTemporary = false;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    ServiceProxy.Logging.AddEntry(exc);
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
            if (WorkspaceProxy.Workspace != null)
            {
                // Enabled only with an active project, although Run can also target a project set
                // through InternalProject.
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
