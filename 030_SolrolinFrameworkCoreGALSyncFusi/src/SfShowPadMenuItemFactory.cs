/*
 * Builds a menu bar item that shows a pad. It first creates a show-pad command from
 * SyncFusionUI.dll, then creates a menu bar item from a creation context filled with the inherited
 * menu settings and that command. When the command supports IMenuCommandEx, it is linked back to
 * the item. The args overload skips all of this and builds a menu bar item directly from the
 * caller's arguments.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Reflection;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.GAL.SyncFusionUI;

using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[ExtensionPoint("SfShowPadMenuItem")]
	public class SfShowPadMenuItemFactory : SfAbstractMenuItemFactory, ISfMenuBarItemFactory
	{
		private static Reflector s_reflector;

		[ExtensionPointParameter("pad", IsRequired = true)]
		private string m_pad = "";
		[ExtensionPointParameter("canHidePad", IsRequired = false)]
		private bool m_canHidePad = true;

		public SfShowPadMenuItemFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"), "Solrolin.Framework.Core.GAL.SyncFusionUI.SfMenuBarItem");
			}
		}

		public object CreateInstance(IExtensionManagerNode pNode, ErrorPolicy errorPolicy)
		{
			try
			{
				// The command is built on each call through the static Reflector.CreateInstance,
				// not through s_reflector, which is bound to the menu bar item type. If the result
				// is not an IMenuCommand, "as" yields null and the item gets no command.
				IMenuCommand command = Reflector.CreateInstance(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll")
					, "Solrolin.Framework.Core.GAL.SyncFusionUI.SfShowPadCommand", new object[] { m_pad, m_canHidePad }) as IMenuCommand;

				// create item menu item
				SfMenuBarItemCreationContext context = new SfMenuBarItemCreationContext();
				context.Id = this.Id;
				context.Category = this.Category;
				context.Label = this.Label;
				context.Tooltip = this.Tooltip;
				context.Shortcut = m_strShortcut;
				context.Command = command;
				context.Icon = this.Icon;
				context.Enabled = this.Enabled;
				context.Customizable = this.Customizable;

				// The item must exist before SetMenuItem can receive it, so the command is linked
				// only after this step.
				ISfMenuBarItem menuBarItem = s_reflector.CreateInstance(new object[] { context }) as ISfMenuBarItem;

				// update command object
				if (command is IMenuCommandEx)
				{
					((IMenuCommandEx)command).SetMenuItem(menuBarItem);
				}

				return menuBarItem;
			}
			catch (Exception e)
			{
				// Under Throw, the failure is wrapped in a FrameworkException. Otherwise it is
				// logged and null is returned.
				if (errorPolicy == ErrorPolicy.Throw)
					throw new FrameworkException("Failed to create object", "Exception caught in 'SfMenuItemFactory.CreateInstance'.", "See inner exception", e);
				else
					DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}

		public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy)
		{
			try
			{
				object menuBarItem = s_reflector.CreateInstance(args);

				return menuBarItem;
			}
			catch (Exception)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw;
			}

			return null;
		}
	}
}
