namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment status.
    /// </summary>
    internal class MemorySegmentStatusComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Statuses are compared by their names, so the sort order is alphabetical rather than
            // the numeric enum order.
            int compare = x.Status.ToString().CompareTo(y.Status.ToString());

            return compare;
        }
        #endregion
    }
}
