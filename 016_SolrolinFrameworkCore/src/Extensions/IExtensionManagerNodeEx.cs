using System;
using System.Runtime.InteropServices;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This class allows extended access to the ExtensionManagerNode and is merely used within the framework.
  /// </summary>
  [Guid("F106F256-97C9-4be7-A0D5-4E99FEBEFCDB")]
  public interface IExtensionManagerNodeEx : IExtensionManagerNode
  {
    /// <summary>
    /// Assign a ClassFactory to the node overwriting a currently existing.
    /// </summary>
    /// <param name="classFactory">The classfactory assigned to the node.</param>
    void SetClassFactory(IClassFactory classFactory);

    /// <summary>Sets the plugin that defines this item.</summary>
    /// <param name="plugin">The plugin that is assigned to the node.</param>
    void SetPlugin(IPlugin plugin);

    /// <summary>
    /// Creates the simplest node possible via name. This will be a node that has
    /// no class and no path and therefore is equal to a container.
    /// </summary>
    /// <param name="name">The new name of the node</param>
    /// <returns>The newly created node - can be used for assigning a ClassFactory, Path or type.</returns>
    IExtensionManagerNodeEx CreateSubNode(string name);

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
    /// Passed by reference, so the implementation may hand back a different node.
    /// </summary>
    void AddNode(ref IExtensionManagerNodeEx node);

    /// <summary>
    /// Looks up a node below this one by path.
    /// </summary>
    IExtensionManagerNodeEx FindNode(string path);
  }
}
