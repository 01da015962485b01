using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Commands
{
    /// <summary>
    /// This is the standard command class within the framework.
    /// It has no incoming and outgoing parameters.
    /// </summary>
    [Guid("61F4E139-DD7C-4234-95F3-4A4918B5D37F")]
    public interface ICommand
    {
        /// <summary>
        /// Execute derieved command.
        /// </summary>
        void Run();
    }
}
