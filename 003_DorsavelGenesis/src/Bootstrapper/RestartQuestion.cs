/*
 * Asks the user how to handle a restart that the install requires, and stores the answer in the
 * shared global variables. The constructor sets the localized option texts and fills the delay
 * list. If a configured delay is greater than 1, that delay becomes the default entry. The manual
 * option is disabled when an immediate restart is required. On load, the title and message are set
 * from translated keys. Clicking OK, or closing the form, writes the chosen delay into
 * RestartDelayTime (0 for now, the selected entry for later) and sets DialogResult; the manual
 * option returns Cancel and leaves the delay unchanged.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// Diplays the restart question if a restart is needed after the installing
    /// </summary>
    public class RestartQuestion : Form
    {
        /// <summary>
        /// The locale manager
        /// </summary>
        private readonly ILocaleManager localeManager;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private RadioButton radioButtonRestartNow;

        private RadioButton radioButtonRestartLater;

        /// <summary>
        /// Read-only, borderless message box; its text is set in the Load handler from a key built
        /// from the operation mode.
        /// </summary>
        private TextBox mRestartQuestionMessage;

        private Button mButtonOK;

        /// <summary>
        /// Drop-down list of delay values; it is enabled only while the Later option is checked.
        /// </summary>
        private ComboBox cbRestartDuration;

        private TextBox tbMinutes;

        private Panel pnlRadioButton;

        private RadioButton radioButtonRestartManual;

        /// <summary>
        /// Initializes a new instance of the <see cref="RestartQuestion"/> class.
        /// </summary>
        public RestartQuestion()
        {
            this.InitializeComponent();

            // The locale manager is created for the SetupForm type, so all translation keys in
            // this form are resolved through that manager.
            this.localeManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(SetupForm));
            this.radioButtonRestartNow.Text = this.localeManager.GetBestTranslation("ButtonRestartNow.Text");
            this.radioButtonRestartLater.Text = this.localeManager.GetBestTranslation("ButtonRestartLater.Text");
            this.radioButtonRestartManual.Text = this.localeManager.GetBestTranslation("ButtonRestartManual.Text");
            // The list starts disabled because Now is the designer's default checked option;
            // RestartLater_CheckedChanged enables it.
            this.cbRestartDuration.Enabled = false;
            // A configured delay above 1 is added first, so index 0 picks it as the default. For
            // example, a delay of 30 gives the items 30, 1, 10, 20, …, 180, and 30 appears twice.
            if (BootstrapperLogic.Instance.GlobalVariables.RestartDelayTime > 1)
            {
                this.cbRestartDuration.Items.Add(BootstrapperLogic.Instance.GlobalVariables.RestartDelayTime);
                this.radioButtonRestartLater.Select();
            }

            this.cbRestartDuration.Items.Add(1);

            // Adds 18 values from 10 to 180 in steps of 10, after the fixed value 1.
            for (int restartDurationTime = 10; restartDurationTime <= 180; restartDurationTime += 10)
            {
                this.cbRestartDuration.Items.Add(restartDurationTime);
            }

            this.cbRestartDuration.SelectedIndex = 0;

            // When an immediate restart is required, the user can choose only Now or Later.
            if (BootstrapperLogic.Instance.GlobalVariables.RestartNeededImmediately)
            {
                this.radioButtonRestartManual.Enabled = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the Load event of the RestartQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RestartQuestion_Load(object sender, EventArgs e)
        {
            var globalVariables = BootstrapperLogic.Instance.GlobalVariables;
            // The translated title is a format string whose {0} receives the product name and XY
            // version joined by a space.
            this.Text = string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                this.localeManager.GetBestTranslation("RestartQuestionDialogTitle.Text"),
                globalVariables.ProductName + " " + globalVariables.ProductXYVersion);
            // The key is built from the mode text; for example, OperationMode Install gives
            // "RestartNeededMessageForInstall.Text".
            this.mRestartQuestionMessage.Text = this.localeManager.GetBestTranslation(string.Format(System.Globalization.CultureInfo.InvariantCulture, "RestartNeededMessageFor{0}.Text", GetModeText()));
        }

        /// <summary>
        /// Handles the Click event of the ButtonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Manual returns Cancel and leaves RestartDelayTime untouched, so the caller keeps
            // whatever delay was configured.
            if (this.radioButtonRestartManual.Checked)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            if (this.radioButtonRestartNow.Checked)
            {
                BootstrapperLogic.Instance.GlobalVariables.RestartDelayTime = 0;
            }

            if (this.radioButtonRestartLater.Checked)
            {
                // The selected item is a boxed int from the list, converted back with the
                // invariant culture.
                BootstrapperLogic.Instance.GlobalVariables.RestartDelayTime = Convert.ToInt32(this.cbRestartDuration.SelectedItem, System.Globalization.CultureInfo.InvariantCulture);
            }

            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the RestartLater control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RestartLater_CheckedChanged(object sender, EventArgs e)
        {
            this.cbRestartDuration.Enabled = this.radioButtonRestartLater.Checked;
        }

        /// <summary>
        /// Gets the Operation Mode
        /// </summary>
        private static string GetModeText()
        {
            // Uses the operation mode's name, except in Maintenance mode with an action other than
            // None, where the action's name is used instead.
            var modeText = BootstrapperLogic.Instance.GlobalVariables.OperationMode.ToString();
            if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance && BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
            {
                modeText = BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction.ToString();
            }

            return modeText;
        }

        /// <summary>
        /// Handles the FormClosed event of the RestartQuestion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosedEventArgs"/> instance containing the event data.</param>
        private void RestartQuestion_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form by any path applies the current selection exactly as the OK button
            // does.
            this.ButtonOK_Click(null, null);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RestartQuestion));
            this.radioButtonRestartNow = new RadioButton();
            this.radioButtonRestartLater = new RadioButton();
            this.mRestartQuestionMessage = new TextBox();
            this.mButtonOK = new Button();
            this.cbRestartDuration = new ComboBox();
            this.tbMinutes = new TextBox();
            this.pnlRadioButton = new Panel();
            this.radioButtonRestartManual = new RadioButton();
            this.pnlRadioButton.SuspendLayout();
            this.SuspendLayout();

            // radioButtonRestartNow
            resources.ApplyResources(this.radioButtonRestartNow, "radioButtonRestartNow");
            this.radioButtonRestartNow.Checked = true;
            this.radioButtonRestartNow.Name = "radioButtonRestartNow";
            this.radioButtonRestartNow.TabStop = true;
            this.radioButtonRestartNow.UseVisualStyleBackColor = true;

            // radioButtonRestartLater
            resources.ApplyResources(this.radioButtonRestartLater, "radioButtonRestartLater");
            this.radioButtonRestartLater.Name = "radioButtonRestartLater";
            this.radioButtonRestartLater.UseVisualStyleBackColor = true;
            this.radioButtonRestartLater.CheckedChanged += new EventHandler(this.RestartLater_CheckedChanged);

            // mRestartQuestionMessage
            this.mRestartQuestionMessage.BackColor = SystemColors.Control;
            this.mRestartQuestionMessage.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.mRestartQuestionMessage, "mRestartQuestionMessage");
            this.mRestartQuestionMessage.Name = "mRestartQuestionMessage";
            this.mRestartQuestionMessage.ReadOnly = true;
            this.mRestartQuestionMessage.TabStop = false;

            // mButtonOK
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            this.mButtonOK.Click += new EventHandler(this.ButtonOK_Click);

            // cbRestartDuration
            this.cbRestartDuration.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRestartDuration.FormattingEnabled = true;
            resources.ApplyResources(this.cbRestartDuration, "cbRestartDuration");
            this.cbRestartDuration.Name = "cbRestartDuration";

            // tbMinutes
            this.tbMinutes.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.tbMinutes, "tbMinutes");
            this.tbMinutes.Name = "tbMinutes";
            this.tbMinutes.ReadOnly = true;
            this.tbMinutes.TabStop = false;

            // pnlRadioButton
            this.pnlRadioButton.Controls.Add(this.radioButtonRestartManual);
            this.pnlRadioButton.Controls.Add(this.radioButtonRestartNow);
            this.pnlRadioButton.Controls.Add(this.radioButtonRestartLater);
            resources.ApplyResources(this.pnlRadioButton, "pnlRadioButton");
            this.pnlRadioButton.Name = "pnlRadioButton";

            // radioButtonRestartManual
            resources.ApplyResources(this.radioButtonRestartManual, "radioButtonRestartManual");
            this.radioButtonRestartManual.Name = "radioButtonRestartManual";
            this.radioButtonRestartManual.TabStop = true;
            this.radioButtonRestartManual.UseVisualStyleBackColor = true;

            // RestartQuestion
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.pnlRadioButton);
            this.Controls.Add(this.tbMinutes);
            this.Controls.Add(this.cbRestartDuration);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mRestartQuestionMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RestartQuestion";
            this.TopMost = true;
            this.FormClosed += new FormClosedEventHandler(this.RestartQuestion_FormClosed);
            this.Load += new EventHandler(this.RestartQuestion_Load);
            this.pnlRadioButton.ResumeLayout(false);
            this.pnlRadioButton.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
