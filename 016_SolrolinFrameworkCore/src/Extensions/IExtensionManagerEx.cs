using Solrolin.Framework.Core.ExceptionHandling;
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This class allows extended access to the ExtensionManager and is merely used within the framework.
  /// </summary>
  [Guid("123762EC-1ADC-449b-8F61-141107A5E28C")]
  public interface IExtensionManagerEx : IExtensionManager
  {
    /// <summary>
    /// Builds up a path in the extension tree.
    ///
    /// In case the extension manager has no path with this exact name, this path and
    /// all not existing ancestors will be created.
    /// Will only return the last node with the path, that wasn't created in case of a not
    /// existing path. Please use the path itself to get the first one of these nodes.
    ///
    /// e.g. given "/Solrolin/ExtensionManagerNodes/Tier1/Tier2/Tier3" and none of these exist,
    /// all these nodes will be created, but Tier3 (the node with the exactly specified path)
    /// will be returned. Given, Tier1 exists, only Tier2 and Tier3 will be created returning
    /// Tier3.
    /// </summary>
    /// <param name="path">Definition of the path to create.</param>
    /// <returns>The last node of the created path.</returns>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.InvalidExtensionPathException">Invalid path definition</exception>
    /// <exception cref="T:System.ArgumentNullException">A path must not be null</exception>
    IExtensionManagerNodeEx CreatePath(string path);

    /// <summary>
    /// Passed by reference, so the implementation may replace the caller's node.
    /// </summary>
    void AddNode(ref IExtensionManagerNodeEx node);

    /// <summary>
    /// Registers a loaded plug-in so it shows up in Plugins.
    /// </summary>
    void AddPlugin(IPlugin plugin);
  }
}
