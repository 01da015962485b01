/*
 * Menu command that shows a pad, or toggles it when hiding is allowed. The pad is created from its
 * extension id on first use and then cached. Visibility is found by walking up from the pad's
 * control to the nearest DockHost and asking that host's docking manager. Run gets the main window
 * through the window manager and calls HidePad or ShowPad. It logs a status line at the start and
 * again on exit.
 */
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Logging;
using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfShowPadCommand : IMenuCommand, ICommand
    {
        private string m_extension;
        private bool m_canHidePad;

        private IPad m_pad;

        public SfShowPadCommand(string extension, bool canHidePad)
        {
            m_extension = extension;
            m_canHidePad = canHidePad;
        }

        /// <summary>
        /// When hiding is not allowed, the &amp;&amp; short-circuits, so the item is never checked
        /// and the pad is not created here.
        /// </summary>
        public void OnUpdateUI(IMenuItemContext pContext)
        {
            pContext.Checked = m_canHidePad && IsPadVisible;
        }

        public void Run()
        {
            try
            {
                DefaultApplicationLog.AddEntry("Run 'SfShowPadCommand' ...", MessageType.StatusLine);

                IWindowManager windowManger = SAF.Try<IWindowManager>("Application.GUI.WindowManager");
                if (windowManger == null)
                {
                    DefaultApplicationLog.AddEntry("No window manager!", MessageType.Error);
                }
                else
                {
                    // With canHidePad false this branch is never taken, so Run always calls
                    // ShowPad.
                    if (m_canHidePad && IsPadVisible)
                    {
                        windowManger.MainWindow.HidePad(this.Pad);
                    }
                    else
                    {
                        windowManger.MainWindow.ShowPad(this.Pad);
                    }
                }
            }
            finally
            {
                DefaultApplicationLog.AddEntry("Run 'SfShowPadCommand' done.", MessageType.StatusLine);
            }
        }


        private IPad Pad
        {
            get
            {
                // The first access creates the pad, and later accesses reuse the same instance for
                // show, hide and visibility checks.
                if (m_pad == null)
                {
                    m_pad = SAF.New<IPad>(m_extension);
                }

                return m_pad;
            }
        }

        private Control HostedControl
        {
            get
            {
                // An Interior that is not a Control throws InvalidCastException. A null Interior
                // yields null, which GetDockHost treats as no host.
                return (Control)Pad.Interior;
            }
        }

        private bool IsPadVisible
        {
            get
            {
                DockHost host = GetDockHost(HostedControl);

                // A control not yet placed under a DockHost counts as hidden, so the first Run
                // shows it.
                return host != null && host.InternalController.DockingManager.GetDockVisibility(HostedControl);
            }
        }

        private static DockHost GetDockHost(Control ctrl)
        {
            if (ctrl == null)
            {
                return null;
            }

            // The walk climbs parent by parent until it finds a DockHost. A control whose chain
            // reaches a parentless top without one returns null.
            if (ctrl.Parent != null)
            {
                if (ctrl.Parent is DockHost) return ctrl.Parent as DockHost;
                else return GetDockHost(ctrl.Parent);
            }

            return null;
        }

    }
}
