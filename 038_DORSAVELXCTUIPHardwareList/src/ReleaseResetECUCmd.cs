/*
 * Context-menu command that releases a device's ECU from reset. The target device comes from
 * SetContext when an IDevice was passed, otherwise from the workspace's active device. OnUpdateUI
 * and Run each repeat that choice. OnUpdateUI enables the item when the device reports it is ready
 * for Release_from_Reset. Run asks for confirmation while the device's ECUReset flag is set, then
 * writes the release and clears the flag. Finally it shows any errors collected along the way.
 */
using System;
using System.Drawing; 
using System.Windows.Forms; 

using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.HAC.Project;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.HardwareList
{
	
	public class ReleaseResetECUCmd	:
        IContextMenuCommand
	{
		#region Private members
            /// <summary>
            /// Device received through SetContext; used only while m_bDeviceContext is true.
            /// </summary>
            protected IDevice  m_pDevice;
            /// <summary>
            /// Becomes true on the first SetContext call with an IDevice and is never reset, so the
            /// instance keeps using that device from then on.
            /// </summary>
            protected bool     m_bDeviceContext;
		#endregion 
        #region constructor
        public ReleaseResetECUCmd()
        {
            m_pDevice           = null;
            m_bDeviceContext    = false;
        }
        #endregion


        #region Methoden von ICommand
        /// <summary>
        /// Diese Methode führt das Command aus
        /// </summary>
        public void Run()
        {
            try
            {

                IMessageForm   messageBox;
                DialogResult   res;

                IDevice        device;

                // Device choice: the context device if one was set, else the active device, else
                // null when there is no workspace.
                if (m_bDeviceContext)
                {
                    device = m_pDevice;
                }
                else if (WorkspaceProxy.Workspace != null)
                {
                    device = WorkspaceProxy.Workspace.ActiveDevice;
                }
                else
                {
                    device = null;
                }


                if (device != null)
                {
                    res = DialogResult.Yes;
                    // The warning appears only while the device is marked as being in reset;
                    // otherwise, or when no message form can be created, res stays Yes and the
                    // release runs without asking.
                    if (device.ECUReset == true)
                    {
                        //
                        // Warning Dialog
                        //
                        messageBox = Solrolin.Framework.Core.SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");
                        if (messageBox != null)
                        {
                            messageBox.Title    = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Warning.Title");
                            messageBox.Caption  = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Warning.Caption");
                            messageBox.Message  = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Warning.Message");
                            messageBox.Image    = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                            messageBox.Buttons  = MessageBoxButtons.YesNo;
                            res = messageBox.ShowDialog();
                            // we will continue only if user clicks Yes in a dialog box
                        }
                    }

                    if (res == DialogResult.Yes)
                    {

                        // Clearing first makes the later count reflect only errors from this
                        // release.
                        ServiceProxy.ErrorMessaging.ClearErrors();

                        try                 
                        {
                            device.WriteECUReset(EcuResetMode.Release_from_Reset);
			                // Runs only if WriteECUReset did not throw, so after a failed write
			                // the device stays marked as in reset.
			                device.ECUReset = false;
                        }
                        catch (System.Exception e)
                        {
                            ServiceProxy.Logging.AddEntry(e);
                            // The exception goes to the log, and only an empty message is added to
                            // the error buffer.
                            ServiceProxy.ErrorBuffer.Add("");
                        }
                        //
                        // General Exception Handler
                        //
                        if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                        {
                            string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Title");
                            string info = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Error");
                            // Errors are shown under the reset title and error text, then cleared
                            // so they do not carry over to the next command.
                            ServiceProxy.ErrorMessaging.ShowErrors(title, info);
                            ServiceProxy.ErrorMessaging.ClearErrors();
                        }
                        
                    }


                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one from the dialog, is only logged.
                ServiceProxy.Logging.AddEntry(ex);
            }

        }


        /// <summary>
        /// Diese Methode wird aufgerufen, wenn der Benutzer die UI anwählt.
        /// Die Methode prüft die Laufzeitbedingungen und setzt den Context
        /// auf die nun gültigen Zustände.
        /// </summary>
        /// <param name="context"></param>
        public virtual void OnUpdateUI( IMenuItemContext context )
        {
            IDevice device;

            if (m_bDeviceContext)
            {
                device = m_pDevice;
            }
            else if (WorkspaceProxy.Workspace != null)
            {
                device = WorkspaceProxy.Workspace.ActiveDevice;
            }
            else
            {
                device = null;
            }

            if (device != null)
            {
                // The device decides whether the release is possible; with no device the item is
                // disabled.
                context.Enabled = device.IsReadyToResetECU(EcuResetMode.Release_from_Reset);
            }
            else
            {
                context.Enabled = false;
            }
		}

		#endregion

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
            // A context that is not an IDevice is ignored and leaves any earlier device in place.
            if (context is IDevice)
            {
                m_pDevice           = context as IDevice;
                m_bDeviceContext    = true;
            }
		}
		#endregion
	} // class ReleaseResetECUCmd

} // namespace DORSAVEL.XCT.UIP.HardwareList
