using System;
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
	/// Provides extension point factory methods for the 'SfToolBarListMenuItem' extension point.
	/// </summary>
	[ExtensionPoint( "SfToolBarListMenuItem" )]
	public class SfToolBarListMenuItemFactory : SfAbstractMenuItemFactory, ISfSubMenuBarItemFactory
	{
		#region Fields

		/// <summary>
		/// Shared by every instance and created by the first constructor call; later instances
		/// reuse it.
		/// </summary>
		private static Reflector s_reflector;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Sets up a new instance of <see cref="SfToolBarListMenuItemFactory"/>.
		/// </summary>
		public SfToolBarListMenuItemFactory()
		{
			if( s_reflector == null )
			{
                // The UI assembly is resolved next to this assembly's own file, so it must be
                // deployed in the same directory as this assembly.
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfToolBarListMenuItem" );
			}
		}

		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// Creates a <b>SfToolBarListMenuBarItem</b>.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			try
			{	
				// Only id, category, label and tooltip are passed on; shortcut, icon, enabled and
				// customizable are not set on this context.
				SfMenuBarItemCreationContext ctx = new SfMenuBarItemCreationContext();
				ctx.Id = this.Id;
				ctx.Category = this.Category;
				ctx.Label = this.Label;
				ctx.Tooltip = this.Tooltip;
				
				return s_reflector.CreateInstance( ctx );
			}
			catch( Exception ex )
			{
				// Under any policy other than Throw, the failure is logged and the caller receives
				// null instead of an item.
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfToolBarListMenuItemFactory.CreateInstance'.", "See inner exception", ex );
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
		/// This method is not implemented for 'SfToolBarListMenuItem' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			// Creation with arguments is not supported; callers must use the overload without
			// arguments.
			throw new System.InvalidOperationException();
		}

		#endregion
	}
}
