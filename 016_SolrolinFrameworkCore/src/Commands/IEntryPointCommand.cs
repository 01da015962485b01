using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Commands
{
    /// <summary>
    /// This is a class for starting program.
    /// </summary>
    [Guid("3C90AADF-9CBD-4d04-9544-42C276AA0D69")]
    public interface IEntryPointCommand
    {
        /// <summary>
        /// Executes the command concerning to a run mode.
        /// </summary>
        /// <param name="runMode">Runmode to find the right run method (e.g. UI based or automated).</param>
        void Run(RunMode runMode);
    }
}
