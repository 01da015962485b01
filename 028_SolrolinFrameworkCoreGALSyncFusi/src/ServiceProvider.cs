/*
 * Lazily resolves the string utility, resource and property services through the application's
 * extension manager and keeps each in a static field. Each getter looks up a named extension node,
 * creates an instance and casts it to the expected interface. If the cast fails, the getter throws
 * a FrameworkException, so callers in this assembly get either a usable service or an exception.
 */
#region Using

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Services.PropertyService;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;

#endregion

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public sealed class ServiceProvider
    {
        /// <summary>
        /// Cached services stay null until the matching property is first read; only the getters
        /// below assign them.
        /// </summary>
        private static IResourceService s_resourceService;
        private static IStringUtilityService s_stringUtilityService;
        private static IPropertyService s_propertyService;

        /// <summary>
        /// The private constructor keeps the type from being instantiated, so everything is reached
        /// through the static properties.
        /// </summary>
        private ServiceProvider()
        {
        }

        internal static IStringUtilityService StringUtilityService
        {
            get
            {
                // Only the first read, or a read after a failed one, does the lookup; later reads
                // return the cached instance.
                if (s_stringUtilityService == null)
                {
                    s_stringUtilityService = FrameworkApplication.Instance.GetExtensionManager().GetNode("Framework.Services.StringUtilityService").CreateInstance(ErrorPolicy.Throw) as IStringUtilityService;

                    // The as cast yields null when the created object does not implement the
                    // interface or when no object came back. The field is then left null, so the
                    // next read tries the lookup again.
                    if (s_stringUtilityService == null)
                        throw new FrameworkException("Failed to obtain 'IStringUtilityService'", "The extension point 'Framework.Services.StringUtilityService' does not support the 'IStringUtilityService' interface", "Fix the plugin configuration");
                }
                return s_stringUtilityService;
            }
        }

        internal static IResourceService ResourceService
        {
            get
            {
                if (s_resourceService == null)
                {
                    // Same lazy pattern, keyed by the 'Framework.Services.ResourceService' node.
                    s_resourceService = FrameworkApplication.Instance.GetExtensionManager().GetNode("Framework.Services.ResourceService").CreateInstance(ErrorPolicy.Throw) as IResourceService;

                    if (s_resourceService == null)
                        throw new FrameworkException("Failed to obtain 'IResourceService'", "The extension point 'Framework.Services.ResourceService' does not support the 'IResourceService' interface", "Fix the plugin configuration");
                }
                return s_resourceService;
            }
        }

        internal static IPropertyService PropertyService
        {
            get
            {
                if (s_propertyService == null)
                {
                    s_propertyService = FrameworkApplication.Instance.GetExtensionManager().GetNode("Framework.Services.PropertyService").CreateInstance(ErrorPolicy.Throw) as IPropertyService;

                    if (s_propertyService == null)
                        throw new FrameworkException("Failed to obtain 'IPropertyService'", "The extension point 'Framework.Services.PropertyService' does not support the 'IPropertyService' interface", "Fix the plugin configuration");
                }
                return s_propertyService;
            }
        }
    }
}
