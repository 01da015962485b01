using System;
using System.Text.RegularExpressions;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.SAL;
using Solrolin.Framework.Services.ResourceService;
namespace Solrolin.Framework.Services.StringUtilityService
{
	public class StringUtilityService : IStringUtilityService, IService
	{
		#region private regex variables
		/// <summary>
		/// Matches "{res:KEY}" or "(res:KEY)"; the brackets are not paired, so "(res:KEY}" also
		/// matches. The key is the longest run without '{' or '}' that ends before a closing
		/// bracket, so it may contain ')'.
		/// </summary>
		private static readonly Regex s_rxRes = new Regex(@"[{(]res\:([^{}]*)[)}]");
		#endregion

		private ApplicationDownEventHandler m_applicationDownEventHandler;
		private static IResourceService s_resourceService;
		private const int c_resourceKeyIndex = 1;

		#region Constructor / Destructor
		public StringUtilityService()
		{
			this.m_applicationDownEventHandler = new ApplicationDownEventHandler(OnApplicationShutdownEvent);
			FrameworkApplication.Instance.ApplicationDownEvent += this.m_applicationDownEventHandler;
		}

		/// <summary>
		/// Shutdown also runs on finalization when the application event never fired; any failure
		/// there is swallowed.
		/// </summary>
		~StringUtilityService()
		{
			try
			{
				OnApplicationShutdownEvent();
			}
			catch
			{
			}
		}
		#endregion

		#region Service events/eventhandlers
		public event ServiceShutdownEventHandler ServiceShutdownEvent;
		public event ServiceDownEventHandler ServiceDownEvent;

		private void OnApplicationShutdownEvent()
		{
			try
			{
				// Inform observing services previously
				// registered to receive this service's
				// shutdown event...
				if (null != ServiceShutdownEvent)
				{
					ServiceShutdownEvent(this);
				}

				// Unregister this service from receiving
				// the application shutdown event...
				if (null != m_applicationDownEventHandler)
				{
					// Clearing the handler makes a second shutdown skip unregistering, though both
					// events still fire again.
					FrameworkApplication.Instance.ApplicationDownEvent -= this.m_applicationDownEventHandler;
					m_applicationDownEventHandler = null;
				}

				// Inform observing services previously
				// registered to receive this service's
				// down event...
				if (null != ServiceDownEvent)
				{
					ServiceDownEvent(this);
				}
			}
			catch (Exception ex)
			{
				throw new AssertionException("Failed to shutdown 'StringUtilityService'!", ex);
			}
		}
		#endregion

		#region Service methods
		private static IResourceService ResourceService
		{
			get
			{
				if (null == s_resourceService)
				{
					// Loaded on first use and shared by all instances; this check is not locked,
					// so concurrent first calls may each create an instance.
					s_resourceService = FrameworkApplication.Instance.GetExtensionManager().GetNode("Framework.Services.ResourceService").CreateInstance(ErrorPolicy.THROW_EXCEPTION) as IResourceService;
				}
				return s_resourceService;
			}
		}

		private string TokenReplacer(Match match)
		{
			string outval = ResourceService.LoadString(match.Groups[c_resourceKeyIndex].Value);
			if (null != outval)
			{
				// A found string is parsed again so tokens inside it are expanded too; a string
				// that leads back to its own key recurses without end.
				return Parse(outval);
			}
			else
			{
				// An unknown key becomes the bare key text, without the "res:" prefix or brackets.
				return match.Groups[c_resourceKeyIndex].Value;
			}
		}

		public string Parse(string text)
		{
			return s_rxRes.Replace(text, TokenReplacer);
		}

		public string Parse(string text, params object[] args)
		{
			// Tokens are expanded before formatting, so braces in looked-up strings are read as
			// format items.
			return string.Format(Parse(text), args);
		}
		#endregion
	}
}
