/*
 * Command run before a package uninstalls. Built from plain command-line data, so CheckForReturn
 * stays false. The two-argument constructor passes a null working directory.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.ExecutableCommands
{
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    public class ExecutableCommandBeforeUninstall : ExecutableCommand
    { 
        protected ExecutableCommandBeforeUninstall() { }

        public ExecutableCommandBeforeUninstall(IInstallerPackage context, CommandLineComplexType data)
            : base(context, data, null)
        {
        }

        public ExecutableCommandBeforeUninstall(IInstallerPackage context, CommandLineComplexType data, string workingDirectory)
            : base(context, data, workingDirectory)
        {
        }
    }
}
