/*
 * Builds a menu bar item whose concrete type is chosen by the 'baritem' parameter. CreateInstance
 * obtains the command through SAF.Try with the 'command' parameter, fills an
 * SfMenuBarItemCreationContext from the inherited menu item parameters and the shortcut, and
 * passes it to SAF.New together with the 'baritem' value. A command implementing IMenuCommandEx is
 * then given the new item. Errors are rethrown wrapped or logged, according to the ErrorPolicy.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Base;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfCustomMenuItem' extension points.
	/// </summary>
	[ExtensionPoint( "SfCustomMenuItem" )]
	public class SfCustomMenuItemFactory : SfAbstractMenuItemFactory, ISfMenuBarItemFactory
	{
		#region Fields
		
		[ExtensionPointParameter("baritem", IsRequired = true)]
		private string m_barItem = "";
		
		[ExtensionPointParameter("command", IsRequired = true)]
		private string m_command = "";
		
		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// Creates a <b>SfMenuBarItem</b>.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			try
			{	
				// A null command throws only under ErrorPolicy.Throw, and the catch below wraps
				// that exception again. Under any other policy the item is built with a null
				// Command.
				IMenuCommand command = SAF.Try<IMenuCommand>( m_command );
				if( command == null && errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException(
						"'IMenuCommand' not supported",
						String.Format( CultureInfo.InvariantCulture, "No object supporting the interface 'IMenuCommand' could be found under the given extension point '{0}'.", m_command ),
						"*) Fix the plugin configuration.\r\n*) Correct your command implementation." );
				}
				SfMenuBarItemCreationContext ctx = new SfMenuBarItemCreationContext();
				ctx.Id = this.Id;
				ctx.Category = this.Category;
				ctx.Label = this.Label;
				ctx.Tooltip = this.Tooltip;
				ctx.Shortcut = this.m_strShortcut;
				ctx.Command = command;
				ctx.Icon = this.Icon;
				ctx.Enabled = this.Enabled;
				ctx.Customizable = this.Customizable;
				// Unlike the other menu item factories here, this one uses no Reflector: the bar
				// item type comes from configuration through m_barItem.
				ISfMenuBarItem menuItem = SAF.New<ISfMenuBarItem>( m_barItem, ctx );
				
				// A null command fails this test, so SetMenuItem is skipped in that case.
				if( command is IMenuCommandEx )
				{
					// The second creation step is mandatory for 'IMenuCommandEx'...
					( (IMenuCommandEx)command ).SetMenuItem( menuItem );
				}
				return menuItem;
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to created object", "Exception caught in 'SfMenuItemFactory.CreateInstance'.", "See inner exception", ex );
				}
				else
				{
					DefaultApplicationLog.AddEntry( ex );
				}
			}
			
			// This line is reached only after an exception was logged under a non-throwing policy.
			return null;
		}

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,object[],ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// This method is not implemented for 'SfCustomMenuItem' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			throw new System.InvalidOperationException();
		}

		#endregion
	}
}
