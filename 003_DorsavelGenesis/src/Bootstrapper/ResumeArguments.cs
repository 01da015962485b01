using System.Collections.ObjectModel;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Arguments which are to be passed in pm command line <seealso cref="Resume(ResumeArguments)" />
    /// </summary>
    internal class ResumeArguments
    {
        /// <summary>
        /// PM command arguments which are to be passed
        /// </summary>
        internal Collection<string> Arguments { get; set; }
        /// <summary>
        /// Error code which is to be returned by Resume() function <seealso cref="Resume(ResumeArguments)" />
        /// </summary>
        internal int ErrorCode { get; set; }
    }
}
