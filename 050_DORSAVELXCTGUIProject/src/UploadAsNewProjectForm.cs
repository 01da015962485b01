/*
 * Runs a modal dialog that collects a project name and a file location, shows the selected
 * device's name read-only, and has a message area and a row of buttons. Both text boxes raise
 * OnChangeInput whenever their text changes. That handler enables the accept button only while
 * both boxes hold text. Browse shows a save dialog and sends the chosen path through the FilePath
 * setter, which can also fill in an empty project name. Exceptions from setup and from the
 * handlers are logged through ServiceProxy.Logging and not rethrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
    public class UploadAsNewProjectForm : Form, IUploadAsNewProjectForm, IMessageForm, IProjectNameAssignment,
        IFilePathAssignment, IDeviceAssignment
    {
        protected IDevice m_pDevice;
        private IContainer components;
        private Panel m_pPanelTop;
        private MessageControl m_pMessageControl;
        private Panel m_pPanelConfig;
        private Label m_pDivider1;
        private Panel m_pPanelButtons;
        private ButtonsControl m_pButtonsControl;
        private TextBox m_pTextBoxProject;
        private TextBox m_pTextBoxLocation;
        private Label m_pLabelProject;
        private Label m_pLabelLocation;
        private Panel m_pPanelDevice;
        private Label m_pLabelDevice;
        private TextBox m_pTextBoxDevice;
        private Panel m_pPanelArrow;
        private PictureBox m_pPictureBoxArrow;
        private Label m_pDivider2;
        private Syncfusion.Windows.Forms.ButtonAdv m_pButtonBrowse;
        private SaveFileDialog m_pSaveFileDialog;

        public UploadAsNewProjectForm()
        {
            // InitializeComponent must run first, because InitializeCustom uses m_pButtonsControl,
            // which InitializeComponent creates.
            InitializeComponent();
            InitializeCustom();
        }

        protected void InitializeCustom()
        {
            try
            {
                m_pButtonsControl.WinForm = this;
                // Both boxes are empty at this point, so the accept button starts disabled. This
                // only happens if AcceptButton is already a Button here.
                if (AcceptButton is Button) ((Button) AcceptButton).Enabled = false;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        public string ProjectName
        {
            get { return m_pTextBoxProject.Text; }
            set
            {
                // A null value is stored as "", so the getter returns "" rather than null.
                if (string.IsNullOrEmpty(value))
                {
                    m_pTextBoxProject.Text = "";
                }
                else
                {
                    m_pTextBoxProject.Text = value;
                }
            }
        }

        public string FilePath
        {
            get { return m_pTextBoxLocation.Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_pTextBoxLocation.Text = "";
                }
                else
                {
                    m_pTextBoxLocation.Text = value;
                    // Fills in the name only when none has been entered. For example, setting
                    // "C:\Data\Alpha.prj" while the project box is empty gives the project name
                    // "Alpha". A name the user typed is kept.
                    if (string.IsNullOrEmpty(m_pTextBoxProject.Text))
                        m_pTextBoxProject.Text = System.IO.Path.GetFileNameWithoutExtension(value);
                }
            }
        }

        public IDevice Device
        {
            get { return m_pDevice; }
            set
            {
                m_pDevice = value;
                // Assigning null clears the stored device, but the text box keeps showing the
                // previous name.
                if (null != m_pDevice)
                    m_pTextBoxDevice.Text = m_pDevice.Name;
            }
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public Image Image
        {
            get
            {
                // These message properties fall back to null or "" when the message control is
                // missing, rather than throwing.
                if (null != m_pMessageControl) return m_pMessageControl.Image;
                return null;
            }
            set
            {
                if (null != m_pMessageControl) m_pMessageControl.Image = value;
            }
        }

        public string Caption
        {
            get
            {
                if (null != m_pMessageControl) return m_pMessageControl.Caption;
                return "";
            }
            set
            {
                if (null != m_pMessageControl) m_pMessageControl.Caption = value;
            }
        }

        public string Message
        {
            get
            {
                if (null != m_pMessageControl) return m_pMessageControl.Message;
                return "";
            }
            set
            {
                if (null != m_pMessageControl) m_pMessageControl.Message = value;
            }
        }

        /// <summary>
        /// Write-only. The value is passed to m_pButtonsControl, which builds the button row.
        /// </summary>
        public MessageBoxButtons Buttons
        {
            set
            {
                if (null != m_pButtonsControl) m_pButtonsControl.Buttons = value;
            }
        }

        private void OnButtonBrowseClick(object sender, EventArgs e)
        {
            try
            {
                m_pSaveFileDialog.CheckPathExists = true;
                // Opens the dialog at the current location if there is one, otherwise at the
                // project name, so the dialog suggests a file name.
                if (!string.IsNullOrEmpty(m_pTextBoxLocation.Text))
                    m_pSaveFileDialog.FileName = m_pTextBoxLocation.Text;
                else
                    m_pSaveFileDialog.FileName = m_pTextBoxProject.Text;
                m_pSaveFileDialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Title");
                m_pSaveFileDialog.Filter =
                    ServiceProxy.ResourceService.LoadString("Text.Dialog.Project.ExtensionFilter1");
                // The path changes only when the user confirms. Setting FilePath raises
                // TextChanged, which runs OnChangeInput and updates the accept button.
                if (m_pSaveFileDialog.ShowDialog() == DialogResult.OK) FilePath = m_pSaveFileDialog.FileName;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        private void OnChangeInput(object sender, EventArgs e)
        {
            try
            {
                // Both fields must be non-empty. Whitespace-only text counts as filled in.
                if (string.IsNullOrEmpty(m_pTextBoxProject.Text) || string.IsNullOrEmpty(m_pTextBoxLocation.Text))
                {
                    if (AcceptButton is Button) ((Button) AcceptButton).Enabled = false;
                }
                else
                {
                    if (AcceptButton is Button) ((Button) AcceptButton).Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed before the base Form releases its controls.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadAsNewProjectForm));
            m_pPanelTop = new Panel();
            m_pMessageControl = new MessageControl();
            m_pPanelConfig = new Panel();
            m_pButtonBrowse = new Syncfusion.Windows.Forms.ButtonAdv();
            m_pLabelLocation = new Label();
            m_pLabelProject = new Label();
            m_pTextBoxLocation = new TextBox();
            m_pTextBoxProject = new TextBox();
            m_pDivider1 = new Label();
            m_pPanelButtons = new Panel();
            m_pButtonsControl = new ButtonsControl();
            m_pPanelDevice = new Panel();
            m_pDivider2 = new Label();
            m_pLabelDevice = new Label();
            m_pTextBoxDevice = new TextBox();
            m_pPanelArrow = new Panel();
            m_pPictureBoxArrow = new PictureBox();
            m_pSaveFileDialog = new SaveFileDialog();
            m_pPanelTop.SuspendLayout();
            m_pPanelConfig.SuspendLayout();
            m_pPanelButtons.SuspendLayout();
            m_pPanelDevice.SuspendLayout();
            m_pPanelArrow.SuspendLayout();
            ((ISupportInitialize) (m_pPictureBoxArrow)).BeginInit();
            SuspendLayout();
            // 
            // m_pPanelTop
            // 
            m_pPanelTop.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                    | AnchorStyles.Left)
                                                   | AnchorStyles.Right)));
            m_pPanelTop.BackColor = SystemColors.Window;
            m_pPanelTop.Controls.Add(m_pMessageControl);
            m_pPanelTop.Location = new Point(0, 0);
            m_pPanelTop.Margin = new Padding(0);
            m_pPanelTop.Name = "m_pPanelTop";
            m_pPanelTop.Size = new Size(492, 150);
            m_pPanelTop.TabIndex = 3;
            // 
            // m_pMessageControl
            // 
            m_pMessageControl.BackColor = SystemColors.Window;
            m_pMessageControl.Caption = "";
            m_pMessageControl.Dock = DockStyle.Fill;
            m_pMessageControl.Image = null;
            m_pMessageControl.Location = new Point(0, 0);
            m_pMessageControl.Message = "";
            m_pMessageControl.Name = "m_pMessageControl";
            m_pMessageControl.Size = new Size(492, 150);
            m_pMessageControl.TabIndex = 0;
            // 
            // m_pPanelConfig
            // 
            m_pPanelConfig.Anchor = ((AnchorStyles) ((((AnchorStyles.Bottom | AnchorStyles.Left)
                                                       | AnchorStyles.Right)
            )));
            m_pPanelConfig.Controls.Add(m_pButtonBrowse);
            m_pPanelConfig.Controls.Add(m_pLabelLocation);
            m_pPanelConfig.Controls.Add(m_pLabelProject);
            m_pPanelConfig.Controls.Add(m_pTextBoxLocation);
            m_pPanelConfig.Controls.Add(m_pTextBoxProject);
            m_pPanelConfig.Controls.Add(m_pDivider1);
            m_pPanelConfig.Location = new Point(0, 150);
            m_pPanelConfig.Margin = new Padding(0);
            m_pPanelConfig.Name = "m_pPanelConfig";
            m_pPanelConfig.Size = new Size(492, 69);
            m_pPanelConfig.TabIndex = 0;
            // 
            // m_pButtonBrowse
            // 
            m_pButtonBrowse.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            m_pButtonBrowse.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2000;
            m_pButtonBrowse.ImageAlign = ContentAlignment.MiddleLeft;
            m_pButtonBrowse.Location = new Point(406, 38);
            m_pButtonBrowse.Name = "m_pButtonBrowse";
            m_pButtonBrowse.Size = new Size(75, 23);
            m_pButtonBrowse.TabIndex = 5;
            m_pButtonBrowse.Text = "Browse ...";
            m_pButtonBrowse.UseVisualStyle = false;
            m_pButtonBrowse.Click += OnButtonBrowseClick;
            // 
            // m_pLabelLocation
            // 
            m_pLabelLocation.AutoSize = true;
            m_pLabelLocation.Location = new Point(12, 43);
            m_pLabelLocation.Name = "m_pLabelLocation";
            m_pLabelLocation.Size = new Size(51, 13);
            m_pLabelLocation.TabIndex = 3;
            m_pLabelLocation.Text = "Location:";
            // 
            // m_pLabelProject
            // 
            m_pLabelProject.AutoSize = true;
            m_pLabelProject.Location = new Point(12, 17);
            m_pLabelProject.Name = "m_pLabelProject";
            m_pLabelProject.Size = new Size(43, 13);
            m_pLabelProject.TabIndex = 1;
            m_pLabelProject.Text = "Project:";
            // 
            // m_pTextBoxLocation
            // 
            m_pTextBoxLocation.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Left)
                                                            | AnchorStyles.Right)
            )));
            m_pTextBoxLocation.Location = new Point(121, 40);
            m_pTextBoxLocation.Name = "m_pTextBoxLocation";
            m_pTextBoxLocation.Size = new Size(277, 20);
            m_pTextBoxLocation.TabIndex = 4;
            m_pTextBoxLocation.TabStop = false;
            m_pTextBoxLocation.TextChanged += OnChangeInput;
            // 
            // m_pTextBoxProject
            // 
            m_pTextBoxProject.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Left)
                                                           | AnchorStyles.Right)
            )));
            m_pTextBoxProject.Location = new Point(121, 14);
            m_pTextBoxProject.Name = "m_pTextBoxProject";
            m_pTextBoxProject.Size = new Size(359, 20);
            m_pTextBoxProject.TabIndex = 2;
            m_pTextBoxProject.TabStop = false;
            m_pTextBoxProject.TextChanged += OnChangeInput;
            // 
            // m_pDivider1
            // 
            m_pDivider1.BorderStyle = BorderStyle.Fixed3D;
            m_pDivider1.Dock = DockStyle.Top;
            m_pDivider1.Location = new Point(0, 0);
            m_pDivider1.Name = "m_pDivider1";
            m_pDivider1.Size = new Size(492, 2);
            m_pDivider1.TabIndex = 0;
            // 
            // m_pPanelButtons
            // 
            m_pPanelButtons.Anchor = ((AnchorStyles) ((((AnchorStyles.Bottom | AnchorStyles.Left)
                                                        | AnchorStyles.Right)
            )));
            m_pPanelButtons.Controls.Add(m_pButtonsControl);
            m_pPanelButtons.Location = new Point(9, 292);
            m_pPanelButtons.Margin = new Padding(0);
            m_pPanelButtons.Name = "m_pPanelButtons";
            m_pPanelButtons.Size = new Size(474, 43);
            m_pPanelButtons.TabIndex = 2;
            // 
            // m_pButtonsControl
            // 
            m_pButtonsControl.Dock = DockStyle.Fill;
            m_pButtonsControl.Location = new Point(0, 0);
            m_pButtonsControl.Name = "m_pButtonsControl";
            m_pButtonsControl.Size = new Size(474, 43);
            m_pButtonsControl.TabIndex = 0;
            // 
            // m_pPanelDevice
            // 
            m_pPanelDevice.Anchor = ((AnchorStyles) ((((AnchorStyles.Bottom | AnchorStyles.Left)
                                                       | AnchorStyles.Right)
            )));
            m_pPanelDevice.Controls.Add(m_pDivider2);
            m_pPanelDevice.Controls.Add(m_pLabelDevice);
            m_pPanelDevice.Controls.Add(m_pTextBoxDevice);
            m_pPanelDevice.Location = new Point(0, 251);
            m_pPanelDevice.Margin = new Padding(0);
            m_pPanelDevice.Name = "m_pPanelDevice";
            m_pPanelDevice.Size = new Size(492, 41);
            m_pPanelDevice.TabIndex = 2;
            // 
            // m_pDivider2
            // 
            m_pDivider2.BorderStyle = BorderStyle.Fixed3D;
            m_pDivider2.Dock = DockStyle.Bottom;
            m_pDivider2.Location = new Point(0, 39);
            m_pDivider2.Name = "m_pDivider2";
            m_pDivider2.Size = new Size(492, 2);
            m_pDivider2.TabIndex = 2;
            // 
            // m_pLabelDevice
            // 
            m_pLabelDevice.AutoSize = true;
            m_pLabelDevice.Location = new Point(12, 10);
            m_pLabelDevice.Name = "m_pLabelDevice";
            m_pLabelDevice.Size = new Size(93, 13);
            m_pLabelDevice.TabIndex = 0;
            m_pLabelDevice.Text = "Hardware Device:";
            // 
            // m_pTextBoxDevice
            // 
            m_pTextBoxDevice.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Left)
                                                          | AnchorStyles.Right)
            )));
            m_pTextBoxDevice.Location = new Point(121, 7);
            m_pTextBoxDevice.Margin = new Padding(3, 7, 3, 3);
            m_pTextBoxDevice.Name = "m_pTextBoxDevice";
            m_pTextBoxDevice.ReadOnly = true;
            m_pTextBoxDevice.Size = new Size(359, 20);
            m_pTextBoxDevice.TabIndex = 1;
            m_pTextBoxDevice.TabStop = false;
            // 
            // m_pPanelArrow
            // 
            m_pPanelArrow.Anchor = ((AnchorStyles) ((((AnchorStyles.Bottom | AnchorStyles.Left)
                                                       | AnchorStyles.Right)
            )));
            m_pPanelArrow.Controls.Add(m_pPictureBoxArrow);
            m_pPanelArrow.Location = new Point(0, 219);
            m_pPanelArrow.Margin = new Padding(0);
            m_pPanelArrow.Name = "m_pPanelArrow";
            m_pPanelArrow.Size = new Size(492, 32);
            m_pPanelArrow.TabIndex = 1;
            // 
            // m_pPictureBoxArrow
            // 
            m_pPictureBoxArrow.Dock = DockStyle.Fill;
            m_pPictureBoxArrow.Image = (Image) resources.GetObject("m_pPictureBoxArrow.Image");
            m_pPictureBoxArrow.Location = new Point(0, 0);
            m_pPictureBoxArrow.Name = "m_pPictureBoxArrow";
            m_pPictureBoxArrow.Size = new Size(492, 32);
            m_pPictureBoxArrow.SizeMode = PictureBoxSizeMode.CenterImage;
            m_pPictureBoxArrow.TabIndex = 0;
            m_pPictureBoxArrow.TabStop = false;
            // 
            // UploadAsNewProjectForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(492, 344);
            Controls.Add(m_pPanelArrow);
            Controls.Add(m_pPanelDevice);
            Controls.Add(m_pPanelButtons);
            Controls.Add(m_pPanelConfig);
            Controls.Add(m_pPanelTop);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UploadAsNewProjectForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Upload As New Project";
            m_pPanelTop.ResumeLayout(false);
            m_pPanelConfig.ResumeLayout(false);
            m_pPanelConfig.PerformLayout();
            m_pPanelButtons.ResumeLayout(false);
            m_pPanelDevice.ResumeLayout(false);
            m_pPanelDevice.PerformLayout();
            m_pPanelArrow.ResumeLayout(false);
            ((ISupportInitialize) (m_pPictureBoxArrow)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// The explicit IMessageForm members pass straight through to the inherited Form members.
        /// </summary>
        Icon IMessageForm.Icon
        {
            get { return Icon; }
            set { Icon = value; }
        }

        bool IMessageForm.ShowIcon
        {
            get { return ShowIcon; }
            set { ShowIcon = value; }
        }

        DialogResult IMessageForm.ShowDialog()
        {
            return ShowDialog();
        }
    }
}
