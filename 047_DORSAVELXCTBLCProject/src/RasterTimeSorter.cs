using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// A time sorter class for configRasters.
   /// </summary>
   public class RasterTimeSorter : IComparer<IConfigRaster>
   {
      private Func<IConfigRaster, IConfigRaster, int> _compareFunc;

      public RasterTimeSorter(bool ascending)
      {
         // A factor of -1 reverses the comparison to give descending order by cycle time.
         int factor = ascending ? 1 : -1;

         _compareFunc = (r1, r2) =>
            {
               // Rasters with equal cycle time compare as equal, so List.Sort may leave them in
               // any order.
               var cmprasterTime = r1.ProjectRaster.RasterMinTime.CompareTo(r2.ProjectRaster.RasterMinTime);

               return cmprasterTime * factor;
            };
      }

      /// <summary>
      /// Compares the raster's times
      /// </summary>
      /// <param name="x">first configRaster</param>
      /// <param name="y">second configRaster</param>
      /// <returns></returns>
      public int Compare(IConfigRaster x, IConfigRaster y)
      {
         return _compareFunc.Invoke(x, y);
      }
   }
}
