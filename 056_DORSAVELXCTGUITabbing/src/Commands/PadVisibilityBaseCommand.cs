using System.Windows.Forms;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.GUI.Tabbing.Commands
{
    /// <summary>
    /// base GUI command that shows a pad
    /// </summary>
    public abstract class PadVisibilityBaseCommand : IMenuCommand
    {
        /// <summary>
        /// Stored saf extension id
        /// </summary>
        private readonly string safExtensionId;

/// <summary>
/// Subclasses back this with a static field, so all instances of one command type share a single
/// pad.
/// </summary>
protected abstract IPad  Pad { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PadVisibilityBaseCommand(string safExtensionId)
        {
            // Goes through the virtual setter, so the subclass's shared pad is cleared whenever a
            // new command of that type is constructed.
            this.Pad = null;
            this.safExtensionId = safExtensionId;
        }

        /// <summary>
        /// Shows or hides the pad.
        /// </summary>
        /// <seealso cref="ICommand"/>
        public void Run()
        {
            try
            {
                IWindowManager windowManager = SAF.Try<IWindowManager>("Application.GUI.WindowManager");
                if ((windowManager != null) && (windowManager.MainWindow != null))
                {
                    // First use resolves the pad from the extension id and shows it; later calls
                    // only toggle it.
                    if (this.Pad == null)
                    {
                        Pad = SAF.Try<IPad>(this.safExtensionId);

                        if (this.Pad != null)
                        {
                            // If the extension is not found, Pad stays null and the next Run tries
                            // the lookup again.
                            windowManager.MainWindow.ShowPad(this.Pad, null);
                        }

                    }
                    else
                    {
                        // A pad that is not a Control counts as hidden, so this branch can only
                        // ever show it.
                        bool padVisibility = this.GetDockVisibility(this.Pad as Control);

                        if (padVisibility)
                        {
                            windowManager.MainWindow.HidePad(this.Pad);
                        }
                        else
                        {
                            windowManager.MainWindow.ShowPad(this.Pad);
                        }
                    }
                }
            }
            //Added to handle exception occurred while opening
            catch (System.Exception ex)
            {
                // Failures are logged, not thrown, so a broken pad cannot crash the menu handler.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Work to be performed during a UI update.
        /// </summary>
        /// <param name="context">The current menu item context.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Before first Run, Pad is null and the item shows unchecked.
            context.Checked = this.GetDockVisibility(this.Pad as Control);
        }

        /// <summary>
        /// Returns true, if the pad is shown at its last position. A hidden pad results in false.
        /// </summary>
        /// <param name="ctrl">Control which can be docked in a DockHost.</param>
        /// <returns>True, if pad is visible.</returns>
        protected virtual bool GetDockVisibility(Control ctrl)
        {
            if (ctrl == null)
                return false;

            DockHost host = this.GetDockHost(ctrl);
            // A pad not yet placed under a DockHost reports hidden instead of querying the docking
            // manager.
            return (host != null) && host.InternalController.DockingManager.GetDockVisibility(ctrl);
        }

        /// <summary>
        /// Returns the DockHost for the pad or <code>null</code> if not found.
        /// </summary>
        /// <param name="ctrl">The source control.</param>
        /// <returns>DockHost if found, otherwise null.</returns>
        protected virtual DockHost GetDockHost(Control ctrl)
        {
            if (ctrl == null)
                return null;

            // Walks up the parent chain until a DockHost is found or the top is reached.
            Control parent = ctrl.Parent;
            if (parent != null)
            {
                if (parent is DockHost)
                {
                    return parent as DockHost;
                }

                return this.GetDockHost(parent);
            }

            return null;
        }
    }
}
