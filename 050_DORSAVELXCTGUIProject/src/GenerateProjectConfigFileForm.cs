/*
 * A dialog for choosing where a project configuration file is saved and, for two settings (fixed
 * calibration handles and fixed Distab17 settings), whether to use automatic configuration or
 * write the values defined in the project. A caller assigns Project, which seeds the location box
 * from the project's file path, and sets the caption, message, image and buttons, which pass
 * through to the message and button controls, before calling ShowDialog. Browse picks a path
 * through a save dialog and assigns FilePath, which raises AfterFilePathChanged. Each radio pair
 * is read back as an integer: 0 for automatic, 1 otherwise.
 */
using System;
using System.Windows.Forms;

// ---------------
// --- Aliases ---
// ---------------

namespace DORSAVEL.XCT.GUI.Project
{
	/// <summary>
	/// Summary description for GenerateProjectConfigFileForm.
	/// </summary>
	public partial class GenerateProjectConfigFileForm : System.Windows.Forms.Form, IGenerateProjectConfigFileForm
	{
		#region Private Fields
		protected BLC.Project.IProject m_pProject;
		#endregion 

		#region Constructors
		public GenerateProjectConfigFileForm()
		{
			InitializeComponent();
			// Must run after InitializeComponent, since it writes into the controls created there.
			InitializeCustom();
		}
		#endregion

		#region Methods

		private void InitializeCustom()
		{
			// If any resource lookup throws, the texts after it keep their designer defaults; the
			// error is logged and the form still opens.
			try 
			{
				m_pButtonsControl.WinForm	= this;

				m_pLabelLocation.Text				= ServiceProxy.ResourceService.LoadString("Text.Dialog.Location");
				m_pButtonBrowse.Text				= ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Browse");
				groupBoxFixedDistab17Settings.Text	= ServiceProxy.ResourceService.LoadString("Text.Dialog.RadioButtonFixedDistabGroupBox");
				radioButtonUseAutomaticConfiguration.Text	= ServiceProxy.ResourceService.LoadString("Text.Dialog.RadioButtonUseAutomaticConfiguration");
				radioButtonWriteDistab.Text					= ServiceProxy.ResourceService.LoadString("Text.Dialog.RadioButtonWriteDistab");
				groupBoxFixedCalibrationHandles.Text				= ServiceProxy.ResourceService.LoadString("Text.Dialog.RadioButtonFixedCalibrationHandlesBox");
                // Both "automatic" options share one resource key, so they always show the same
                // text.
                radioButtonUseAutomaticFixedCalibrationHandles.Text	= ServiceProxy.ResourceService.LoadString("Text.Dialog.RadioButtonUseAutomaticConfiguration");
				radioButtonWriteCalibrationHandles.Text				= ServiceProxy.ResourceService.LoadString("Text.Dialog.RadioButtonWriteCalibrationHandles");
			}
			catch(Exception exc)
			{
				ServiceProxy.Logging.AddEntry(exc);
			}
		}
		#endregion

		/// <summary>
		/// Raised only from the FilePath setter, so a path filled in through Project does not raise
		/// it.
		/// </summary>
		public event FormEventHandler	AfterFilePathChanged;

		#region IProjectMessageForm Members
		public BLC.Project.IProject Project
		{ 
			set
			{
				m_pProject = value;
	
				// A null project clears the field but leaves the location box showing its previous
				// text.
				if(m_pProject != null)
				{
					m_pTextBoxLocation.Text = m_pProject.FilePath;
				}
			}
			get
			{
				return m_pProject;
			}			
		}
		#endregion

		#region ITempProjectMessageForm Members
		/// <summary>
		/// Gets or sets the title of the dialog box.
		/// </summary>
		public string Title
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

		
		/// <summary>
		/// Gets or sets the image that is displayed in the Form.
		/// </summary>
		public System.Drawing.Image Image
		{
			set
			{
				if(m_pMessageControl != null)
				{
					m_pMessageControl.Image	= value;
				}
			}
			get
			{
				if(m_pMessageControl != null)
				{
					return m_pMessageControl.Image;
				}
				return null;
			}
		}

		public string ProjectName
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public string FilePath
		{
			set
			{
				// Null and empty both end up as an empty text box; the event is raised in either
				// case.
				if(String.IsNullOrEmpty(value) == true)
				{
					m_pTextBoxLocation.Text	=	"";
				}
				else
				{
					m_pTextBoxLocation.Text	=	value;
				}
				if (AfterFilePathChanged!= null)
				{
					AfterFilePathChanged(this);
				}
			}
			get
			{
				// The text box is disabled, so this value only changes through this setter, the
				// Project setter or Browse.
				return m_pTextBoxLocation.Text;
			}
		}

		public int RadioButtonCalibrationHandlesSelection
		{
			set 
			{
				// Only 0 has an effect; any other value leaves the pair as it is, which starts
				// with the "write" button checked.
				if(value == 0)
				{
					radioButtonUseAutomaticFixedCalibrationHandles.Checked	=	true;
				}
			}
			get
			{
				// Returns 1 whenever the automatic option is unchecked, which in a two-button
				// group means the write option is chosen.
				if(radioButtonUseAutomaticFixedCalibrationHandles.Checked == false)
				{
					return 1;
				}
				else 
				{
					return 0;
				}
			}
		}

		public int RadioButtonFixedDistabSelection
		{
			set 
			{
				// Same rule as the calibration-handle pair: 0 selects automatic, other values
				// change nothing.
				if(value == 0)
				{
					radioButtonUseAutomaticConfiguration.Checked	=	true;
				}
			}
			get
			{
				if(radioButtonUseAutomaticConfiguration.Checked == false)
				{
					return 1;
				}
				else 
				{
					return 0;
				}
			}
		}
		#endregion

		#region IMessageForm Members
		System.Drawing.Icon IMessageForm.Icon
		{
			get{return this.Icon;}
			set{this.Icon=value;}
		}

		bool IMessageForm.ShowIcon
		{
			get{return this.ShowIcon;}
			set{this.ShowIcon=value;}
		}

		DialogResult IMessageForm.ShowDialog()
		{
			return base.ShowDialog();
		}

		/// <summary>
		/// Gets or sets the caption.
		/// </summary>
		public string	Caption
		{
			set
			{
				if(m_pMessageControl != null)
				{
					m_pMessageControl.Caption = value;
				}
			}
			get
			{
				if(m_pMessageControl != null)
				{
					return m_pMessageControl.Caption;
				}
				return "";
			}
		}

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		public string Message
		{
			set
			{
				if(m_pMessageControl != null)
				{
					m_pMessageControl.Message = value;
				}
			}
			get
			{
				if(m_pMessageControl != null)
				{
					return m_pMessageControl.Message;
				}
				return "";
			}
		}

		/// <summary>
		/// Gets or sets which buttons are displayed.
		/// </summary>
		public MessageBoxButtons Buttons
		{
			set
			{
				if(m_pButtonsControl != null)
				{
					m_pButtonsControl.Buttons = value;
				}
			}
		}

		public void SetCalibrationHandleChoiceEnabled(bool enabled)
		{
			// Disabling the group keeps its current selection, so the getter still reports it.
			groupBoxFixedCalibrationHandles.Enabled = enabled;
		}

		public void	EnableButton(DialogResult button, bool enabled)
		{
			m_pButtonsControl.EnableButton(button, enabled);
		}
        #endregion


        #region Controls Event Be



        /// <summary>
        /// Opens the save dialog, starting from the current path when there is one; the chosen file
        /// is assigned through FilePath so listeners of AfterFilePathChanged are notified, while
        /// Cancel changes nothing.
        /// </summary>
        private void m_pButtonBrowse_Click(object sender, System.EventArgs e)
		{
			try 
			{
				m_pSaveFileDialog.CheckPathExists = true;
				if(String.IsNullOrEmpty(m_pTextBoxLocation.Text) == false)
				{
					m_pSaveFileDialog.FileName = m_pTextBoxLocation.Text;
				}
				m_pSaveFileDialog.Title				= ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectConfigFile.Title");
				m_pSaveFileDialog.Filter			= ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportProjectConfigFile.ExtensionFilter");

				if(m_pSaveFileDialog.ShowDialog() == DialogResult.OK)
				{
					this.FilePath	=	m_pSaveFileDialog.FileName;
				}				
			}
			catch(Exception exc)
			{
				// Errors from the resource service or the dialog are logged and the location stays
				// unchanged.
				ServiceProxy.Logging.AddEntry(exc);
			}
		}
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components holds designer-created parts that are not child controls; the child
                // controls are released by the base Dispose.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
