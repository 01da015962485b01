/*
 * Fails when any process with the configured name is running. Deserialize reads the name from a
 * CheckForRunningProcess node and maps resultIfCheckNotExecutable to a result. Execute then sets
 * Success or Error from a single process lookup.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Diagnostics;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Interfaces;
    using Logger;

    /// <summary>
    /// Check for running processes.
    /// </summary>
    internal class ProcessCheck : Check
    {
        /// <summary>
        /// Gets the process name.
        /// </summary>
        /// <value>The process name.</value>
        internal string ProcessName { get; private set; }

        /// <inheritdoc />
        internal override void Deserialize(object rootDataModelObject)
        {
            CheckForRunningProcess rootNode = rootDataModelObject as CheckForRunningProcess;
            if (rootNode == null)
            {
                throw new ArgumentException("CheckForRunningProcess expected as root node.");
            }

            this.ProcessName = rootNode.processName;

            // Only 0 maps to Success; every other value maps to Error.
            if (rootNode.resultIfCheckNotExecutable == 0)
            {
                this.ResultIfCheckNotExecutable = ECheckResult.Success;
            }
            else
            {
                this.ResultIfCheckNotExecutable = ECheckResult.Error;
            }

            base.Deserialize(rootDataModelObject);
        }

        /// <inheritdoc />
        internal override void Execute()
        {
            this.InitializeCheckResult();

            // GetProcessesByName compares against Process.ProcessName, which has no file
            // extension, so a name such as 'app.exe' matches no process.
            if (Process.GetProcessesByName(this.ProcessName).Length != 0)
            {
                this.Result = ECheckResult.Error;
                this.ResultMessage = "There are processes running with name '" + this.ProcessName + "'. Close these processes/Applications first.";
                // ErrorMessage, when present, is added after the fixed text on a new line.
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage += "\n " + this.ErrorMessage;
                }
            }
            else
            {
                this.Result = ECheckResult.Success;
            }
        }
    }
}
