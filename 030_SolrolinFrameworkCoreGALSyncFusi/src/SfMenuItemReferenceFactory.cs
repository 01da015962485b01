using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Base;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Reflection;
using System.Reflection;
using System.IO;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfMenuItemRef' extension points.
	/// </summary>
	[ExtensionPoint( "SfMenuItemRef" )]
	public class SfMenuItemReferenceFactory : SfAbstractOrderedItemFactory, ISfMenuBarItemReferenceFactory
	{
		#region Fields

		private static Reflector s_reflector;

		/// <summary>
		/// This hides nothing inherited, because the base is SfAbstractOrderedItemFactory, which
		/// has no id.
		/// </summary>
		[ExtensionPointParameter("id", IsRequired = true)]
		private string m_id = "";
		
		#endregion
		
		#region Constructors and Destructor
		
		/// <summary>
		/// Sets up an new instance of <see cref="SfMenuItemReferenceFactory"/>.
		/// </summary>
		public SfMenuItemReferenceFactory()
		{
			if( s_reflector == null )
			{
                s_reflector = new Reflector(Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"),
					"Solrolin.Framework.Core.GAL.SyncFusionUI.SfMenuBarItemReference" );
			}
		}
		
		#endregion
		
		#region Properties

		/// <summary>
		/// Returns the reference ID of the menu item that shall be referenced.
		/// </summary>
		protected string Id
		{
			get
			{
				return m_id;
			}
		}

		#endregion

		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// </summary>
		/// <remarks>
		/// Creates a <b>SfMenuBarItemReference</b>.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode node, ErrorPolicy errorPolicy )
		{
			try
			{	
				// Only the referenced id is passed; the label and command come from the item that
				// is referenced.
				return s_reflector.CreateInstance( this.Id );
			}
			catch( Exception ex )
			{
				if( errorPolicy == ErrorPolicy.Throw )
				{
					throw new FrameworkException( "Failed to create object", "Exception caught in 'SfMenuItemReferenceFactory.CreateInstance'.", "See inner exception", ex );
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
		/// This method is not implemented for 'SfMenuItemRef' extension point.
		/// </remarks>
		public object CreateInstance( IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy )
		{
		    throw new System.InvalidOperationException();
		}

		#endregion
	}
}
