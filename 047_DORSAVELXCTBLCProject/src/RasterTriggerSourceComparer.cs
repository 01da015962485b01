using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the <see cref="IComparer{T}"/> interface for the
    /// <see cref="IConfigRaster"/> type.
    ///</summary>    
    internal class RasterTriggerSourceComparer : IComparer< IConfigRaster >
    {
        #region IComparer<IConfigRaster> Members

        /// <summary>
        /// Compares two <see cref="IConfigRaster"/> objects and returns a value indicating whether
        /// the 'x' object precedes, follows, or occurs in the same position as the 
        /// 'y' in the sort order.
        /// </summary>
        /// <param name="x">The first Raster to compare.</param>
        /// <param name="y">The second Raster to compare.</param>
        /// <returns>Returns a value which is less then zero when the trigger name of the first raster pecedes the trigger name of the second 
        /// , zero - when the trigger name of the first raster is equals the trigger name of the second , bigger then zero - when the trigger name of the first raster
        /// follows the trigger name of the second</returns>
        public int Compare( IConfigRaster x, IConfigRaster y )
        {
            // A missing trigger is treated as an empty name. Rasters without a trigger therefore
            // sort before every named trigger instead of throwing.
            string n = x.Trigger?.Name ?? string.Empty;
            string m = y.Trigger?.Name ?? string.Empty;
            // Uses culture-sensitive string comparison, so the order may differ between user
            // cultures.
            return ( n.CompareTo( m ) );
        }

        #endregion
    }
}
