/*
 * MDI window list bar item configured from a creation context with a parsed id, label, tooltip and
 * category, and no command of its own.
 */
using System;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfMdiListMenuBarItem : MdiListBarItem, ISfMenuBarItem
    {        
        private string m_strCategory = "";
        private string m_strLabel = "";

        public SfMdiListMenuBarItem(SfMenuBarItemCreationContext context)
        {
            ID = context.Id;
            m_strLabel = ServiceProvider.StringUtilityService.Parse(context.Label);            
            Tooltip = ServiceProvider.StringUtilityService.Parse(context.Tooltip);
            m_strCategory = ServiceProvider.StringUtilityService.Parse(context.Category);
		}

        /// <summary>
        /// Text is held in a local label field instead of the base property, and setting null
        /// stores an empty string.
        /// </summary>
        public override string Text
        {
            get
            {
                return m_strLabel;
            }
            set
            {
                m_strLabel = value == null ? string.Empty : value;
            }
        }
        public string Category
        {
            get
            {
                return m_strCategory;
            }
        }
        /// <summary>
        /// Always null, so the context menu manager never gives this item a context.
        /// </summary>
        public IMenuCommand Command
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Runs the base update pass on demand; with no command, nothing in this class changes
        /// during it.
        /// </summary>
        public void DoUpdateUI()
        {
            OnUpdateUI(EventArgs.Empty);
        }
    }
}
