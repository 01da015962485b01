/*
 * Downloads the workspace's active configuration to the device assigned to it, as a menu command.
 * Run reads the configuration and device from the workspace, checks that the device is ready and
 * that the configuration passes the ValidityChecker checks, and asks for confirmation in a dialog.
 * It then shows a non-modal busy form while a separate command, created by name through SAF, does
 * the download. Failures are logged and added to the error buffer, and the collected errors are
 * shown once at the end. OnUpdateUI enables the menu item from a similar set of checks.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.UIP.HardwareList;
using DORSAVEL.XCT.UIP.HardwareList.Helpers;
using WorkspaceProxy = DORSAVEL.XCT.UIP.HardwareList.WorkspaceProxy;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Represents a command to download the active configuration to an assigned device.
    /// It opens a message dialog, after the dialog was confirmed with [OK] it starts the download process.
    /// </summary>
    public class DownloadConfigurationCmd : IMenuCommand
    {
        /// <summary>
        /// Called to excecute the command of Device|Download|Configuration
        /// </summary>
        /// <seealso cref="Solrolin.Framework.Core.Commands.ICommand" />
        public void Run()
        {
            // The outer try only logs, so no exception leaves Run, including one thrown while the
            // error summary is being shown.
            try
            {
                // The busy form is created before the inner try so that the finally block can hide
                // it on every path, including the early returns.
                IBusyMessageForm busyForm = SAF.New<IBusyMessageForm>("XCT.GUI.BusyMessageForm");

                // Clear the global error buffer
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    // With no workspace, nothing is logged and nothing is added to the error
                    // buffer.
                    if (WorkspaceProxy.Workspace != null)
                    {
                        IConfiguration activeConfig = WorkspaceProxy.Workspace.ActiveConfiguration;
                        if (activeConfig != null)
                        {
                            IDevice device = activeConfig.Device;
                            if (device == null)
                            {
                                //Excetion: No device assigned!
                                ServiceProxy.Logging.AddResourceEntry("Text.Configuration.NoDeviceAssigned", LoggingLevel.Debug);
                                // Each failure branch logs first and then adds an entry to the
                                // error buffer.
                                ServiceProxy.ErrorBuffer.Add("");
                            }
                            else if (device.IsReadyToDownload(activeConfig))
                            {
                                // The checks run in order and stop at the first failure. A return
                                // here still runs the finally block, but it leaves Run before the
                                // error summary below, so no summary dialog is shown for these
                                // cases.
                                if (!ValidityChecker.CheckValidity(activeConfig))
                                {
                                    return;
                                }

                                if (!ValidityChecker.CheckDownloadValidity(activeConfig, device))
                                {
                                    return;
                                }

                                // Open down load message form
                                IDownloadMessageForm msgForm = SAF.New<IDownloadMessageForm>("XCT.GUI.DownloadMessageForm");
                                msgForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Title");
                                msgForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Caption");
                                msgForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Message");
                                msgForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Download");
                                msgForm.Buttons = System.Windows.Forms.MessageBoxButtons.OKCancel;
                                msgForm.Configuration = activeConfig;
                                msgForm.Device = device;

                                // Only OK starts the download. Cancel, or any other result, ends
                                // the command without logging anything.
                                if (msgForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    // Show busy form
                                    busyForm.Title = msgForm.Title;
                                    busyForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Busy.Download.Caption");
                                    busyForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Download");
                                    // The loaded resource string is used as a format string, with
                                    // the device name as argument 0 and the serial number as
                                    // argument 1.
                                    busyForm.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.Busy.Download.Message"), device.Name, device.SerialNumber);
                                    busyForm.ShowNonModal();

                                    // Start downloading the configuration
                                    ICommand command = SAF.New<ICommand>("XCT.BLW.DownloadConfigurationCmd");
                                    if (command is IConfigAssignment)
                                    {
                                        (command as IConfigAssignment).Configuration = activeConfig;
                                    }
                                    command.Run();

                                    // This hides the busy form once the download command returns.
                                    // If that command throws, the catch block logs the exception
                                    // and the finally block hides the form instead.
                                    busyForm.HideWindow();
                                }
                            }
                            else
                            {
                                //Excetion: Device is not ready to downnload!
                                ServiceProxy.Logging.AddEntry("Error while downloading a configuration! The hardware device is not ready to download the configuration!", LoggingLevel.Error);
                                ServiceProxy.ErrorBuffer.Add("");
                            }
                        }
                        else
                        {
                            //Excetion: Configuration need to be selected!
                            ServiceProxy.Logging.AddEntry("Error while downloading a configuration! The active configuration is not defined!", LoggingLevel.Error);
                            ServiceProxy.ErrorBuffer.Add("");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Log first than show a message box with log summaries
                    ServiceProxy.Logging.AddEntry(ex);
                    // The exception is logged first, so the error entry added here matches a log
                    // record.
                    ServiceProxy.ErrorBuffer.Add("");
                }
                finally
                {
                    // Also where no download ran, so that no busy form's clock is left ticking.
                    busyForm.HideWindow();
                }

                //Handle error case if any
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    // The title and caption for the summary come from resources specific to this
                    // download command.
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.DownloadConfiguration.Title");
                    string caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.DownloadConfiguration.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(title, caption);
                    // Errors are cleared after they are shown, as they also are at the start of
                    // Run, so each run reports only its own errors.
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            { // Log first than show a message box with log summaries!
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Called when the menu or toolbar is opened to determine the availability of this command.
        /// </summary>
        /// <param name="context">The context for menu item.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Both values stay null unless the workspace and the configuration exist, so any
            // missing link in the chain disables the item.
            IDevice device = null;
            IConfiguration activeConfig = null;
            if (WorkspaceProxy.Workspace != null)
            {
                activeConfig = WorkspaceProxy.Workspace.ActiveConfiguration;
            }

            if (activeConfig != null)
            {
                device = activeConfig.Device;
            }

            // Here device is non-null only when activeConfig is non-null, so activeConfig can be
            // dereferenced safely once device != null passes.
            if (device != null && activeConfig.ConfigData != null && activeConfig.ConfigData.ConfigFeatures != null)
            {
                // Unlike Run, this also requires ConfigFeatures.Valid. Run does not check that
                // flag directly and relies on ValidityChecker instead.
                context.Enabled = device.IsReadyToDownload(activeConfig) && activeConfig.ConfigData.ConfigFeatures.Valid;
            }
            else
            {
                // A missing device, configuration data or feature set disables the item without
                // logging anything.
                context.Enabled = false;
            }
        }
    }
}
