/*
 * Shows a wait window with a marquee progress bar, a read-only message box and a Cancel button;
 * callers set title and text through ChangeText, can turn cancelling off with DisableCancel, and
 * learn of a Cancel click through the Canceled event.
 */
namespace Dorsavel.HWConfiguration.Framework.Internal
{
    using System;
    using System.Windows.Forms;

    public class LongOperationDialogForm : System.Windows.Forms.Form
    {
        private const int CP_NOCLOSE_BUTTON = 0x200;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ProgressBar progressBar1;

        private System.Windows.Forms.TextBox dialogText;

        private System.Windows.Forms.Button cancelButton;

        public delegate void WaitDialogEventHandler();
        
        /// <summary>
        /// Raised only from the Cancel button's click handler, so it cannot fire after
        /// DisableCancel.
        /// </summary>
        public event WaitDialogEventHandler Canceled;

        /// <summary>
        /// Initializes the LongOperationDialogForm.
        /// </summary>
        public LongOperationDialogForm()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, which creates the button, and replaces its
            // placeholder caption with the localized text.
            cancelButton.Text = OHIConfigFramework.Cancel;
        }

        /// <summary>
        /// change the text of the dialog
        /// </summary>
        /// <param name="Title">title of window</param>
        /// <param name="Message">message text of window</param>
        public void ChangeText(string Title, string Message)
        {
            this.Text = Title;
            dialogText.Text = Message;
        }

        public void DisableCancel()
        {
            // Removing the control box also hides the title-bar close box, so with the button
            // disabled the dialog shows no control for cancelling.
            this.ControlBox = false;
            cancelButton.Enabled = false;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Skipped when nobody subscribed; invoking a null delegate would throw.
            if (Canceled != null)
            {
                Canceled();
            }
        }

        private void WaitWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int CS_NOCLOSE = 0x200;  // Class Style
                CreateParams cp = base.CreateParams;
                // The OR keeps the base class styles and only adds the no-close flag.
                cp.ClassStyle = cp.ClassStyle | CS_NOCLOSE;  // disallow the close button
                return cp;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.dialogText = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 162);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(0);
            this.progressBar1.MarqueeAnimationSpeed = 10;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(500, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            this.progressBar1.UseWaitCursor = true;
            // 
            // dialogText
            // 
            this.dialogText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dialogText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dialogText.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.dialogText.Location = new System.Drawing.Point(12, 12);
            this.dialogText.Multiline = true;
            this.dialogText.Name = "dialogText";
            this.dialogText.ReadOnly = true;
            this.dialogText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dialogText.Size = new System.Drawing.Size(500, 139);
            this.dialogText.TabIndex = 2;
            this.dialogText.TabStop = false;
            this.dialogText.Text = "no text available";
            this.dialogText.UseWaitCursor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(427, 192);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(85, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "_Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.UseWaitCursor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // LongOperationDialogForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(524, 227);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.dialogText);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "LongOperationDialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Title";
            this.UseWaitCursor = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WaitWindow_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
