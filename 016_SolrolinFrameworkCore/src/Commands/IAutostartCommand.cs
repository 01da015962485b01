using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Commands
{
    /// <summary>
    /// Represents the signature of a command after completing deserialization.
    /// </summary>
    [Guid("C97486B9-A682-42e5-87DA-4A8934307D39")]
    public interface IAutostartCommand
    {
        /// <summary>
        /// Runs the command with the specified arguments.
        /// </summary>
        /// <param name="args">Arguments to cancel the task.</param>
        void Run(AutostartCommandArgs args);
    }
}
