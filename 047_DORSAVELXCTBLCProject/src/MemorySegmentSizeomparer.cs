namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment size.
    /// </summary>
    internal class MemorySegmentSizeomparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Sorts by the project segment's size, so its result follows the size type's own
            // CompareTo.
            return x.ProjectMemorySegment.Size.CompareTo(y.ProjectMemorySegment.Size);
        }
        #endregion
    }
}
