/*
 * Wraps a menu bar item around an IMenuCommand. The constructor copies the id, the parsed label,
 * tooltip and category, the icon and the shortcut from a creation context, then hooks Click. A
 * click runs the command. DoUpdateUI lets the command change text, icon, tooltip, enabled and
 * checked state through an SfMenuItemContext. Category and command are also written for binary
 * serialization.
 */
using System;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[Serializable]
	public class SfMenuBarItem : BarItem, ISfMenuBarItem
	{
		IMenuCommand m_command;
		string m_category = "";
		
		public SfMenuBarItem(SfMenuBarItemCreationContext context)
		{
			ID = context.Id;
			// Label, tooltip and category go through the string utility service, the same parsing
			// applied when the command later changes text or tooltip.
			Text = ServiceProvider.StringUtilityService.Parse(context.Label);
			Tooltip = ServiceProvider.StringUtilityService.Parse(context.Tooltip);
			m_category = ServiceProvider.StringUtilityService.Parse(context.Category);
			m_command = context.Command;
			Enabled = context.Enabled;
			Customizable = context.Customizable;
			
			if (!String.IsNullOrEmpty(context.Icon)) {
				SetIcon(ServiceProvider.ResourceService.LoadIcon(context.Icon));
			}
			if (context.Shortcut != null) {
				// The shortcut string is read as a Shortcut enum member name, for example "CtrlS"
				// becomes Shortcut.CtrlS; a name that is not a member makes the conversion throw.
				EnumConverter converter = new EnumConverter(typeof(Shortcut));
				Shortcut = (Shortcut)converter.ConvertFromString(context.Shortcut);
			}
			
			Click += new EventHandler(OnClick);
		}
		
		/// <summary>
		/// Deserialization does not run the public constructor, so the click handler is attached
		/// here too, or a restored item would not run its command.
		/// </summary>
		protected SfMenuBarItem(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			m_category = (string)info.GetValue("m_category", typeof(System.String));
			m_command = (IMenuCommand)info.GetValue("m_command", typeof(IMenuCommand));
			Click += new EventHandler(OnClick);
		}
		
		
		/// <summary>
		/// Keeps a 16x16 ImageList and a 24x24 LargeImageList, each holding one copy of the icon at
		/// index 0. With lists present, a null icon drops both lists and any other icon replaces
		/// their image; with no lists, a null icon changes nothing.
		/// </summary>
		void SetIcon(Icon icon)
		{
			if (ImageList != null) {
				if (icon == null) {
					ImageList = null;
					LargeImageList = null;
				} else {
					ImageList.Images.Clear();
					ImageList.Images.Add(new Icon(icon, new Size(16, 16)));
					LargeImageList.Images.Clear();
					LargeImageList.Images.Add(new Icon(icon, new Size(24, 24)));
				}
			} else if (icon != null) {
				ImageList = new ImageList();
				ImageList.ImageSize = new Size(16, 16);
				ImageList.ColorDepth = ColorDepth.Depth32Bit;
				ImageList.Images.Add(new Icon(icon, new Size(16, 16)));
				
				LargeImageList = new ImageList();
				LargeImageList.ImageSize = new Size(24, 24);
				LargeImageList.ColorDepth = ColorDepth.Depth32Bit;
				LargeImageList.Images.Add(new Icon(icon, new Size(24, 24)));
				
				ImageIndex = 0;
			}
		}
		
		public void DoUpdateUI()
		{
			OnUpdateUI(EventArgs.Empty);
		}
		
		/// <summary>
		/// Snapshots the current state, lets the command edit it, then copies back only the flagged
		/// properties, so untouched ones keep values set elsewhere.
		/// </summary>
		protected override void OnUpdateUI(EventArgs args) {
			base.OnUpdateUI(args);
			if (m_command != null) {
				SfMenuItemContext context = new SfMenuItemContext(this);
				m_command.OnUpdateUI(context);
				if (context.TextChanged) {
					Text = ServiceProvider.StringUtilityService.Parse(context.Text);
				}
				if (context.IconChanged) {
					SetIcon(ServiceProvider.ResourceService.LoadIcon(context.Icon));
				}
				if (context.TooltipChanged) {
					Tooltip = ServiceProvider.StringUtilityService.Parse(context.Tooltip);
				}
				if (context.EnabledChanged) {
					Enabled = context.Enabled;
				}
				if (context.CheckedChanged) {
					Checked = context.Checked;
				}
			}
		}
		
		public string Category {
			get {
				return m_category;
			}
		}
		
		public IMenuCommand Command {
			get {
				return m_command;
			}
		}
		
		void OnClick(object sender, EventArgs e)
		{
			if (m_command != null) {
				m_command.Run();
			}
		}
		
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_category", m_category);
			info.AddValue("m_command", m_command);
			base.GetObjectData(info, context);
		}
	}
}
