using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core
{
  /// <summary>
  /// Handles a shutdown of the application.
  /// </summary>
  [Guid("F396C97F-6581-4b66-A8FB-78D0C8A2C1A4")]
  public interface IFrameworkApplicationShutdownHandler
  {
    /// <summary>
    /// Handles a shutdown using the rejection and repulses gathered in the context; the meaning of
    /// the returned flag is up to the implementation.
    /// </summary>
    bool Handle(IFrameworkApplicationShutdownHandlerContext context);
  }
}
