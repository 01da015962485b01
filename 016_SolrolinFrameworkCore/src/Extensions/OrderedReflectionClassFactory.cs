/*
 * Extends the reflection factory, registered under the OrderedReflect name, with After and Before
 * ordering values taken from fields marked as the after and before parameters.
 */
using System;

namespace Solrolin.Framework.Core.Extensions
{
	[ExtensionPointAttribute("OrderedReflect")]
	public class OrderedReflectionClassFactory : ReflectionClassFactory, IOrderedItemClassFactory
	{
		public OrderedReflectionClassFactory()
		{
		}

		public String After
		{
			get { return m_after; }
		}

		public String Before
		{
			get { return m_before; }
		}

		/// <summary>
		/// Uses the ordered decorator so the singleton still exposes After and Before.
		/// </summary>
		public override IClassFactory GetSingletonFactory()
		{
			return new OrderedItemSingletonDecorator(this);
		}
		
		/// <summary>
		/// Both values start as empty strings.
		/// </summary>
		[ExtensionPointParameter("after")]
		private string m_after = "";
		
		[ExtensionPointParameter("before")]
		private string m_before = "";
	}
	
}
