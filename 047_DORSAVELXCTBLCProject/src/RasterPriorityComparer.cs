using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the <see cref="IComparer{T}"/> interface for the
    /// <see cref="IConfigRaster"/> type.
    ///</summary>    
    internal class RasterPriorityComparer : IComparer< IConfigRaster >
    {
        #region IComparer<IConfigRaster> Members

        /// <summary>
        /// Compares two <see cref="IConfigRaster"/> objects and returns a value indicating whether
        /// the 'x' object precedes, follows, or occurs in the same position as the 
        /// 'y' in the sort order.
        /// </summary>
        /// <param name="x">The first Raster to compare.</param>
        /// <param name="y">The second Raster to compare.</param>
        /// <returns>The result of comparing the priorities of both Rasters.</returns>
        public int Compare( IConfigRaster x, IConfigRaster y )
        {
            // Orders rasters by ascending project raster priority. Equal priorities compare as
            // zero, so a sort that is not stable may reorder them.
            return (  x.ProjectRaster.Priority.CompareTo( y.ProjectRaster.Priority ) );
        }

        #endregion
    }
}
