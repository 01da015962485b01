using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core
{
  /// <summary>
  /// Context passed to a shutdown handler holding the rejection and repulses of a shutdown request.
  /// </summary>
  [Guid("A32DB285-A51D-4e96-A31E-CEA62C555FA7")]
  public interface IFrameworkApplicationShutdownHandlerContext
  {
    /// <summary>
    /// True when some handler rejected the shutdown outright.
    /// </summary>
    bool IsRejected { get; }

    /// <summary>
    /// True when some handler repulsed the shutdown with a task to resolve it.
    /// </summary>
    bool IsRepulsed { get; }

    IFrameworkApplicationShutdownRejection Rejection { get; }

    /// <summary>
    /// A struct enumerator; copies of it advance on their own, so keep one variable while
    /// iterating.
    /// </summary>
    List<IFrameworkApplicationShutdownRepulse>.Enumerator RepulseEnumerator { get; }

    /// <summary>
    /// Same repulses as the enumerator, as an array.
    /// </summary>
    IFrameworkApplicationShutdownRepulse[] Repulses { get; }
  }
}
