using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// Holds the "before" and "after" parameters that the order solver uses to place sibling items.
	/// </summary>
	public class SfAbstractOrderedItemFactory
	{
		#region Fields

		[ExtensionPointParameter("after")]
		private string m_after = "";

		[ExtensionPointParameter("before")]
		private string m_before = "";

		#endregion
		
		#region Methods

		/// <summary>
		/// Sets up an new instance of <see cref="SfAbstractOrderedItemFactory"/>.
		/// </summary>
		public SfAbstractOrderedItemFactory()
		{
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// See <see cref="IMenuItemFactory.Before"/>.
		/// </summary>
		public string Before
		{
			get
			{
				return m_before;
			}
		}

		/// <summary>
		/// See <see cref="IMenuItemFactory.After"/>.
		/// </summary>
		public string After
		{
			get
			{
				return m_after;
			}
		}

		#endregion

		#region IOrderedItemClassFactory interface

		/// <summary>
		/// See <see cref="IOrderedItemClassFactory.GetSingletonFactory"/>.
		/// </summary>
		public IClassFactory GetSingletonFactory()
		{
			// The cast succeeds only if the concrete subclass implements IOrderedItemClassFactory;
			// otherwise it throws InvalidCastException.
			return new OrderedItemSingletonDecorator( (IOrderedItemClassFactory)this );
		}

		#endregion
	}
}
