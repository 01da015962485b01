/*
 * Hosts the wizard: the header shows the page's headlines, the middle panel the current page, and
 * the bottom panel the navigation buttons. Each button asks BootstrapperLogic for the previous,
 * next or ready-to-install page, and ShowPage swaps that page in, rewires its events and refreshes
 * the frame. Pages report changes through events, possibly from other threads, which are
 * marshalled back before UpdateContainer reads their ContainerPageSettings. The finished flag is
 * shared by Finish and ConfirmSetupExit and decides whether leaving needs a confirmation.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// The frame of the wizard: headline, the current page and the Back, Next and Cancel buttons. It walks
    /// the pages through BootstrapperLogic and asks before the setup is left.
    /// </summary>
    public class WizardPageContainer : UserControl
    {
        private readonly Label labelMainHeadline = new Label();
        private readonly Label labelSubHeadline = new Label();
        private readonly Panel panelHeader = new Panel();
        private readonly Panel panelPage = new Panel();
        private readonly Panel panelButtons = new Panel();
        private readonly Button buttonBack = new Button();
        private readonly Button buttonNext = new Button();
        private readonly Button buttonCancel = new Button();
        private readonly Button buttonProceed = new Button();
        /// <summary>
        /// Created in OnLoad; until then Translate returns the ids unchanged.
        /// </summary>
        private ILocaleManager localeManager;
        private IWizardPage currentPage;
        /// <summary>
        /// Set once the setup completes or the user confirms a cancel; after that ConfirmSetupExit
        /// no longer asks.
        /// </summary>
        private bool finished;

        public WizardPageContainer()
        {
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 64;
            panelHeader.BackColor = Color.White;
            labelMainHeadline.Font = new Font(Font, FontStyle.Bold);
            labelMainHeadline.SetBounds(12, 8, 720, 22);
            labelSubHeadline.SetBounds(24, 32, 708, 26);
            labelMainHeadline.Name = "labelMainHeadline";
            labelSubHeadline.Name = "labelSubHeadline";
            panelHeader.Controls.Add(labelMainHeadline);
            panelHeader.Controls.Add(labelSubHeadline);

            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 44;
            buttonBack.Name = "buttonBack";
            buttonNext.Name = "buttonNext";
            buttonCancel.Name = "buttonCancel";
            buttonProceed.Name = "buttonProceed";
            buttonProceed.SetBounds(12, 10, 200, 26);
            // Jumps straight to the ready-to-install page; the button shows only when the page
            // settings allow it.
            buttonProceed.Click += (sender, e) => ShowPage(Logic.GoToReadyToInstallPage());
            panelButtons.Controls.Add(buttonProceed);
            buttonBack.SetBounds(380, 10, 110, 26);
            buttonNext.SetBounds(496, 10, 140, 26);
            buttonCancel.SetBounds(644, 10, 100, 26);
            buttonBack.Click += (sender, e) => ShowPage(Logic.GoToPreviousPage());
            buttonNext.Click += (sender, e) => OnNext();
            buttonCancel.Click += (sender, e) => SetupForm?.Close();
            panelButtons.Controls.Add(buttonBack);
            panelButtons.Controls.Add(buttonNext);
            panelButtons.Controls.Add(buttonCancel);

            panelPage.Dock = DockStyle.Fill;
            panelPage.Name = "panelPage";
            // Docking is laid out from the end of the collection backwards, so the Fill panel
            // added first gets only the space left by the header and the button panel added after
            // it.
            Controls.Add(panelPage);
            Controls.Add(panelButtons);
            Controls.Add(panelHeader);
        }

        /// <summary>The form that holds this container.</summary>
        public SetupForm SetupForm { get; set; }

        /// <summary>The page shown now.</summary>
        public IWizardPage CurrentPage => currentPage;

        /// <summary>
        /// Cast to the concrete class because the navigation methods are called on it rather than
        /// on the type of Instance.
        /// </summary>
        private static BootstrapperLogic Logic => (BootstrapperLogic)BootstrapperLogic.Instance;

        /// <summary>Writes the log lines of custom pages into the setup log.</summary>
        public static void OnLogEvent(object sender, ILogEventArgs args)
        {
            // Two overloads keep the exception in the log only when the page passed one.
            if (args.LoggedException != null)
            {
                LogWriter.WriteLog(args.LogSeverity, args.Message, args.LoggedException);
            }
            else
            {
                LogWriter.WriteLog(args.LogSeverity, args.Message);
            }
        }

        /// <summary>True when the setup may close: it has finished, or the user confirmed the cancel.</summary>
        public bool ConfirmSetupExit()
        {
            // Leaves without asking when the setup has finished or no page is shown (true), and
            // refuses while Cancel is disabled (false), e.g. unfinished, a page shown and Cancel
            // greyed gives false.
            if (finished || currentPage == null || !buttonCancel.Enabled)
            {
                return finished || currentPage == null;
            }

            using (var confirm = new CancelConfirm())
            {
                // The dialog confirms with DialogResult.Cancel; any other result keeps the setup
                // open.
                if (confirm.ShowDialog(this) != DialogResult.Cancel)
                {
                    return false;
                }
            }

            // Records the cancel as the setup's result and sets finished, so a repeated call
            // returns true without a second dialog.
            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.CanceledByUser;
            LogWriter.WriteLogInfo(ErrorCode.TranslateErrorCode(ErrorCode.CanceledByUser));
            finished = true;
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer, no BootstrapperLogic is touched and no page is loaded.
            if (DesignModeHelper.IsDesignMode(this))
            {
                return;
            }

            // Created before the first page so UpdateContainer already translates the button
            // texts.
            localeManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(SetupForm));
            ShowPage(Logic.GoToFirstPage());
        }

        private void OnNext()
        {
            // On the complete page, or on a system check page whose Next acts as BackPage
            // (labelled Finish), Next ends the setup instead of moving on.
            if (currentPage is InstallationCompletePage || (currentPage is SystemCheckPage && currentPage.ContainerPageSettings.ButtonNextFunction == EButtonFunction.BackPage))
            {
                Finish();
                return;
            }

            // A null next page means there is no page left, so the wizard finishes.
            var next = Logic.GoToNextPage();
            if (next == null)
            {
                Finish();
                return;
            }

            ShowPage(next);
        }

        private void Finish()
        {
            // Lets the last page keep its input before the form closes.
            currentPage?.Apply();
            if (currentPage is InstallationCompletePage)
            {
                // A package asked for a restart: the user is asked, the setup pauses for an immediate one.
                Logic.ShowRebootQuestionDialog(localeManager);
            }

            // Set before Close so ConfirmSetupExit returns true without asking.
            finished = true;
            SetupForm?.Close();
        }

        private void ShowPage(IWizardPage page)
        {
            // A null page leaves the current page and its event handlers as they are.
            if (page == null)
            {
                return;
            }

            // Detaching first stops the old page from moving or refreshing the wizard after it is
            // replaced.
            if (currentPage != null)
            {
                currentPage.ContainerPageChangeEvent -= Page_ContainerPageChangeEvent;
                currentPage.NextPageEvent -= Page_NextPageEvent;
            }

            currentPage = page;
            var control = (Control)page;
            control.Dock = DockStyle.Fill;
            panelPage.SuspendLayout();
            panelPage.Controls.Clear();
            panelPage.Controls.Add(control);
            panelPage.ResumeLayout();
            // Handlers are attached before Initialize, so events the page raises during Initialize
            // are already handled.
            page.ContainerPageChangeEvent += Page_ContainerPageChangeEvent;
            page.NextPageEvent += Page_NextPageEvent;
            page.Initialize();
            // Runs after Initialize because the headlines and button states come from what the
            // page has set by then.
            UpdateContainer();
            (page as IWizardPageWithCustomFocus)?.SetFocus();
            if (page is ILocaleSelector selector)
            {
                // Removing before adding keeps one handler when the same selector page is shown
                // again, e.g. after Back.
                selector.ChangeLocaleEvent -= Selector_ChangeLocaleEvent;
                selector.ChangeLocaleEvent += Selector_ChangeLocaleEvent;
            }
        }

        private void Selector_ChangeLocaleEvent(object sender, LocaleEventArgs e)
        {
            // The form updates its own texts first, then the frame re-reads its translations.
            SetupForm?.OnLocaleChanged(e);
            UpdateContainer();
        }

        private void Page_NextPageEvent(object sender, EventArgs e)
        {
            // A page may raise this off the UI thread; BeginInvoke queues OnNext on the UI thread
            // without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(OnNext));
                return;
            }

            OnNext();
        }

        private void Page_ContainerPageChangeEvent(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateContainer));
                return;
            }

            UpdateContainer();
        }

        private void UpdateContainer()
        {
            if (currentPage == null)
            {
                return;
            }

            labelMainHeadline.Text = currentPage.GetMainHeadline();
            labelSubHeadline.Text = currentPage.GetSubHeadline();
            // A page without settings gets the defaults of a new ContainerPageSettings.
            var settings = currentPage.ContainerPageSettings ?? new ContainerPageSettings();
            buttonBack.Enabled = settings.EnablePreviousPageButton;
            buttonNext.Enabled = settings.EnableNextPageButton;
            buttonProceed.Visible = settings.EnableProceedToInstallationPageButton;
            buttonProceed.Text = Translate("ButtonProceedToInstallation.Text");
            buttonCancel.Enabled = settings.EnableCancelButton;
            // The title-bar close follows the Cancel button, so closing the window cannot skip a
            // disabled cancel.
            SetupForm?.EnableControlBox(settings.EnableCancelButton);
            buttonBack.Text = Translate("ButtonPrevious.Text");
            buttonCancel.Text = Translate("ButtonCancel.Text");
            buttonNext.Text = currentPage is InstallationCompletePage
                ? Translate("ButtonFinish.Text")
                : Translate(NextTextId(settings.ButtonNextFunction));
        }

        /// <summary>
        /// Maps the Next function to a text id; e.g. in maintenance mode with the action Repair,
        /// ProceedToInstallation gives "ButtonRepair.Text", and with no action it gives
        /// "ButtonProceedToInstallation.Text".
        /// </summary>
        private static string NextTextId(EButtonFunction function)
        {
            var variables = BootstrapperLogic.Instance.GlobalVariables;
            switch (function)
            {
                case EButtonFunction.Install:
                    return "ButtonInstall.Text";
                case EButtonFunction.ProceedToInstallation:
                    // The ready page's Next starts the action chosen: uninstall, or a maintenance action (modify, repair).
                    if (variables.OperationMode == EOperationMode.Uninstall)
                    {
                        return "ButtonUninstall.Text";
                    }

                    return variables.OperationMode == EOperationMode.Maintenance && variables.MaintenanceModeAction != EMaintenanceModeAction.None
                        ? "Button" + variables.MaintenanceModeAction + ".Text"
                        : "ButtonProceedToInstallation.Text";
                case EButtonFunction.BackPage:
                    return "ButtonFinish.Text";
                default:
                    return "ButtonNext.Text";
            }
        }

        private string Translate(string id)
        {
            // Falls back to the id itself when no locale manager exists yet or it returns null.
            return localeManager?.GetBestTranslation(id) ?? id;
        }
    }
}
