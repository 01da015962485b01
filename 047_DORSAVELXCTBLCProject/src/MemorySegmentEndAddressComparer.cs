namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment end address.
    /// </summary>
    internal class MemorySegmentEndAddressComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
    {
        #region Public Members

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public int Compare(IConfigMemorySegment x, IConfigMemorySegment y)
        {
            // Sorts by the stored end address, which is normally start plus size minus 1.
            return x.ProjectMemorySegment.EndAddress.CompareTo(y.ProjectMemorySegment.EndAddress);
        }
        #endregion
    }
}
