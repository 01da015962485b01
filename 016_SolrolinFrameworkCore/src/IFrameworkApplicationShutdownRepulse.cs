using System.Runtime.InteropServices;
using Solrolin.Framework.Core.Commands;

namespace Solrolin.Framework.Core
{
  /// <summary>
  /// Represents a repulse of a shutdown request with a task to resolve it.
  /// </summary>
  [Guid("948B3A97-4BBC-41e5-B5AC-DF0EBF3E4711")]
  public interface IFrameworkApplicationShutdownRepulse
  {
    /// <summary>
    /// Category of the blocking item.
    /// </summary>
    string Type { get; }

    string Name { get; }

    string Info { get; }

    /// <summary>
    /// Command that resolves the repulse so the shutdown can go on.
    /// </summary>
    ICommand Task { get; }
  }
}
