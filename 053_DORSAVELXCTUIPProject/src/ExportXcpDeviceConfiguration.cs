/*
 * Exports the active configuration as an XCP device configuration into a folder the user picks,
 * then saves the active project into that same folder under a fixed file name. OnUpdateUI enables
 * the menu entry only when there is a workspace, an active configuration and valid features. Run
 * repeats the workspace and null checks itself before doing anything. It first checks the
 * configuration's validity and stops with an error dialog if that fails. Otherwise it runs two
 * framework commands in order, the creation command and then the save-as command, each given its
 * inputs through the assignment interfaces it implements, and finally offers in a dialog to open
 * the folder.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using System;
using System.IO;
using System.Diagnostics;
using DORSAVEL.XCT.GUI.Project;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// Implements IMenuCommand through OnUpdateUI, which sets the menu item's enabled state, and
    /// Run, which performs the export.
    /// </summary>
    public class ExportXcpDeviceConfiguration : IMenuCommand
    {
        /// <summary>
        /// The name of the XCT project
        /// </summary>
        public const string XCT_PROJECT_XCP_DEVICE_CONFIGURATION = "project.xct";

        #region OnUpdateUI
        /// <summary>
        /// Handles the OnUpdateUI event.
        /// </summary>
        /// <param name="context">The IMenuItemContext.</param>
        public void OnUpdateUI(IMenuItemContext context)
        {
            // Each failed check disables the item and returns early, so later checks never
            // dereference a null workspace or a null configuration.
            if (WorkspaceProxy.Workspace == null)
            {
                context.Enabled = false;
                return;
            }

            
            IConfiguration pConfig = WorkspaceProxy.Workspace.ActiveConfiguration;
            if (pConfig == null)
            {
                context.Enabled = false;
                return;
            }

            // A configuration whose features are not valid keeps the item disabled even though a
            // configuration exists; the item is enabled only when all three checks pass.
            if (pConfig.FeaturesValid == false)
            {
                context.Enabled = false;
                return;
            }

            context.Enabled = true;
        }
        #endregion

        #region UserMessage
        /// <summary>
        /// Shows a modal error dialog with a single OK button. The title fills both the window
        /// title and the caption, and the error image is always used, so this helper only suits
        /// failure messages.
        /// </summary>
        private void UserMessage(string title, string message)
        {
            IMessageFormExtended msgForm =
                            SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");

            msgForm.Title = title;
            msgForm.Caption = title;
            msgForm.Message = message;
            msgForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
            msgForm.Buttons = MessageBoxButtons.OK;
            msgForm.ShowDialog();
        }
        #endregion

        #region Run

        /// <summary>
        /// Exports the XCP device configuration of the active configuration.
        /// </summary>
        public void Run()
        {
            if (WorkspaceProxy.Workspace != null)
            {
                IConfiguration pConfig = null;
                IProject pProject = null;

                pConfig = WorkspaceProxy.Workspace.ActiveConfiguration;
                pProject = WorkspaceProxy.Workspace.ActiveProject;

                // The asserts only fire in debug builds; the if below keeps release builds from
                // continuing when either value is null.
                System.Diagnostics.Debug.Assert(pConfig != null);
                System.Diagnostics.Debug.Assert(pProject != null);

                if ((pConfig != null) && (pProject != null))
                {
                    try
                    {
                        // CheckConfigValidity(true) returns None for a usable configuration; any
                        // other value names the problem and is turned into text below.
                        EInvalidtyType eCheckResult = pConfig.CheckConfigValidity(true);
                        if (eCheckResult != EInvalidtyType.None)
                        {
                            // The problem text is looked up under the fixed key prefix followed by
                            // the enum member's name from ToString(), so each possible result maps
                            // to its own resource string.
                            string title = String.Format(ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.InvalidConfigurationTitle"), pConfig.Name);
                            string message = string.Format(ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.InvalidConfigurationMessage"),
                                                                            ServiceProxy.ResourceService.LoadString(
                                                                            "Text.A2LExport.InvalidProject." + eCheckResult.ToString()));
                            UserMessage(title, message);
                        }
                        else
                        {
                            //Show folder browser dialog
                            FolderBrowserDialog pFileDialog = new FolderBrowserDialog();

                            // Cancelling the folder dialog, picking an empty path or picking a
                            // folder that does not exist ends Run with no message.
                            if (pFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                string sTargetPath = null;
                                sTargetPath = pFileDialog.SelectedPath;

                                if (!string.IsNullOrEmpty(sTargetPath))
                                {
                                    //check if folder exists
                                    if (Directory.Exists(sTargetPath))
                                    {
                                        try
                                        {
                                            // Each command is created by name through
                                            // SAFWrapperProvider. Configuration, folder and
                                            // project are assigned only if the created object
                                            // implements the matching interface; otherwise the
                                            // command runs without them.
                                            ICommand pCommand = null;

                                            //Create XCP device configuration
                                            pCommand = SAFWrapperProvider.New<ICommand>("XCT.BLW.CreateXcpDeviceConfigurationCmd");
                                            if (pCommand is IConfigAssignment)
                                            {
                                                ((IConfigAssignment)pCommand).Configuration = pConfig;
                                            }
                                            if (pCommand is IFilePathAssignment)
                                            {
                                                ((IFilePathAssignment)pCommand).FilePath = sTargetPath;
                                            }
                                            // The device configuration is generated before the
                                            // project is saved, and both steps write into the same
                                            // chosen folder.
                                            pCommand.Run();

                                            //save project

                                            pCommand = SAFWrapperProvider.New<ICommand>("XCT.BLW.SaveProjectAsCmd");
                                            if (pCommand is IFilePathAssignment)
                                            {
                                                // The project file path joins the folder and the
                                                // constant with a backslash, e.g. folder C:\Exports
                                                // gives C:\Exports\project.xct.
                                                string sFilePath = sTargetPath + "\\" + XCT_PROJECT_XCP_DEVICE_CONFIGURATION;
                                                ((IFilePathAssignment)pCommand).FilePath = sFilePath;
                                            }
                                            // The save-as command receives the active project
                                            // captured at the start of Run, not the configuration.
                                            if (pCommand is IProjectAssignment)
                                            {
                                                ((IProjectAssignment)pCommand).Project = pProject;
                                            }
                                            pCommand.Run();

                                            IMessageFormExtended pMsgForm_ =
                                            SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");

                                            //Show a message that a dir was created sucessfully and offer to open it
                                            pMsgForm_.Title = ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.ConfigCreatedSucessfully");
                                            pMsgForm_.Caption = ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.ConfigCreatedSucessfully");
                                            pMsgForm_.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.OpenFolder"), sTargetPath);
                                            pMsgForm_.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                                            pMsgForm_.Buttons = MessageBoxButtons.YesNo;

                                            // Answering Yes hands the folder path to
                                            // Process.Start, which opens it with the shell's
                                            // default handler.
                                            if (pMsgForm_.ShowDialog() == DialogResult.Yes)
                                            {
                                                Process.Start(sTargetPath);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure in either command or in the success dialog
                                            // is reported here, with the exception's message
                                            // placed in the invalid-configuration template; the
                                            // outer catch is not reached in that case.
                                            string title = String.Format(ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.InvalidConfigurationTitle"), pConfig.Name);
                                            string message = string.Format(ServiceProxy.ResourceService.LoadString("Text.XcpDeviceConfigExport.InvalidConfigurationMessage"), ex.Message);
                                            UserMessage(title, message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // The outer catch covers the validity check and the dialog steps. It logs
                        // the exception and adds an empty entry to the error buffer rather than
                        // showing a dialog.
                        ServiceProxy.Logging.AddEntry(exception);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                }
            }
        }
        #endregion
    }
}
