/*
 * The main setup window hosts the wizard page container and publishes itself through a static
 * Instance. WndProc records a session-end query in a static flag. The closing handler then exits
 * the process with code 65573 if that flag is set. Otherwise it lets the wizard container decide
 * whether closing goes ahead. The title comes from a translated format string filled with product
 * name and version, and is rebuilt on load and on locale change. EnableControlBox greys out or
 * enables the system-menu close item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Checks;
using DORSAVEL.GENESIS.Logger;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public partial class SetupForm : Form
    {
        private readonly ILocaleManager localeManager;
        private const int WmQueryendsession = 17;
        /// <summary>
        /// The flag is static and nothing shown clears it, so once set it stays set for the
        /// process.
        /// </summary>
        private static bool systemShutdown;

        public SetupForm()
        {
            InitializeComponent();
            this.wizardPageContainer.SetupForm = this;

            // UpdateTitle and OnLocaleChanged both use this locale manager.
            this.localeManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(SetupForm));
            // Each new form replaces the static Instance.
            Instance = this;
            // The forced exit on shutdown is on by default, and internal code may turn it off.
            HandleSystemShutdown = true;
        }

        internal bool HandleSystemShutdown { get; set; }

        public static SetupForm Instance { get; private set; }

        private void SetupForm_Load(object sender, EventArgs e)
        {
        }

        private void WizardPageContainer_Load(object sender, EventArgs e)
        {
            this.UpdateTitle();
        }

        private void SetupForm_FormClosing(object sender, CancelEventArgs e)
        {
            // Both the shutdown flag and HandleSystemShutdown must be true. The process then ends
            // here with code 65573, without asking the wizard for confirmation.
            if (systemShutdown && HandleSystemShutdown)
            {
                LogWriter.WriteLogInfo(ErrorCode.TranslateErrorCode(65573));
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Setup exited due to system interrupt with errorcode: {0:d}.", 65573));
                Environment.Exit(65573);
            }

            LogWriter.WriteLogDebug("SetupForm_FormClosing Called from '" + sender.GetType() + "'. Cancel value of CancelEventArgs:" + e.Cancel.ToString());

            // A false answer cancels the close and keeps the window open.
            if (!this.wizardPageContainer.ConfirmSetupExit())
            {
                e.Cancel = true;
            }
        }

        internal void OnLocaleChanged(LocaleEventArgs e)
        {
            // The language is switched first, so the title is rebuilt from the new translation.
            this.localeManager.SwitchLanguage(e.Locale);
            this.UpdateTitle();
        }

        private void UpdateTitle()
        {
            IGlobalVariables globalVariables = BootstrapperLogic.Instance.GlobalVariables;
            // The translation is a format string. For "Setup - {0}" with product "X" and an empty
            // version label it gives "Setup - X " and Trim yields "Setup - X".
            this.Text = string.Format(CultureInfo.CurrentCulture, this.localeManager.GetBestTranslation("Title.Text"), (globalVariables.ProductName + " " + globalVariables.ProductVersionLabel)).Trim();
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Return value is not relevant, as there is no actions after the function (EnableMenuItem) call.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        internal void EnableControlBox(bool enable)
        {
            try
            {
                // Passing false returns the window's existing system menu instead of resetting it.
                var menu = NativeMethods.GetSystemMenu(this.Handle, false);
                if (menu != IntPtr.Zero)
                {
                    // Only the close item is changed: it is greyed rather than removed, and a
                    // failure is logged as a warning only.
                    NativeMethods.EnableMenuItem(menu, NativeMethods.ScClose, enable ? NativeMethods.MfEnabled : NativeMethods.MfGrayed);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLogWarning((enable ? "Enable" : "Disable") + " system menu item did not work", e);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Message 17 is the Windows query-end-session message. It is only noted here, and
            // base.WndProc still handles it as usual.
            if (m.Msg == WmQueryendsession)
            {
                systemShutdown = true;
            }

            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
