using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This interface allows to create extensions dynamically.
  ///
  /// It is comparable to IClassFactory from the Component Object Model COM. Instances of this callable
  /// interface are used within the extension manager called ExtensionPoint objects.
  ///
  /// Do not implement this interface directly. The most likely scenario would be to implement an AbstractClassFactory.
  ///
  /// If an extension requires more control while the extension are initialized it can indirectly implement this interface
  /// and assign a special ClassFactory, that is an instance of an implementation of this interface to the ExtensionManagerNode
  /// while the extensions are built up by the PluginLoader.
  ///
  /// Nevertheless, these self-written ClassFactories should be implemented very carefully, so it does not remain too
  /// much work at the extension.
  /// </summary>
  /// <seealso cref="T:Solrolin.Framework.Core.Extensions.ExtensionManager">
  /// Documentation how extensions are used and what a ClassFactory therefore is.
  /// </seealso>
  /// <seealso cref="T:Solrolin.Framework.Core.Extensions.IExtensionManagerNode">
  /// Documentation how extensions are used and what a ClassFactory therefore is.
  /// </seealso>
  [Guid("3D2F0B72-D395-4d07-BE50-11C8DD112D5F")]
  public interface IClassFactory
  {
    /// <summary>
    /// The error policy decides whether a failed creation throws or carries on.
    /// </summary>
    object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy);

    /// <summary>
    /// The args are passed on to the created instance; their meaning depends on the factory.
    /// </summary>
    object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy);

    /// <summary>
    /// Gets a singleton instance of the ClassFactory.
    /// </summary>
    /// <remarks>
    /// Please do not change the ClassFactory instance assigned to a node during the
    /// initialization of the extensions (though it is possible to replace the ClassFactory),
    /// because the plugin loader has already links to the factory inside the extensions.
    ///
    /// Because of this the extension factory will not be changed.
    /// </remarks>
    IClassFactory GetSingletonFactory();
  }
}
