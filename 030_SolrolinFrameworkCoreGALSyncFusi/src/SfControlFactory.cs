/*
 * Creates a Windows Forms control named by the 'assembly' and 'control' parameters, applies the
 * configured anchor, dock and size, and then fills it with controls built from its child extension
 * nodes. CreateInstance runs these steps in that order. The anchor and dock helpers log bad values
 * and carry on. Any other failure reaches CreateInstance's catch, where the ErrorPolicy decides
 * between rethrowing it wrapped and logging it with a null result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Reflection;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// Provides extension point factory methods for the 'SfControl' extension point.
	/// </summary>
	[ExtensionPoint( "SfControl" )]
	public class SfControlFactory : SfAbstractOrderedItemFactory, ISfControlFactory
	{
		#region Fields

		[ExtensionPointParameter("assembly", IsRequired = true)]
		private string m_assembly = "";
		
		[ExtensionPointParameter("control", IsRequired = true)]
		private string m_control = "";

		[ExtensionPointParameter("dock")]
		private string m_dock = "";

		[ExtensionPointParameter("anchors")]
		private string m_anchors = "";

		/// <summary>
		/// -1 means unset: SetSize assigns width and height only when they are zero or more. For
		/// example, width 200 with height -1 sets only the width.
		/// </summary>
		[ExtensionPointParameter("width")]
		private int m_width = -1;

		[ExtensionPointParameter("height")]
		private int m_height = -1;

		#endregion
		
		#region Constructors and Destructor
		
		/// <summary>
		/// Sets up an new instance of <see cref="SfControlFactory"/>.
		/// </summary>
		public SfControlFactory()
		{
			// Empty...
		}
		
		#endregion

		#region Methods

		private static void CreateChildren( Control parent, IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			OrderedItemOrderSolver solver = new OrderedItemOrderSolver();
			// Children are added to the parent's Controls collection in the order
			// OrderedItemOrderSolver returns for this node.
			IList<IExtensionManagerNode> nodes = solver.Solve( node );
			
			for( int i = 0; i < nodes.Count; ++i )
			{
				// Each child is built by its own class factory with the same error policy. A child
				// whose factory is again an SfControlFactory therefore builds its own children in
				// turn.
				object o = nodes[i].ClassFactory.CreateInstance( nodes[i], errorPolicy );
				if( o != null )
				{
					// A non-null child that is not a Control makes this cast throw, which ends the
					// loop and reaches the caller's catch. Null children, such as those returned
					// under a logging policy, are skipped.
					parent.Controls.Add( (Control)o );
				}
			}
		}

		private void SetAnchorStyles( Control control )
		{
			try
			{
				if( !String.IsNullOrEmpty( m_anchors ) )
				{
					// Parsing ignores case and accepts comma-separated flag names, so "top, left"
					// gives AnchorStyles.Top | AnchorStyles.Left. An unknown name is logged and
					// the anchor is left as it was.
					control.Anchor = (AnchorStyles)AnchorStyles.Parse( typeof( AnchorStyles ), m_anchors, true );
				}
			}
			catch( Exception ex )
			{
				DefaultApplicationLog.AddEntry( ex );
			}
		}

		private void SetDockStyle( Control control )
		{
			try
			{
				if( !String.IsNullOrEmpty( m_dock ) )
				{
					control.Dock = (DockStyle)DockStyle.Parse( typeof( DockStyle ), m_dock, true );
				}
			}
			catch( Exception ex )
			{
				DefaultApplicationLog.AddEntry( ex );
			}
		}

		private void SetSize( Control control )
		{
			if( m_width >= 0 )
			{
				control.Width = m_width;
			}
			if( m_height >= 0 )
			{
				control.Height = m_height;
			}
		}

		#endregion
		
		#region IControlFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		public object CreateInstance( IExtensionManagerNode node,
												 ErrorPolicy errorPolicy )
		{
			try
			{
				object o = Reflector.CreateInstance( m_assembly, m_control );
				Control control = o as Control;
				if( control == null )
				{
					throw new FrameworkException( "Object instance is not a control.",
																	"An object created by the 'SfControlFactory' must be derived from 'System.Windows.Forms.Control'.",
																	"*) Revise the plugin configuration." );
				}
				
				this.SetAnchorStyles( control );
				// Dock is set after Anchor, so when both are configured WinForms keeps the dock
				// setting.
				this.SetDockStyle( control );
				this.SetSize( control );
				
				SfControlFactory.CreateChildren( control, node, errorPolicy );
				
				return o;
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfControlFactory.CreateInstance'.", "See inner exception", ex );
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
        /// This method is not implemented for 'SfControl' extension point.
        /// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			throw new System.InvalidOperationException();
		}

		#endregion
	}
}
