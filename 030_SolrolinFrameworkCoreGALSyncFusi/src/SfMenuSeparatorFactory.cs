using System.Windows.Forms;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Base;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// A factory for 'SfMenuSeparator' extension points.
	/// </summary>
	[ExtensionPoint( "SfMenuSeparator" )]
	public class SfMenuSeparatorFactory : SfAbstractOrderedItemFactory, ISfMenuSeparatorFactory
	{
		#region Constructors and Destructor
		
		/// <summary>
		/// Sets up an new instance of <see cref="SfMenuSeparatorFactory"/>.
		/// </summary>
		public SfMenuSeparatorFactory()
		{
			// Empty...
		}
		
		#endregion
		
		#region IClassFactory interface

		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,ErrorPolicy)"/>.
		/// In this particular implementation the node argument is neglected as separators don't
		/// split up child nodes.
		/// </summary>
		public object CreateInstance( IExtensionManagerNode node,
												 ErrorPolicy errorPolicy )
		{
			// Null is the separator marker: SfContextMenuFactory treats a null item as a request
			// to put a separator before the next item.
			return null;
		}
		
		/// <summary>
		/// See <see cref="IClassFactory.CreateInstance(IExtensionManagerNode,object[],ErrorPolicy)"/>.
		/// In this particular implementation the arguments can be neglected as separators don't
		/// split up child nodes.
		/// </summary>
		public object CreateInstance( IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy )
		{
			// Also returns null, so both overloads mean the same thing.
			return null;
		}

		#endregion
	}
}
