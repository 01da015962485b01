/*
 * Context-menu command that opens the hex editor for a device. The device comes from SetContext
 * when an IDevice was passed, otherwise from the workspace's active device. OnUpdateUI enables the
 * item only when the hex editor node is registered and the device allows hex editing. Run shows a
 * warning until the user accepts it once, then opens the editor modally with the device. That
 * acceptance is kept in a static flag shared by all instances for the rest of the process.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.GUI.HexEditor;
using DORSAVEL.XCT.BLC.Project;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{
	public class ShowHexEditorCmd :
        IContextMenuCommand
	{
		#region Private members
            /// <summary>
            /// Device received through SetContext; used only while m_bDeviceContext is true.
            /// </summary>
            protected IDevice           m_pDevice;
            /// <summary>
            /// Becomes true on the first SetContext call with an IDevice and is never reset.
            /// </summary>
            protected bool              m_bDeviceContext;
            /// <summary>
            /// Static, so one Yes answer covers every instance; it stays true while the user keeps
            /// answering No.
            /// </summary>
            protected static bool       m_bOpenedFirstTime = true;
		#endregion 
        #region constructor
        public ShowHexEditorCmd()
        {
            m_pDevice = null;
            m_bDeviceContext = false;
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
                IMessageForm message;
                IHexEditor hexEditor;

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
                    // If the editor cannot be created, nothing further happens, not even the
                    // warning.
                    hexEditor = Solrolin.Framework.Core.SAF.Try<IHexEditor>("XCT.GUI.HexEditor");
                    if (hexEditor != null)
                    {
                        if (m_bOpenedFirstTime == true)
                        {
                            message = Solrolin.Framework.Core.SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");
                            if (message == null)
                            {
                                // Without a message form the warning is skipped from then on and
                                // the editor opens right away.
                                m_bOpenedFirstTime = false;
                            }
                            else
                            {

                                message.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.HexEditor.Warning.Title");
                                message.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.HexEditor.Warning.Caption");
                                message.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.HexEditor.Warning.Message");
                                message.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                                message.Buttons = MessageBoxButtons.YesNo;

                                // Answering No leaves the flag true, so the editor stays closed
                                // and the warning appears again next time.
                                if (message.ShowDialog() == DialogResult.Yes)
                                {
                                    m_bOpenedFirstTime = false;
                                }
                            }
                        }

                        // Still true here only after a No, which skips opening the editor.
                        if (m_bOpenedFirstTime == false)
                        {
                            hexEditor.ShowDialog(device);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while choosing the device, warning or opening the editor is only
                // logged.
                ServiceProxy.Logging.AddEntry(ex);
            }

        }


        /// <summary>
        /// Diese Methode wird aufgerufen, wenn der Benutzer die UI anwählt.
        /// Die Methode prüft die Laufzeitbedingungen und setzt den Context
        /// auf die nun gültigen Zustände.
        /// </summary>
        /// <param name="context"></param>
        public virtual void OnUpdateUI(IMenuItemContext context)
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

            // HasNode checks that the hex editor is registered before the device is asked, so the
            // item is disabled when that component is absent.
            if (device != null && Solrolin.Framework.Core.SAF.HasNode("XCT.GUI.HexEditor"))
            {
                context.Enabled = device.IsReadyToHexEdit();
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
        public void SetContext(object context)
        {
            // Contexts that are not an IDevice are ignored; once a device is set, it is used from
            // then on.
            if (context is IDevice)
            {
                m_pDevice = context as IDevice;
                m_bDeviceContext = true;
            }
        }
        #endregion
    } // class ShowHexEditorCmd
} // namespace DORSAVEL.XCT.UIP.HardwareList
