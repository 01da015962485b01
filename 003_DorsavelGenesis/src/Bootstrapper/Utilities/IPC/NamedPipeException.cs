namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines Win32Exception Class derived from Exception for wrapping Win32 Error codes.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "just 1 constructor is required now, so not adding other 3.")]
    public class NamedPipeException : Win32Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NamedPipeException" /> class with win32exception specific to Named pipes.
        /// </summary>
        public NamedPipeException()
           : base(Marshal.GetLastWin32Error())
        {
        }
    }
}
