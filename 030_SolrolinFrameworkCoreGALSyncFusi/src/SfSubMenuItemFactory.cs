/*
 * Creates submenu bar items of a type loaded from SyncFusionUI.dll, passing a creation context
 * built from the inherited menu settings. Unlike the show-pad and text box menu item factories,
 * the context leaves out tooltip, shortcut and command. Only the node-based overload works.
 * Failures are wrapped in a FrameworkException or logged, according to the error policy.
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
	[ExtensionPoint("SfSubMenuItem")]
	public class SfSubMenuItemFactory : SfAbstractMenuItemFactory, ISfSubMenuBarItemFactory
	{
		private static Reflector s_reflector;

		public SfSubMenuItemFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll")
					, "Solrolin.Framework.Core.GAL.SyncFusionUI.SfSubMenuBarItem");
			}
		}

		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try
			{
				SfMenuBarItemCreationContext context = new SfMenuBarItemCreationContext();
				context.Id = this.Id;
				context.Category = this.Category;
				context.Label = this.Label;
				context.Icon = this.Icon;
				context.Enabled = this.Enabled;
				context.Customizable = this.Customizable;

				// The context is the only constructor argument.
				return s_reflector.CreateInstance(new object[] { context });
			}
			catch (Exception e)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw new FrameworkException("Failed to create object", "Exception caught in 'SfSubMenuItemFactory.CreateInstance'.", "See inner exception", e);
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
