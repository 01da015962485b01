/*
 * Command run after a package uninstalls. Its data has no result-check flag, so CheckForReturn
 * keeps the base default of false. Without a directory argument the working directory is null.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.ExecutableCommands
{
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    public class ExecutableCommandAfterUninstall : ExecutableCommand
    { 
        protected ExecutableCommandAfterUninstall() { }

        public ExecutableCommandAfterUninstall(IInstallerPackage context, CommandLineComplexType data)
            : base(context, data, null)
        { }

        public ExecutableCommandAfterUninstall(IInstallerPackage context, CommandLineComplexType data, string workingDirectory)
            : base(context, data, workingDirectory)
        { }
    }
}
