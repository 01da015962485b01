/*
 * Creates show-pad command objects of a type loaded from SyncFusionUI.dll, passing the configured
 * pad name and whether the pad may be hidden. The args overload forwards the caller's arguments
 * instead. Both overloads rethrow failures under the Throw policy and otherwise return null
 * without logging.
 */
using System;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[ExtensionPoint("SfShowPadCommand")]
	public class SfShowPadCommandFactory : SfAbstractOrderedItemFactory
	{
		/// <summary>
		/// Static despite its m_ prefix: the first constructor builds it, and all instances share
		/// it.
		/// </summary>
		private static Reflector m_reflector;

		[ExtensionPointParameter("pad", IsRequired = true)]
		private string m_pad = "";
		[ExtensionPointParameter("canHidePad", IsRequired = false)]
		private bool m_canHidePad = true;

		public SfShowPadCommandFactory()
		{
			if (m_reflector == null)
			{
				m_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"), "Solrolin.Framework.Core.GAL.SyncFusionUI.SfShowPadCommand");
			}
		}

		public object CreateInstance(IExtensionManagerNode pNode, ErrorPolicy errorPolicy)
		{
			try
			{
				// The pad name comes first, then the hide flag. The order is positional.
				object command = m_reflector.CreateInstance(new object[] { m_pad, m_canHidePad });

				return command;
			}
			catch (Exception)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw;
			}

			return null;
		}

		public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy)
		{
			try
			{
				object command = m_reflector.CreateInstance(args);

				return command;
			}
			catch (Exception)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw;
			}

			return null;
		}
	}
}
