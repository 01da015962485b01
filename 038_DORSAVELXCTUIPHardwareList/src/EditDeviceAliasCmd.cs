/*
 * Lets the user edit a device's alias in a dialog and writes it to the device. The device comes
 * from SetContext, otherwise from the workspace's active device. OnUpdateUI enables the item only
 * when a device exists, the alias form is registered and the device reports it is ready to set an
 * alias. Run shows the form prefilled with the current alias. On OK it stores the new alias and
 * calls WriteAlias, putting the old alias back when WriteAlias returns false. Exceptions are
 * logged and gathered, then shown in one error dialog.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;


namespace DORSAVEL.XCT.UIP.HardwareList
{
	public class EditDeviceAliasCmd : IContextMenuCommand
	{
        #region Constructor/Destructor
        /// <summary>
        /// The constructor of the EditDeviceAliasCmd class.
        ///
        /// Initial values will be set.
        /// </summary>
        public EditDeviceAliasCmd()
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
					// If the form cannot be created, Run ends without any effect.
					var editIdentifierForm = Solrolin.Framework.Core.SAF.Try<IEditDeviceAliasForm>("XCT.GUI.EditDeviceAliasForm");
					if (editIdentifierForm != null)
					{
						editIdentifierForm.Alias = pDevice.Alias;
						if (editIdentifierForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							// Cleared before the write, so the dialog below shows only errors from
							// this write.
							ServiceProxy.ErrorMessaging.ClearErrors();
							try
							{
								string strOldAlias = pDevice.Alias;
								pDevice.Alias = editIdentifierForm.Alias;
								// A false result restores the previous alias. An exception thrown
								// here leaves the new alias set and is logged instead.
								if (pDevice.WriteAlias() == false)
								{
									pDevice.Alias = strOldAlias;
								}
							}
							catch (Exception e)
							{
								ServiceProxy.Logging.AddEntry(e);
								ServiceProxy.ErrorBuffer.Add("");
							}

							if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
							{
								string strTitle, strMessage;
								strTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.EditDeviceAlias.Title");
								strMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.EditDeviceAlias.Error");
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

			// The HasNode check keeps the item disabled when no alias form is registered, matching
			// the Try call in Run.
			if (pDevice != null && Solrolin.Framework.Core.SAF.HasNode("XCT.GUI.EditDeviceAliasForm"))
			{
				context!.Enabled = pDevice.IsReadyToSetAlias();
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
