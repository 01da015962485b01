/*
 * Builds a text box menu bar item whose command type is named in configuration. The command is
 * loaded from the configured assembly, and a creation context is filled with the inherited menu
 * settings and that command. The item is created from the context, and the command is then linked
 * back to the item through SetMenuItem. Only the node-based overload works.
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
    [ExtensionPoint("SfTextBoxMenuItem")]
	public class SfTextBoxMenuItemFactory : SfAbstractMenuItemFactory, ISfMenuBarItemFactory
	{
		private static Reflector s_reflector;

		[ExtensionPointParameter("assembly", IsRequired = true)]
		private string m_assembly = "";
		[ExtensionPointParameter("command", IsRequired = true)]
		private string m_command = "";

		public SfTextBoxMenuItemFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll")
					, "Solrolin.Framework.Core.GAL.SyncFusionUI.SfTextBoxMenuBarItem");
			}
		}

		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try
			{
				// "as" yields null when the loaded object does not implement IMenuCommandEx.
				IMenuCommandEx command = Reflector.CreateInstance(m_assembly, m_command) as IMenuCommandEx;
				// Under Throw, a missing interface aborts creation. Under any other policy the
				// item is still built, with a null command and no back-link.
				if (command == null && errorPolicy == ErrorPolicy.Throw)
				{
					// This is thrown inside the try, so the catch below wraps it in a second
					// FrameworkException.
					throw new FrameworkException("'IMenuCommandEx' not supported"
																		, string.Format(System.Globalization.CultureInfo.InvariantCulture, "The specified command object does not support the 'IMenuCommand' interface.\r\nType: {0}\r\nAssembly: {1}", m_command, m_assembly)
																		, "*) Fix the plugin configuration.\r\n*) Correct your command implementation.");
				}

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

				ISfMenuBarItem menuBarItem = s_reflector.CreateInstance(new object[] { context }) as ISfMenuBarItem;

				// update command object
				if (command != null)
				{
					// Runs after the item exists, so the command can refer to it.
					command.SetMenuItem(menuBarItem);
				}

				return menuBarItem;
			}
			catch (Exception e)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw new FrameworkException("Failed to create object", "Exception caught in 'SfMenuItemFactory.CreateInstance'.", "See inner exception", e);
				else
					DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}

		public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
		{
			throw new InvalidOperationException();
		}
	}
}
