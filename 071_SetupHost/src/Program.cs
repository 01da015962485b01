/*
 * Passes the command-line arguments to the bootstrapper startup and returns its result as the
 * process exit code.
 */
namespace DORSAVEL.GENESIS.Setup
{
    using System;
    using DORSAVEL.GENESIS.Bootstrapper;

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            return BootstrapperLogicStartup.Startup(args);
        }
    }
}
