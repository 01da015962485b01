using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>Interface for specifying plugin details.</summary>
  [Guid("4269F99B-77CF-4da8-B52F-BDF6DDA71FE4")]
  public interface IPlugin
  {
    /// <summary>Gets the name of the plugin.</summary>
    string Name { get; }

    /// <summary>
    /// Gets the version of the plugin.
    /// </summary>
    string Version { get; }

    /// <summary>
    /// Gets the vendor of the plugin.
    /// </summary>
    string Vendor { get; }

    /// <summary>
    /// Gets the human readable name as declared in the plugin information inside the directory.
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Gets the unique location of the plugin inside the application context.
    /// </summary>
    string Location { get; }

    /// <summary>
    /// Gets the list of resources that have been associated with this plugin.
    /// </summary>
    IList<IResource> Resources { get; }

    /// <summary>Gets a summary of all the resources.</summary>
    /// <returns>The textual string containing a summary.</returns>
    string Summary();

    /// <summary>
    /// Whether loading goes on when the plug-in is missing.
    /// </summary>
    PluginUse Usage { get; }
  }
}
