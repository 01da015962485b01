namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class compares the model memory segment name.
    /// </summary>
    internal class MemorySegmentNameComparer : System.Collections.Generic.IComparer<IConfigMemorySegment>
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
            // Throws when x has a null name. The string comparison depends on the current culture.
            return x.ProjectMemorySegment.Name.CompareTo(y.ProjectMemorySegment.Name);
        }
        #endregion
    }
}
