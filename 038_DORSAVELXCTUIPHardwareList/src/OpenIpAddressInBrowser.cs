/*
 * Context-menu command that opens a device's web page in the default browser. OnUpdateUI stores
 * the workspace's active device and enables the item only for the ETK_X and XETK device types. Run
 * builds an http URL from that device's IP settings and hands it to the shell, so it relies on the
 * device stored by the latest OnUpdateUI call. SetContext ignores its argument. Any failure in
 * Run, including a missing device, is reported in an error message form that includes the
 * exception text.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    public class OpenIpAddressInBrowser : IContextMenuCommand
    {
        /// <summary>
        /// Written by OnUpdateUI and read by Run.
        /// </summary>
        private IDevice _selectedDevice;
        public void OnUpdateUI(IMenuItemContext context)
        {
            _selectedDevice = WorkspaceProxy.Workspace.ActiveDevice;
            var networkEnabled = false;
            if(_selectedDevice != null)
            {
                networkEnabled = (_selectedDevice.HardwareDevice.EtkDeviceType == HAC.Project.EDeviceType.ETK_X || _selectedDevice.HardwareDevice.EtkDeviceType == HAC.Project.EDeviceType.XETK);
            }
            context.Enabled = _selectedDevice != null && networkEnabled;
        }

        public void Run()
        {
            try
            {
                var address = new IPAddress(_selectedDevice.IPSettings.Address).ToString();
                var url = "http://" + address + "/";

                // UseShellExecute lets the shell open the URL with the registered handler instead
                // of treating it as a program path.
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = url,
                        UseShellExecute = true
                    }
                };

                process.Start();
            }
            catch (Exception e)
            {
				IMessageFormExtended testMessageForm = Solrolin.Framework.Core.SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");

				// Title and caption use the same resource string.
				testMessageForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenIpAddress.Error.TitleCaption");
				testMessageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenIpAddress.Error.TitleCaption");
				// The exception message becomes the first format argument, and literal backslash-n
				// sequences in the resource text are turned into real line breaks.
				var message = string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenIpAddress.Error.Message"), e.Message).Replace("\\n", "\n");
				testMessageForm.Message = message;
				testMessageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
				testMessageForm.Buttons = MessageBoxButtons.OK;
				testMessageForm.ShowDialog();
			}
		}
		#region IContextMenuCommand Member
		/// <summary>
		/// Diese Methode wird aufgerufen, bevor das Command im Contextmenü erzeugt wird.
		/// Die Methode setzt den korrekten Context des Commands
		/// </summary>
		/// <param name="context">Object, welches den Context des Menu-Commands darstellt
		/// Das Object ist abhängig von der Contextsensitivität des Commands
		/// 
		/// </param>
		public void SetContext( object context )
		{
		}
		#endregion
	}// class OpenIpAddressInBrowser
} // XCT.UIP.HardwareList
