/*
 * Creates the menu bar for a 'SfMenuBar' extension point by copying its five configured parameters
 * into an SfMenuBarCreationContext and passing that context to a Reflector bound to SfMenuBar in
 * SyncFusionUI.dll. The first instance constructed creates the Reflector, and later instances
 * share it. CreateInstance does not read the node it is given, so no children are built here.
 * GetSingletonFactory wraps this factory in a SingletonDecorator.
 */
using System;
using System.Windows.Forms;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Reflection;
using Solrolin.Framework.Core.Logging;
using System.Diagnostics.CodeAnalysis;
using Solrolin.Framework.Base;
using Solrolin.Framework.Core;
using System.Reflection;
using System.IO;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfMenuBar' extension points.
	/// </summary>
	[ExtensionPoint( "SfMenuBar" )]
	public class SfMenuBarFactory : ISfMenuBarFactory
	{
		#region Fields
		
		/// <summary>
		/// This parameter is required. It is exposed through Name and passed on to the created bar.
		/// </summary>
		[ExtensionPointParameter("name", IsRequired = true)]
		private string m_name = "";

		/// <summary>
		/// Flags that are not configured keep these initial values: hiding allowed, not the main
		/// menu, drag border drawn and full row not used.
		/// </summary>
		[ExtensionPointParameter("allow_hiding")]
		private bool m_allowHiding = true;
		
		[ExtensionPointParameter("is_main_menu")]
		private bool m_isMainMenu = false;

		[ExtensionPointParameter("draw_drag_border")]
		private bool m_drawDragBorder = true;

		[ExtensionPointParameter("use_full_row")]
		private bool m_useFullRow = false;

        private static Reflector s_reflector;
		
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Creates a <c>SfMenuBarFactory</c>.
		/// </summary>
		public SfMenuBarFactory()
		{
			if( s_reflector == null )
			{
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfMenuBar" );
			}
		}
		
		#endregion
		
		#region Properties

		/// <summary>
		/// Returns the name of the supported menu bar.
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
		}
		
		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		public object CreateInstance( IExtensionManagerNode node,
												 ErrorPolicy errorPolicy )
		{
			try
			{
				SfMenuBarCreationContext creationCtx = new SfMenuBarCreationContext();
				creationCtx.Name = this.m_name;
				creationCtx.IsMainMenu = this.m_isMainMenu;
				creationCtx.UseFullRow = this.m_useFullRow;
				creationCtx.AllowHiding = this.m_allowHiding;
				creationCtx.DrawDragBorder = this.m_drawDragBorder;
				
				// Whatever the Reflector returns is passed through unchecked; no interface cast
				// happens here.
				return s_reflector.CreateInstance( creationCtx );
			}
			catch( Exception ex )
			{
				// Under Throw the exception is rewrapped with this factory's name. Any other
				// policy logs it and falls through to return null.
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfMenuBarFactory.CreateInstance'.", "See inner exception", ex );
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
		/// This method is not implemented for 'SfMenuBar' extension point.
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
			// The decorator wraps this same instance, so it carries the parameters already set on
			// it.
			return new SingletonDecorator( this );
		}
		
		#endregion
	}
}
