using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This interface allows extended access to the Plugin class and is merely used within the framework.
  /// </summary>
  [Guid("0F92A56E-2C32-46d3-9455-5AD78EC98E3A")]
  public interface IPluginEx : IPlugin
  {
    /// <summary>
    /// Adds a resource to this plug-in's Resources list.
    /// </summary>
    void AddResource(IResource resource);
  }
}
