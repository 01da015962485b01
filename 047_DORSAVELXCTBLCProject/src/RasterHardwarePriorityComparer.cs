using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the <see cref="IComparer{T}"/> interface for the
    /// <see cref="IConfigRaster"/> type.
    ///</summary>    
    internal class RasterHardwarePriorityComparer : IComparer< IConfigRaster >
    {
        #region IComparer<IConfigRaster> Members

        /// <summary>
        /// Compares two <see cref="IConfigRaster"/> objects and returns a value indicating whether
        /// the 'x' object precedes, follows, or occurs in the same position as the 
        /// 'y' in the sort order.
        /// </summary>
        /// <param name="x">The x Raster.</param>
        /// <param name="y">The y Raster.</param>
        /// <returns>The result of comparing the hardware priorities of both Rasters.</returns>
        public int Compare( IConfigRaster x, IConfigRaster y )
        {
            // Orders rasters by ascending hardware priority. Unlike the priority comparer, this
            // reads the value on the raster itself and not on its project raster.
            return (  x.HWPriority.CompareTo( y.HWPriority ) );
        }

        #endregion
    }
}
