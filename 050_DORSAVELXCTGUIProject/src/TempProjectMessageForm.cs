/*
 * Shows a message dialog that also displays a project's name and file location, and lets the user
 * choose a new save location. Assigning Project copies its name and path into two read-only text
 * boxes. The Browse button opens a save dialog that is pre-filled from those boxes. A confirmed
 * choice goes through the FilePath setter, which fills in the name if it is empty and raises
 * AfterFilePathChanged. Caption, Message and Image pass through to the embedded message control,
 * and Buttons and EnableButton pass through to the buttons control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC;

using Syncfusion.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
    public partial class TempProjectMessageForm : Form, ITempProjectMessageForm
    {
        #region Fields

        /// <summary>
        /// Read only at assignment time: the text boxes are filled once from it, so later changes
        /// to the project object or to the text boxes do not flow back and forth.
        /// </summary>
        protected IProject m_pProject;

        #endregion

        #region CTOR

        public TempProjectMessageForm()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because it uses the controls that call creates; in
            // the other order these fields would still be null.
            this.InitializeCustom();
        }

        #endregion

        #region Init

        void InitializeCustom()
        {
            // Any exception here is logged and swallowed, so the form still opens. Labels not yet
            // reached keep their designer texts such as "Project:" and "Location:".
            try
            {
                this.m_pButtonsControl.WinForm = this;

                this.m_pLabelName.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project");
                this.m_pLabelLocation.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Location");
                this.m_pButtonBrowse.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Browse");
            }
            catch (Exception E)
            {
                ServiceProxy.Logging.AddEntry(E);
            }
        }        
        #endregion

        #region IProjectMessageForm | ITempProjectMessageForm | IProjectAssignment

        public IProject Project
        {
            get 
            {
                return this.m_pProject;
            }
            set
            {
                this.m_pProject = value;

                // Assigning null only replaces the field. The text boxes keep whatever the
                // previous project put there.
                if(this.m_pProject != null)
                {
                    this.m_pTextBoxName.Text = m_pProject.Name;
                    this.m_pTextBoxLocation.Text = this.m_pProject.FilePath;
                }
            }
        }

        #endregion

        #region IMessageForm Members

        public string Title
        {
            get
            {
                return Text;
            }

            set
            {
                Text = value;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                if (this.m_pMessageControl != null)
                {
                    return this.m_pMessageControl.Image;
                }
                return null;
            }

            set
            {
                if (this.m_pMessageControl != null)
                {
                    this.m_pMessageControl.Image = value;
                }
            }
        }

        public string ProjectName
        {
            get
            {
                return m_pTextBoxName.Text;
            }

            set
            {
                // Null and empty input both end up as an empty text box.
                if (String.IsNullOrEmpty(value))
                {
                    this.m_pTextBoxName.Text = "";
                }
                else
                {
                    this.m_pTextBoxName.Text = value;
                }
            }
        }

        public string FilePath
        {
            get
            {
                return this.m_pTextBoxLocation.Text;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.m_pTextBoxLocation.Text = "";
                }
                else
                {
                    this.m_pTextBoxLocation.Text = value;
                    // A name the user or Project already set is kept. Only an empty name is
                    // derived from the path: for example, "C:\Work\Demo.xct" gives "Demo".
                    if (String.IsNullOrEmpty(this.m_pTextBoxName.Text))
                    {
                        m_pTextBoxName.Text = System.IO.Path.GetFileNameWithoutExtension(value);
                    }                    
                }

                // Raised on every assignment, including empty or unchanged values, and only after
                // both text boxes are updated. Handlers therefore see the new FilePath and
                // ProjectName.
                if (this.AfterFilePathChanged != null)
                {
                    this.AfterFilePathChanged(this);
                }

            }
        }

        public string Caption
        {
            get
            {
                if (this.m_pMessageControl != null)
                {
                    return this.m_pMessageControl.Caption;
                }
                return "";
            }

            set
            {
                if (this.m_pMessageControl != null)
                {
                    this.m_pMessageControl.Caption = value;
                }
            }
        }

        public string Message
        {
            get
            {
                if (this.m_pMessageControl != null)
                {
                    return this.m_pMessageControl.Message;
                }
                return "";
            }

            set
            {
                if (this.m_pMessageControl != null)
                {
                    this.m_pMessageControl.Message = value;
                }
            }
        }

        public MessageBoxButtons Buttons
        {
            set
            {
                if (this.m_pButtonsControl != null)
                {
                    this.m_pButtonsControl.Buttons = value;
                }
            }
        }
                
        /// <summary>
        /// Unlike the Buttons setter, this does not check the control for null.
        /// </summary>
        public void EnableButton(DialogResult button, bool enabled)
        {
            this.m_pButtonsControl.EnableButton(button, enabled);
        }

        #endregion

        #region Event-Handling


        private void m_pButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_pSaveFileDialog.CheckPathExists = true;

                // The dialog starts from the current location if one exists; otherwise it suggests
                // the project name as the file name.
                if (!String.IsNullOrEmpty(this.m_pTextBoxLocation.Text))
                {
                    m_pSaveFileDialog.FileName = this.m_pTextBoxLocation.Text;
                }
                else
                {
                    m_pSaveFileDialog.FileName = this.m_pTextBoxName.Text;
                }
                                                                                
                this.m_pSaveFileDialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Title");
                this.m_pSaveFileDialog.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project.ExtensionFilter1");

                // Cancelling leaves FilePath unchanged and raises no AfterFilePathChanged.
                if (this.m_pSaveFileDialog.ShowDialog() == DialogResult.OK)
                {

                    this.FilePath = this.m_pSaveFileDialog.FileName;
                }
            }
            catch (Exception E)
            {
                ServiceProxy.Logging.AddEntry(E);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by the FilePath setter with this form as the argument, whether the value came
        /// from Browse or from outside code.
        /// </summary>
        public event FormEventHandler AfterFilePathChanged;

        #endregion
    }
}
