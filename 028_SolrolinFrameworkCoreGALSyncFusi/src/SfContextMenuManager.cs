/*
 * Manages one shared popup menu, built from a configured sub menu item, and attaches it to any
 * number of controls, each with its own context object. Before the menu pops up, the context
 * registered for the source control is pushed into every context menu command in the menu tree.
 * Then every framework item in the tree is asked to refresh its UI state. SetSubMenuItem must be
 * called before SetXPContextMenu, and a control's context entry lasts until that control is
 * disposed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;


namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    /// <summary>
    /// Wrapper class for the XPMenus PopupMenusManager
    /// </summary>
    public class SfContextMenuManager : PopupMenusManager, ISfContextMenuManager
    {
        /// <summary>
        /// With DisablePolicy.Invisible, disabled items are hidden after each update pass; with
        /// other values, visibility is left as it is.
        /// </summary>
        private DisablePolicy m_disablePolicy;
        /// <summary>
        /// Single popup shared by all registered controls; its ParentBarItem is the tree that
        /// receives contexts and updates.
        /// </summary>
        private PopupMenu m_popupMenu = new PopupMenu();
        /// <summary>
        /// The context given to the commands for each registered control.
        /// </summary>
        private Dictionary<Control, object> m_contexts = new Dictionary<Control, object>();

        public SfContextMenuManager()
        {
            m_popupMenu.BeforePopup += new CancelMouseEventHandler(OnBeforePopup);
        }

        /// <summary>
        /// Walks the item tree depth first. An item that is both a framework item with a context
        /// command and a parent item gets the context itself, and then its children get it too.
        /// </summary>
        private static void SetMenuItemContext(object context, ParentBarItem subMenu)
        {
            for (int i = 0; i < subMenu.Items.Count; ++i)
            {
                if (subMenu.Items[i] is ISfMenuBarItem && ((ISfMenuBarItem)subMenu.Items[i]).Command is IContextMenuCommand)
                {
                    ((IContextMenuCommand)((ISfMenuBarItem)subMenu.Items[i]).Command).SetContext(context);
                }
                if (subMenu.Items[i] is ParentBarItem)
                {
                    SetMenuItemContext(context, (ParentBarItem)subMenu.Items[i]);
                }
            }
        }
        /// <summary>
        /// Nested parent items are refreshed before the item itself. Under the Invisible policy,
        /// each item's visibility is set from the enabled state its command just produced.
        /// </summary>
        private void CallUpdateUI(ParentBarItem subMenu)
        {
            for (int i = 0; i < subMenu.Items.Count; ++i)
            {
                if (subMenu.Items[i] is ParentBarItem)
                {
                    CallUpdateUI((ParentBarItem)subMenu.Items[i]);
                }
                if (subMenu.Items[i] is ISfMenuBarItem)
                {
                    ISfMenuBarItem item = (ISfMenuBarItem)subMenu.Items[i];                    
                    item.DoUpdateUI(); 
                    if (m_disablePolicy == DisablePolicy.Invisible)
                    {
                        subMenu.Items[i].Visible = subMenu.Items[i].Enabled;
                    }                    
                }
            }
        }
        private void OnBeforePopup(object sender, CancelMouseEventArgs e)
        {
            object context;
            // When there is no source control or no entry for it, the context step is skipped, so
            // commands keep the last context they were given; the update pass still runs.
            Control source = m_popupMenu.SourceControl;
            if (source != null && m_contexts.TryGetValue(source, out context))
            {
                SetMenuItemContext(context, m_popupMenu.ParentBarItem);
            }
            CallUpdateUI(m_popupMenu.ParentBarItem);
        }
        
        /// <summary>
        /// Replacing the sub menu does not push contexts again for controls already registered;
        /// they receive theirs on the next popup.
        /// </summary>
        public void SetSubMenuItem(ISfSubMenuBarItem item)
        {
            if (item == null)
            {
                throw new Solrolin.Framework.Core.ExceptionHandling.InvalidArgumentException("item", "The sub menu reference must not be null.", "*) Revise the plugin configuration.\r\n*) Loockup the stack dump for the calling method to fix.");
            }
            ParentBarItem subMenu = item as ParentBarItem;
            if (subMenu == null)
            {
                throw new Solrolin.Framework.Core.ExceptionHandling.InvalidArgumentException("item", "The sub menu reference must be derived from 'ParentBarItem'.", "*) Revise the plugin configuration.\r\n*) Loockup the stack dump for the calling method to fix.");
            }
            m_popupMenu.ParentBarItem = subMenu;
        }        
        /// <summary>
        /// Registers the control with itself as the context given to the commands.
        /// </summary>
        public void SetXPContextMenu(Control control)
        {
            SetXPContextMenu(control, null);
        }        
        public void SetXPContextMenu(Control control, object context)
        {
            if (control == null)
            {
                throw new Solrolin.Framework.Core.ExceptionHandling.InvalidArgumentException("control", "The control reference must not be null.", "Loockup the stack dump for the calling method to fix.");
            }
            if (m_popupMenu.ParentBarItem == null)
            {
                throw new Solrolin.Framework.Core.ExceptionHandling.FrameworkException("No context menu defined.", "There was no context menu defined by calling 'SetSubMenuItem'.", "*) Revise the plugin configuration.\r\n*) Revise your implementation.");
            }

            // Without an explicit context, the control itself is given to the commands as their
            // context. The entry is dropped when the control is disposed.
            if (!m_contexts.ContainsKey(control))
            {
                control.Disposed += new System.EventHandler(OnControlDisposed);
            }
            m_contexts[control] = context != null ? context : control;
            // The context is pushed at once as well, so commands hold the most recently registered
            // control's context even before any popup.
            SetMenuItemContext(m_contexts[control], m_popupMenu.ParentBarItem);
            // There is no masking for the SetXPContextMenu method of the base class
            base.SetXPContextMenu(control, m_popupMenu);
        }
        /// <summary>
        /// The handler is attached only on a control's first registration, so each disposal removes
        /// the entry exactly once.
        /// </summary>
        private void OnControlDisposed(object sender, System.EventArgs e)
        {
            m_contexts.Remove((Control)sender);
        }
        public DisablePolicy DisablePolicy
        {
            get
            {
                return m_disablePolicy;
            }
            set
            {
                m_disablePolicy = value;
            }
        }
    }    
}
