namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Display the EULA and a checkbox to accept the terms of the license agreement.
    /// </summary>
    /// <description>Implements <see cref="IWizardPage"/>.</description>
    public class EulaPage : InternalBasePage, IWizardPageWithCustomFocus
    {
        /// <summary>
        /// Source of the currently used EULA file
        /// </summary>
        private string eulaSource = string.Empty;

        /// <summary>
        /// EULA as RTF
        /// </summary>
        private string eulaContent = string.Empty;

        private ContainerPageSettings containerPageSettings;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox cbAccept;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox richTextBoxEULA;
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Initializes a new instance of the <see cref="EulaPage"/> class.
        /// </summary>
        public EulaPage()
        {
            this.InitializeComponent();

            this.LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(EulaPage));

            // Until the EULA has loaded, every wizard button is disabled, including Cancel.
            // RunWorkerCompleted later switches to the final settings.
            this.containerPageSettings = EulaPage.ContainerPageSettingsInitial();
        }

        /// <summary>
        /// Event handler for container changes
        /// </summary>
        public event EventHandler ContainerPageChangeEvent;

        /// <summary>
        /// The textual caption of the Main Headline, formally known as the Application Title at the page top
        /// </summary>
        protected override string MainHeadlineText
        {
            get
            {
                // The EULA headlines apply only in Install mode; other modes use the base
                // headlines.
                string textId = this.GlobalVariables.OperationMode == EOperationMode.Install ? "MainHeadlineEULA.Text" : base.MainHeadlineText;
                return this.GetLocalisedString(textId);
            }
        }

        /// <summary>
        /// The textual caption of the Sub Headline, formally known as Page Title at the page top
        /// </summary>
        protected override string SubHeadlineText
        {
            get
            {
                string textId = this.GlobalVariables.OperationMode == EOperationMode.Install ? "SubHeadlineEULA.Text" : base.SubHeadlineText;
                return this.GetLocalisedString(textId);
            }
        }

        /// <summary>
        /// Gets ContainerPageSettings
        /// </summary>
        public ContainerPageSettings ContainerPageSettings
        {
            get
            {
                return this.containerPageSettings;
            }
        }

        /// <summary>
        /// Implement this method to perform page initialization.
        /// This implementation loads the language dependent EULA to be displayed as well
        /// as the displayed checkbox caption.
        /// </summary>
        public override void Initialize()
        {
            this.eulaSource = LanguageSpecificFile.GetLanguageSpecificFile(InternalGlobalVariables.Eula, this.LocaleManager);
            // An empty source means no language-specific EULA file was found. Either way the text
            // set here is only a placeholder until RunWorkerCompleted replaces it.
            if (string.IsNullOrEmpty(this.eulaSource))
            {
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Cannot find the EULA file: {0}", this.eulaSource));
                this.richTextBoxEULA.Text = this.LocaleManager.GetBestTranslation("EULAFileMissing.Text");
            }
            else
            {
                this.richTextBoxEULA.Text = this.LocaleManager.GetBestTranslation("Loading.Text");
            }

            // Restores an earlier acceptance. If this changes the box, CheckedChanged runs and
            // publishes the final settings before the load completes.
            this.cbAccept.Checked = this.GlobalVariables.EulaAccepted;
            this.cbAccept.Text = this.LocaleManager.GetBestTranslation("AcceptEULA.Text");

            // loading the EULA can take a while, trigger a background thread.
            this.backgroundWorker.RunWorkerAsync();

            // Docked at the bottom, the checkbox stays below the EULA text as the page is resized.
            this.AdjustEulaContentLayout();
        }

        /// <summary>
        /// Accept checkbox needs to be located near bottom of page
        /// </summary>
        private void AdjustEulaContentLayout()
        {
            this.cbAccept.Dock = DockStyle.Bottom;
            this.Controls.Add(this.cbAccept);
        }

        /// <summary>
        /// This could be used to pass values from the page to the <see cref="BootstrapperLogic"/> logic.
        /// </summary>
        public override void Apply()
        {
            // ContainerPageSettingsFinal reads this value to enable Next, so Apply must run before
            // it is called.
            InternalGlobalVariables.EulaAccepted = this.cbAccept.Checked;
        }

        /// <summary>
        /// Checks if this page can be skipped in case the setup has resumed
        /// </summary>
        /// <returns>True if setup has resumed, false otherwise</returns>
        public override bool CanSkip
        {
            get
            {
                if (this.GlobalVariables.HasSetupResumed)
                {
                    LogWriter.WriteLogInfo("Skipping EULA page in Resume");
                    return true;
                }

                return base.CanSkip;
            }
        }

        /// <summary>
        /// This method is used to set the focus if page has been reached using navigation
        /// </summary>
        public void SetFocus()
        {
            // Focus goes to the checkbox only while the EULA is not yet accepted.
            if (!this.cbAccept.Checked)
            {
                this.cbAccept.Focus();
            }
        }

        /// <summary>
        /// Raise event for updating wizard controls when checkbox value changes
        /// </summary>
        /// <param name="sender">Control sending this event</param>
        /// <param name="e">Event Context</param>
        private void CbAccept_CheckedChanged(object sender, EventArgs e)
        {
            this.Apply();

            // The settings are replaced before the event is raised, because listeners read
            // ContainerPageSettings in response to it.
            this.containerPageSettings = this.ContainerPageSettingsFinal();
            this.ContainerPageChangeEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event handler to open link in EULA
        /// </summary>
        /// <param name="sender">[CLSCompliant(false)] [Own(Ownership.Lent)] [Placed(Placement.In,State.Default,Ownership.Lent)] The sender.</param>
        /// <param name="e">[Own(Ownership.Lent)] [Placed(Placement.In,State.Default,Ownership.Lent)] Event Context.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private void RichTextBoxEULA_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                // The link text is handed to the shell, which opens it with its default handler.
                // Any failure is logged and swallowed so a bad link does not break the page.
                Process.Start(e.LinkText);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError("Opening Link out of Eula caused an exception.", ex);
            }
        }

        /// <summary>
        /// The background doWork gets used for loading the EULA.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Encoding.Default is the system ANSI code page. Because byte-order-mark detection
                // is on, a file with a UTF-8 or UTF-16 BOM is read in that encoding instead.
                using (StreamReader sr = new StreamReader(this.eulaSource, Encoding.Default, true))
                {
                    // This runs on the worker thread and only writes the field. The control is
                    // updated in RunWorkerCompleted.
                    this.eulaContent = sr.ReadToEnd();
                }
            }
            catch
            {
                // Any read failure puts the translated load-failed message in place of the
                // content. It is later shown as plain text.
                this.eulaContent = this.LocaleManager.GetBestTranslation("EULAFileLoadFailed.Text");
            }
        }

        /// <summary>
        /// Assigns loaded text to the ritchTextBox.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The checkbox is enabled once loading has ended, whether or not it succeeded.
            this.cbAccept.Enabled = true;
            // Only content that starts with the RTF header is assigned as RTF, because
            // RichTextBox.Rtf throws ArgumentException on text that is not valid RTF. Plain-text
            // EULAs and error messages go to Text.
            if (this.eulaContent != null && this.eulaContent.StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                this.richTextBoxEULA.Rtf = this.eulaContent;
            }
            else
            {
                this.richTextBoxEULA.Text = this.eulaContent;
            }

            // After loading, Back, Cancel and proceed are enabled, while Next follows the
            // acceptance state.
            this.containerPageSettings = this.ContainerPageSettingsFinal();
            this.ContainerPageChangeEvent?.Invoke(this, EventArgs.Empty);
        }

        private static ContainerPageSettings ContainerPageSettingsInitial()
        {
            return new ContainerPageSettings
            {
                EnableNextPageButton = false,
                ButtonNextFunction = EButtonFunction.Next,
                EnablePreviousPageButton = false,
                EnableProceedToInstallationPageButton = false,
                EnableCancelButton = false,
            };
        }

        private ContainerPageSettings ContainerPageSettingsFinal()
        {
            return new ContainerPageSettings
            {
                EnableNextPageButton = InternalGlobalVariables.EulaAccepted,
                ButtonNextFunction = EButtonFunction.Next,
                EnablePreviousPageButton = true,
                EnableProceedToInstallationPageButton = true,
                EnableCancelButton = true,
            };
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EulaPage));
            this.richTextBoxEULA = new System.Windows.Forms.RichTextBox();
            this.cbAccept = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // richTextBoxEULA
            // 
            resources.ApplyResources(this.richTextBoxEULA, "richTextBoxEULA");
            this.richTextBoxEULA.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxEULA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxEULA.Name = "richTextBoxEULA";
            this.richTextBoxEULA.ReadOnly = true;
            this.richTextBoxEULA.Multiline = true;
            this.richTextBoxEULA.WordWrap = true;
            this.richTextBoxEULA.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.RichTextBoxEULA_LinkClicked);
            // 
            // cbAccept
            // 
            resources.ApplyResources(this.cbAccept, "cbAccept");
            this.cbAccept.Name = "cbAccept";
            this.cbAccept.UseVisualStyleBackColor = true;
            this.cbAccept.CheckedChanged += new System.EventHandler(this.CbAccept_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            // 
            // EulaPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.richTextBoxEULA);
            this.Controls.Add(this.cbAccept);
            this.Controls.Add(this.label1);
            this.Name = "EulaPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
