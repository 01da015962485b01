using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core
{
  /// <summary>
  /// Represents the rejection of a shutdown request.
  /// </summary>
  [Guid("C37177CF-4607-44b7-94EC-1F26E54A0C3C")]
  public interface IFrameworkApplicationShutdownRejection
  {
    /// <summary>
    /// Text explaining why the shutdown was rejected.
    /// </summary>
    string Message { get; }
  }
}
