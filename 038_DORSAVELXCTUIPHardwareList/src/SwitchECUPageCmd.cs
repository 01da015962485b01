/*
 * Context menu command that toggles a device's ECU memory page between Working and Reference. The
 * device comes from SetContext, or else from the workspace's active device. Run wraps the toggle
 * in ErrorDialogHandler.Execute, which clears errors, logs and buffers any exception, and shows an
 * error dialog with the SwitchECUPage texts. OnUpdateUI decides whether the item is enabled and
 * which label it shows.
 */
using System;

using Solrolin.Framework.Core.Commands;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.GUI.ErrorHandling;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Context menu command for switching ECU page.
    /// </summary>
    public class SwitchECUPageCmd : IContextMenuCommand
    {
        #region protected member variables

        protected IDevice m_pDevice;
        protected bool m_bDeviceContext;

        #endregion

        #region construction

        public SwitchECUPageCmd()
        {
            m_pDevice = null;
            m_bDeviceContext = false;
        }

        #endregion

        #region ICommand Member

        public void Run()
        {
            try
            {
                IDevice pDevice;
                
                // A context device wins; the workspace is asked only when SetContext never
                // received a device.
                if (this.m_bDeviceContext == true)
                {
                    pDevice = this.m_pDevice;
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
                    // Run itself does not check IsReadyToSetECUPage or AvailablePageCount; only
                    // OnUpdateUI reads them.
                    ErrorDialogHandler.Execute(()=> 
                    {
                        // will switch to the "other" page than the current one 
                        EMemoryPage pageToActivate = EMemoryPage.Working;
                        // Any page other than Working or Reference keeps the Working default, so
                        // the write always goes to one of those two pages. Example: a current page
                        // of Reference gives pageToActivate Working.
                        switch (pDevice.CurrentDevicePage)
                        {
                            case EMemoryPage.Working:
                                pageToActivate = EMemoryPage.Reference;
                                break;
                            case EMemoryPage.Reference:
                                pageToActivate = EMemoryPage.Working;
                                break;
                        }

                        pDevice.WriteECUPage(pageToActivate);
                    }, "Text.Dialog.SwitchECUPage.Title", "Text.Dialog.SwitchECUPage.Error");
                }
            }
            catch (Exception the_exception)
            {
                // Catches only exceptions outside the action, such as from workspace access or
                // from the error dialog calls inside Execute; these are only logged.
                ServiceProxy.Logging.AddEntry(the_exception);
            }
        }

        #endregion

        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            IDevice pDevice = null;

            if (this.m_bDeviceContext == true)
            {
                pDevice = this.m_pDevice;
            }
            else if (WorkspaceProxy.Workspace != null)
            {
                pDevice = WorkspaceProxy.Workspace.ActiveDevice;
            }

            if (pDevice != null)
            {
                // The enabled state depends only on IsReadyToSetECUPage; the page count below
                // changes the label but not the enabled state.
                context.Enabled = pDevice.IsReadyToSetECUPage();

                // With fewer than two pages the label says switching is not possible; for example,
                // a count of 1 skips the page-based texts.
                if (pDevice.AvailablePageCount < 2)
                {
                    context.Text = ServiceProxy.ResourceService.LoadString("Text.ContextMenu.Hardware.PageSwitchNotPossible");
                }
                else
                {
                    // The label is chosen from the current page and names the opposite page, the
                    // one Run moves to. Working shows the SwitchToReferencePage text and Reference
                    // shows SwitchToWorkingPage.
                    switch (pDevice.CurrentDevicePage)
                    {
                        case EMemoryPage.Working:
                            context.Text = ServiceProxy.ResourceService.LoadString("Text.ContextMenu.Hardware.SwitchToReferencePage");
                            break;

                        case EMemoryPage.Reference:
                            context.Text = ServiceProxy.ResourceService.LoadString("Text.ContextMenu.Hardware.SwitchToWorkingPage");
                            break;

                        // Any other current page falls back to the generic label.
                        default:
                            context.Text = ServiceProxy.ResourceService.LoadString("Text.ContextMenu.Hardware.SwitchECUPage");
                            break;
                    }
                }
            }
            else
            {
                // With no device the item shows the generic label and is disabled.
                context.Text = ServiceProxy.ResourceService.LoadString("Text.ContextMenu.Hardware.SwitchECUPage");
                context.Enabled = false;
            }
        }

        /// <summary>
        /// Only IDevice contexts are stored, and the flag stays set once a device has been given.
        /// </summary>
        public void SetContext(object context)
        {
            if (context is IDevice)
            {
                this.m_pDevice = context as IDevice;
                this.m_bDeviceContext = true;
            }
        }
    }
}
