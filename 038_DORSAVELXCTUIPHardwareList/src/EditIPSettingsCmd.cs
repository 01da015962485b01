/*
 * Reads a device's current and default IP settings, shows them in a network-settings dialog, and
 * writes back what the user chose. OnUpdateUI disables the item for Gen3 and DM ETK hardware
 * devices and otherwise defers to IsReadyForIPSettings. On OK, the hardware's conflict log flag is
 * set under its synchronization lock. Then either automatic mode with the default address and
 * mask, or the fixed values from the form, are stored, and WriteIPSettings is called. Errors are
 * gathered and shown in one dialog.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.HAC.Project;


namespace DORSAVEL.XCT.UIP.HardwareList
{
	public class EditIPSettingsCmd : IContextMenuCommand
	{
        #region Constructor/Destructor
        /// <summary>
        /// The constructor of the EditIPSettingsCmd class.
        ///
        /// Initial values will be set.
        /// </summary>
        public EditIPSettingsCmd()
		{
			m_pDevice = null;
			m_bDeviceContext = false;
		}
		#endregion


        #region Public Methods
        public void Run()
		{
			try
			{
				IDevice? pDevice;

				if (m_bDeviceContext)
				{
					pDevice = m_pDevice;
				}
				else if (WorkspaceProxy.Workspace != null)
				{
					pDevice = WorkspaceProxy.Workspace.ActiveDevice;
				}
				else
				{
					pDevice = null;
				}

				if (pDevice != null)
				{
					// Reading first makes the dialog show the device's current values rather than
					// ones cached earlier.
					pDevice.ReadIPSettings();

					if (pDevice.HardwareDevice != null)
					{
						pDevice.HardwareDevice.ReadDefaultIPSettings();
					}

					var editIPSettingsForm = Solrolin.Framework.Core.SAF.Try<IEditIPSettingsForm>("XCT.GUI.EditNetworkSettingsForm");
					if (editIPSettingsForm != null)
					{
						// The dialog's automatic mode is the inverse of the device's Fixed flag.
						editIPSettingsForm.AutoSettings = !pDevice.IPSettings.Fixed;
						editIPSettingsForm.IPAddress = pDevice.IPSettings.Address;
						editIPSettingsForm.SubnetMask = pDevice.IPSettings.SubnetMask;
						// Default values are only offered when a hardware device exists.
						if (pDevice.HardwareDevice != null)
						{
							editIPSettingsForm.DefaultIPAddress = pDevice.HardwareDevice.DefaultIPSettings.Address;
							editIPSettingsForm.DefaultSubnetMask = pDevice.HardwareDevice.DefaultIPSettings.SubnetMask;
						}

						if (editIPSettingsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							// The flag is set while holding the hardware's Synchronization object,
							// so it is not changed while other code holds the same lock.
							lock (HardwareProxy.Hardware.Synchronization)
							{
								HardwareProxy.Hardware.ConflictLogFlag = true;
							}

							ServiceProxy.ErrorMessaging.ClearErrors();
							try
							{
								if (editIPSettingsForm.AutoSettings == true)
								{
									// In automatic mode, without a hardware device, the address
									// and mask keep their current values and only Fixed changes.
									pDevice.IPSettings.Fixed = !editIPSettingsForm.AutoSettings;
									if (pDevice.HardwareDevice != null)
									{
										// Get default IP settings from HW
										pDevice.IPSettings.Address = pDevice.HardwareDevice.DefaultIPSettings.Address;
										pDevice.IPSettings.SubnetMask = pDevice.HardwareDevice.DefaultIPSettings.SubnetMask;
									}
								}
								else if (editIPSettingsForm.IPAddress >= 0 && editIPSettingsForm.SubnetMask >= 0)
								{
									// Set new IP settings
									pDevice.IPSettings.Fixed = !editIPSettingsForm.AutoSettings;
									// Fixed values are taken only when both the address and the
									// mask from the form are non-negative.
									pDevice.IPSettings.Address = editIPSettingsForm.IPAddress;
									pDevice.IPSettings.SubnetMask = editIPSettingsForm.SubnetMask;
								}

								// Runs in every case, also when neither branch changed anything,
								// for example in fixed mode with a negative address from the form.
								pDevice.WriteIPSettings();
							}
							catch (Exception e)
							{
								ServiceProxy.Logging.AddEntry(e);
								ServiceProxy.ErrorBuffer.Add("");
							}

							if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
							{
								string strTitle, strMessage;
								strTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.EditNetworkSettings.Title");
								strMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.EditNetworkSettings.Error");
								ServiceProxy.ErrorMessaging.ShowErrors(strTitle, strMessage);
								ServiceProxy.ErrorMessaging.ClearErrors();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ServiceProxy.Logging.AddEntry(e);
			}
		}

		public virtual void OnUpdateUI(IMenuItemContext? context)
		{
			IDevice? pDevice = null;

			if (m_bDeviceContext)
			{
				pDevice = m_pDevice;
			}
			else if (WorkspaceProxy.Workspace != null)
			{
				pDevice = WorkspaceProxy.Workspace.ActiveDevice;
			}

			if (pDevice != null && Solrolin.Framework.Core.SAF.HasNode("XCT.GUI.EditNetworkSettingsForm"))
			{
				bool bDisable = false;
				if (pDevice.HardwareDevice != null)
				{
					// Gen3 and DM ETK devices keep the item disabled regardless of what
					// IsReadyForIPSettings would return.
					if (pDevice.HardwareDevice.EtkDeviceType == EDeviceType.dtGen3
						|| pDevice.HardwareDevice.IsDmEtk)
					{
						context!.Enabled = false;
						bDisable = true;
					}
				}

				if (bDisable == false)
				{
					context!.Enabled = pDevice.IsReadyForIPSettings();
				}
			}
			else
			{
				context!.Enabled = false;
			}
		}

		public void SetContext(object context)
		{
			// Only device contexts are taken; any other object leaves the earlier state unchanged.
			if (context is IDevice)
			{
				m_pDevice = context as IDevice;
				m_bDeviceContext = true;
			}
		}
        #endregion


        #region Private
        /// <summary>
        /// The device context.
        /// </summary>
        protected IDevice? m_pDevice;

		/// <summary>
		/// Flag for Device Context. True (if this command will be executed in the context given (by SetContext))
		/// </summary>
		protected bool m_bDeviceContext;
        #endregion
	}
}
