/*
 * Creates a menu bar item reference of a type loaded from SyncFusionUI.dll, given only the
 * configured id. Only the node-based overload works. Under the Throw policy, failures are wrapped
 * in a FrameworkException; otherwise they are logged and the method returns null.
 */
using System;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;
using ReflectionAssembly = System.Reflection.Assembly;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[ExtensionPoint("SfSubMenuItemRef")]
	public class SfSubMenuItemReferenceFactory : SfAbstractOrderedItemFactory, ISfSubMenuBarItemReferenceFactory
	{
		private static Reflector s_reflector;

		/// <summary>
		/// The only value handed to the created reference, read through the Id property.
		/// </summary>
		[ExtensionPointParameter("id", IsRequired = true)]
		private string m_id = "";

		public SfSubMenuItemReferenceFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ReflectionAssembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"), "Solrolin.Framework.Core.GAL.SyncFusionUI.SfMenuBarItemReference");
			}
		}

		protected string Id
		{
			get
			{
				return m_id;
			}
		}

		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try
			{
				// The reference object receives the id as its sole constructor argument.
				return s_reflector.CreateInstance(new object[] { Id });
			}
			catch (Exception e)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw new FrameworkException("Failed to create object", "Exception caught in 'SfSubMenuItemReferenceFactory.CreateInstance'.", "See inner exception", e);
				else
					DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}

		public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
		{
			throw new InvalidOperationException();
		}
	}
}
