/*
 * Command run after a package installs. Its data type carries a checkForReturn flag, which is
 * copied in. The shorter constructor leaves the working directory null.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.ExecutableCommands
{
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    public class ExecutableCommandAfterInstall : ExecutableCommand
    {
        protected ExecutableCommandAfterInstall() { }

        public ExecutableCommandAfterInstall(IInstallerPackage context, CommandLineWithResultCheckComplexType data)
            : base(context, data, null)
        {
            // Overrides the false default set by the base constructor.
            CheckForReturn = data.checkForReturn;
        }

        public ExecutableCommandAfterInstall(IInstallerPackage context, CommandLineWithResultCheckComplexType data, string workingDirectory)
            : base(context, data, workingDirectory)
        {
            CheckForReturn = data.checkForReturn;
        }
    }
}
