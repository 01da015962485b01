/*
 * Builds a plain menu bar item for a 'SfMenuItem' extension point. CreateInstance first resolves
 * the command, either as a type loaded from the 'assembly' parameter or as an extension manager
 * node named by 'command'. It then fills an SfMenuBarItemCreationContext from the inherited menu
 * item parameters and the shortcut, and has the shared Reflector create an SfMenuBarItem from it.
 * A command implementing IMenuCommandEx is finally handed the new item.
 */
using System;
using System.Globalization;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Base;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Reflection;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.ExceptionHandling;
using System.Reflection;
using System.IO;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfMenuItem' extension points.
	/// </summary>
	[ExtensionPoint( "SfMenuItem" )]
	public class SfMenuItemFactory : SfAbstractMenuItemFactory, ISfMenuBarItemFactory
	{
		#region Fields

		/// <summary>
		/// This parameter is optional. While it stays null, 'command' is read as an extension node
		/// path rather than as a type name.
		/// </summary>
		[ExtensionPointParameter("assembly", IsRequired = false)]
		private string m_assembly = null;

		[ExtensionPointParameter("command", IsRequired = true)]
		private string m_command = null; 
		
		private static Reflector s_reflector;
		
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Sets up an new instance of <see cref="SfMenuItemFactory"/>.
		/// </summary>
		public SfMenuItemFactory()
		{
			if( s_reflector == null )
			{
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfMenuBarItem" );
			}
		}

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
				IMenuCommand command = null;
				if( m_assembly != null )
				{
					command = Reflector.CreateInstance( m_assembly, m_command ) as IMenuCommand;
				}
				else
				{
					// This lookup always uses ErrorPolicy.Throw, whatever the caller passed, and a
					// failure here reaches the catch below. Under a logging policy the whole item
					// then comes back null. A command that merely lacks IMenuCommand instead
					// yields an item without a command.
					command = FrameworkApplication.Instance.GetExtensionManager().GetNode( m_command ).CreateInstance( ErrorPolicy.Throw ) as IMenuCommand;
				}
				
				// This check is skipped under a non-throwing policy, which leaves Command null in
				// the context.
				if( command == null && errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException(
						"'IMenuCommand' not supported",
						String.Format( CultureInfo.InvariantCulture, "The specified command object does not support the 'IMenuCommand' interface.\r\nType: {0}\r\nAssembly: {1}", m_command, m_assembly ),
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
				ISfMenuBarItem menuItem = s_reflector.CreateInstance( ctx ) as ISfMenuBarItem;
				
			    // A null command, or one that implements only IMenuCommand, fails this test and is
			    // not linked to the item.
			    if( command is IMenuCommandEx )
			    {
				    // The second creation step is mandatory for 'IMenuCommandEx'...
				    ( (IMenuCommandEx)command).SetMenuItem( menuItem );
			    }
			    
			    return menuItem;
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					// Under ErrorPolicy.Throw any failure, including the FrameworkException thrown
					// above, is wrapped again here.
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfMenuItemFactory.CreateInstance'.", "See inner exception", ex );
				}
				else
				{
					DefaultApplicationLog.AddEntry( ex );
				}
			}
			
			return null;
		}

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,object[],ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// This method is not implemented for 'SfMenuItem' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			throw new System.InvalidOperationException();
		}

		#endregion
	}
}
