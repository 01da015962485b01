/*
 * Moves or copies the active configuration into an existing project or into a new temporary
 * project, following the choices made in a dialog. Run reads the dialog's destination model,
 * destination project and copy and device-specific flags. It then builds data compatible with the
 * chosen model, appends or creates the destination configuration and carries over the flash
 * configuration. For a move, it finally deletes the source configuration through a separate
 * command. Exceptions are logged and buffered, and collected errors are shown once at the end.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action moves a configuration between projects or creates a copy in another project.
    /// </summary>
    public class MoveCopyConfigurationAsCmd :
        IMenuCommand
    {
        #region ICommandUI Members

        /// <summary>
        /// Updates the user interface.
        /// </summary>
        /// <param name="context">Current context.</param>
        public void OnUpdateUI(IMenuItemContext context)
        {
            // The item starts disabled, so either early return leaves it off; Run relies on this,
            // since it uses ActiveConfiguration without a null check.
            context.Enabled = false;
            if (WorkspaceProxy.Workspace == null)
                return;

            if (WorkspaceProxy.Workspace.ActiveConfiguration == null)
                return;

            context.Enabled = true;
        }        

        #endregion
                
        #region ICommand Members

        /// <summary>
        /// This methode moves or copies a configuration as a command.
        /// </summary>
        public void Run()           
        {
            // Clearing first keeps errors left by earlier commands out of the CountErrors check at
            // the end of Run.
            ServiceProxy.ErrorMessaging.ClearErrors();
            try
            {                
                IConfiguration configuration = WorkspaceProxy.Workspace.ActiveConfiguration;
                IProject project = configuration.Project;

                // The dialog starts in copy mode with device-specific data only, offers only
                // models exchangeable with the current one, and preselects the current model.
                IMoveCopyAsForm form = SAFWrapperProvider.New<IMoveCopyAsForm>("XCT.GUI.MoveCopyAsForm");
                form.CreateCopy = true;
                form.IncludeDeviceSpecificOnly = true;
                form.ActiveConfiguration = configuration;
                form.Models = WorkspaceProxy.Workspace.GetExchangeableModels(configuration.ModelData);
                form.Projects = WorkspaceProxy.Workspace.Projects;
                form.SelectedModel = configuration.ModelData;

                // Any result other than OK returns straight out of the try, so nothing changes and
                // the error display at the end is not reached.
                if (form.ShowDialog() != DialogResult.OK)
                    return;

                IModel model = form.DestinationModel;
                IProject destinationProject = form.DestinationProject;
                bool copy = form.CreateCopy;
                bool deviceSpecific = form.IncludeDeviceSpecificOnly;

                // Stays null unless this move takes the last configuration of the source project;
                // only then is that project's file deleted at the end.
                string sourceProjectFilePath = null;

                // Only a single-configuration project is confirmed, because moving its only
                // configuration leaves it empty; a project with three configurations is moved from
                // without a prompt.
                if (project.Configurations.Count == 1)
                {
                    if (!copy)
                    {
                        IMessageFormExtended messageform = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                        messageform.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConfirmMove.Caption");
                        messageform.Caption = messageform.Title;
                        messageform.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConfirmMove.Message");
                        messageform.Buttons = MessageBoxButtons.YesNo;
                        messageform.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                        if (messageform.ShowDialog() == DialogResult.No)
                            return;

                        // The path is taken now, before the delete command runs at the end.
                        sourceProjectFilePath = configuration.Project.FilePath;
                    }                     
                }

                // The source data is converted to match the destination model, and the address
                // mappings are cleaned up against that converted data; both destination branches
                // below populate from aECUData.
                ETK_XETK_DATA aECUData = configuration.CreateCompatibleOHIDataModel(model.ModelData);
                configuration.CleanUpAddressMappings(aECUData);
                
                IConfiguration destinationConfiguration = null;
                // A non-null destination means an existing project was chosen in the dialog; null
                // means a new temporary project is created in the else branch.
                if (destinationProject != null)
                {
                    // The destination's first configuration stands for the project's
                    // microcontroller; a mismatch throws, and the catch below turns the message
                    // into a shown error.
                    if (configuration.ConfigData.CurrentMicroController != destinationProject.Configurations[0].ConfigData.CurrentMicroController)
                        throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Dialog.CopyMoveConfig.CannotMoveConfigToExistingProject"));

                    // The same device type may not appear twice in one project; the formatted
                    // message names the project and the model.
                    if (destinationProject.ContainsDeviceType(model.ModelData))
                        throw new ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.CopyMoveConfig.DeviceTypeAlreadyInProject"),
                                                                     destinationProject.Name,
                                                                     model.Name));

                    destinationConfiguration = destinationProject.Append(model, false, false, null);

                    // With the device-specific-only option off, project-level data is populated as
                    // well, and the last argument of the next call becomes true.
                    if (!deviceSpecific)
                        destinationProject.ProjectData.Populate(aECUData);

                    destinationConfiguration.Populate(aECUData, 0, false, !deviceSpecific);
                    destinationProject.UpdateConfigurations(destinationConfiguration, new EventArgs());
                }
                else
                {
                    // The temp file name without its extension becomes the project name.
                    // IsTemporary makes SaveProjectCmd route a later save through
                    // SaveProjectAsCmd, where the user picks a real name and path.
                    string temp = TempFiles.GetNewTempFilePath();
                    string name = System.IO.Path.GetFileNameWithoutExtension(temp);

                    destinationProject = WorkspaceProxy.Workspace.Projects.New(name);
                    destinationConfiguration = destinationProject.Create(model, false, false);
                    destinationProject.Populate(aECUData, false);
                    destinationProject.Save(temp);
                    destinationProject.IsTemporary = true;
                }

                // The flash configuration is imported from its absolute path only when it is
                // available and not empty; a move then removes it from the source.
                if (configuration.ConfigData.FlashConfiguration.IsAvailable && !configuration.ConfigData.FlashConfiguration.IsEmpty)
                {
                    destinationConfiguration.ConfigData.FlashConfiguration.ImportFlashConfiguration(configuration.ConfigData.FlashConfiguration.AbsoluteFlashProgrammingPath);

                    if (!copy)
                        configuration.ConfigData.FlashConfiguration.RemoveFlashConfig();
                }

                // Marking the destination as modified leaves its new content to be saved by the
                // user.
                destinationProject.ModificationController.Modified = true;
                ServiceProxy.Logging.AddResourceEntry("Text.CopyMoveConfig.ConfigurationMoved", LoggingLevel.Information, configuration.Name, destinationProject.Name, model.Name);

                // For a move, deletion comes last, after the destination is fully built, so an
                // exception in any earlier step reaches the catch with the source still intact.
                if (!copy)
                {
                    ICommand command = SAFWrapperProvider.New<ICommand>("XCT.BLW.DeleteConfigurationCmd");

                    // The configuration is handed over only if the delete command implements
                    // IConfigAssignment.
                    if (command is IConfigAssignment)
                        (command as IConfigAssignment).Configuration = configuration;

                    command.Run();

                    // sourceProjectFilePath is null unless the source project became empty;
                    // File.Exists returns false for null, so no file is deleted in that case.
                    if (System.IO.File.Exists(sourceProjectFilePath))
                        System.IO.File.Delete(sourceProjectFilePath);
                }
            }
            catch (Exception exc)
            {
                // The message goes both to the log and to the error buffer.
                ServiceProxy.Logging.AddEntry(exc.Message, LoggingLevel.Error);
                ServiceProxy.ErrorBuffer.Add(exc.Message);
            }

            // Reached after the catch as well; clearing after the display leaves the next command
            // with an empty error list.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
                string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.Caption");
                string description = ServiceProxy.ResourceService.LoadString("Text.Dialog.CopyMoveConfiguration.Error");

                ServiceProxy.ErrorMessaging.ShowErrors(title, description);
                ServiceProxy.ErrorMessaging.ClearErrors();
            }
        }

        #endregion
    }
}
