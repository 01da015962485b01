/*
 * Downloads a configuration to a hardware device and, when a physical configuration was requested,
 * refreshes the hardware list afterwards. DownloadConfiguration first picks the device and the
 * configuration: for each, a value given through SetContext wins, otherwise the workspace's active
 * one is used. It then checks readiness and validity, may ask the user to confirm a non-fixed-mode
 * download, and shows the download dialog. On OK the download command runs behind a busy form.
 * Errors are gathered through the shared error services and shown together once. The base menu
 * text is a static field shared by every instance.
 */
using System;
using System.Linq;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;


namespace DORSAVEL.XCT.UIP.HardwareList
{
	public class DownloadConfigurationToCmd : IContextMenuCommand
	{
        #region Constructor/Destructor
        /// <summary>
        /// With both context flags off, the workspace's active device and configuration are used
        /// until SetContext supplies others.
        /// </summary>
        public DownloadConfigurationToCmd()
		{
			m_pDevice = null;
			m_bDeviceContext = false;

			m_bConfigContext = false;
			m_pConfiguration = null;
		}
		#endregion

		#region Public Methods
		#region Execution
		public void Run()
		{
			DownloadConfiguration();
			// The refresh runs after the download and depends on the flag set in
			// HandleDownloadDialog when the user confirmed.
			RefreshHardware();
		}
		#endregion

		/// <summary>
		/// Download a configuration to the active hardware device.
		/// </summary>
		private void DownloadConfiguration()
		{
			try
			{
				IDevice? pDevice = null;
				IConfiguration? pConfiguration = null;

				// Clearing first means the count checked at the end reflects only this run.
				ServiceProxy.ErrorMessaging.ClearErrors();

				// Created before any checks, so that the finally block can always hide it.
				var msgForm = SAFWrapperProvider.New<IBusyMessageForm>("XCT.GUI.BusyMessageForm");
				try
				{
					if (m_bDeviceContext)
					{
						pDevice = m_pDevice;
					}
					else if (WorkspaceProxy.Workspace != null)
					{
						pDevice = WorkspaceProxy.Workspace.ActiveDevice;
					}

					if (m_bConfigContext)
					{
						pConfiguration = m_pConfiguration;
					}
					else if (WorkspaceProxy.Workspace != null)
					{
						pConfiguration = WorkspaceProxy.Workspace.ActiveConfiguration;
					}

					if (pConfiguration == null)
					{
						ServiceProxy.Logging.AddEntry("Error while downloading a configuration! The active configuration is not defined!", LoggingLevel.Error);
						// An empty entry goes to the error buffer; the explanatory text is only in
						// the log.
						ServiceProxy.ErrorBuffer.Add("");
					}
					else if (pDevice == null)
					{
						ServiceProxy.Logging.AddEntry("Error while downloading a configuration! The active hardware device is not defined!", LoggingLevel.Error);
						ServiceProxy.ErrorBuffer.Add("");
					}
					else if (pDevice.IsReadyToDownload(pConfiguration) == false)
					{
						ServiceProxy.Logging.AddEntry("Error while downloading a configuration! The hardware device is not ready to download the configuration!", LoggingLevel.Error);
						ServiceProxy.ErrorBuffer.Add("");
					}
					else
					{
                        // These early returns leave the whole method once the finally block has
                        // run, so the error summary further down is skipped for them.
                        if (!Helpers.ValidityChecker.CheckValidity(pConfiguration))
                        {
                            return;
                        }

                        if (!Helpers.ValidityChecker.CheckDownloadValidity(pConfiguration, pDevice))
                        {
                            return;
                        }

						// Give a warning to the user if the Distab configuration is not used in Fixed-Mode.
						if (WorkspaceProxy.ApplicationSettings.DisplayDynamicDownloadWarning && !CheckFixedModeWarning(pConfiguration))
						{
							return;
						}

						HandleDownloadDialog(pConfiguration, msgForm, pDevice);
					}
				}
				catch (Exception ex)
				{
					ServiceProxy.Logging.AddEntry(ex);
					ServiceProxy.ErrorBuffer.Add(ex.Message);
				}
				finally
				{
					// Also where no download ran, so that no busy form's clock is left ticking.
					msgForm.HideWindow();
				}

				// Every error gathered during this run is shown in one dialog, and the list is
				// then cleared for the next command.
				if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
				{
					string strTitle, strMessage;
					strTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.DownloadConfiguration.Title");
					strMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.DownloadConfiguration.Error");
					ServiceProxy.ErrorMessaging.ShowErrors(strTitle, strMessage);
					ServiceProxy.ErrorMessaging.ClearErrors();
				}
			}
			catch (Exception e)
			{
				// Catches failures outside the inner try, such as creating the busy form or
				// showing the error dialog.
				ServiceProxy.Logging.AddEntry(e);
			}
		}

		private void RefreshHardware()
		{
			// True once a confirmed download requested the physical configuration.
			if (_physicalConfigurationDownloaded)
			{
				var cmd = new RefreshHardwareCmd();
				cmd.Run();
			}
		}

		public virtual void OnUpdateUI(IMenuItemContext? context)
		{
			IDevice? pDevice = null;
			IConfiguration? pConfiguration = null;

			// The field is static, so the first instance to update its menu fixes the base text
			// for all instances.
			if (originMenuText == null)
			{
				originMenuText = context!.Text;
			}

			if (m_bDeviceContext)
			{
				pDevice = m_pDevice;
			}
			else if (WorkspaceProxy.Workspace != null)
			{
				pDevice = WorkspaceProxy.Workspace.ActiveDevice;
			}

			if (m_bConfigContext)
			{
				pConfiguration = m_pConfiguration;
			}
			else if (WorkspaceProxy.Workspace != null)
			{
				pConfiguration = WorkspaceProxy.Workspace.ActiveConfiguration;
			}

			if (pDevice != null)
			{
				context!.Text = string.Format("{0} {1} (S/N: {2})", originMenuText, pDevice.Type, pDevice.SerialNumber);
				// The configuration may be null when neither a context nor an active configuration
				// exists.
				context.Enabled = pDevice.IsReadyToDownload(pConfiguration);
			}
			else
			{
				context!.Text = originMenuText;
				context.Enabled = false;
			}
		}

		public void SetContext(object context)
		{
			// The two checks are independent, so an object implementing both interfaces sets both
			// contexts. The flags are never reset once set.
			if (context is IDevice)
			{
				m_pDevice = context as IDevice;
				m_bDeviceContext = true;
			}

			if (context is IConfiguration)
			{
				m_pConfiguration = context as IConfiguration;
				m_bConfigContext = true;
			}
		}

		#region Fixed-Mode Warning
		/// <summary>
		/// Returns true to continue and false only when the warning dialog was shown and closed
		/// without OK. If the message form cannot be created, it returns true without asking.
		/// </summary>
		private static bool CheckFixedModeWarning(IConfiguration configuration)
		{
			IDistabConfiguration? distab = configuration.Project.ProjectData.DistabConfiguration;

			// Distab 17.
			bool distabAndNonFixedUsage = distab != null
				&& distab.Version == 17
				&& distab.FixedUsage == false;

			var lertVersions = configuration.Project.ProjectData.CalibrationHandles.ActiveLertVersions;

			// Starts true and is cleared when any of Mc5, Mc5Undefined, NotRelevant or Mc4 is
			// active; an empty set of active versions therefore keeps the warning.
			bool lertWarning = true;

			if (lertVersions.Contains(LertVersions.Mc5)
				|| lertVersions.Contains(LertVersions.Mc5Undefined)
				|| lertVersions.Contains(LertVersions.NotRelevant)
				|| lertVersions.Contains(LertVersions.Mc4))
			{
				lertWarning = false;
			}

			// A handle counts when it is a LERT measurement handle whose emulated address differs
			// from 0xFFFFFFFF.
			static bool HasLertMc6DynamicMedHandle(ICalibrationHandle handle)
			{
				return handle.Usage == CalibrationHandleUsage.LertMeasurementHandle
					&& handle.EmulatedAddress != 0xFFFFFFFF;
			}

			// LERT MC6: check the calibration handles.
			if (lertWarning && lertVersions.Contains(LertVersions.Mc6))
			{
				// With Mc6 active and none of the clearing versions present, the warning stays
				// only if no handle matches. For example, a single matching handle suppresses it.
				lertWarning = !configuration.Project.ProjectData.CalibrationHandles.Any(HasLertMc6DynamicMedHandle);
			}

			// Either condition alone leads to the same single warning dialog.
			if (distabAndNonFixedUsage || lertWarning)
			{
				var messageForm = SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");

				if (messageForm != null)
				{
					messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Warning.Title");
					messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Warning.Caption");
					// The resource text holds literal backslash-n pairs, which are turned into
					// real line breaks here.
					messageForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Warning.Message")
						.Replace("\\n", "\n");

					messageForm.ShowUserOption(ServiceProxy.ResourceService.LoadString("Text.Dialog.DoNotShowWarningAgain"));
					// The do-not-show option starts unchecked every time the dialog appears.
					messageForm.UserOption = false;

					messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
					messageForm.Buttons = System.Windows.Forms.MessageBoxButtons.OKCancel;

					if (messageForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					{
						return false;
					}
					
					// Reached only after OK: a checked option turns the warning off for later
					// downloads.
					WorkspaceProxy.ApplicationSettings.DisplayDynamicDownloadWarning = !messageForm.UserOption;
				}
			}

			return true;
		}
		#endregion

		#region Dialog handling
		/// <summary>
		/// Any physical, non-logical feature on the device whose value differs case-insensitively
		/// from the configuration's feature with the same key preselects a physical download. For
		/// example, "ON" against "on" is not a change. Features missing from the configuration are
		/// skipped.
		/// </summary>
		private void HandleDownloadDialog(IConfiguration pConfiguration, IBusyMessageForm msgForm, IDevice pDevice)
		{
			// Don't care about logical ConfigFeatures, only relevant for reading data.
			var physicalConfigFeatures = pDevice.HardwareConfiguration.ConfigData.ConfigFeatures.ConfigFeature
				.Where(c => !c.Logical).ToArray();

			// Flag if physical relevant configuration has been modified.
			var hasModifiedPhysicalConfiguration = false;

			foreach (var configFeature in physicalConfigFeatures)
			{
				var localConfigFeature = pConfiguration.ConfigData.ConfigFeatures.GetConfigFeature(configFeature.Key);

				if (localConfigFeature != null && string.Compare(configFeature.Value, localConfigFeature.Value, true) != 0)
				{
					hasModifiedPhysicalConfiguration = true;
					break;
				}
			}

			// Exchangeability selects the message and the image. YES appends the exchangeable
			// text. NO gets the plain download image, and every other state, YES included, gets
			// the warning image.
			var exchangeability = pDevice.CheckExchangeability(pConfiguration);

			var outputForm = SAFWrapperProvider.New<IDownloadMessageForm>("XCT.GUI.DownloadMessageForm");

			outputForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Title");
			outputForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Caption");
			outputForm.DownloadPhysicalConfiguration = hasModifiedPhysicalConfiguration;

			var message = $"{ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Message")}\n" +
							$"{(exchangeability == ExchangeabilityState.YES ? ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.Message.Exchangeable") : null)}";

			// Trim removes the trailing line break left when the second part is null.
			outputForm.Message = message.Trim();

			outputForm.Image = ServiceProxy.ResourceService.LoadBitmap(exchangeability == ExchangeabilityState.NO ? "Image.Dialog.Download" : "Image.Dialog.Download.Warning");

			outputForm.Buttons = System.Windows.Forms.MessageBoxButtons.OKCancel;
			outputForm.Configuration = pConfiguration;
			outputForm.Device = pDevice;

			// Cancel returns without downloading and leaves the flag as it was.
			if (outputForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				msgForm.Title = outputForm.Title;
				msgForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Busy.Download.Caption");
				msgForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Download");
				msgForm.Message = String.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.Busy.Download.Message"), pDevice.Name, pDevice.SerialNumber);

				msgForm.ShowNonModal();

				var cmd = SAFWrapperProvider.New<IDownloadConfigurationCmd>("XCT.BLW.DownloadConfigurationToCmd");

				cmd.Configuration = pConfiguration;
				cmd.Device = pDevice;
				// This is the user's final choice from the dialog, which may differ from the
				// preselected value.
				cmd.DownloadPhysicalConfiguration = outputForm.DownloadPhysicalConfiguration;

				// Set before Run, so if Run throws, RefreshHardware still acts on it; the
				// exception reaches the catch in DownloadConfiguration, whose finally hides the
				// busy form.
				_physicalConfigurationDownloaded = outputForm.DownloadPhysicalConfiguration;

				cmd.Run();

				msgForm.HideWindow();
			}
		}

        #endregion
        #endregion


        #region Private
        /// <summary>
        /// Device context
        /// </summary>
        protected IDevice? m_pDevice;

		/// <summary>
		/// configuration context
		/// The configuration will be downloaded in this context.
		/// </summary>
		protected IConfiguration? m_pConfiguration;

		/// <summary>
		/// m_bDeviceContext = true, if the command will be executed in the context given by m_pDevice (from SetContext)
		/// </summary>
		protected bool m_bDeviceContext;

		/// <summary>
		/// m_bConfigContext = true, if the command will be executed in the context given by m_pConfiguration (from SetContext)
		/// </summary>
		protected bool m_bConfigContext;

		/// <summary>
		/// Static, and so shared by every instance of this command.
		/// </summary>
		private static string? originMenuText;
		private bool _physicalConfigurationDownloaded;
		#endregion
	}
}
