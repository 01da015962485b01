/*
 * Lazily creates and caches the string utility and resource services for all callers. On first
 * access it asks the application's extension manager for the named node and creates an instance
 * with ErrorPolicy.Throw. If that object does not implement the expected interface, the as cast
 * leaves the field null and a FrameworkException is thrown, so the next access tries again.
 */
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;

namespace Solrolin.Framework.Base
{
	public sealed class ServiceProvider
	{
		/// <summary>
		/// Static caches: null means not yet created, and once set the same instance is returned on
		/// every later access.
		/// </summary>
		static IResourceService s_resourceService = null;
		static IStringUtilityService s_stringUtilityService = null;

		private ServiceProvider()
		{
		}
		
		public static IStringUtilityService StringUtilityService
		{
			get
			{
				if ( s_stringUtilityService == null)
				{
					s_stringUtilityService = FrameworkApplication.Instance.GetExtensionManager().GetNode("Framework.Services.StringUtilityService").CreateInstance(ErrorPolicy.Throw) as IStringUtilityService;
					if ( s_stringUtilityService == null )
					{
						throw new FrameworkException(
							"Failed to obtain 'IStringUtilityService'",
							"The extension point '' does not support the 'IStringUtilityService' interface",
							"Fix the plugin configuration");
					}
				}
				return s_stringUtilityService;
			}
		}

		public static IResourceService ResourceService
		{
			get
			{
				if ( s_resourceService == null )
				{
					s_resourceService = FrameworkApplication.Instance.GetExtensionManager().GetNode("Framework.Services.ResourceService").CreateInstance(ErrorPolicy.Throw) as IResourceService;
					if ( s_resourceService == null )
					{
						throw new FrameworkException(
							"Failed to obtain 'IResourceService'",
							"The extension point '' does not support the 'IResourceService' interface",
							"Fix the plugin configuration");
					}
				}
				return s_resourceService;
			}
		}

	}
}
