/*
 * Sorts config rasters in two ways: by descending priority, or with trace-triggered rasters first
 * and the rest by ascending minimum raster time.
 */
using System;
using System.Collections.Generic;





namespace DORSAVEL.XCT.BLC.Project
{
    class ConfigRasterDescendingPriorityComparer : IComparer<IConfigRaster>, IComparer<UInt32>
    {


        int IComparer<IConfigRaster>.Compare(IConfigRaster x, IConfigRaster y)
        {
            // Negating the result reverses the order, so a raster with priority 5 sorts ahead of
            // one with priority 2.
            return -1 * x.ProjectRaster.Priority.CompareTo(y.ProjectRaster.Priority);
        }

      
        int IComparer<UInt32>.Compare(UInt32 x, UInt32 y)
        {
            return -1 * x.CompareTo(y);
        }
    }

    // Class to sort the trace rasters before the normal ones.
    class ConfigRasterAscendindTimeComparer : IComparer<IConfigRaster>
    {
        int IComparer<IConfigRaster>.Compare(IConfigRaster x, IConfigRaster y)
        {
            // XOR is true only when exactly one raster has a trace trigger; if both or neither do,
            // minimum time decides.
            if ((x.Trigger is ITraceTrigger) ^ (y.Trigger is ITraceTrigger))
            {
                if (x.Trigger is ITraceTrigger)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return x.ProjectRaster.RasterMinTime.CompareTo(y.ProjectRaster.RasterMinTime);
            }
        }
    }
}
