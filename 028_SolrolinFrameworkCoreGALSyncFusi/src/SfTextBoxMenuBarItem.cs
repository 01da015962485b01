/*
 * A text box bar item driven by an IMenuCommand. It is set up from a creation context like the
 * plain menu item: id, parsed label, tooltip and category, command, flags, icon and shortcut.
 * Clicking runs the command. DoUpdateUI hands the command an SfMenuItemContext and applies back
 * only the properties it flags. Category and command survive binary serialization, and the
 * interface's ControlType reports the base control type.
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
	public class SfTextBoxMenuBarItem : TextBoxBarItem, ISfTextBoxMenuBarItem
	{
		IMenuCommand m_command;
		string m_category = "";
		
		public SfTextBoxMenuBarItem(SfMenuBarItemCreationContext context)
		{
			ID = context.Id;
			// Label, tooltip and category are parsed by the string utility service before they are
			// stored.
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
				// Converts the shortcut name to the Shortcut enum; an unknown name makes
				// ConvertFromString throw, so construction fails.
				EnumConverter converter = new EnumConverter(typeof(Shortcut));
				Shortcut = (Shortcut)converter.ConvertFromString(context.Shortcut);
			}
			
			Click += new EventHandler(OnClick);
		}
		
		/// <summary>
		/// Deserialization skips the public constructor, so the Click handler must be reattached
		/// here for a restored item to run its command.
		/// </summary>
		protected SfTextBoxMenuBarItem(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			m_category = (string)info.GetValue("m_category", typeof(System.String));
			m_command = (IMenuCommand)info.GetValue("m_command", typeof(IMenuCommand));
			Click += new EventHandler(OnClick);
		}
		
		
		/// <summary>
		/// Keeps one icon image at index 0 in two sizes: 16x16 in ImageList and 24x24 in
		/// LargeImageList. A null icon removes existing lists, or does nothing when there are none.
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
		/// The context starts from the item's current values, so a command that leaves a property
		/// alone causes no reassignment; text and tooltip are parsed again when changed.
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

		/// <summary>
		/// Explicit implementation that exposes the protected base ControlType through
		/// ISfTextBoxMenuBarItem.
		/// </summary>
		string ISfTextBoxMenuBarItem.ControlType {
			get {
				return base.ControlType;
			}
		}
	}
}
