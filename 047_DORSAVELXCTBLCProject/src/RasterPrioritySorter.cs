using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// A comparer class for ConfigRasters by priority (ascending sorting)
   /// </summary>
   public class RasterPrioritySorter : IComparer<IConfigRaster>
   {
      /// <summary>
      /// Compares the raster's priorities
      /// </summary>
      /// <param name="x">first configRaster</param>
      /// <param name="y">second configRaster</param>
      /// <returns></returns>
      public int Compare(IConfigRaster x, IConfigRaster y)
      {
         // Ascending: the lower priority number sorts first.
         return x.ProjectRaster.Priority.CompareTo(y.ProjectRaster.Priority);
      }
   }
}
