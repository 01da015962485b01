namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment access.
    /// </summary>
    internal class MemorySegmentAccessComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Access is compared on the config segment itself by name, so READ sorts before
            // READ_WRITE.
            return x.Access.ToString().CompareTo(y.Access.ToString());
        }
        #endregion
    }
}
