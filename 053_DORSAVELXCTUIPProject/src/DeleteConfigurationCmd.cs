/*
 * Deletes the workspace's active configuration after the user confirms in a dialog. When the
 * configuration has unsaved changes, the dialog adds a warning message. On OK the business-layer
 * delete command runs on that configuration. As in CloseProjectCmd, exceptions are logged and
 * recorded, and any errors gathered during the run are shown in one dialog at the end.
 */
using System;
using System.Windows.Forms;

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
	/// Command to delete a configuration
	/// </summary>
	public class DeleteConfigurationCmd : IMenuCommand
	{
        #region ICommand Members
        
        public void Run()
        {
            try
            {
                ICommand command;
                IConfiguration configuration = null;

                // Clears errors left by earlier commands so the closing dialog lists only this
                // run's errors.
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {

                    if (WorkspaceProxy.Workspace != null)
                    {
                        configuration = WorkspaceProxy.Workspace.ActiveConfiguration;
                    }

                    // With no active configuration, the problem is only logged and no dialog is
                    // shown.
                    if (configuration == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while deleting a configuration! The active configuration is not defined!", LoggingLevel.Error);
                    }
                    else
                    {
                        IConfigMessageForm messageForm =
                            SAFWrapperProvider.New<IConfigMessageForm>("XCT.GUI.ConfigMessageForm");
                        messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteConfiguration.Title");
                        messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteConfiguration.Caption");
                        // Unsaved changes append a second message after a blank line (two
                        // newlines) and switch from the OK image to the warning image.
                        if (configuration.ModificationController.Modified)
                        {
                            String message = ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteConfiguration.Message");
                            message += Environment.NewLine + Environment.NewLine;
                            message += ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteUnsavedConfig.Message");
                            messageForm.Message = message;
                            messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                        }
                        else
                        {
                            messageForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteConfiguration.Message");
                            messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.OK");
                        }
                        messageForm.Buttons = MessageBoxButtons.OKCancel;

                        // Besides the texts set above, the form also receives the configuration
                        // itself.
                        messageForm.Configuration = configuration;
                        // Any result other than OK, including closing the dialog, leaves the
                        // configuration in place.
                        if (messageForm.ShowDialog() == DialogResult.OK)
                        {
                            command = SAFWrapperProvider.New<ICommand>("XCT.BLW.DeleteConfigurationCmd");
                            // The delete command receives the configuration only if it implements
                            // IConfigAssignment.
                            if (command is IConfigAssignment)
                            {
                                (command as IConfigAssignment).Configuration = configuration;
                            }
                            command.Run();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure, including one from the delete command, is logged and recorded
                    // rather than rethrown, and the error check below then runs.
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add("");
                }

                // Collected errors are shown once under the delete-configuration title and then
                // cleared.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    String caption;
                    String text;

                    caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteConfiguration.Title");
                    text = ServiceProxy.ResourceService.LoadString("Text.Dialog.DeleteConfiguration.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(caption, text);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // This catch only logs, so no exception leaves Run.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Enabled only while the workspace has an active configuration.
        /// </summary>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            if (WorkspaceProxy.Workspace != null)
            {
                context.Enabled = (WorkspaceProxy.Workspace.ActiveConfiguration != null);
            }
            else
            {
                context.Enabled = false;
            }
        }

        #endregion
	}
}
