/*
 * Shows a message box with an extra read-only panel that names a configuration, its project and
 * the project's file path, above a button strip. Assigning Configuration copies those values into
 * the text boxes once; later changes to the configuration object are not reflected. The other
 * IMessageForm members forward to the message and buttons controls, returning empty text or null
 * when a control is absent. The explicit interface members forward to the Form's own Icon,
 * ShowIcon and ShowDialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Defines the configuration message box where there is an additional area to display
    /// configuration related information.
    /// </summary>
    public class ConfigMessageForm : System.Windows.Forms.Form, IConfigMessageForm, IConfigAssignment
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of this message box.
        /// </summary>
        public ConfigMessageForm()
        {
            // InitializeComponent must run first because InitializeCustom uses the buttons control
            // that it creates.
            InitializeComponent();
            InitializeCustom();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this form after InitializeComponent has been invoked.
        /// </summary>
        private void InitializeCustom()
        {
            try
            {
                // Gives the buttons control this form. A failure is logged rather than rethrown,
                // so construction completes.
                m_pButtonsControl.WinForm = this;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }

        }
        #endregion  // Methods

        #region IConfigMessageForm interface

        public IConfiguration Configuration
        {
            get
            {
                return m_pConfiguration;
            }
            set
            {
                // Assigning null stores null but leaves the text boxes with their previous
                // contents.
                m_pConfiguration = value;

                if (m_pConfiguration != null)
                {
                    m_pTextBoxConfiguration.Text = m_pConfiguration.Name;

                    // Without a project, only the configuration name is written, and the project
                    // and location boxes keep whatever they held before.
                    if (m_pConfiguration.Project != null)
                    {
                        m_pTextBoxProject.Text = m_pConfiguration.Project.Name;
                        m_pTextBoxLocation.Text = m_pConfiguration.Project.FilePath;
                    }
                }
            }
        }

        public String Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        public Image Image
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Image;
                }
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

        public String Caption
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

        public String Message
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
        /// Setter only; the chosen button set is passed to the buttons control.
        /// </summary>
        public MessageBoxButtons Buttons
        {
            set
            {
                if (m_pButtonsControl != null)
                {
                    m_pButtonsControl.Buttons = value;
                }
            }
        }

        #endregion // IConfigMessageForm interface

        #region Standard Overrides
        /// <summary>
        /// Cleans up any resources being used.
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
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The top panel is anchored on all sides so it stretches with the form. The details panel
        /// and the buttons panel are anchored to the bottom, so they stay along the lower edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pMessageControl = new MessageControl();
            this.m_pPanelBottom = new System.Windows.Forms.Panel();
            this.m_pLabelConfiguration = new System.Windows.Forms.Label();
            this.m_pTextBoxConfiguration = new System.Windows.Forms.TextBox();
            this.m_pLabelLocation = new System.Windows.Forms.Label();
            this.m_pLabelProject = new System.Windows.Forms.Label();
            this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
            this.m_pTextBoxProject = new System.Windows.Forms.TextBox();
            this.m_pDivider2 = new System.Windows.Forms.Label();
            this.m_pDivider1 = new System.Windows.Forms.Label();
            this.m_pPanelButtons = new System.Windows.Forms.Panel();
            this.m_pButtonsControl = new ButtonsControl();
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelBottom.SuspendLayout();
            this.m_pPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pPanelTop
            // 
            this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.m_pPanelBottom.Controls.Add(this.m_pLabelConfiguration);
            this.m_pPanelBottom.Controls.Add(this.m_pTextBoxConfiguration);
            this.m_pPanelBottom.Controls.Add(this.m_pLabelLocation);
            this.m_pPanelBottom.Controls.Add(this.m_pLabelProject);
            this.m_pPanelBottom.Controls.Add(this.m_pTextBoxLocation);
            this.m_pPanelBottom.Controls.Add(this.m_pTextBoxProject);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider2);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider1);
            this.m_pPanelBottom.Location = new System.Drawing.Point(0, 150);
            this.m_pPanelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelBottom.Name = "m_pPanelBottom";
            this.m_pPanelBottom.Size = new System.Drawing.Size(492, 101);
            this.m_pPanelBottom.TabIndex = 1;
            // 
            // m_pLabelConfiguration
            // 
            this.m_pLabelConfiguration.AutoSize = true;
            this.m_pLabelConfiguration.Location = new System.Drawing.Point(12, 17);
            this.m_pLabelConfiguration.Name = "m_pLabelConfiguration";
            this.m_pLabelConfiguration.Size = new System.Drawing.Size(72, 13);
            this.m_pLabelConfiguration.TabIndex = 0;
            this.m_pLabelConfiguration.Text = "Configuration:";
            // 
            // m_pTextBoxConfiguration
            // 
            this.m_pTextBoxConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxConfiguration.Location = new System.Drawing.Point(100, 14);
            this.m_pTextBoxConfiguration.Name = "m_pTextBoxConfiguration";
            this.m_pTextBoxConfiguration.ReadOnly = true;
            this.m_pTextBoxConfiguration.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxConfiguration.TabIndex = 1;
            this.m_pTextBoxConfiguration.TabStop = false;
            // 
            // m_pLabelLocation
            // 
            this.m_pLabelLocation.AutoSize = true;
            this.m_pLabelLocation.Location = new System.Drawing.Point(12, 69);
            this.m_pLabelLocation.Name = "m_pLabelLocation";
            this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
            this.m_pLabelLocation.TabIndex = 4;
            this.m_pLabelLocation.Text = "Location:";
            // 
            // m_pLabelProject
            // 
            this.m_pLabelProject.AutoSize = true;
            this.m_pLabelProject.Location = new System.Drawing.Point(12, 43);
            this.m_pLabelProject.Name = "m_pLabelProject";
            this.m_pLabelProject.Size = new System.Drawing.Size(43, 13);
            this.m_pLabelProject.TabIndex = 2;
            this.m_pLabelProject.Text = "Project:";
            // 
            // m_pTextBoxLocation
            // 
            this.m_pTextBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLocation.Location = new System.Drawing.Point(100, 66);
            this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
            this.m_pTextBoxLocation.ReadOnly = true;
            this.m_pTextBoxLocation.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxLocation.TabIndex = 5;
            this.m_pTextBoxLocation.TabStop = false;
            // 
            // m_pTextBoxProject
            // 
            this.m_pTextBoxProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxProject.Location = new System.Drawing.Point(100, 40);
            this.m_pTextBoxProject.Name = "m_pTextBoxProject";
            this.m_pTextBoxProject.ReadOnly = true;
            this.m_pTextBoxProject.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxProject.TabIndex = 3;
            this.m_pTextBoxProject.TabStop = false;
            // 
            // m_pDivider2
            // 
            this.m_pDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pDivider2.Location = new System.Drawing.Point(0, 99);
            this.m_pDivider2.Name = "m_pDivider2";
            this.m_pDivider2.Size = new System.Drawing.Size(492, 2);
            this.m_pDivider2.TabIndex = 3;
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
            this.m_pPanelButtons.Location = new System.Drawing.Point(9, 251);
            this.m_pPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelButtons.Name = "m_pPanelButtons";
            this.m_pPanelButtons.Size = new System.Drawing.Size(474, 43);
            this.m_pPanelButtons.TabIndex = 0;
            // 
            // m_pButtonsControl
            // 
            this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pButtonsControl.Location = new System.Drawing.Point(0, 0);
            this.m_pButtonsControl.Name = "m_pButtonsControl";
            this.m_pButtonsControl.Size = new System.Drawing.Size(474, 43);
            this.m_pButtonsControl.TabIndex = 0;
            // 
            // ConfigMessageForm
            // 
            this.ClientSize = new System.Drawing.Size(492, 303);
            this.Controls.Add(this.m_pPanelButtons);
            this.Controls.Add(this.m_pPanelBottom);
            this.Controls.Add(this.m_pPanelTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigMessageForm";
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

        #region Data members

        /// <summary>
        /// Protected, so derived classes can read or replace it directly; replacing it this way
        /// skips the setter, so the text boxes are not refreshed.
        /// </summary>
        protected IConfiguration m_pConfiguration;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelTop;
        private System.Windows.Forms.Panel m_pPanelBottom;
        private System.Windows.Forms.Label m_pDivider1;
        private System.Windows.Forms.Label m_pDivider2;
        private System.Windows.Forms.TextBox m_pTextBoxLocation;
        private System.Windows.Forms.TextBox m_pTextBoxProject;
        private System.Windows.Forms.Panel m_pPanelButtons;
        private System.Windows.Forms.Label m_pLabelLocation;
        private System.Windows.Forms.Label m_pLabelProject;
        private MessageControl m_pMessageControl;
        private ButtonsControl m_pButtonsControl;
        private System.Windows.Forms.TextBox m_pTextBoxConfiguration;
        private System.Windows.Forms.Label m_pLabelConfiguration;

        #endregion

        #region IMessageForm Explicit interface

        System.Drawing.Icon IMessageForm.Icon
        {
            get
            {
                return this.Icon;
            }
            set
            {
                this.Icon = value;
            }
        }

        /// <summary>
        /// ShowIcon starts as false from InitializeComponent, so an icon assigned through
        /// IMessageForm.Icon stays hidden until this is set to true.
        /// </summary>
        bool IMessageForm.ShowIcon
        {
            get
            {
                return this.ShowIcon;
            }
            set
            {

                this.ShowIcon = value;
            }

        }

        /// <summary>
        /// Shows the form modally and returns the result set by the pressed button.
        /// </summary>
        DialogResult IMessageForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        #endregion
    }
}
