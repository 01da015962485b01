/*
 * Checks a configuration, either on its own or against a target device, and reports the outcome as
 * a bool. On failure each method builds a modal error dialog whose title names the configuration,
 * shows it, and returns false only after the user closes it. On success it returns true without
 * any UI. The two methods differ only in where the failure detail comes from: an invalidity enum
 * value mapped to a resource string, or text returned directly by the configuration.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.HardwareList.Helpers
{
    internal static class ValidityChecker
    {
        /// <summary>
        /// Check the configuration validity
        /// </summary>
        /// <param name="config">Configuration that should be checked</param>
        /// <returns>True in cases of valid configuration, False if except</returns>
        internal static bool CheckValidity(IConfiguration config)
        {
            EInvalidtyType invalidity = config.CheckConfigValidity(true);
            string message = null;

            // Any value other than None counts as invalid.
            if (invalidity != EInvalidtyType.None)
            {
                IMessageFormExtended messageForm = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");

                // Title and caption share one string: the loaded title template formatted with the
                // configuration name.
                message = string.Format(ServiceProxy.ResourceService.LoadString("Text.Download.InvalidConfigurationTitle"), config.Name);
                messageForm.Title = message;
                messageForm.Caption = message;

                // The enum member's name is appended to a fixed key prefix, so every invalidity
                // value other than None needs a resource string under that prefix plus its name.
                message = string.Format(ServiceProxy.ResourceService.LoadString("Text.Download.InvalidConfigurationMessage"),
                                                ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProject." + invalidity.ToString()));
                messageForm.Message = message;
                messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");

                messageForm.Buttons = MessageBoxButtons.OK;
                // Blocks until the user closes the dialog; the result is ignored because only OK
                // is offered.
                messageForm.ShowDialog();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check if the configuration is valid for target device
        /// </summary>
        /// <param name="config">Current configuration that should be checked</param>
        /// <param name="device">Device that should get the configuration for usage</param>
        /// <returns>True in cases of valid configuration, False if except</returns>
        internal static bool CheckDownloadValidity(IConfiguration config, IDevice device)
        {
            // A null or empty result means the configuration can be downloaded; any other text is
            // the reason and is inserted into the dialog body.
            string message = config.CheckConfigDownloadValidity(device, true);
            string messageHeadline = null;

            if (!string.IsNullOrEmpty(message))
            {
                IMessageFormExtended messageForm = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");

                messageHeadline = string.Format(ServiceProxy.ResourceService.LoadString("Text.Download.InvalidConfigurationTitle"), config.Name);
                messageForm.Title = messageHeadline;
                messageForm.Caption = messageHeadline;

                // messageHeadline is reused here, now holding the body text rather than the title.
                messageHeadline = string.Format(ServiceProxy.ResourceService.LoadString("Text.Download.InvalidConfigurationMessage"), message);
                messageForm.Message = messageHeadline;
                messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");

                messageForm.Buttons = MessageBoxButtons.OK;
                messageForm.ShowDialog();
                return false;
            }
            return true;
        }

    }
}
