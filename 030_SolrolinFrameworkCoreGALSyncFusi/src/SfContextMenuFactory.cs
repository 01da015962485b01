using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
	/// Provides extension point factory methods for the 'SfContextMenu' extension point.
	/// </summary>
	[ExtensionPoint( "SfContextMenu" )]
	public class SfContextMenuFactory : IClassFactory
	{
		#region Fields

		private static Reflector s_reflector;
		
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Creates a <c>SfContextMenuFactory</c>.
		/// </summary>
        public SfContextMenuFactory()
		{
			if( s_reflector == null )
			{
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
                    "Solrolin.Framework.Core.GAL.SyncFusionUI.SfContextMenuManager" );              
			}
		}
		
		#endregion

		#region Private Methods

		/// <summary>
		/// Walks one level of the menu tree in solved order and recurses into submenus. A separator
		/// factory returns null, which makes the next real item be added with a separator.
		/// Consecutive separators collapse into one, and a trailing separator is dropped.
		/// </summary>
		private void CreateContextMenuSystem( ISfSubMenuBarItem parent, IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			// Solve the hierarchy and create the menu items...
			OrderedItemOrderSolver solver = new OrderedItemOrderSolver();
			// Returns the children of the node ordered by their before and after parameters.
			IList<IExtensionManagerNode> nodes = solver.Solve( node );

			bool addSeparator = false;
			for( int i = 0; i < nodes.Count; ++i )
			{
				IClassFactory cf = nodes[i].ClassFactory;
				// Nodes with any other factory type are skipped silently.
				if( cf is ISfMenuBarItemFactory || cf is ISfSubMenuBarItemFactory || cf is ISfMenuSeparatorFactory )
				{
					ISfBarItem item = cf.CreateInstance( nodes[i], errorPolicy ) as ISfBarItem;
					// Null also comes from a factory that failed under a non-throwing policy, so a
					// failed item still places a separator before the next item.
					if( item == null )
					{
						// Separator requested...
						addSeparator = true;
					}
					if( item != null )
					{
						// Add menu item with or without separator that was requested previously...
						if( !addSeparator )
						{
							parent.AddBarItem( item );
						}
						else
						{
							parent.AddBarItemWithSeparator( item );
						}
						addSeparator = false;
						
						// Is the menu item a submenu? Then add menu items to submenu...
						ISfSubMenuBarItem subMenu = item as ISfSubMenuBarItem;
						if( subMenu != null )
						{
							// Recursion uses the submenu's own node, so nesting depth follows the
							// configuration tree.
							this.CreateContextMenuSystem( subMenu, nodes[i], errorPolicy );
						}
					}
				}
			}
		}

		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// Creates a <b>SfContextMenuManager</b>.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			try
			{
				// If the manager cannot be created as ISfContextMenuManager, null is returned
				// without logging.
				ISfContextMenuManager manager = s_reflector.CreateInstance() as ISfContextMenuManager;
				if ( manager != null )
				{
					// The root item and its children both come from the "ContextMenu" child node;
					// if the root is not a submenu, the manager is returned empty.
					ISfSubMenuBarItem item = node.CreateInstance( "ContextMenu", errorPolicy ) as ISfSubMenuBarItem;
					if( item != null )
					{
						// Create menu system...
						this.CreateContextMenuSystem( item, node.GetNode( "ContextMenu" ), errorPolicy );

						// The manager receives the submenu only after it has been fully populated.
						manager.SetSubMenuItem( item );
					}
				}
				
				return manager;
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfContextMenuFactory.CreateInstance'.", "See inner exception", ex );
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
		/// This method is not implemented for 'SfContextMenu' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// See <see cref="IClassFactory.GetSingletonFactory"/>.
		/// </summary>
		public IClassFactory GetSingletonFactory()
		{
			// Context menu and menu bar factories are wrapped with the plain SingletonDecorator,
			// not the ordered one.
			return new SingletonDecorator( this );
		}
		
		#endregion
	}
}
