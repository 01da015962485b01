/*
 * Opens the client end of a local named pipe, giving the handle that the base class's Read and
 * Write use.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    using System.Globalization;
    using System.Runtime.InteropServices;
    using DORSAVEL.GENESIS.Bootstrapper.Checks;

    /// <summary>
    /// NamedPipeCommunicationClient implementation for client process .
    /// </summary>
    public class NamedPipeCommunicationClient : NamedPipeCommunicationBase
    {
        /// <summary>
        /// Connect method for client process to server process.
        /// </summary>
        /// <param name="pipeName"> PipeName which has to be used for connection.</param>
        public override void Connect(string pipeName)
        {
            string fullPipeName = string.Format(CultureInfo.CurrentCulture, @"\\.\pipe\{0}", pipeName);
            // Up to three CreateFile attempts; success breaks out with trycount below the limit,
            // e.g. success on the second try leaves trycount at 1.
            int connectRetry = 3;
            int trycount = 0;
            for (; trycount < connectRetry; trycount++)
            {
                this.PipeHandle = NativeMethods.CreateFile(
                    fullPipeName,
                    GenericRead | GenericWrite,
                    0,
                    null,
                    OpenExisting,
                    0,
                    0);

                if (this.PipeHandle.ToInt32() != InvalidHandleValue)
                {
                    break;
                }

                // When the pipe is busy, waits up to WaitTime (5000 ms) for a free instance before
                // the next attempt; any other error retries at once.
                if (Marshal.GetLastWin32Error() == (int)ErrorPipeBusy)
                {
                    NativeMethods.WaitNamedPipe(fullPipeName, WaitTime);
                }
            }

            // Reached only when no attempt broke out; the exception carries the last Win32 error.
            if (trycount >= connectRetry)
            {
                throw new NamedPipeException();
            }
        }
    }
}
