/*
 * Runs the wizard's system check on a BackgroundWorker and shows its outcome. Initialize starts
 * the worker, unless the global error code is already something other than 0 or 65539, in which
 * case the page goes straight to the Error state. ThreadWorker_DoWork runs the blocker checks in a
 * fixed order and records the result in the shared SystemCheckStatus and GlobalErrorCode.
 * ThreadWorker_RunWorkerCompleted then turns a status still at Checking into OK, raises
 * NextPageEvent unless the status is Error, and refreshes the page. The ContainerPageSettings,
 * CanSkip and message texts are all derived from that shared status.
 */
#define CODE_ANALYSIS

using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public class SystemCheckPage : InternalBasePage, IWizardPage
    {
        /// <summary>
        /// Raised by ThreadWorker_RunWorkerCompleted whenever the finished check did not end in
        /// Error, so the wizard can advance without user input.
        /// </summary>
        public override event EventHandler NextPageEvent;


        /// <summary>
        /// Builds a new settings object on every read from the current SystemCheckStatus. OK and
        /// Error get their own layouts, and any other status, such as Checking, gets the layout
        /// with navigation locked.
        /// </summary>
        public ContainerPageSettings ContainerPageSettings
        {
            get
            {
                if (GlobalVariables.SystemCheckStatus == ESystemCheckStatus.OK)
                {
                    return ContainterPageSettingsIfSystemCheckPassed();
                }

                if (GlobalVariables.SystemCheckStatus == ESystemCheckStatus.Error)
                {
                    return ContainterPageSettingsIfSystemCheckFailed();
                }

                return ContainterPageSettingsWhileSystemCheckRunning();
            }
        }

        protected override string MainHeadlineText
        {
            get
            {
                return GetLocalisedString("MainHeadlineSystemCheck.Text");
            }
        }

        protected override string SubHeadlineText
        {
            get
            {
                return GetLocalisedString("SubHeadlineSystemCheck.Text");
            }
        }

        /// <summary>
        /// Builds a localisation key from the check result and the operation mode. For example, a
        /// failed check in Install mode gives "SysCheckNotPassedInstall.Text", and a passed one
        /// gives "SysCheckPassedInstall.Text".
        /// </summary>
        private string GetTextId(bool isCheckPassed)
        {
            string modifier = string.Empty;
            if (!isCheckPassed)
            {
                modifier = "Not";
            }

            string mode = GlobalVariables.OperationMode.ToString();
            // In Maintenance mode, a specific maintenance action replaces the mode name in the
            // key, so each action can have its own message.
            if (GlobalVariables.OperationMode == EOperationMode.Maintenance && GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
            {
                mode = GlobalVariables.MaintenanceModeAction.ToString();
            }

            return string.Format(CultureInfo.InvariantCulture, "SysCheck{0}Passed{1}.Text", modifier, mode);
        }

        public SystemCheckPage()
        {
            InitializeComponent();

            LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(SystemCheckPage));
        }

        /// <summary>
        /// ShowBlockerCheckMessages runs first because in the Error state it writes a reason text
        /// into lblMessage. The status-specific message set below must overwrite it. For a status
        /// other than OK or Error, lblMessage keeps its previous text.
        /// </summary>
        public override void RefreshPage()
        {
            ShowBlockerCheckMessages();

            if (ESystemCheckStatus.OK == GlobalVariables.SystemCheckStatus)
            {
                lblMessage.Text = LocaleManager.GetBestTranslation(GetTextId(true)); ;
            }
            else if (ESystemCheckStatus.Error == GlobalVariables.SystemCheckStatus)
            {
                lblMessage.Text = LocaleManager.GetBestTranslation(GetTextId(false));
            }

            base.RefreshPage();
        }

        /// <summary>
        /// Shows the "checking" text first. If the status is already Error,
        /// ShowBlockerCheckMessages replaces that text with the reason text.
        /// </summary>
        public override void Initialize()
        {
            lblMessage.Text = LocaleManager.GetBestTranslation("SysCheckCheckingMessage.Text");
            ShowBlockerCheckMessages();

            // Error codes 0 and 65539 both allow the check to run. Any other code skips the
            // worker, and the page shows the failure at once.
            if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 0
                || BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 65539)
            {
                // The wait cursor stays until ThreadWorker_RunWorkerCompleted restores the default
                // cursor.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                threadWorker.RunWorkerAsync();
            }
            else
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
                RefreshPage();
            }
        }

        public override void Apply()
        {
        }

        /// <summary>
        /// The page can be skipped only after a check has finished with OK, and not while it is
        /// running or after it has failed.
        /// </summary>
        public override bool CanSkip
        {
            get
            {
                return GlobalVariables.SystemCheckStatus == ESystemCheckStatus.OK;
            }
        }


        /// <summary>
        /// Every button is disabled while the worker runs, so the user cannot leave the page in the
        /// middle of a check.
        /// </summary>
        private static ContainerPageSettings ContainterPageSettingsWhileSystemCheckRunning()
        {
            ContainerPageSettings containerPageSettings = new ContainerPageSettings();
            containerPageSettings.ButtonNextFunction = EButtonFunction.NextPage;
            containerPageSettings.EnableNextPageButton = false;
            containerPageSettings.EnablePreviousPageButton = false;
            containerPageSettings.EnableProceedToInstallationPageButton = false;

            return containerPageSettings;
        }

        private static ContainerPageSettings ContainterPageSettingsIfSystemCheckPassed()
        {
            ContainerPageSettings containerPageSettings = new ContainerPageSettings();
            containerPageSettings.ButtonNextFunction = EButtonFunction.NextPage;
            containerPageSettings.EnableNextPageButton = true;
            containerPageSettings.EnablePreviousPageButton = true;
            containerPageSettings.EnableProceedToInstallationPageButton = true;

            return containerPageSettings;
        }
        /// <summary>
        /// After a failure, the Next button either continues with Cancel enabled, when the error
        /// code is 0 or 65539, or acts as a Back button with Cancel not enabled. The button that
        /// leads to installation stays disabled in both cases.
        /// </summary>
        private static ContainerPageSettings ContainterPageSettingsIfSystemCheckFailed()
        {
            ContainerPageSettings containerPageSettings = new ContainerPageSettings();

            var flag = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 0
|| BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 65539;
            containerPageSettings.ButtonNextFunction = flag ? EButtonFunction.Continue : EButtonFunction.BackPage;
            containerPageSettings.EnableNextPageButton = true;
            containerPageSettings.EnableCancelButton = flag;
            containerPageSettings.EnablePreviousPageButton = true;
            containerPageSettings.EnableProceedToInstallationPageButton = false;

            return containerPageSettings;
        }

        /// <summary>
        /// Runs on the worker thread. It resets the error code and clears earlier blocker messages
        /// so that a repeated check starts fresh. The first check that returns nonzero sets Error
        /// and a specific GlobalErrorCode, then returns, so no later check runs.
        /// </summary>
        private void ThreadWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Checking;
            InternalGlobalVariables.ResetGlobalErrorCode();
            ((BootstrapperConfiguration)BootstrapperConfiguration).BlockerCheckMessages.Clear();

            // If the error code is still nonzero after the reset, nothing is checked and the
            // status becomes Error.
            if (GlobalVariables.GlobalErrorCode != 0)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
                return;
            }

            InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Checking;

            if (SilentMode.CheckIfAdminRightsBlockSetup() != 0)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
                InternalGlobalVariables.GlobalErrorCode = 65544;
                return;
            }

            if (SilentMode.CheckIfAnotherInstallationInProgressBlockSetup() != 0)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
                InternalGlobalVariables.GlobalErrorCode = 65562;
                return;
            }

            if (SilentMode.CheckIfPendingRestartBlockSetup() != 0)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
                InternalGlobalVariables.GlobalErrorCode = 65561;
                return;
            }

            if (SilentMode.CheckIfPathLengthsBlockSetup() != 0)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
                InternalGlobalVariables.GlobalErrorCode = 65553;
                return;
            }

            // This runs only after the admin, concurrent-installation, pending-restart and
            // path-length checks have all returned zero.
            SilentMode.ExecuteAvailabilityChecks(BootstrapperConfiguration);

            // The flag is static, so default package selections are calculated once per process,
            // even if the page is recreated or the check is repeated.
            if (!isDefaultSelectionCalculated)
            {
                // Gather information about which packages will be installed by default
                foreach (InstallerPackage ip in BootstrapperConfiguration.Packages.OfType<InstallerPackage>())
                {
                    ip.CalculateDefaultSelection();

                    // Gather information about whether a package has just optional features
                    ip.CalulateHasOptionalFeaturesAttribute();
                }

                isDefaultSelectionCalculated = true;
            }

            // A failure here sets Error but leaves GlobalErrorCode at the value left by the steps
            // above.
            if (SilentMode.CheckSetupBlocker(BootstrapperConfiguration) != 0)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
            }
        }

        /// <summary>
        /// Runs after DoWork ends, including when DoWork threw. In that case e.Error is set and the
        /// status is forced to Error.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "temp is created and hence we will get a unused variable")]
        private void ThreadWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor = System.Windows.Forms.Cursors.Default;
            if (e.Error != null)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.Error;
            }

            // A status still at Checking means no step reported a blocker, so the check counts as
            // passed.
            if (InternalGlobalVariables.SystemCheckStatus == ESystemCheckStatus.Checking)
            {
                InternalGlobalVariables.SystemCheckStatus = ESystemCheckStatus.OK;
            }

            if (InternalGlobalVariables.SystemCheckStatus != ESystemCheckStatus.Error)
            {
                NextPageEvent?.Invoke(this, EventArgs.Empty);
            }

            // Refreshes after the event is raised, so the page reflects the final status whether
            // or not the wizard moves on.
            RefreshPage();
            var containerSettings = ContainerPageSettings;
        }

        /// <summary>
        /// Shared across all SystemCheckPage instances; once set, it stays true.
        /// </summary>
        private static bool isDefaultSelectionCalculated = false;

        /// <summary>
        /// In the Error state, this shows the reason label and the read-only text box and fills the
        /// box with each blocker message followed by a line break. An empty message list leaves the
        /// box empty. In any other state, both controls are hidden.
        /// </summary>
        private void ShowBlockerCheckMessages()
        {
            if (ESystemCheckStatus.Error == GlobalVariables.SystemCheckStatus)
            {
                mTextBoxMessage.Visible = true;
                lblMessage.Text = LocaleManager.GetBestTranslation("SysCheckReason.Text");
                lblReason.Visible = true;

                BootstrapperConfiguration bootstrapperConfiguration = (BootstrapperConfiguration)BootstrapperConfiguration;

                mTextBoxMessage.Text = string.Empty;
                foreach (string message in bootstrapperConfiguration.BlockerCheckMessages)
                {
                    mTextBoxMessage.Text += message + Environment.NewLine;
                }
            }
            else
            {
                mTextBoxMessage.Visible = false;
                lblReason.Visible = false;
            }
        }

        private IContainer components;
        private Label lblMessage;
        private BackgroundWorker threadWorker;
        private TextBox mTextBoxMessage;
        private Label lblReason;
        private Panel panel1;

        /// <summary>
        /// Disposes the designer component container only when it was created and disposal comes
        /// from Dispose rather than the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, connects the worker's DoWork and RunWorkerCompleted handlers, and
        /// applies the localised layout resources while layout is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemCheckPage));
            this.threadWorker = new BackgroundWorker();
            this.mTextBoxMessage = new TextBox();
            this.lblReason = new Label();
            this.lblMessage = new Label();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // threadWorker
            // 
            this.threadWorker.DoWork += new DoWorkEventHandler(this.ThreadWorker_DoWork);
            this.threadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ThreadWorker_RunWorkerCompleted);
            // 
            // mTextBoxMessage
            // 
            resources.ApplyResources(this.mTextBoxMessage, "mTextBoxMessage");
            this.mTextBoxMessage.Name = "mTextBoxMessage";
            this.mTextBoxMessage.ReadOnly = true;
            this.mTextBoxMessage.TabStop = false;
            // 
            // lblReason
            // 
            resources.ApplyResources(this.lblReason, "lblReason");
            this.lblReason.Name = "lblReason";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mTextBoxMessage);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // SystemCheckPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblReason);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.panel1);
            this.Name = "SystemCheckPage";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
