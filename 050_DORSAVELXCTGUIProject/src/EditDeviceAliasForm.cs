/*
 * A modal dialog for entering a device alias, which returns OK only once the text passes
 * DataValidation.ValidateDeviceAlias. The constructor builds the controls, then loads the captions
 * from the resource service. In the alias box, a typed '%' and Ctrl+V are swallowed with a beep. A
 * validation failure shows an error MessageForm and leaves the dialog open. Callers can preset
 * Alias, show the dialog through IEditDeviceAliasForm, and read Alias afterwards.
 */
using System;
using System.Windows.Forms;
using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Provides a window for user to set alias to device.
    /// </summary>
    public class EditDeviceAliasForm : Form, IEditDeviceAliasForm
    {
        #region Constructor & Destructor
        /// <summary>
        /// Creates a new instance of EditDeviceAliasForm.
        /// </summary>
        public EditDeviceAliasForm()
        {
            // Must come first, because it creates the labels given text below; assigning their
            // Text before this call would throw a NullReferenceException.
            this.InitializeComponent();

            this.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Alias.Caption");
            this.m_pLabelPrompt.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Alias.Prompt");
            this.m_plabelAlias.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Alias.Alias");
        }
        #endregion

        #region {} Properties
        /// <summary>
        /// Gets or sets the device's alias.
        /// </summary>
        public String Alias
        {
            // Reads the text box live, so after Cancel it still returns whatever the user typed.
            get { return this.m_pTextBoxAlias.Text; }
            set { this.m_pTextBoxAlias.Text = value; }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// When "OK" button clicked.
        /// </summary>
        private void OnButtonOkClick(Object sender, EventArgs e)
        {
            try
            {
                // Throws on an invalid alias, which skips the two lines setting OK and closing the
                // form.
                DataValidation.ValidateDeviceAlias(this.Alias);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch(Exception ex)
            {
                // The dialog is not closed here, so the user can correct the alias and press OK
                // again.
                String caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Alias.Failed");
                MessageForm dialog = new MessageForm();
                dialog.ShowDialog(caption, caption, ex.Message, ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error"), MessageBoxButtons.OK);    
            }
        }

        /// <summary>
        /// When cancel button clicked.
        /// </summary>
        private void OnButtonCancelClick(Object sender, EventArgs e)
        {
            // Escape also reaches this handler, because the designer makes this button the form's
            // CancelButton.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// When form shown, set initial focus.
        /// </summary>
        private void EditDeviceAliasForm_Shown(Object sender, EventArgs e)
        {
            this.m_pTextBoxAlias.Focus();
            // Selecting the whole text lets a preset alias be replaced by simply typing.
            this.m_pTextBoxAlias.SelectAll();
        }

        /// <summary>
        /// Alias cannot contain '%'.
        /// </summary>
        /// <param name="sender"> Where event occured </param>
        /// <param name="e"> The actual event </param>
        ///
        private void m_pTextBoxAlias_KeyPress(Object sender, KeyPressEventArgs e)
        {
          // Marking the key handled keeps the character out of the text box; text assigned through
          // Alias is not filtered.
          if (e.KeyChar == '%')
          {
            e.Handled = true;
            System.Media.SystemSounds.Beep.Play();
          }
        }

        /// <summary>
        /// Handle ctrl+v paste into alias box
        /// </summary>
        /// <param name="sender"> Where event occured </param>
        /// <param name="e"> The actual event </param>
        ///
        private void m_pTextBoxAlias_KeyDown(object sender, KeyEventArgs e)
        {
          // SuppressKeyPress stops the keystroke from reaching the text box, so the clipboard is
          // not pasted; other paste routes are not checked here.
          if (e.Control == true && e.KeyCode == Keys.V)
          {
            e.Handled = true;
            e.SuppressKeyPress = true;
            System.Media.SystemSounds.Beep.Play();
          }
        }
        #endregion

        #region Non-public Methods
        /// <summary>
        /// Clean resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pPanelButtons = new System.Windows.Forms.Panel();
            this.m_pButtonOK = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pDivider1 = new System.Windows.Forms.Label();
            this.m_pTextBoxAlias = new System.Windows.Forms.TextBox();
            this.m_plabelAlias = new System.Windows.Forms.Label();
            this.m_pLabelPrompt = new System.Windows.Forms.Label();
            this.m_pFlowLayoutButtons = new Syncfusion.Windows.Forms.Tools.FlowLayout(this.components);
            this.m_pPanelButtons.SuspendLayout();
            this.m_pPanelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pFlowLayoutButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pPanelButtons
            // 
            this.m_pPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelButtons.Controls.Add(this.m_pButtonOK);
            this.m_pPanelButtons.Controls.Add(this.m_pButtonCancel);
            this.m_pPanelButtons.Location = new System.Drawing.Point(12, 102);
            this.m_pPanelButtons.Name = "m_pPanelButtons";
            this.m_pPanelButtons.Size = new System.Drawing.Size(278, 27);
            this.m_pPanelButtons.TabIndex = 0;
            // 
            // m_pButtonOK
            // 
            this.m_pButtonOK.Location = new System.Drawing.Point(61, 0);
            this.m_pButtonOK.Name = "m_pButtonOK";
            this.m_pButtonOK.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonOK.TabIndex = 2;
            this.m_pButtonOK.Text = "&OK";
            this.m_pButtonOK.UseVisualStyleBackColor = true;
            this.m_pButtonOK.Click += new System.EventHandler(this.OnButtonOkClick);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(141, 0);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.TabIndex = 3;
            this.m_pButtonCancel.Text = "&Cancel";
            this.m_pButtonCancel.UseVisualStyleBackColor = true;
            this.m_pButtonCancel.Click += new System.EventHandler(this.OnButtonCancelClick);
            // 
            // m_pPanelTop
            // 
            this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTop.BackColor = System.Drawing.SystemColors.Control;
            this.m_pPanelTop.Controls.Add(this.m_pDivider1);
            this.m_pPanelTop.Controls.Add(this.m_pTextBoxAlias);
            this.m_pPanelTop.Controls.Add(this.m_plabelAlias);
            this.m_pPanelTop.Controls.Add(this.m_pLabelPrompt);
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(302, 96);
            this.m_pPanelTop.TabIndex = 1;
            // 
            // m_pDivider1
            // 
            this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pDivider1.Location = new System.Drawing.Point(0, 94);
            this.m_pDivider1.Name = "m_pDivider1";
            this.m_pDivider1.Size = new System.Drawing.Size(302, 2);
            this.m_pDivider1.TabIndex = 3;
            // 
            // m_pTextBoxAlias
            // 
            this.m_pTextBoxAlias.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxAlias.Location = new System.Drawing.Point(63, 56);
            this.m_pTextBoxAlias.Name = "m_pTextBoxAlias";
            this.m_pTextBoxAlias.Size = new System.Drawing.Size(225, 20);
            this.m_pTextBoxAlias.TabIndex = 1;
            this.m_pTextBoxAlias.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_pTextBoxAlias_KeyDown);
            this.m_pTextBoxAlias.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_pTextBoxAlias_KeyPress);
            // 
            // m_plabelAlias
            // 
            this.m_plabelAlias.AutoSize = true;
            this.m_plabelAlias.Location = new System.Drawing.Point(12, 59);
            this.m_plabelAlias.Name = "m_plabelAlias";
            this.m_plabelAlias.Size = new System.Drawing.Size(29, 13);
            this.m_plabelAlias.TabIndex = 0;
            this.m_plabelAlias.Text = "label";
            // 
            // m_pLabelPrompt
            // 
            this.m_pLabelPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelPrompt.Location = new System.Drawing.Point(10, 11);
            this.m_pLabelPrompt.Name = "m_pLabelPrompt";
            this.m_pLabelPrompt.Size = new System.Drawing.Size(279, 42);
            this.m_pLabelPrompt.TabIndex = 0;
            this.m_pLabelPrompt.Text = "label";
            // 
            // m_pFlowLayoutButtons
            // 
            this.m_pFlowLayoutButtons.ContainerControl = this.m_pPanelButtons;
            // 
            // EditDeviceAliasForm
            // 
            this.AcceptButton = this.m_pButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(302, 141);
            this.Controls.Add(this.m_pPanelButtons);
            this.Controls.Add(this.m_pPanelTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(200, 165);
            this.Name = "EditDeviceAliasForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Title";
            this.Shown += new System.EventHandler(this.EditDeviceAliasForm_Shown);
            this.m_pPanelButtons.ResumeLayout(false);
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pFlowLayoutButtons)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Interface Implementations
        /// <summary>
        /// An explicit interface implementation, so code holding only IEditDeviceAliasForm can show
        /// the form modally; it forwards to Form.ShowDialog.
        /// </summary>
        DialogResult IEditDeviceAliasForm.ShowDialog()
        {
            return this.ShowDialog();
        }
        #endregion

        #region {} Variables
        /// <summary>
        /// Owns the designer's non-control components, such as the button FlowLayout, and is
        /// disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel m_pPanelButtons;
        private Button m_pButtonOK;
        private Button m_pButtonCancel;
        private Panel m_pPanelTop;
        private TextBox m_pTextBoxAlias;
        private Label m_plabelAlias;
        private Label m_pLabelPrompt;
        private Syncfusion.Windows.Forms.Tools.FlowLayout m_pFlowLayoutButtons;
        private Label m_pDivider1;
        #endregion    

    }
}
