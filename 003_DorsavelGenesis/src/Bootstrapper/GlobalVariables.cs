/*
 * Holds the mutable run-wide state of the setup: operation mode, product metadata, command-line
 * switches, restart requirements and the error code that ends the run. Several setters are one-way
 * latches. Once a restart request, the mail flag, the uninstall-initiated flag or a non-OK error
 * is recorded, later writes cannot undo it, and only ResetGlobalErrorCode clears the error.
 * OperationSuccessful and PackagesFolder read through BootstrapperLogic.Instance, so they depend
 * on that singleton existing, and PackagesFolder also needs ApplicationStartupPath set first.
 */
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public class GlobalVariables : IGlobalVariables
    {
        private bool restartNeededAfterInstallInternal;
        private bool restartNeededImmediatelyInternal;
        private int globalErrorCode;
        private bool isPreviousVersionUninstallInitiated;
        private bool _sendErrorMail;

        /// <summary>
        /// Starts in Install mode with no maintenance action, a restart delay of 1 and empty
        /// language-specific file lists, so Eula, SafetyHints and Readme are never null. Other
        /// members keep their type defaults (false, null or 0). The RestartNeededAfterInstall
        /// assignment goes through its latching setter and has no effect on a fresh instance.
        /// </summary>
        public GlobalVariables()
        {
            OperationMode = EOperationMode.Install;
            MaintenanceModeAction = EMaintenanceModeAction.None;
            RestartNeededAfterInstall = false;
            UserClosedApplication = false;
            Eula = new List<ILanguageSpecificFile>();
            SafetyHints = new List<ILanguageSpecificFile>();
            Readme = new List<ILanguageSpecificFile>();
            RestartDelayTime = 1;
        }

        public EOperationMode OperationMode { get; set; }
        public EMaintenanceModeAction MaintenanceModeAction { get; set; }

        public bool EulaAccepted { get; set; }

        public bool SafetyHintsAccepted { get; set; }

        public bool HelpPage { get; set; }

        public bool UnitTest { get; set; }
        internal bool DryRun { get; set; }
        internal bool SystemTest { get; set; }

        public bool ForceSharedComponentUpgrade { get; set; }

        public bool IsBetaVersion { get; private set; }

        public ESystemCheckStatus SystemCheckStatus { get; set; }

        public string InstallationPath { get; set; }

        public bool BetaDisclaimerAccepted { get; set; }

        /// <summary>
        /// Reads the singleton's error code rather than this object's field. On any GlobalVariables
        /// instance other than BootstrapperLogic.Instance.GlobalVariables, it therefore reports the
        /// singleton's state.
        /// </summary>
        public bool OperationSuccessful => BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK;

        public bool UserClosedApplication { get; set; }

        public bool MsiDebugActive { get; set; }

        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string ProductXYVersion { get; set; }

        public string ProductXYZVersion { get; set; }

        public string ProductVersionLabel { get; set; }

        public EBuildType ProductBuildType { get; set; }

        public List<ILanguageSpecificFile> Eula { get; }

        public List<ILanguageSpecificFile> SafetyHints { get; }

        public List<ILanguageSpecificFile> Readme { get; }

        public string WelcomeImageSource { get; set; }

        public bool RestartNeededAfterInstall
        {
            get
            {
                return restartNeededAfterInstallInternal;
            }

            // One-way latch: once true, the value cannot go back to false. For example, setting
            // true and then false leaves true.
            set
            {
                if (!restartNeededAfterInstallInternal)
                {
                    restartNeededAfterInstallInternal = value;
                }
            }
        }

        public bool RestartNeededImmediately
        {
            get
            {
                return restartNeededImmediatelyInternal;
            }

            // Same one-way latch as RestartNeededAfterInstall; a later false is ignored once true
            // is stored.
            set
            {
                if (!restartNeededImmediatelyInternal)
                {
                    restartNeededImmediatelyInternal = value;
                }
            }
        }

        public bool NoRestart { get; set; }

        public bool AllowRestart { get; set; }

        public bool RememberPendingReboot { get; set; }

        public string RememberPendingRebootProductName { get; set; }

        public string RememberPendingRebootCompatibilityMode { get; set; }

        public bool RememberPendingRebootUseX64Registry { get; set; }

        public string ApplicationStartupPath { get; set; }

        public string ApplicationTemporaryRootPath { get; set; }

        /// <summary>
        /// Gets the 'Packages' folder below the application startup path.
        /// </summary>
        public string PackagesFolder
        {
            get
            {
                // Path.Combine throws ArgumentNullException if ApplicationStartupPath or the sub
                // path is null. If the sub path is rooted, it returns the sub path alone.
                return Path.Combine(this.ApplicationStartupPath, BootstrapperLogic.Instance.PackagesSubPath) ;
            }
        }

        public bool SilentMode { get; set; }

        public bool VerySilentMode { get; set; }

        public int GlobalErrorCode
        {
            get
            {
                return globalErrorCode;
            }

            // A non-OK value always overwrites, so the last error written wins: writing 65537 and
            // then 65540 leaves 65540. Writing OK is ignored and also leaves 65540, so a later
            // success cannot hide an earlier failure.
            set
            {
                if (value != ErrorCode.OK)
                {
                    globalErrorCode = value;
                }
            }
        }

        public EBootstrapperType BootstrapperType { get; set; }

        public int ServicePackOrHotfixNumber { get; set; }

        public bool UninstallPreviousVersion { get; internal set; }

        public bool SendMailForPreviousVersionFailure
        {
            get
            {
                return _sendErrorMail;
            }

            set
            {
                // Latches like the restart flags: once the mail flag is true, it stays true.
                if (!_sendErrorMail)
                {
                    _sendErrorMail = value;
                }
            }
        }

        public bool IsPreviousVersionUninstallInitiated
        {
            get
            {
                return this.isPreviousVersionUninstallInitiated;
            }

            set
            {
                // Only true is stored, so passing false never clears a flag that was set earlier.
                if (value)
                {
                    this.isPreviousVersionUninstallInitiated = true;
                }
            }
        }

        public bool AllowSecondInstance { get; internal set; }

        public bool RollBack { get; set; }

        public CultureInfo SetupCultureInfo { get; set; }

        public string SetupLanguageInCommandLine { get; set; }

        /// <summary>
        /// Writes the backing field directly because the GlobalErrorCode setter discards OK. This
        /// is the only way to return to a successful state.
        /// </summary>
        public void ResetGlobalErrorCode()
        {
            globalErrorCode = ErrorCode.OK;
        }

        public bool WaitForPendingRestart { get; set; }

        public bool WaitForInstallationInProgress { get; set; }

        public IEnumerable<string> CommandLineArguments { get; internal set; }

        public string CustomizedDefaultSettings { get; internal  set; }

        public int RestartDelayTime { get; set; }

        public bool HasSetupResumed { get; internal set; }

       /// <summary>
       /// Set by /NoAutoResume: Setup does not resume automatically after a restart.
       /// </summary>
        public bool NoAutoResume { get; internal set; } = false;

        internal bool SkipChecksumCheck { get; set; }
        internal bool IsSourcePath { get; set; }
        public bool ThirdPartyRepairFail { get; set; }
        public bool SkipOSCheck { get; set; }
    }
}
