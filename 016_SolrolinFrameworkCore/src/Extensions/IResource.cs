using System.Collections.Generic;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>Interface for specifying a plugin resource.</summary>
  public interface IResource
  {
    /// <summary>
    /// Where the resource is located.
    /// </summary>
    string Location { get; }

    /// <summary>
    /// Hints attached to the resource.
    /// </summary>
    IList<Hint> Hints { get; }
  }
}
