/*
 * Context that carries a single read-write flag, CloseEventAccepted.
 */
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
  /// <summary>Can close event interface</summary>
  [Guid("031811B3-7E1F-40e7-BE47-75A0AEF2A3EE")]
  public interface ICanCloseEventContext
  {
    bool CloseEventAccepted { get; set; }
  }
}
