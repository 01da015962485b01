/*
 * Holds the launch data for one external command: the executable path, parameters, working
 * directory and the package it belongs to. Subclasses name the install or uninstall phase, and
 * some of them turn on return-code checking.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.ExecutableCommands
{
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    public class ExecutableCommand : IExecutableCommand
    { 
        protected ExecutableCommand() { }

        protected ExecutableCommand(IInstallerPackage context, CommandLineComplexType data, string workingDirectory)
        { 
            ApplicationFullPath = data.applicationFullPath;
            Parameters = data.parameters;
            // Off by default; subclasses built from result-check data copy their own setting.
            CheckForReturn = false;
            WorkingDirectory = workingDirectory;
            Context = context;
        }

        public string ApplicationFullPath { get; protected set; }

        public string Parameters { get; protected set; }

        public bool CheckForReturn { get; protected set; }

        /// <summary>
        /// Set only by the constructor; the parameterless constructor leaves it and Context null.
        /// </summary>
        public string WorkingDirectory { get; }

        public IInstallerPackage Context { get; }
    }
}
