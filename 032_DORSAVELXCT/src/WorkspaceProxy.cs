using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Provides access to the <see cref="DORSAVEL.XCT.BLC.Project.IApplicationSettings"/>.
  /// </summary>
  internal class WorkspaceProxy
  {
    /// <summary>
    /// Access to the <see cref="DORSAVEL.XCT.BLC.Project.IApplicationSettings"/> object.
    /// </summary>
    public static IApplicationSettings ApplicationSettings
    {
      get
      {
        // Unlike the other proxies, no exception is caught here, so a creation failure reaches the
        // caller and the next read retries.
        if (applicationSettings == null)
        {
          applicationSettings = SAF.New<IApplicationSettings>("XCT.BLC.ApplicationSettings");
        }
        return applicationSettings;
      }
    }

    static IApplicationSettings applicationSettings = null;
  }
}
