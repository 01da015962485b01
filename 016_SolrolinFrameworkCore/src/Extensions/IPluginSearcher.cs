/*
 * Contract for finding plugins from a set of search locations and a main description source,
 * reporting progress through a callback.
 */
using System.Collections.Specialized;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>Interface defining search for plugins.</summary>
  public interface IPluginSearcher
  {
    StringCollection SearchForPlugins(
      StringCollection searchLocations,
      string mainPluginDescriptionSource,
      ApplicationStateSetProgressCallback progressCallback);
  }
}
