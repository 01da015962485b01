/*
 * Creates toolbars of a type loaded from SyncFusionUI.dll, passing the configured name as the only
 * constructor argument. The same name is exposed through Name. Under the Throw policy, failures
 * are wrapped in a FrameworkException; otherwise they are logged and become null.
 */
using System;
using System.Windows.Forms;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;

using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	[ExtensionPoint("SfToolBar")]
	public class SfToolBarFactory : ISfMenuBarFactory
	{
		private static Reflector s_reflector;

		[ExtensionPointParameter("name", IsRequired = true)]
		private string m_name = "";

		public SfToolBarFactory()
		{
			if (s_reflector == null)
			{
				s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll")
					, "Solrolin.Framework.Core.GAL.SyncFusionUI.SfToolBar");
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try
			{
				return s_reflector.CreateInstance(new object[] { m_name });
			}
			catch (Exception e)
			{
				if (errorPolicy == ErrorPolicy.Throw)
					throw new FrameworkException("Failed to create object", "Exception caught in 'SfToolBarFactory.CreateInstance'.", "See inner exception", e);
				else
					DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}

		/// <summary>
		/// Unsupported: every call throws InvalidOperationException.
		/// </summary>
		public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Each call returns a new SingletonDecorator around this factory.
		/// </summary>
		public IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator(this);
		}
	}
}
