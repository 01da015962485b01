/*
 * Shows a topmost, fixed-size dialog that asks the user to confirm cancelling, with localized
 * texts. The constructor builds the controls and sets the button captions. The Load handler then
 * fills in the title from the product name and version label, and the message text. Yes closes the
 * dialog with DialogResult.Cancel and No with DialogResult.Abort, so Cancel, not Yes, is the
 * result that means the user confirmed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public class CancelConfirm : Form
    {
        public IGlobalVariables GlobalVariables { get; internal set; }
        ILocaleManager localeManager;
        private IContainer components;
        private Button mButtonYes;
        private Button mButtonNo;
        private Label mConfirmCancelMessage;

        public CancelConfirm()
        {
            InitializeComponent();
            // Texts are looked up through a locale manager created for SetupForm's type, not for
            // this form's type.
            localeManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(SetupForm));
            mButtonYes.Text = localeManager
                .GetBestTranslation(key: "ButtonYes.Text");
            mButtonNo.Text = localeManager
                 .GetBestTranslation(key: "ButtonNo.Text");
        }
        /// <summary>
        /// CancelConfirm_Load method
        /// </summary>
        private void CancelConfirm_Load(object sender, EventArgs e)
        {
            IGlobalVariables globalVariables = BootstrapperLogic.Instance.GlobalVariables;

            // The translated title is a format string that receives the name and version label.
            // Trim removes outer spaces, such as the one left when the version label is empty and
            // the placeholder ends the title.
            Text = string.Format(CultureInfo.CurrentCulture, localeManager
                .GetBestTranslation(key: "Title.Text"), globalVariables.ProductName
                  + " " + globalVariables.ProductVersionLabel).Trim();
            mConfirmCancelMessage.Text = localeManager
                 .GetBestTranslation(key: "ConfirmCancelMessage.Text");
        }
        /// <summary>
        /// ButtonYes_Click method
        /// </summary>
        private void ButtonYes_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// ButtonNo_Click Method
        /// </summary>
        private void ButtonNo_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CancelConfirm));
            mButtonYes = new Button();
            mButtonNo = new Button();
            mConfirmCancelMessage = new Label();
            SuspendLayout();
            //
            // mButtonYes
            //
            resources.ApplyResources(mButtonYes, "mButtonYes");
            mButtonYes.Name = "mButtonYes";
            mButtonYes.UseVisualStyleBackColor = true;
            mButtonYes.Click += new EventHandler(ButtonYes_Click);
            //
            // mButtonNo
            //
            resources.ApplyResources(mButtonNo, "mButtonNo");
            mButtonNo.Name = "mButtonNo";
            mButtonNo.UseVisualStyleBackColor = true;
            mButtonNo.Click += new EventHandler(ButtonNo_Click);
            //
            // mConfirmCancelMessage
            //
            resources.ApplyResources(mConfirmCancelMessage, "mConfirmCancelMessage");
            mConfirmCancelMessage.Name = "mConfirmCancelMessage";
            //
            // CancelConfirm
            //
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ControlBox = false;
            Controls.Add(mConfirmCancelMessage);
            Controls.Add(mButtonNo);
            Controls.Add(mButtonYes);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CancelConfirm";
            TopMost = true;
            Load += new EventHandler(CancelConfirm_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
