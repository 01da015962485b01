/*
 * Shared logic for commands that put a device's ECU into reset; each subclass fixes the reset mode
 * through the constructor and may add a warning. The target device comes from SetContext when an
 * IDevice was passed, otherwise from the workspace's active device. OnUpdateUI enables the item
 * when the device is ready for the mode. Run asks for confirmation when the device is not yet
 * marked as in reset. It then writes the reset through ErrorDialogHandler and marks the device as
 * in reset.
 */
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{

    public abstract class SetResetEcuBaseCmd :
        IContextMenuCommand
    {
        #region Private members

        /// <summary>
        /// Once _bDeviceContext is set this device is kept; later contexts that are not an IDevice
        /// do not clear it.
        /// </summary>
        private IDevice _pDevice;
        private bool _bDeviceContext;
        /// <summary>
        /// Fixed per subclass and passed to both IsReadyToResetECU and WriteECUReset, so the
        /// enabled check and the action use the same mode.
        /// </summary>
        private readonly EcuResetMode _resetMode;
        #endregion
        #region constructor

        protected SetResetEcuBaseCmd(EcuResetMode resetMode)
        {
            _resetMode = resetMode;
            _pDevice = null;
            _bDeviceContext = false;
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
                IDevice device = TargetDevice;
                if (device == null)
                    return;
                DialogResult res = DialogResult.Yes;
                // A device already marked as in reset gets no warning; when no message form can be
                // created, res also stays Yes and the reset goes ahead without confirmation.
                if (device.ECUReset == false)
                {
                    //
                    // Warning Dialog
                    //
                    IMessageFormExtended messageBox = Solrolin.Framework.Core.SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");
                    if (messageBox != null)
                    {
                        messageBox.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Warning.Title");
                        messageBox.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Warning.Caption");
                        CreateDialogMessage(messageBox, device);
                        messageBox.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                        messageBox.Buttons = MessageBoxButtons.YesNo;
                        res = messageBox.ShowDialog();
                        // we will continue only if user clicks Yes in a dialog box
                    }
                }

                if (res == DialogResult.Yes)
                {
                    // ECUReset is set only after WriteECUReset returns; the two resource keys give
                    // ErrorDialogHandler its title and error text.
                    ErrorDialogHandler.Execute(() =>
                                                   {
                                                       device.WriteECUReset(_resetMode);
                                                       device.ECUReset = true;
                                                   }, "Text.Dialog.ResetECU.Title", "Text.Dialog.ResetECU.Error");
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Same choice as OnUpdateUI: the context device, then the active device, then null when
        /// there is no workspace.
        /// </summary>
        public IDevice TargetDevice
        {
            get
            {
                if (_bDeviceContext)
                    return _pDevice;
                if (WorkspaceProxy.Workspace != null)
                    return WorkspaceProxy.Workspace.ActiveDevice;
                return null;
            }
        }

        private void CreateDialogMessage(IMessageFormExtended messageBox, IDevice device)
        {
            messageBox.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.ResetECU.Warning.Message");
            string additionalWarning = GetAdditionalWarningMessage(device);
            if (additionalWarning != null)
            {
                // The extra warning arrives as a resource key; its text is loaded and appended
                // after a blank line, for example the standard warning, an empty line, then the
                // physical-reset note for an ML ECU device.
                messageBox.Message += "\r\n\r\n"
                                     + ServiceProxy.ResourceService.LoadString(additionalWarning);
            }
        }

        /// <summary>
        /// Returns a resource key for an extra warning paragraph, or null for none.
        /// </summary>
        protected abstract string GetAdditionalWarningMessage(IDevice device);

        /// <summary>
        /// Repeats the TargetDevice choice inline and disables the item when no device is found.
        /// </summary>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            IDevice device;

            if (_bDeviceContext)
            {
                device = _pDevice;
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
                context.Enabled = device.IsReadyToResetECU(_resetMode);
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
            // Ignored unless the context is an IDevice.
            if (context is IDevice)
            {
                _pDevice = context as IDevice;
                _bDeviceContext = true;
            }
        }
        #endregion
    } // class SetResetEcuBaseCmd
}
