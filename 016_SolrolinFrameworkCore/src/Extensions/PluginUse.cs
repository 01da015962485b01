namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// Gets whether to continue the parsing if the plugin is not found or whether to abort it.
  /// </summary>
  public enum PluginUse
  {
    /// <summary>Plugin optional</summary>
    Optional,

    /// <summary>The plugin is required. </summary>
    Required,

    /// <summary>The plugin belongs to the application itself (default of the V2.2 format).</summary>
    Application,
  }
}
