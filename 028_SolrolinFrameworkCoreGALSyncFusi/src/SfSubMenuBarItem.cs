/*
 * Submenu item built from the same creation context as plain items. It copies id, parsed label and
 * category, and the enabled and customizable flags, applies the Office2007 style, and loads an
 * optional icon. Children are added through AddBarItem, which skips null. Beyond the base data,
 * only the category is serialized.
 */
using System;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Drawing;
using System.Windows.Forms;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[Serializable]
	public class SfSubMenuBarItem : ParentBarItem, ISfSubMenuBarItem
	{
		string m_category = "";
		
		public SfSubMenuBarItem(SfMenuBarItemCreationContext context)
		{
			ID = context.Id;
			Text = ServiceProvider.StringUtilityService.Parse(context.Label);
			m_category = ServiceProvider.StringUtilityService.Parse(context.Category);
			Enabled = context.Enabled;
			Customizable = context.Customizable;
			Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
					if (!String.IsNullOrEmpty(context.Icon)) {
						Icon icon = ServiceProvider.ResourceService.LoadIcon(context.Icon);
						// If the icon fails to load, the item has no ImageList; unlike plain
						// items, no 24x24 large list is created.
						if (icon != null) {
							this.ImageList = new ImageList();
							this.ImageList.ColorDepth = ColorDepth.Depth32Bit;
							this.ImageList.ImageSize = new Size(16, 16);
							this.ImageList.Images.Add(new Icon(icon, 16, 16));
							this.ImageIndex = 0;
						}
					}
		}
		
		protected SfSubMenuBarItem(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			m_category = (string)info.GetValue("m_category", typeof(System.String));
		}

		
		public string Category {
			get {
				return m_category;
			}
		}
		

		
		public void AddBarItem(ISfBarItem item)
		{
			if (item != null) {
				Items.Add(item);
			}
		}
		
		public void AddBarItemWithSeparator(ISfBarItem item)
		{
			AddBarItem(item);
			// The cast requires the item to be a BarItem; BeginGroupAt makes it the first item of
			// a new group, which gives the separator.
			BeginGroupAt((BarItem)item);
		}
		
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_category", m_category);
			base.GetObjectData(info, context);
		}
	}
}
