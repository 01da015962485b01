/*
 * Runs a silent setup behind a system tray icon. The constructor hooks application-exit and
 * progress events and builds the icon. In silent mode it then runs the whole install, uninstall or
 * repair through SilentMode on the calling thread, after the blocker checks pass. While the run
 * goes on, progress events rewrite the icon's hover text. When it finishes, the balloon is set to
 * a success, restart, blocker or failure message and shown, and a one-shot timer exits the
 * application after a delay that depends on the outcome. Some balloon clicks and closes exit
 * sooner, and in the failure case logs may be mailed on exit.
 */
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Properties;
using DORSAVEL.GENESIS.Logger;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// This is a system tray icon context. Main Winforms containg notification icon 
    /// to listen for actions when in silent mode
    /// </summary>
    public class NotificationTrayAppContext : ApplicationContext
    {
        private readonly ILocaleManager localeManager;
        private readonly NotifyIcon notificationTrayIcon;
        /// <summary>
        /// Becomes true once the operation has finished. After that the default balloon text says
        /// "completed" and a click that opens the log folder also exits.
        /// </summary>
        private bool exitApp;
        /// <summary>
        /// Set when any balloon is shown and cleared when one closes or its balloon is clicked. The
        /// completion step waits on it.
        /// </summary>
        private bool isProgressInfoBalloonShown;
        /// <summary>
        /// Set when the user sends logs from the balloon, so ExitApplication does not send them
        /// again.
        /// </summary>
        private bool isEmailSentByUser;
        /// <summary>
        /// Set only in the failure branch when mail can be sent. ExitApplication then sends logs
        /// unless the user already did.
        /// </summary>
        private bool mailNeededForSupport;
        private const string Genesis = "DORSAVEL Generic Software Installer";
        private const string Rollback = "Rollback";
        private readonly IGlobalVariables globalVariables;
        /// <summary>
        /// Cached prefix of the tray text. It is rebuilt when empty or while rolling back.
        /// </summary>
        private string hoverText = string.Empty;
        private readonly System.Timers.Timer exitTimer;
        /// <summary>
        /// explorer.exe in the Windows folder, started with the log file path when the log balloon
        /// is clicked.
        /// </summary>
        private readonly string Explorer = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe");

        /// <summary>
        /// Every readonly field stays null here, so members that check the icon or timer for null
        /// return early.
        /// </summary>
        internal NotificationTrayAppContext()
        {
            // this block of code has only unit testing usage
        }

        /// <summary>
        /// Constructor to initialise the NotificationTrayApp
        /// </summary>
        /// <param name="mainForm">Reference for main form if available</param>
        public NotificationTrayAppContext(Form mainForm)
        {
            // Both are static events. The progress subscription is removed again once the run
            // completes.
            Application.ApplicationExit += Application_ApplicationExit;
            InstallationProgressMonitor.ProgressEvent += InstallationProgressMonitor_ProgressEvent;

            localeManager = BootstrapperLogic.Instance.CreateLocaleManager();
            globalVariables = BootstrapperLogic.Instance.GlobalVariables;

            if (mainForm != null)
            {
                MainForm = mainForm;
                // Show followed by Hide creates the form's window without leaving it visible.
                MainForm.Show();
                MainForm.Hide();
            }

            // create Notification tray icon of app setup with event handlers
            notificationTrayIcon = new NotifyIcon
            {
                Icon = Resources.setup,
                Text = Genesis,
                BalloonTipIcon = ToolTipIcon.Info,
                BalloonTipText = string.Format(CultureInfo.InvariantCulture, GetProgressMessageText(), globalVariables.ProductName, globalVariables.ProductVersionLabel),
                BalloonTipTitle = localeManager.GetBestTranslation("OpenLogFolder.Text")
            };

            // Clicking the icon shows the balloon, clicking the balloon opens the log folder, and
            // shown/closed keep isProgressInfoBalloonShown current. The completion step may swap
            // some of these handlers.
            notificationTrayIcon.Click += NotificationTrayIcon_Click;
            notificationTrayIcon.BalloonTipClicked += NotificationTrayIcon_OpenLogFile;
            notificationTrayIcon.BalloonTipShown += NotificationTrayIcon_BalloonTipShown;
            notificationTrayIcon.BalloonTipClosed += NotificationTrayIcon_ProgressInfoBalloonTipClosed;

            exitTimer = new System.Timers.Timer();
            exitTimer.Elapsed += ExitTimer_Elapsed;

            // In silent mode the whole operation runs inside the constructor. On a normal finish,
            // restart handling and resume-setting cleanup are also done before it returns.
            if (globalVariables.SilentMode)
            {
                RunInSilentMode();
            }
        }

        /// <summary>
        /// Mail is possible when internal or external sending is allowed and a default mail client
        /// is registered.
        /// </summary>
        private static bool CanSendMail => (MailLogFiles.CanSendMailInternally || MailLogFiles.CanSendMailExternally) &&
                                               MailLogFiles.IsDefaultMailClientRegistered;

        public NotifyIcon NotificationTrayIcon
        {
            get { return notificationTrayIcon; }
        }

        private void RunInSilentMode()
        {
            // The finally block runs the tray completion step even on the early returns below. So
            // a blocked or skipped run still shows its outcome and starts the exit timer.
            try
            {
                // CHECK IF SETUP CAN START
                if (globalVariables.GlobalErrorCode != 0)
                {
                    return;
                }

                // SHOW SYSTEM NOTIFICATION TRAY ICON/INFO
                if (!globalVariables.AllowSecondInstance && !((GlobalVariables)globalVariables).VerySilentMode && notificationTrayIcon != null)
                {
                    // With a second instance allowed or in very silent mode the icon stays hidden,
                    // but it is still created and updated.
                    notificationTrayIcon.Visible = true;
                }

                // CHECK SETUP BLOCKERS
                if (CheckSetupBlocker())
                {
                    return;
                }

                // operation is completed previously
                if (globalVariables.OperationMode == EOperationMode.Maintenance && (globalVariables.MaintenanceModeAction != EMaintenanceModeAction.Repair))
                {
                    globalVariables.GlobalErrorCode = 0;
                    LogWriter.WriteLogWarning(string.Format(CultureInfo.InvariantCulture, "{0} {1} is already installed successfully, installation will be skipped.", globalVariables.ProductName, globalVariables.ProductVersion));
                    return;
                }

                // Outside a fresh install, when none of NoRestart, AllowRestart or NoAutoResume is
                // set, NoRestart is switched on.
                if (globalVariables.OperationMode != EOperationMode.Install && !globalVariables.NoRestart && !globalVariables.AllowRestart && !globalVariables.NoAutoResume)
                {
                    ((GlobalVariables)globalVariables).NoRestart = true;
                }

                // The culture is settled after the blockers pass and before the operation runs. An
                // existing SetupCultureInfo is kept.
                UpdateSetupCulture();

                // For any mode and action at most one of these three ifs matches, and its result
                // becomes the global error code.
                if (globalVariables.OperationMode == EOperationMode.Install)
                {
                    globalVariables.GlobalErrorCode = SilentMode.Install();
                }

                if (globalVariables.OperationMode == EOperationMode.Uninstall)
                {
                    globalVariables.GlobalErrorCode = SilentMode.Uninstall();
                }

                if (globalVariables.OperationMode == EOperationMode.Maintenance && globalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair)
                {
                    globalVariables.GlobalErrorCode = SilentMode.Repair();
                }
            }
            finally
            {
                if (notificationTrayIcon != null)
                {
                    RunInSilentInstallation_WithNotificationTrayIcon();
                }
            }

            // The early returns inside try skip these two calls. They run only when the try block
            // reaches its end.
            SilentMode.HandleRestart(globalVariables.GlobalErrorCode);
            PauseResumeHelper.RemoveResumeSettings();
        }

        /// <summary>
        /// Runs the checks in order (admin rights, another installation in progress, pending
        /// restart, path lengths) and stops at the first nonzero code, which stays in
        /// GlobalErrorCode. It returns true when setup is blocked. Each check overwrites the global
        /// code, so a clean pass leaves it at 0.
        /// </summary>
        private bool CheckSetupBlocker()
        {
            globalVariables.GlobalErrorCode = SilentMode.CheckIfAdminRightsBlockSetup();
            if (globalVariables.GlobalErrorCode != 0)
            {
                return true;
            }

            globalVariables.GlobalErrorCode = SilentMode.CheckIfAnotherInstallationInProgressBlockSetup();
            if (globalVariables.GlobalErrorCode != 0)
            {
                return true;
            }

            globalVariables.GlobalErrorCode = SilentMode.CheckIfPendingRestartBlockSetup();
            if (globalVariables.GlobalErrorCode != 0)
            {
                return true;
            }

            globalVariables.GlobalErrorCode = SilentMode.CheckIfPathLengthsBlockSetup();
            if (globalVariables.GlobalErrorCode != 0)
            {
                return true;
            }

            return false;
        }

        private void UpdateSetupCulture()
        {
            if (globalVariables.SetupCultureInfo != null)
            {
                return;
            }

            // SwitchLanguage on the current locale returns the culture name used to build
            // SetupCultureInfo.
            var culture = localeManager.SwitchLanguage(localeManager.CurrentLocale);
            globalVariables.SetupCultureInfo = new CultureInfo(culture);
        }

        private void RunInSilentInstallation_WithNotificationTrayIcon()
        {
            // wait for any process info balloon to be closed
            while (isProgressInfoBalloonShown)
            {
                // Pumps the message loop on this thread until a balloon-closed or balloon-click
                // handler clears the flag. Those handlers are dispatched only through DoEvents
                // here.
                Application.DoEvents();
            }

            // From here on, progress events no longer change the final tray text.
            InstallationProgressMonitor.ProgressEvent -= InstallationProgressMonitor_ProgressEvent;

            // The final hover text shows 100% normally and 0% after a rollback.
            SetNotificationTrayText(globalVariables.RollBack ? 0 : 100);

            exitApp = true;

            // One of four outcomes picks the balloon. Success shows the success text and a
            // restart-needed case shows a warning. Ignorable error codes, or uninstall-other-setup
            // codes when mail for previous-version failures is off, show a blocker warning.
            // Anything else shows an error balloon.
            if (globalVariables.OperationSuccessful)
            {
                SetNotificationTrayIconImage();
            }
            else if (globalVariables.RestartNeededImmediately)
            {
                notificationTrayIcon.BalloonTipIcon = ToolTipIcon.Warning;
                notificationTrayIcon.BalloonTipText = localeManager.GetBestTranslation(String.Format(
                    CultureInfo.InvariantCulture, "RestartNeededFor{0}.Text",
                    GetModeText()));
                notificationTrayIcon.BalloonTipTitle = localeManager.GetBestTranslation(String.Format(
                    CultureInfo.InvariantCulture, "SubHeadlineComplete{0}Interrupted.Text",
                    GetModeText()));
            }
            else if (MailLogFiles.IgnorableErrorCodesForMail.Contains(globalVariables.GlobalErrorCode) ||
                     (!globalVariables.SendMailForPreviousVersionFailure && MailLogFiles.UninstallOtherSetupErrorCodes.Contains(globalVariables.GlobalErrorCode)))
            {
                SetNotificationTrayText(0);
                InformUserAboutBlocker();
            }
            else
            {
                SetNotificationTrayText(0);
                notificationTrayIcon.BalloonTipIcon = ToolTipIcon.Error;
                notificationTrayIcon.BalloonTipText = localeManager.GetBestTranslation(GetTextId(false));

                // Only a failure with a usable mail client turns a balloon click into sending logs
                // and stops tracking shown/closed.
                if (CanSendMail)
                {
                    mailNeededForSupport = true;
                    notificationTrayIcon.BalloonTipTitle = localeManager.GetBestTranslation("SendFailureLogs.Text");
                    notificationTrayIcon.BalloonTipClicked -= NotificationTrayIcon_OpenLogFile;
                    notificationTrayIcon.BalloonTipClicked += NotificationTrayIcon_SendMail;
                    notificationTrayIcon.BalloonTipShown -= NotificationTrayIcon_BalloonTipShown;
                    notificationTrayIcon.BalloonTipClosed -= NotificationTrayIcon_ProgressInfoBalloonTipClosed;
                }

                // In the error branch, clicking the icon no longer re-shows the balloon, and
                // closing the balloon exits at once instead of waiting for the timer.
                notificationTrayIcon.Click -= NotificationTrayIcon_Click;
                notificationTrayIcon.BalloonTipClosed += NotificationTrayIcon_CompletedInfoBalloonTipClosed;
            }

            // Shows the final balloon through the click handler, called directly even where it was
            // unhooked from Click.
            NotificationTrayIcon_Click(null, null);
            SetExitTimerInterval();
            exitTimer.Enabled = true;
            // With AutoReset false the timer fires once, and its Elapsed handler exits the
            // application.
            exitTimer.AutoReset = false;
            exitTimer.Start();
        }

        /// <summary>
        /// Shows a balloon tool tip in case the installation was blocked by any existing restriction.
        /// </summary>
        private void InformUserAboutBlocker()
        {
            notificationTrayIcon.BalloonTipIcon = ToolTipIcon.Warning;
            // With configured failure messages, the title becomes the failed text and the body the
            // messages joined by newlines. A joined string of 255 or more characters is cut to its
            // first 250 plus "...", 253 in all. Otherwise only the body changes and the title
            // keeps its earlier value.
            if (BootstrapperLogic.Instance.BootstrapperConfiguration?.FailureMessages != null)
            {
                notificationTrayIcon.BalloonTipTitle = localeManager.GetBestTranslation(GetTextId(false));
                string failureMessages = string.Join("\n", BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages);
                notificationTrayIcon.BalloonTipText = failureMessages.Length < 255 ? failureMessages : failureMessages.Substring(0, 250) + "...";
            }
            else
            {
                notificationTrayIcon.BalloonTipText = localeManager.GetBestTranslation(GetTextId(false));
            }
        }

        private void SetNotificationTrayIconImage()
        {
            // Title and body start as the success key for the mode, for example
            // "InstallSuccessful.Text" for an install or non-repair maintenance and
            // "RepairSuccessful.Text" for a repair.
            notificationTrayIcon.BalloonTipTitle = localeManager.GetBestTranslation(GetTextId(true));
            notificationTrayIcon.BalloonTipText = notificationTrayIcon.BalloonTipTitle;
            // With a restart pending, AllowRestart wins over NoRestart, and with neither set the
            // body stays the success text. A third-party repair failure appends its text here but
            // replaces the body when no restart is pending. Both ways the icon turns into a
            // warning.
            if (globalVariables.RestartNeededAfterInstall || globalVariables.RestartNeededImmediately)
            {
                if (globalVariables.AllowRestart)
                {
                    notificationTrayIcon.BalloonTipText = localeManager.GetBestTranslation(String.Format(
                        CultureInfo.InvariantCulture, "RestartTriggeredFor{0}.Text",
                        GetModeText()));
                }
                else if (globalVariables.NoRestart)
                {
                    notificationTrayIcon.BalloonTipText = localeManager.GetBestTranslation(String.Format(
                        CultureInfo.InvariantCulture, "RestartToComplete{0}.Text",
                        GetModeText()));
                }

                if (globalVariables.ThirdPartyRepairFail)
                {
                    notificationTrayIcon.BalloonTipIcon = ToolTipIcon.Warning;
                    notificationTrayIcon.BalloonTipText += localeManager.GetBestTranslation("ThirdPartyRepairFail.Text");
                }
            }
            else if (globalVariables.ThirdPartyRepairFail)
            {
                notificationTrayIcon.BalloonTipIcon = ToolTipIcon.Warning;
                notificationTrayIcon.BalloonTipText = localeManager.GetBestTranslation("ThirdPartyRepairFail.Text");
            }
        }

        private void NotificationTrayIcon_ProgressInfoBalloonTipClosed(object sender, EventArgs e)
        {
            isProgressInfoBalloonShown = false;
        }

        private void NotificationTrayIcon_BalloonTipShown(object sender, EventArgs e)
        {
            // Fires for every balloon while hooked, not only the progress balloon.
            isProgressInfoBalloonShown = true;
        }

        private void NotificationTrayIcon_CompletedInfoBalloonTipClosed(object sender, EventArgs e)
        {
            this.ExitApplication();
        }

        private void NotificationTrayIcon_SendMail(object sender, EventArgs e)
        {
            LogWriter.WriteLogDebug("Initiating Send Logs.");
            MailLogFiles.PackAndSendLogs();
            // Recorded before exiting so ExitApplication does not pack and send the logs a second
            // time.
            isEmailSentByUser = true;
            ExitApplication();
        }

        [SuppressMessage(
             "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
             Justification = "general exception types can be caught")]
        private void NotificationTrayIcon_OpenLogFile(object sender, EventArgs e)
        {
            if (notificationTrayIcon == null)
            {
                return;
            }

            LogWriter.WriteLogDebug("Opening the log file folder.");

            // in case of balloon click, there comes no balloon closed event, so reset indicator
            isProgressInfoBalloonShown = false;

            try
            {
                Process.Start(Explorer, LogWriter.LogFilePath);
            }
            catch
            {
                // code analysis suppressed for this catch statement
                // to avoid setup termination in case process is not started
            }

            // After the run has finished, this click also ends the application.
            if (exitApp)
            {
                ExitApplication();
            }
        }

        private void NotificationTrayIcon_Click(object sender, EventArgs e)
        {
            if (notificationTrayIcon == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(notificationTrayIcon.BalloonTipText))
            {
                // The fallback uses the enum name, for example "Install is in progress." before
                // completion and "Install is completed." after it.
                notificationTrayIcon.BalloonTipText = exitApp ? string.Format(CultureInfo.InvariantCulture, "{0} is completed.", globalVariables.OperationMode) : string.Format(CultureInfo.InvariantCulture, "{0} is in progress.", globalVariables.OperationMode);
            }

            // Display time grows with severity: 1 s in unit tests, 4 s on success, 29 s for
            // ignorable error codes and 14 s otherwise. Outside unit tests and second-instance
            // runs, each is one second shorter than the matching exit-timer interval.
            if (((GlobalVariables)globalVariables).UnitTest)
            {
                notificationTrayIcon.ShowBalloonTip(1000);
            }
            else if (globalVariables.OperationSuccessful)
            {
                notificationTrayIcon.ShowBalloonTip(4000);
            }
            else if (MailLogFiles.IgnorableErrorCodesForMail.Contains(globalVariables.GlobalErrorCode))
            {
                notificationTrayIcon.ShowBalloonTip(29000);
            }
            else
            {
                notificationTrayIcon.ShowBalloonTip(14000);
            }
        }

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            LogWriter.WriteLogDebug("Application exit started.");
            // Hides and disposes the icon and timer through Dispose(bool) when the application
            // exits.
            Dispose();
        }

        private void ExitTimer_Elapsed(object sender, EventArgs e)
        {
            LogWriter.WriteLogDebug("Max wait time after process complete has elapsed.");
            // Fires once after the interval chosen by SetExitTimerInterval and ends the
            // application if nothing else did first.
            ExitApplication();
        }

        private void InstallationProgressMonitor_ProgressEvent(object sender, ProgressEventArgs e)
        {
            if (notificationTrayIcon == null || e == null)
            {
                return;
            }

            int currentInterval;

            try
            {
                // Convert.ToInt16 throws OverflowException when the quotient falls outside
                // -32768..32767. Such values are shown as 0.
                currentInterval = Convert.ToInt16(e.Percent / 10);
            }
            catch (OverflowException)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Error occured during notification of installation progress for the value'{0}'. So setting the value to 0.", e.Percent));
                currentInterval = 0;
            }

            SetNotificationTrayText(currentInterval);
        }

        /// <summary>
        /// Reached from the timer, a balloon close, a log-folder click after completion or sending
        /// mail. The timer is stopped and the icon hidden before exit, and logs are sent only when
        /// mail was needed and the user has not sent them.
        /// </summary>
        private void ExitApplication()
        {
            LogWriter.WriteLogDebug("Initiating Application exit from Silent Mode.");

            if (exitTimer != null)
            {
                exitTimer.Stop();
            }

            if (notificationTrayIcon != null)
            {
                LogWriter.WriteLogDebug("Reseting Notification Tray Icon visibility to false.");
                notificationTrayIcon.Visible = false;
            }

            if (mailNeededForSupport && isEmailSentByUser == false)
            {
                LogWriter.WriteLogDebug("Initiating Send Logs.");
                MailLogFiles.PackAndSendLogs();
            }

            Application.Exit();
        }

        private string GetTextId(bool isSuccessfull)
        {
            var result = isSuccessfull ? "Successful" : "Failed";
            var mode = GetModeText();
            // Builds keys such as "UninstallFailed.Text" or "RepairSuccessful.Text".
            return string.Format(CultureInfo.CurrentCulture, "{0}{1}.Text", mode, result);
        }

        /// <summary>
        /// Gets the translated text for Notification according to the operation mode
        /// </summary>
        private string GetProgressMessageText()
        {
            var text = GetModeText();
            return localeManager.GetBestTranslation(String.Format(
                CultureInfo.InvariantCulture, "Notify{0}Progress.Text", text));
        }

        /// <summary>
        /// Gets extracted Mode Text from global variables
        /// </summary>
        /// <returns>Text to be display for the given Operation Mode</returns>
        private string GetModeText()
        {
            var modeText = globalVariables.OperationMode.ToString();
            if (globalVariables.OperationMode == EOperationMode.Maintenance)
            {
                // Maintenance maps to "Repair" when repairing and to "Install" otherwise. Other
                // modes use their enum name.
                modeText = globalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair ? globalVariables.MaintenanceModeAction.ToString() : EOperationMode.Install.ToString();
            }

            return modeText;
        }

        /// <summary>
        /// Set the exit timer interval
        /// </summary>
        private void SetExitTimerInterval()
        {
            if (exitTimer == null)
            {
                return;
            }

            // Second-instance runs exit after the same 3 s as unit tests, whatever the outcome.
            if (((GlobalVariables)globalVariables).UnitTest || globalVariables.AllowSecondInstance)
            {
                // Setting the interval to 3 seconds.
                exitTimer.Interval = 3000d;
                return;
            }

            if (globalVariables.OperationSuccessful)
            {
                exitTimer.Interval = 5000d;
            }
            else if (MailLogFiles.IgnorableErrorCodesForMail.Contains(globalVariables.GlobalErrorCode))
            {
                exitTimer.Interval = 30000d;
            }
            else
            {
                exitTimer.Interval = 15000d;
            }
        }

        /// <summary>
        /// Gets the hover text to be shown at Notification tray icon.
        /// </summary>
        /// <returns>Hover text for tray icon.</returns>
        private string GetHoverText()
        {
            var modeText = GetModeText();
            if (globalVariables.RollBack)
            {
                modeText = Rollback;
            }

            // This is to include length of "???? %" with hover text
            var hoverTextWithVersion = string.Format(CultureInfo.InvariantCulture, "{0} {1}\n{2}: ", globalVariables.ProductName, globalVariables.ProductVersionLabel, modeText);
            // The tray text is kept within 64 characters, with 5 reserved for the percentage added
            // later. For example "Tool 2.1\nInstall: " is 18 characters, 23 with the reserve, so
            // the version stays.
            if (hoverTextWithVersion.Length + 5 <= 64)
            {
                return hoverTextWithVersion;
            }

            var hoverTextWithoutVersion = string.Format(CultureInfo.InvariantCulture, "{0}\n{1}: ", globalVariables.ProductName, modeText);
            // Without the version it may still be too long, and then the fixed installer title
            // replaces the product name. That result is not length-checked again.
            if (hoverTextWithoutVersion.Length + 5 > 64)
            {
                // @IMPORTANT: No Product name must exceed by this length
                // Note: this condition is still possible, when Product name + Mode size exceeds 64 characters limit
                hoverTextWithoutVersion = string.Format(CultureInfo.InvariantCulture, "{0}\n{1}: ", Genesis, modeText);
            }

            return hoverTextWithoutVersion;
        }

        /// <summary>
        /// Set the notification tray text.
        /// </summary>
        /// <param name="percentage">Percentage of completion of installation.</param>
        [SuppressMessage(
             "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
             Justification = "It is not designed to throw an exception.")]
        private void SetNotificationTrayText(int percentage)
        {
            if (notificationTrayIcon == null)
            {
                return;
            }

            // code analysis suppressed for this try block
            try
            {
                // The prefix is computed once and reused, except during rollback, when it is
                // rebuilt every time so the mode reads "Rollback".
                if (string.IsNullOrEmpty(hoverText) || globalVariables.RollBack)
                {
                    hoverText = GetHoverText();
                }

                // For example, prefix "Tool 2.1\nInstall: " with 40 gives "Tool 2.1\nInstall:
                // 40%".
                notificationTrayIcon.Text = string.Format(CultureInfo.InvariantCulture, "{0}{1}%", hoverText, percentage);
            }
            catch
            {
                // If building or setting the text throws, the fixed installer title and the mode
                // name are used, without product name or version.
                var modeText = GetModeText();
                notificationTrayIcon.Text = string.Format(CultureInfo.InvariantCulture, "{0}\n{1}: {2}%", Genesis, modeText, percentage);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (exitTimer != null)
                {
                    exitTimer.Stop();
                    exitTimer.Enabled = false;
                }

                exitTimer?.Dispose();

                // The icon is hidden before it is disposed, so it leaves the tray at once.
                if (notificationTrayIcon != null)
                {
                    notificationTrayIcon.Visible = false;
                }

                notificationTrayIcon?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
