/*
 * Builds pad objects of a type loaded by name from SyncFusionUI.dll, which sits beside the
 * executing assembly. The loading goes through a Reflector that all instances share. The
 * node-based overload passes the tagged fields to the pad, and their initial values act as
 * defaults. The args overload forwards the caller's arguments unchanged.
 */
using System;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[ExtensionPoint("SfPad")]
	public class SfPadFactory : IClassFactory
	{
		/// <summary>
		/// Built by the first instance's constructor and reused by every later instance.
		/// </summary>
		private static Reflector s_reflector;

		[ExtensionPointParameter("text", IsRequired = true)]
		private string m_tabText = "";
		[ExtensionPointParameter("position", IsRequired = false)]
		private string m_posHint = "bottom";
		[ExtensionPointParameter("icon", IsRequired = false)]
		private string m_tabIcon = "";
		[ExtensionPointParameter("tooltip", IsRequired = false)]
		private string m_tipText = "";
		[ExtensionPointParameter("control", IsRequired = true)]
		private string m_control = "";

		public SfPadFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll"), "Solrolin.Framework.Core.GAL.SyncFusionUI.SfPad");
			}
		}

		public object CreateInstance(IExtensionManagerNode pNode, ErrorPolicy errorPolicy)
		{
			try
			{
				// The arguments are positional: control, tab text, icon, tooltip, then position
				// hint. Swapping two entries hands each value to the other's parameter.
				object padObject = s_reflector.CreateInstance(
						new object[] { m_control
												 , m_tabText
												 , m_tabIcon
												 , m_tipText
												 , m_posHint
				});

				return padObject;
			}
			catch (Exception)
			{
				// "throw;" rethrows the original exception with its stack. Under any other policy
				// the failure is dropped without logging, and null is returned.
				if (errorPolicy == ErrorPolicy.Throw)
					throw;
			}

			return null;
		}

		public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy)
		{
			try
			{
				object padObject = s_reflector.CreateInstance(args);

				return padObject;
			}
			catch (Exception)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw;
			}

			return null;
		}

		/// <summary>
		/// Each call wraps this factory in a new SingletonDecorator.
		/// </summary>
		public IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator(this);
		}
	}
}
