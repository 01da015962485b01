/*
 * Serializable toolbar list bar item configured from a creation context. It takes a parsed text
 * and category and the context's enabled and customizable flags, and gets one 16x16 icon when the
 * named icon loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    [Serializable]
    public class SfToolBarListMenuItem : ToolbarListBarItem, ISfBarItem
    {
        private string m_category = "";

        public SfToolBarListMenuItem(SfMenuBarItemCreationContext context) 
        {
            ID = context.Id;
            Text = ServiceProvider.StringUtilityService.Parse(context.Label);
            m_category = ServiceProvider.StringUtilityService.Parse(context.Category);       
            Enabled = context.Enabled;
            Customizable = context.Customizable;
            // Only a small 16x16 list is built here. When the icon name is empty or loading
            // returns null, the item has no images.
            if (!string.IsNullOrEmpty(context.Icon))
            {
                Icon icon = ServiceProvider.ResourceService.LoadIcon(context.Icon);
                if (icon != null)
                {
                    ImageList = new ImageList();
                    ImageList.ColorDepth = ColorDepth.Depth32Bit;
                    ImageList.ImageSize = new Size(16, 16);
                    ImageList.Images.Add(new Icon(icon, 16, 16));
                    ImageIndex = 0;
                }
            }            
		}
		
		
        public string Category
        {
            get
            {
                return m_category;
            }
        }

        /// <summary>
        /// Adds the category under the key m_category ahead of the base state.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_category", m_category);
            
            base.GetObjectData(info, context);
        }
    }
}
