namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment start address.
    /// </summary>
    internal class MemorySegmentStartAddressComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // The start column sorts by the project segment's virtual address.
            return x.ProjectMemorySegment.VirtualAddress.CompareTo(y.ProjectMemorySegment.VirtualAddress);
        }
        #endregion
    }
}
