using System;
using System.Runtime.InteropServices;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// Advanced API that allows to specify the ExtensionPointTypes or factories for extension
  /// points can not be created directly form the text file by the parsers; but rather via this
  /// manager.
  /// 
  /// This allows for customization of the types that are used within the context of an application
  /// as well as the creation of the instances. It may also be used to map a set of functionalities
  /// to a structure in the ExtensionManager while enforcing functionalities as provided with the original.
  ///
  /// Unlike the original ExtensionManger this API allows to be derived etc, so customizing is much
  /// simpler than before.
  /// </summary>
  /// <seealso cref="T:Solrolin.Framework.Core.Extensions.DefaultExtensionPointXmlParser" />
  [Guid("2B10A2EF-7525-4170-B1EE-5898C8064284")]
  public interface IExtensionPointTypeManager
  {
    /// <summary>Load a TypeLibrary containing Extension Point types.</summary>
    /// <param name="fileName">The physical location of the external resource.</param>
    void RegisterTypeLibrary(string fileName);

    /// <summary>
    /// Create the ClassFactory for a specified ExtensionPoint Type.
    ///
    /// This Factory will then create ExtensionPoint instances for a specific
    /// node.
    /// </summary>
    /// <param name="extensionPointName">The name of the extension point that determines its type.</param>
    /// <exception cref="T:System.ArgumentNullException"> thrown in case of a null value for the extension-point type.</exception>
    /// <exception cref="T:System.Exception"> thrown in case of an invalid creation.</exception>
    object CreateInstance(string extensionPointName);
  }
}
