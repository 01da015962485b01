using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This interface allows to manage the extensions registered within the framework.
  /// </summary>
  [Guid("86DB2879-3353-4cfd-99AB-AAA44F6C8095")]
  public interface IExtensionManager
  {
    /// <summary>
    /// Returns the node that fits a specified path in this manager context.
    /// </summary>
    /// <param name="path">The path to be found (e.g. "/Security/Session" or "Session").</param>
    /// <returns>The node with the path but not NULL if found.</returns>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.InvalidExtensionPathException">The path is invalid.</exception>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.ExtensionNodeNotFoundException">No node with the requested path can be found.</exception>
    IExtensionManagerNode GetNode(string path);

    /// <summary>
    /// Checks for a node without the not-found exception that GetNode throws.
    /// </summary>
    bool HasNode(string path);

    /// <summary>
    /// Root of the extension tree; every path is resolved below it.
    /// </summary>
    IExtensionManagerNode RootNode { get; }

    /// <summary>
    /// A struct enumerator over the loaded plug-ins; do not copy it mid-iteration.
    /// </summary>
    List<IPlugin>.Enumerator Plugins { get; }

    /// <summary>
    /// Separator between node names in a path; node names must not contain it.
    /// </summary>
    string Delimiter { get; }

    /// <summary>The delegate a called if a plugin was loaded</summary>
    event PluginLoadedEventHandler PluginLoadedEvent;
  }
}
