using System.Runtime.InteropServices;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This interface specifies a class for loading plugins.
  /// </summary>
  [Guid("0E2537B8-4004-4bc3-8FAF-87AE05B06EB2")]
  public interface IPluginLoader
  {
    /// <summary>
    /// Loads the configuration with the specified name.
    /// </summary>
    /// <param name="configurationName">Name of the configuration describing the applications plugins.</param>
    /// <param name="result">Result stating how load was performed.</param>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException"></exception>
    void Load(string configurationName, PluginLoadingYield result);
  }
}
