using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the <see cref="IComparer{T}"/> interface for the
    /// <see cref="IConfigRaster"/> type.
    ///</summary>    
    internal class RasterAcquisitionControlComparer : IComparer< IConfigRaster >
    {
        #region IComparer<IConfigRaster> Members

        /// <summary>
        /// Compares two <see cref="IConfigRaster"/> objects and returns a value indicating whether
        /// the 'x' object precedes, follows, or occurs in the same position as the 
        /// 'y' in the sort order.
        /// </summary>
        /// <param name="x">The first Raster to compare.</param>
        /// <param name="y">The second Raster to compare.</param>
        /// <returns>Returns a value which is less then zero when the Acquisitoncontrol of the first raster pecedes the Acquisitoncontrol of the second 
        /// , zero - when the Acquisitoncontrol of the first raster is equals the Acquisitoncontrol of the second , bigger then zero - when the Acquisitoncontrol of the first raster
        /// follows the Acquisitoncontrol of the second</returns>
        public int Compare( IConfigRaster x, IConfigRaster y )
        {
            // Compares the enum names as strings, not their numeric values. The result is an
            // alphabetical order by name, so renaming an enum member can change the sort order.
            return ( x.AcquisitionControlType.ToString().CompareTo( y.AcquisitionControlType.ToString() ) );
        }

        #endregion
    }
}
