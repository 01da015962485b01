namespace DORSAVEL.GENESIS.Bootstrapper.Checks
{
    using System.Globalization;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Class contains the checking for another installation in progress
    /// </summary>
    internal class InstallationInProgressCheck : PackageIndependentCheck
    {
        #region Registry Keys

        private const string InstallationInProgress = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\InProgress";

        #endregion

        /// <summary>
        /// not used in this class
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
        }

        /// <summary>
        /// Method checks for the another installation in progress
        /// </summary>
        internal override void Execute()
        {
            // The silent-mode exemption needs both silent mode and an initiated uninstall of the
            // previous version; silent mode alone still runs the check.
            this.InitializeCheckResult();

            // skip check in unit test case or if the option is turned off or If Msi installation occurs internally as part of other package uninstallation.
            if (!BootstrapperLogic.Instance.GlobalVariables.WaitForInstallationInProgress || BootstrapperLogic.Instance.GlobalVariables.UnitTest ||
                (BootstrapperLogic.Instance.GlobalVariables.SilentMode && BootstrapperLogic.Instance.GlobalVariables.IsPreviousVersionUninstallInitiated))
            {
                LogWriter.WriteLogDebug("Another installation is progress check is skipped.");
                this.Result = ECheckResult.Success;
                return;
            }

            bool anotherInstallationInProgress = false;

            // Only the existence of the Windows Installer InProgress key is tested; its values are
            // not read.
            if (DorsavelRegistry.LocalMachine.OpenSubKey(InstallationInProgress) != null)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Another installation is already in progress as identified by the registry 'HKEY_LOCAL_MACHINE\\{0}' exists.", InstallationInProgress));
                anotherInstallationInProgress = true;
            }

            if (anotherInstallationInProgress)
            {
                // Same blocker handling as the restart check: the default translation is logged,
                // and the best translation is added to the blocker list only once.
                this.Result = ECheckResult.Error;
                this.ResultMessage = this.LocaleManager.GetDefaultTranslation("AnotherInstallationInProgress.Text");
                string key = this.LocaleManager.GetBestTranslation("AnotherInstallationInProgress.Text");
                if (!this.BootstrapperConfiguration.BlockerCheckMessages.Contains(key))
                {
                    this.BootstrapperConfiguration.BlockerCheckMessages.Add(key);
                }

                LogWriter.WriteLogError(this.ResultMessage);
            }
            else
            {
                LogWriter.WriteLogInfo("No installation is in progress in the system.");
                this.Result = ECheckResult.Success;
            }
        }
    }
}
