using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This interface must return the predescessor and successor of the ClassFactory
  /// and is used by the plugin loader.
  ///
  /// Not all ClassFactorys need this entry, thus it is an optional interface.
  /// </summary>
  [Guid("68EA34EE-C74E-407c-984B-15747D6A9F7A")]
  public interface IOrderedItemClassFactory : IClassFactory
  {
    /// <summary>
    /// Gets the predecessor of the OrderedItem.
    /// </summary>
    /// <remarks>To give the ordered item factory dependecy over the loading process.
    ///
    /// These are required to specify the order in which the extension managers get their
    /// class factories assembled. By default the order in which the configuration file
    /// is parsed is used - later overwrites earlier settings.
    ///
    /// Relating to C++ there is no need to specify these, since the C++ build order
    /// determines the proper destruction order of singletons. However the plugin loader
    /// of Java for example, might use the reverse order by loading the jar files.
    ///
    /// Thus changing the order explicit here.
    /// </remarks>
    string Before { get; }

    /// <summary>
    /// Gets the successor of the OrderedItem.
    /// </summary>
    string After { get; }
  }
}
