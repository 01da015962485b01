/*
 * Carries which raster notification occurred and the list of rasters it concerns.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IConfigRastersEventArgs : INotificationEventArgs
   {
      EConfigRasterNotification ConfigRasterNotification { get; }
      IList<IConfigRaster> ConfigRaster { get; }
   }
}
