using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the <see cref="IComparer{T}"/> interface for the
    /// <see cref="IConfigRaster"/> type.
    ///</summary>    
    internal class RasterTypeComparer : IComparer< IConfigRaster >
    {
        #region IComparer<IConfigRaster> Members

        /// <summary>
        /// Compares two <see cref="IConfigRaster"/> objects and returns a value indicating whether
        /// the 'x' object precedes, follows, or occurs in the same position as the 
        /// 'y' in the sort order.
        /// </summary>
        /// <param name="x">The first Raster to compare.</param>
        /// <param name="y">The second Raster to compare.</param>
        /// <returns>Returns a value which is less then zero when the Raster Type of the first Raster pecedes the Raster Type of the second 
        /// , zero - when the Raster Type of the first Raster is equals the Raster Type of the second , bigger then zero - when the Raster Type of the first Raster
        /// follows the Raster Type of the second</returns>
        public int Compare( IConfigRaster x, IConfigRaster y )
        {
            // Sorts by the enum member name, so the alphabetical order of the names decides the
            // result, not the declared order of the enum.
            return ( x.RasterType.ToString().CompareTo( y.RasterType.ToString() ) );
        }
        #endregion
    }
}
