using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core
{
  /// <summary>
  /// Context of a shutdown request that allows to reject or repulse the shutdown.
  /// </summary>
  [Guid("6EEDA369-593E-4e56-BCB5-7C8360DE6CBA")]
  public interface IFrameworkApplicationShutdownRequestContext
  {
    /// <summary>
    /// Refuses the shutdown with a message.
    /// </summary>
    void Reject(IFrameworkApplicationShutdownRejection rejection);

    /// <summary>
    /// Blocks the shutdown while offering a task that can clear the block.
    /// </summary>
    void Repulse(IFrameworkApplicationShutdownRepulse repulse);
  }
}
