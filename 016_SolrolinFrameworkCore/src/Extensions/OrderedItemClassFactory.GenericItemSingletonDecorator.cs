/*
 * Wraps an ordered-item factory in the singleton caching of SingletonDecorator and forwards the
 * factory's After and Before ordering values, so callers that need ordering can still read them
 * from the singleton.
 */
using System;
using System.Resources;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.Extensions
{
	#region ------------ Class OrderedItemSingletonDecorator ------------
	public class OrderedItemSingletonDecorator : SingletonDecorator, IOrderedItemClassFactory
	{
		public OrderedItemSingletonDecorator(IOrderedItemClassFactory orderedItemClassFactory) : base(orderedItemClassFactory)
		{
			m_orderedItemClassFactory = orderedItemClassFactory;
		}

		public String After
		{
			get { return m_orderedItemClassFactory.After; }
		}

		public String Before
		{
			get { return m_orderedItemClassFactory.Before; }
		}

		/// <summary>
		/// Kept here because the base class stores the same factory only as a private
		/// IClassFactory.
		/// </summary>
		private IOrderedItemClassFactory m_orderedItemClassFactory;
	}
	#endregion
}
