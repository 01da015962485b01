namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment physical address.
    /// </summary>
    internal class MemorySegmentPhysicalAddressComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Compares the physical address of the config segment and not the project segment's
            // virtual address.
            return x.PhysicalAddress.CompareTo(y.PhysicalAddress);
        }
        #endregion
    }
}
