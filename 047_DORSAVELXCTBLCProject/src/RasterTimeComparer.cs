using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the <see cref="IComparer{T}"/> interface for the
    /// <see cref="IConfigRaster"/> type.
    ///</summary>    
    internal class RasterTimeComparer : IComparer<IConfigRaster>
    {
        #region IComparer<IConfigRaster> Members

        /// <summary>
        /// Compares two <see cref="IConfigRaster"/> objects and returns a value indicating whether
        /// the 'x' object precedes, follows, or occurs in the same position as the 
        /// 'y' in the sort order.
        /// </summary>
        /// <param name="x">The first Raster to compare.</param>
        /// <param name="y">The second Raster to compare.</param>
        /// <returns>The result of comparing the minimum raster times of both Rasters.</returns>
        public int Compare( IConfigRaster x, IConfigRaster y )
        {
            // Orders rasters by ascending minimum raster time. Both rasters and their project
            // rasters must be non-null, because nothing here guards against null.
            return x.ProjectRaster.RasterMinTime.CompareTo( y.ProjectRaster.RasterMinTime );
        }

        #endregion
    }
}
