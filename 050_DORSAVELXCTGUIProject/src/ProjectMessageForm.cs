/*
 * Modal message dialog: a message area with image, caption and text, a read-only panel showing a
 * project's name and file path, and a configurable row of buttons. The public message properties
 * forward to MessageControl and ButtonsControl. Each is guarded against a missing control and
 * falls back to null or an empty string. Assigning Project copies its name and path into the text
 * boxes, and the explicit IMessageForm members map Icon, ShowIcon and ShowDialog onto the Form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Displays a message.
    /// </summary>
    public class ProjectMessageForm : Form, IProjectMessageForm, IMessageForm, IProjectAssignment
    {
        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectMessageForm()
        {
            // Designer controls must exist before InitializeCustom wires the buttons control and
            // sets the label texts.
            InitializeComponent();

            // Do the custom initialization.
            InitializeCustom();
        }

        /// <summary>
        /// Custom initialization.
        /// </summary>
        private void InitializeCustom()
        {
            try
            {
                // The buttons control is given this form through WinForm before anything else is
                // configured.
                m_pButtonsControl.WinForm = this;

                m_pLabelName.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project");
                m_pLabelLocation.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Location");
            }
            catch (Exception exc)
            {
                // Errors while loading the label texts are logged, and the designer defaults
                // ("Project:", "Location:") remain.
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        #endregion

        #region IProjectAssignment Members

        /// <summary>
        /// The project.
        /// </summary>
        public IProject Project
        {
            get { return m_pProject; }
            set
            {
                m_pProject = value;
                // A null project is stored, but the text boxes keep whatever they showed before.
                if (m_pProject != null)
                {
                    m_pTextBoxName.Text = m_pProject.Name;
                    m_pTextBoxLocation.Text = m_pProject.FilePath;
                }
            }
        }

        #endregion

        #region Message properties

        /// <summary>
        /// Title.
        /// </summary>
        public string Title
        {
            // Title is the window caption, kept separate from Caption, which belongs to the
            // message control.
            get { return base.Text; }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Image.
        /// </summary>
        public Image Image
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Image;
                }
                // Falls back to null when the message control is absent; Caption and Message fall
                // back to an empty string instead.
                return null;
            }
            set
            {
                if (m_pMessageControl != null)
                {
                    m_pMessageControl.Image = value;
                }
            }
        }

        /// <summary>
        /// Caption.
        /// </summary>
        public string Caption
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Caption;
                }
                return "";
            }
            set
            {
                if (m_pMessageControl != null)
                {
                    m_pMessageControl.Caption = value;
                }
            }
        }

        /// <summary>
        /// Message.
        /// </summary>
        public string Message
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Message;
                }
                return "";
            }
            set
            {
                if (m_pMessageControl != null)
                {
                    m_pMessageControl.Message = value;
                }
            }
        }

        /// <summary>
        /// Buttons.
        /// </summary>
        public MessageBoxButtons Buttons
        {
            // Write-only; the button set is kept by the buttons control and is silently ignored if
            // that control is absent.
            set
            {
                if (m_pButtonsControl != null)
                {
                    m_pButtonsControl.Buttons = value;
                }
            }
        }

        /// <summary>
        /// Enables or disables a certain button.
        /// </summary>
        /// <param name="button">Button [MessageBoxResult]</param>
        /// <param name="enabled">Enabled [true] or disabled [false].</param>
        public void EnableButton(DialogResult button, bool enabled)
        {
            // Unlike the property setters, this call has no null check on the buttons control.
            m_pButtonsControl.EnableButton(button, enabled);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Designer components are disposed only on explicit disposal, before the base Form
            // cleans up.
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pMessageControl = new DORSAVEL.XCT.GUI.Project.MessageControl();
            this.m_pPanelBottom = new System.Windows.Forms.Panel();
            this.m_pLabelLocation = new System.Windows.Forms.Label();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pDivider2 = new System.Windows.Forms.Label();
            this.m_pDivider1 = new System.Windows.Forms.Label();
            this.m_pPanelButtons = new System.Windows.Forms.Panel();
            this.m_pButtonsControl = new DORSAVEL.XCT.GUI.Project.ButtonsControl();
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelBottom.SuspendLayout();
            this.m_pPanelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // m_pPanelTop
            //
            this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTop.Controls.Add(this.m_pMessageControl);
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(492, 150);
            this.m_pPanelTop.TabIndex = 2;
            //
            // m_pMessageControl
            //
            this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_pMessageControl.Caption = "";
            this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pMessageControl.Image = null;
            this.m_pMessageControl.Location = new System.Drawing.Point(0, 0);
            this.m_pMessageControl.Message = "";
            this.m_pMessageControl.Name = "m_pMessageControl";
            this.m_pMessageControl.Size = new System.Drawing.Size(492, 150);
            this.m_pMessageControl.TabIndex = 0;
            //
            // m_pPanelBottom
            //
            this.m_pPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelBottom.Controls.Add(this.m_pLabelLocation);
            this.m_pPanelBottom.Controls.Add(this.m_pLabelName);
            this.m_pPanelBottom.Controls.Add(this.m_pTextBoxLocation);
            this.m_pPanelBottom.Controls.Add(this.m_pTextBoxName);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider2);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider1);
            this.m_pPanelBottom.Location = new System.Drawing.Point(0, 150);
            this.m_pPanelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelBottom.Name = "m_pPanelBottom";
            this.m_pPanelBottom.Size = new System.Drawing.Size(492, 75);
            this.m_pPanelBottom.TabIndex = 0;
            //
            // m_pLabelLocation
            //
            this.m_pLabelLocation.AutoSize = true;
            this.m_pLabelLocation.Location = new System.Drawing.Point(12, 43);
            this.m_pLabelLocation.Name = "m_pLabelLocation";
            this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
            this.m_pLabelLocation.TabIndex = 3;
            this.m_pLabelLocation.Text = "Location:";
            //
            // m_pLabelName
            //
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(12, 17);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(43, 13);
            this.m_pLabelName.TabIndex = 1;
            this.m_pLabelName.Text = "Project:";
            //
            // m_pTextBoxLocation
            //
            this.m_pTextBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLocation.Location = new System.Drawing.Point(100, 40);
            this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
            this.m_pTextBoxLocation.ReadOnly = true;
            this.m_pTextBoxLocation.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxLocation.TabIndex = 4;
            this.m_pTextBoxLocation.TabStop = false;
            //
            // m_pTextBoxName
            //
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(100, 14);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.ReadOnly = true;
            this.m_pTextBoxName.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxName.TabIndex = 2;
            this.m_pTextBoxName.TabStop = false;
            //
            // m_pDivider2
            //
            this.m_pDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pDivider2.Location = new System.Drawing.Point(0, 73);
            this.m_pDivider2.Name = "m_pDivider2";
            this.m_pDivider2.Size = new System.Drawing.Size(492, 2);
            this.m_pDivider2.TabIndex = 5;
            //
            // m_pDivider1
            //
            this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pDivider1.Location = new System.Drawing.Point(0, 0);
            this.m_pDivider1.Name = "m_pDivider1";
            this.m_pDivider1.Size = new System.Drawing.Size(492, 2);
            this.m_pDivider1.TabIndex = 0;
            //
            // m_pPanelButtons
            //
            this.m_pPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelButtons.Controls.Add(this.m_pButtonsControl);
            this.m_pPanelButtons.Location = new System.Drawing.Point(9, 225);
            this.m_pPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelButtons.Name = "m_pPanelButtons";
            this.m_pPanelButtons.Size = new System.Drawing.Size(474, 43);
            this.m_pPanelButtons.TabIndex = 1;
            //
            // m_pButtonsControl
            //
            this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pButtonsControl.Location = new System.Drawing.Point(0, 0);
            this.m_pButtonsControl.Name = "m_pButtonsControl";
            this.m_pButtonsControl.Size = new System.Drawing.Size(474, 43);
            this.m_pButtonsControl.TabIndex = 0;
            //
            // ProjectMessageForm
            //
            this.ClientSize = new System.Drawing.Size(492, 277);
            this.Controls.Add(this.m_pPanelButtons);
            this.Controls.Add(this.m_pPanelBottom);
            this.Controls.Add(this.m_pPanelTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectMessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelBottom.ResumeLayout(false);
            this.m_pPanelBottom.PerformLayout();
            this.m_pPanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Implementation of IMessageForm

        /// <summary>
        /// Icon.
        /// </summary>
        Icon IMessageForm.Icon
        {
            // Maps straight onto Form.Icon. The designer sets ShowIcon to false, so an icon
            // assigned here shows only once ShowIcon is set to true.
            get { return base.Icon; }
            set { base.Icon = value; }
        }

        /// <summary>
        /// Show icon.
        /// </summary>
        bool IMessageForm.ShowIcon
        {
            get { return base.ShowIcon; }
            set { base.ShowIcon = value; }
        }

        /// <summary>
        /// Shows the form.
        /// </summary>
        DialogResult IMessageForm.ShowDialog()
        {
            // Forwards to Form.ShowDialog, so the result is whatever DialogResult the buttons set.
            return ShowDialog();
        }

        #endregion

        /// <summary>
        /// Protected, so derived forms can read the project directly without going through the
        /// Project setter.
        /// </summary>
        protected IProject m_pProject;

        private System.ComponentModel.IContainer components;
        private MessageControl m_pMessageControl;
        private Panel m_pPanelTop;
        private Panel m_pPanelBottom;
        private Label m_pDivider1;
        private Label m_pDivider2;
        private TextBox m_pTextBoxLocation;
        private TextBox m_pTextBoxName;
        private Panel m_pPanelButtons;
        private Label m_pLabelLocation;
        private Label m_pLabelName;
        private ButtonsControl m_pButtonsControl;
    }
}
