namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment Location.
    /// </summary>
    internal class MemorySegmentLocationComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Locations are compared by their names, so the order is alphabetical.
            return x.ProjectMemorySegment.Location.ToString().CompareTo(y.ProjectMemorySegment.Location.ToString());
        }
        #endregion
    }
}
