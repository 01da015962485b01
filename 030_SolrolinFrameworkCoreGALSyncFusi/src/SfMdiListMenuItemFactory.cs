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
	/// Provides extension point factory methods for the 'SfMdiListMenuItem' extension point.
	/// </summary>
	[ExtensionPoint( "SfMdiListMenuItem" )]
	public class SfMdiListMenuItemFactory : SfAbstractMenuItemFactory, ISfSubMenuBarItemFactory
	{
		#region Fields

		/// <summary>
		/// Shared by every instance and created once; this one builds SfMdiListMenuBarItem.
		/// </summary>
		private static Reflector s_reflector;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Sets up a new instance of <see cref="SfMdiListMenuItemFactory"/>.
		/// </summary>
		public SfMdiListMenuItemFactory()
		{
			if( s_reflector == null )
			{
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfMdiListMenuBarItem" );
			}
		}

		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// Creates a <b>SfMdiListMenuBarItem</b>.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			try
			{	
				// As with the tool bar list, only id, category, label and tooltip are passed on.
				SfMenuBarItemCreationContext ctx = new SfMenuBarItemCreationContext();
				ctx.Id = this.Id;
				ctx.Category = this.Category;
				ctx.Label = this.Label;
				ctx.Tooltip = this.Tooltip;
				
				return s_reflector.CreateInstance( ctx );
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfMdiListMenuItemFactory.CreateInstance'.", "See inner exception", ex );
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
		/// This method is not implemented for 'SfMdiListMenuItem' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
			throw new System.InvalidOperationException();
		}

		#endregion
	}
}
