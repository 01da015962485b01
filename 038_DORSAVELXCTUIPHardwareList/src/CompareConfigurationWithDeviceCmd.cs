/*
 * Compares the download data a configuration would produce for a device with the data uploaded
 * from that device, and shows the result in a message dialog. The device and configuration come
 * from SetContext when it supplied them, otherwise from the workspace's active device and
 * configuration. OnUpdateUI adds the device type and serial number to the menu text and enables
 * the item only when the device reports it is ready to download the configuration. In Run, any
 * exception thrown by the comparer becomes the difference text shown to the user.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.UIP.HardwareList
{
	public class CompareConfigurationWithDeviceCmd : IContextMenuCommand
	{
		public void OnUpdateUI(IMenuItemContext? context)
		{
			// The first text seen is kept as the base, so each later call appends the device
			// details to the original text and not to an already extended one.
			if (_originMenuText == null)
			{
				_originMenuText = context!.Text;
			}

			var config = ActiveConfiguration;
			var device = ActiveDevice;

			if (device != null)
			{
				context!.Text = $"{_originMenuText} {device.Type} (S/N: {device.SerialNumber})";
				// The configuration may be null here; the device decides what readiness means in
				// that case.
				context.Enabled = device.IsReadyToDownload(config);
			}
			else
			{
				context!.Text = _originMenuText;
				context.Enabled = false;
			}
		}

		public void Run()
		{
			var config = ActiveConfiguration;
			var device = ActiveDevice;
			if (config != null && device != null)
			{
				IDistabConfiguration? distab = config.Project.ProjectData.DistabConfiguration;
				// True only for a version-17 distab with FixedUsage set; no distab or any other
				// version gives false.
				bool fixedDistab17 = distab != null
					&& distab.Version == 17
					&& distab.FixedUsage;

				ETK_XETK_DATA desired = config.CreateDownloadData(device.HardwareDevice);

				// Compare only the relevant features
				var featuresToCompare = config.ModelData.ConfigFeatureHandling.GetVerificationRelevantKeys(true);

				// This is called on the desired data after it is created and before the
				// comparison.
				config.CreateXctInfoOnlineData(desired, device, true);
				// The current side is read from the hardware by Upload at this point; a null or
				// empty message means the two were found equal.
				var message = CompareConfigurations(desired, device.HardwareDevice.Upload(), featuresToCompare, fixedDistab17);

				var messageForm = SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");
				messageForm!.Title = ServiceProxy.ResourceService.LoadString("TextDialog.Comparison.Caption");
				messageForm.Caption = ServiceProxy.ResourceService.LoadString("TextDialog.Comparison.Caption");
				messageForm.Buttons = System.Windows.Forms.MessageBoxButtons.OK;
				if (string.IsNullOrEmpty(message))
				{
					messageForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.Comparison.ConfigurationsEqual");
					messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.OK");
				}
				else
				{
					// The comparer's exception message is inserted into the not-equal resource
					// text through string.Format.
					messageForm.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.Comparison.ConfigurationsNotEqual"), message);
					messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
				}
				messageForm.ShowDialog();
			}
		}

		/// <summary>
		/// Returns null when Compare completes without throwing, otherwise the exception's message,
		/// so any exception from the comparer counts as a difference.
		/// </summary>
		private string? CompareConfigurations(ETK_XETK_DATA desired, ETK_XETK_DATA current, string[] desiredFeatures, bool fixedDistab17)
		{
			try
			{
				FunctionLibrary.OhiDataTransformer.Compare(desired, current, desiredFeatures, fixedDistab17);
				return null;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// A device or a configuration context is stored; any other object is ignored and leaves
		/// earlier values as they were.
		/// </summary>
		public void SetContext(object context)
		{
			if (context is IDevice)
			{
				_device = context as IDevice;
			}
			else if (context is IConfiguration)
			{
				_configuration = context as IConfiguration;
			}
		}

		/// <summary>
		/// A device from SetContext wins over the workspace's active device; null when neither
		/// exists.
		/// </summary>
		private IDevice? ActiveDevice
		{
			get
			{
				if (_device != null)
				{
					return _device;
				}

				if (WorkspaceProxy.Workspace != null)
				{
					return WorkspaceProxy.Workspace.ActiveDevice;
				}

				return null;
			}
		}

		private IConfiguration? ActiveConfiguration
		{
			get
			{
				if (_configuration != null)
				{
					return _configuration;
				}

				if (WorkspaceProxy.Workspace != null)
				{
					return WorkspaceProxy.Workspace.ActiveConfiguration;
				}

				return null;
			}
		}

		private IDevice? _device;
		private IConfiguration? _configuration;

		private string? _originMenuText;
	}
}
