namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Exception thrown from Binary-Layout comparison if some of the files to be compared
    /// did not match the XCT project file's registered hashes.
    /// </summary>
    public class NullMatchingStateException : System.Exception
    {
        /// <summary>
        /// Parameterless constructor with no message or inner exception, so callers can only tell
        /// this case apart by the exception type.
        /// </summary>
        public NullMatchingStateException()
        {

        }
    }
}
