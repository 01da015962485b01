using System.Collections.Generic;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This filter callback may be used with FindNodes method to indicate whether the node
  /// should be included in the return.
  /// </summary>
  /// <param name="classFactory">A IClassFactory instance.</param>
  /// <returns>True if the nodes factory is to be included, false otherwise.</returns>
  public delegate bool FactoryFilterCallback(IClassFactory classFactory);

  /// <summary>
  /// Defines that an instance was created.
  /// </summary>
  /// <param name="parent">Parent object</param>
  /// <param name="createdChild">Child object</param>
  public delegate void InstanceCreatedCallback(object parent, object createdChild);

  /// <summary>
  /// Defines that a plugin was loaded.
  /// </summary>
  /// <param name="plugin">Loaded plugin.</param>
  public delegate void PluginLoadedEventHandler(IPlugin plugin);

  /// <summary>
  /// This is an interface to the macro during the plugin parsing.
  ///
  /// Those macros are needed since the directories are dynamically retrieved.
  /// </summary>
  /// <param name="macros">Macro dictionary.</param>
  /// <returns>Macro dictionary.</returns>
  /// <remarks>
  /// The resolution of the macro lies within the ExtensionManger and therefore must be communicated via the delegate to the individual parsers.
  /// </remarks>
  /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException">Thrown if the resources specification has been messed up.</exception>
  public delegate IDictionary<string, string> UpdateMacrosCallback(IDictionary<string, string> macros);
}
