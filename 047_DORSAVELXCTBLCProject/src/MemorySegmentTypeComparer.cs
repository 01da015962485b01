namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment type.
    /// </summary>
    internal class MemorySegmentTypeComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Types are sorted by their names, not in the declaration order used by
            // MemorySegmentComparer.
            return x.ProjectMemorySegment.Type.ToString().CompareTo(y.ProjectMemorySegment.Type.ToString());
        }
        #endregion
    }
}
