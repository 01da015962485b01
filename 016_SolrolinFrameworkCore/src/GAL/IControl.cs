namespace Solrolin.Framework.Core.GAL
{
  /// <summary>
  /// Interface for controls.
  /// </summary>
  public interface IControl
  {
    /// <summary>
    /// The underlying UI object wrapped by the control.
    /// </summary>
    object Interior { get; }
  }
}
