/*
 * A row of message-box style buttons for a host form: a MessageBoxButtons value picks which of the
 * seven buttons are visible and which become the form's Accept and Cancel buttons, and a click
 * stores the matching DialogResult on the form and closes it. Both the Buttons and WinForm setters
 * rerun UpdateButtons, so they can be assigned in either order. Until a form is assigned, only
 * visibility changes and clicks do nothing. Button captions come from the resource service at
 * construction. EnableButton greys out single buttons by their DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
    public class ButtonsControl : UserControl
    {
        /// <summary>
        /// Which button set UpdateButtons shows; after InitializeCustom it holds the enum's zero
        /// value, MessageBoxButtons.OK, until Buttons is assigned.
        /// </summary>
        protected MessageBoxButtons m_pButtons;
        /// <summary>
        /// Host form that receives the AcceptButton and CancelButton assignments and the clicked
        /// result; null until WinForm is set, and every use checks for null first.
        /// </summary>
        protected Form m_pWinForm;

        private IContainer components;

        private Button m_pButtonOk;
        private Button m_pButtonYes;
        private Button m_pButtonNo;
        private Button m_pButtonAbort;
        private Button m_pButtonRetry;
        private Button m_pButtonIgnore;
        private Button m_pButtonCancel;

        /// <summary>
        /// Created on the components container and given this control as ContainerControl in
        /// InitializeComponent, so it arranges the buttons and is disposed together with
        /// components.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.FlowLayout m_pFlowLayoutButtons;

        public ButtonsControl()
        {
            // InitializeComponent must run first because InitializeCustom writes to the buttons it
            // creates.
            InitializeComponent();
            InitializeCustom();
        }


        protected void InitializeCustom()
        {
            m_pWinForm = null;
            // new MessageBoxButtons() is the enum's zero value, MessageBoxButtons.OK, so a fresh
            // control shows only the OK button.
            m_pButtons = new MessageBoxButtons();

            // Any exception from the resource service is swallowed, and the assignments after the
            // failing one are skipped: a failure on the Retry key leaves Retry, Ignore, Yes, No
            // and Cancel with their designer texts while OK and Abort keep the loaded ones.
            try
            {
                m_pButtonOk.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.OK");
                m_pButtonAbort.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Abort");
                m_pButtonRetry.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Retry");
                m_pButtonIgnore.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Ignore");
                m_pButtonYes.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Yes");
                m_pButtonNo.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.No");
                m_pButtonCancel.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Cancel");
            }
            catch (Exception)
            {
            }

            // Applies the default single-OK layout; with no form assigned yet, only visibility is
            // set.
            UpdateButtons();
        }


        #region Properties

        public Form WinForm
        {
            set
            {
                m_pWinForm = value;
                UpdateButtons();
            }
        }


        public MessageBoxButtons Buttons
        {
            set
            {
                m_pButtons = value;
                UpdateButtons();
            }
        }


        #endregion

        /// <summary>
        /// Maps a DialogResult to its button and sets Enabled; None and any value without a button
        /// fall to the default branch and change nothing. Enabled is separate from the visibility
        /// UpdateButtons sets, so a hidden button can be disabled ahead of a Buttons change and
        /// stays disabled when shown.
        /// </summary>
        public void EnableButton(DialogResult button, bool enabled)
        {
            switch (button)
            {
                case DialogResult.OK:
                    m_pButtonOk.Enabled = enabled;
                    break;
                case DialogResult.Cancel:
                    m_pButtonCancel.Enabled = enabled;
                    break;
                case DialogResult.Retry:
                    m_pButtonRetry.Enabled = enabled;
                    break;
                case DialogResult.No:
                    m_pButtonNo.Enabled = enabled;
                    break;
                case DialogResult.Ignore:
                    m_pButtonIgnore.Enabled = enabled;
                    break;
                case DialogResult.Abort:
                    m_pButtonAbort.Enabled = enabled;
                    break;
                case DialogResult.Yes:
                    m_pButtonYes.Enabled = enabled;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each case sets all seven Visible flags, so switching sets never leaves a button from the
        /// previous set showing. The form's AcceptButton answers Enter and CancelButton answers
        /// Escape; with OK alone both point at OK, so Escape also yields DialogResult.OK.
        /// </summary>
        protected void UpdateButtons()
        {
            switch (m_pButtons)
            {
                case MessageBoxButtons.OK:
                    m_pButtonOk.Visible = true;
                    m_pButtonAbort.Visible = false;
                    m_pButtonRetry.Visible = false;
                    m_pButtonIgnore.Visible = false;
                    m_pButtonYes.Visible = false;
                    m_pButtonNo.Visible = false;
                    m_pButtonCancel.Visible = false;

                    if (m_pWinForm != null)
                    {
                        m_pWinForm.AcceptButton = m_pButtonOk;
                        m_pWinForm.CancelButton = m_pButtonOk;
                    }

                    break;

                case MessageBoxButtons.OKCancel:
                    m_pButtonOk.Visible = true;
                    m_pButtonAbort.Visible = false;
                    m_pButtonRetry.Visible = false;
                    m_pButtonIgnore.Visible = false;
                    m_pButtonYes.Visible = false;
                    m_pButtonNo.Visible = false;
                    m_pButtonCancel.Visible = true;

                    if (m_pWinForm != null)
                    {
                        m_pWinForm.AcceptButton = m_pButtonOk;
                        m_pWinForm.CancelButton = m_pButtonCancel;
                    }

                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    m_pButtonOk.Visible = false;
                    m_pButtonAbort.Visible = true;
                    m_pButtonRetry.Visible = true;
                    m_pButtonIgnore.Visible = true;
                    m_pButtonYes.Visible = false;
                    m_pButtonNo.Visible = false;
                    m_pButtonCancel.Visible = false;

                    if (m_pWinForm != null)
                    {
                        // No button is the default here, so neither Enter nor Escape triggers
                        // Abort, Retry or Ignore.
                        m_pWinForm.AcceptButton = null;
                        m_pWinForm.CancelButton = null;
                    }

                    break;

                case MessageBoxButtons.RetryCancel:
                    m_pButtonOk.Visible = false;
                    m_pButtonAbort.Visible = false;
                    m_pButtonRetry.Visible = true;
                    m_pButtonIgnore.Visible = false;
                    m_pButtonYes.Visible = false;
                    m_pButtonNo.Visible = false;
                    m_pButtonCancel.Visible = true;

                    if (m_pWinForm != null)
                    {
                        m_pWinForm.AcceptButton = m_pButtonRetry;
                        m_pWinForm.CancelButton = m_pButtonCancel;
                    }

                    break;

                case MessageBoxButtons.YesNo:
                    m_pButtonOk.Visible = false;
                    m_pButtonAbort.Visible = false;
                    m_pButtonRetry.Visible = false;
                    m_pButtonIgnore.Visible = false;
                    m_pButtonYes.Visible = true;
                    m_pButtonNo.Visible = true;
                    m_pButtonCancel.Visible = false;

                    if (m_pWinForm != null)
                    {
                        m_pWinForm.AcceptButton = m_pButtonYes;
                        m_pWinForm.CancelButton = m_pButtonCancel;
                    }

                    break;

                case MessageBoxButtons.YesNoCancel:
                    m_pButtonOk.Visible = false;
                    m_pButtonAbort.Visible = false;
                    m_pButtonRetry.Visible = false;
                    m_pButtonIgnore.Visible = false;
                    m_pButtonYes.Visible = true;
                    m_pButtonNo.Visible = true;
                    m_pButtonCancel.Visible = true;

                    if (m_pWinForm != null)
                    {
                        m_pWinForm.AcceptButton = m_pButtonYes;
                        m_pWinForm.CancelButton = m_pButtonCancel;
                    }

                    break;

                // Values not named above get the same single-OK layout as MessageBoxButtons.OK.
                default:
                    m_pButtonOk.Visible = true;
                    m_pButtonAbort.Visible = false;
                    m_pButtonRetry.Visible = false;
                    m_pButtonIgnore.Visible = false;
                    m_pButtonYes.Visible = false;
                    m_pButtonNo.Visible = false;
                    m_pButtonCancel.Visible = false;

                    if (m_pWinForm != null)
                    {
                        m_pWinForm.AcceptButton = m_pButtonOk;
                        m_pWinForm.CancelButton = m_pButtonOk;
                    }

                    break;
            }
        }


        /// <summary>
        /// Stores the result on the form before closing so the code that showed it can read
        /// DialogResult.OK afterwards; the other click handlers follow the same pattern with their
        /// own result. Without a form the click has no effect.
        /// </summary>
        private void OnButtonOkClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.OK;
                m_pWinForm.Close();
            }
        }


        private void OnButtonAbortClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.Abort;
                m_pWinForm.Close();
            }
        }


        private void OnButtonRetryClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.Retry;
                m_pWinForm.Close();
            }
        }


        private void OnButtonIgnoreClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.Ignore;
                m_pWinForm.Close();
            }
        }


        private void OnButtonYesClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.Yes;
                m_pWinForm.Close();
            }
        }


        private void OnButtonNoClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.No;
                m_pWinForm.Close();
            }
        }


        private void OnButtonCancelClick(object sender, EventArgs e)
        {
            if (m_pWinForm != null)
            {
                m_pWinForm.DialogResult = DialogResult.Cancel;
                m_pWinForm.Close();
            }
        }


        /// <summary>
        /// Disposing components also disposes the FlowLayout, which was created on that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The texts set here are fallbacks that InitializeCustom overwrites with resource strings;
        /// Cancel also carries DialogResult.Cancel and starts hidden until UpdateButtons runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pButtonOk = new System.Windows.Forms.Button();
            this.m_pButtonYes = new System.Windows.Forms.Button();
            this.m_pButtonNo = new System.Windows.Forms.Button();
            this.m_pButtonAbort = new System.Windows.Forms.Button();
            this.m_pButtonRetry = new System.Windows.Forms.Button();
            this.m_pButtonIgnore = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pFlowLayoutButtons = new Syncfusion.Windows.Forms.Tools.FlowLayout(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pFlowLayoutButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pButtonOk
            // 
            this.m_pButtonOk.Location = new System.Drawing.Point(102, 10);
            this.m_pButtonOk.Name = "m_pButtonOk";
            this.m_pButtonOk.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonOk.TabIndex = 6;
            this.m_pButtonOk.Text = "OK";
            this.m_pButtonOk.Click += new System.EventHandler(this.OnButtonOkClick);
            // 
            // m_pButtonYes
            // 
            this.m_pButtonYes.AutoSize = true;
            this.m_pButtonYes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pButtonYes.Location = new System.Drawing.Point(182, 10);
            this.m_pButtonYes.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_pButtonYes.Name = "m_pButtonYes";
            this.m_pButtonYes.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonYes.TabIndex = 5;
            this.m_pButtonYes.Text = "Yes";
            this.m_pButtonYes.UseVisualStyleBackColor = true;
            this.m_pButtonYes.Click += new System.EventHandler(this.OnButtonYesClick);
            // 
            // m_pButtonNo
            // 
            this.m_pButtonNo.AutoSize = true;
            this.m_pButtonNo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pButtonNo.Location = new System.Drawing.Point(262, 10);
            this.m_pButtonNo.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_pButtonNo.Name = "m_pButtonNo";
            this.m_pButtonNo.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonNo.TabIndex = 4;
            this.m_pButtonNo.Text = "No";
            this.m_pButtonNo.UseVisualStyleBackColor = true;
            this.m_pButtonNo.Click += new System.EventHandler(this.OnButtonNoClick);
            // 
            // m_pButtonAbort
            // 
            this.m_pButtonAbort.Location = new System.Drawing.Point(342, 10);
            this.m_pButtonAbort.Name = "m_pButtonAbort";
            this.m_pButtonAbort.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonAbort.TabIndex = 3;
            this.m_pButtonAbort.Text = "Abort";
            this.m_pButtonAbort.Click += new System.EventHandler(this.OnButtonAbortClick);
            // 
            // m_pButtonRetry
            // 
            this.m_pButtonRetry.Location = new System.Drawing.Point(422, 10);
            this.m_pButtonRetry.Name = "m_pButtonRetry";
            this.m_pButtonRetry.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonRetry.TabIndex = 2;
            this.m_pButtonRetry.Text = "Retry";
            this.m_pButtonRetry.Click += new System.EventHandler(this.OnButtonRetryClick);
            // 
            // m_pButtonIgnore
            // 
            this.m_pButtonIgnore.Location = new System.Drawing.Point(502, 10);
            this.m_pButtonIgnore.Name = "m_pButtonIgnore";
            this.m_pButtonIgnore.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonIgnore.TabIndex = 1;
            this.m_pButtonIgnore.Text = "Ignore";
            this.m_pButtonIgnore.Click += new System.EventHandler(this.OnButtonIgnoreClick);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.AutoSize = true;
            this.m_pButtonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(582, 10);
            this.m_pButtonCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.TabIndex = 0;
            this.m_pButtonCancel.Text = "Cancel";
            this.m_pButtonCancel.UseVisualStyleBackColor = true;
            this.m_pButtonCancel.Visible = false;
            this.m_pButtonCancel.Click += new System.EventHandler(this.OnButtonCancelClick);
            // 
            // m_pFlowLayoutButtons
            // 
            this.m_pFlowLayoutButtons.ContainerControl = this;
            this.m_pFlowLayoutButtons.TopMargin = 10;
            this.m_pFlowLayoutButtons.VGap = 10;
            // 
            // ButtonsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pButtonOk);
            this.Controls.Add(this.m_pButtonYes);
            this.Controls.Add(this.m_pButtonNo);
            this.Controls.Add(this.m_pButtonAbort);
            this.Controls.Add(this.m_pButtonRetry);
            this.Controls.Add(this.m_pButtonIgnore);
            this.Controls.Add(this.m_pButtonCancel);
            this.Name = "ButtonsControl";
            this.Size = new System.Drawing.Size(759, 43);
            ((System.ComponentModel.ISupportInitialize)(this.m_pFlowLayoutButtons)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
