/*
 * Command run before a package installs. Like the after-install command, it takes the
 * checkForReturn flag from its data. It passes a null working directory unless one is given.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.ExecutableCommands
{
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    public class ExecutableCommandBeforeInstall : ExecutableCommand
    { 
        protected ExecutableCommandBeforeInstall() { }

        public ExecutableCommandBeforeInstall(IInstallerPackage context, CommandLineWithResultCheckComplexType data)
            : base(context, data, null)
        {
            // Replaces the false default assigned by the base constructor.
            CheckForReturn = data.checkForReturn;
        }

        public ExecutableCommandBeforeInstall(IInstallerPackage context, CommandLineWithResultCheckComplexType data, string workingDirectory)
            : base(context, data, workingDirectory)
        {
            CheckForReturn = data.checkForReturn;
        }
    }
}
