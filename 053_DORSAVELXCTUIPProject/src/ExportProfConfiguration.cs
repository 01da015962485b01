/*
 * Exports the active configuration to an XML file chosen by the user, after checking that the
 * configuration is valid. An invalid configuration gets an error dialog naming the reason, and
 * nothing is written. Otherwise the configuration's download data is saved through
 * OhiDataTransformer, and the user may open the containing folder.
 */
using System;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;

using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.Project;
using System.Drawing;

namespace DORSAVEL.XCT.UIP.Project
{
	public class ExportProfConfiguration : IMenuCommand
	{
        #region IMenuCommand Members

        /// <summary>
        /// Each failed condition disables the item and returns early; the item is enabled only if
        /// the workspace, an active configuration and valid features are all present.
        /// </summary>
        public void OnUpdateUI(IMenuItemContext context)
        {
            if (WorkspaceProxy.Workspace == null) { context.Enabled = false; return; }
            IConfiguration configuration = WorkspaceProxy.Workspace.ActiveConfiguration;
            if (configuration == null) { context.Enabled = false; return; }
            if (!configuration.FeaturesValid) { context.Enabled = false; return; }

            context.Enabled = true;
        }

        public void Run()
        {
            IConfiguration configuration = null;
            if (WorkspaceProxy.Workspace != null)
            {
                configuration = WorkspaceProxy.Workspace.ActiveConfiguration;
            }

            // Without an active configuration, Run does nothing.
            if (configuration != null)
            {
                EInvalidtyType invalidityType = configuration.CheckConfigValidity(true);

                 // Dialog with invalid selection (skipHardware)
                if (invalidityType != EInvalidtyType.None)
                {
                    IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                    string caption = string.Format(ServiceProxy.ResourceService.LoadString("Text.IncaProfConfigExport.InvalidConfigurationTitle"), configuration.Name);
                    // The reason text comes from a resource key formed by appending the invalidity
                    // type's enum name to "Text.A2LExport.InvalidProject.", and it is inserted
                    // into the message template.
                    string text = string.Format(ServiceProxy.ResourceService.LoadString("Text.IncaProfConfigExport.InvalidConfigurationMessage"), ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProject." + invalidityType.ToString()));
                    messageForm.Title = caption;
                    messageForm.Caption = caption;
                    messageForm.Message = text;
                    messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
                    messageForm.Buttons = MessageBoxButtons.OK;
                    messageForm.ShowDialog();
                    // Ends the run after the error dialog, so no file dialog is shown.
                    return;
                }

                // Dialog selection
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // The first filter is XML and the second allows any file; the chosen name is used
                // as entered.
                saveFileDialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string path = saveFileDialog.FileName;

                    string directoryPath = null;
                   
                    try
                    {
						OhiDataTransformer.SaveToFile(configuration.CreateDownloadData(null), path);

                        directoryPath = System.IO.Path.GetDirectoryName(path);
                        // The folder prompt appears only when the file's directory exists after
                        // saving.
                        if (System.IO.Directory.Exists(directoryPath))
                        {
                            IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                            messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.IncaProfConfigExport.ConfigCreatedSucessfully");
                            messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.IncaProfConfigExport.ConfigCreatedSucessfully");
                            messageForm.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.IncaProfConfigExport.OpenFolder"), directoryPath);
                            messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                            messageForm.Buttons = MessageBoxButtons.YesNo;
                            if (messageForm.ShowDialog() == DialogResult.Yes)
                            {
                                // Starting a directory path opens it in the system shell's file
                                // browser.
                                System.Diagnostics.Process.Start(directoryPath);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Save failures are logged and recorded; unlike the other commands, Run
                        // shows no error dialog itself.
                        ServiceProxy.Logging.AddEntry(ex);
                        ServiceProxy.ErrorBuffer.Add("");

                    }
                }
            }
        }
        #endregion
	}
}
