namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Logger;

    /// <summary>
    /// Checks if installation can be executed multiple times or only once.
    /// </summary>
    public class InstallationExecutionFrequencyCheck : PackageIndependentCheck
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationExecutionFrequencyCheck"/> class.
        /// </summary>
        public InstallationExecutionFrequencyCheck()
            : base()
        {
            // This check always runs on install; the contexts it is evaluated in are set by
            // CheckContext in Execute.
            this.ExecuteOnInstall = true;
        }

        /// <summary>
        /// Enum to determine the number of an installation execution;
        /// </summary>
        internal enum EInstallationExecutionFrequency
        {
            /// <summary>
            /// True if Setup is called one time.
            /// </summary>
            OneExecution,

            /// <summary>
            /// True if Setup can be called multiple times.
            /// </summary>
            MultipleExecutions,
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets A check mode to differentiate between check scenarios.
        /// "OneExecution" does allow just one execution eg. Uninstall allowed once.
        /// "MultipleExecutions" allows multiple execution of the same setup, eg. Uninstall can be
        /// called multiple times.
        /// </summary>
        internal EInstallationExecutionFrequency AllowedExecutionFrequency { get; set; }

        /// <summary>
        /// Deserialize the info node.
        /// </summary>
        /// <param name="rootDataModelObject">
        /// Bootstrapper configuration data model. Used as root node for &lt;see cref="Check" /&gt; class.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        internal override void Deserialize(object rootDataModelObject)
        {
            // The setting is read from the global bootstrapper configuration; the
            // rootDataModelObject argument is not used.
            var bc = this.BootstrapperConfiguration.Config;

            try
            {
                this.AllowedExecutionFrequency = (EInstallationExecutionFrequency)Enum.Parse(
                    typeof(EInstallationExecutionFrequency),
                    bc.Global.Behaviour.InstallationBehaviour.allowedExecutionFrequency.ToString());
            }
            catch (Exception e)
            {
                LogWriter.WriteLogWarning("Unable to parse Installation Behavior. Using Default: Installation can be executed multiple times.", e);
                this.AllowedExecutionFrequency = EInstallationExecutionFrequency.MultipleExecutions;
            }
        }

        /// <inheritdoc/>
        internal override void Execute()
        {
            // Without a setup package there is no way to know whether setup has already run, so
            // the check passes.
            if (BootstrapperLogic.Instance.GetSetupPackage() == null)
            {
                LogWriter.WriteLogInfo("No decision if installation already executed possible, no Setup package found. Allow Execution and do not block");
                this.Result = ECheckResult.Success;
                return;
            }

            // Unit tests skip the availability checks and use whatever AvailabilityTest value is
            // already set.
            if (!((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).UnitTest)
            {
                BootstrapperLogic.Instance.GetSetupPackage().ExecuteAvailabilityChecks();
            }

            // Blocking needs both a matching operation mode and a setup package that reports
            // itself as available, meaning already installed.
            if (this.CheckContext(BootstrapperLogic.Instance.GlobalVariables.OperationMode) && BootstrapperLogic.Instance.GetSetupPackage().AvailabilityTest)
            {
                switch (this.AllowedExecutionFrequency)
                {
                    case EInstallationExecutionFrequency.OneExecution:
                        // Only OneExecution gives Error, adding a localized blocker message and
                        // logging the default-language text.
                        this.Result = ECheckResult.Error;

                        this.BootstrapperConfiguration.BlockerCheckMessages.Add(
                                this.LocaleManager.GetBestTranslation("InstallationExecutedSecondTime.Text"));
                        LogWriter.WriteLogError(this.LocaleManager.GetDefaultTranslation("InstallationExecutedSecondTime.Text"));
                        return;
                    default:
                        LogWriter.WriteLogInfo("Installation has already been executed. Multiple runs are allowed. Installation can be continued.");
                        break;
                }
            }

            this.Result = ECheckResult.Success;
        }

        #endregion
    }
}
