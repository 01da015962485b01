/*
 * Shows a modal dialog naming the configuration, its project and file path, and the hardware
 * device for a download, above a message area and a button row. Assigning Configuration or Device
 * copies their details into read-only text boxes. Configuration also decides whether the
 * physical-download checkbox can be used, and that checkbox's state is exposed through
 * DownloadPhysicalConfiguration. The IMessageForm members pass title, image, caption, message and
 * buttons to the embedded message and buttons controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.Project
{
	public partial class DownloadMessageForm : Form, IDownloadMessageForm, IConfigAssignment, IDeviceAssignment
	{
		#region //Constructor

			/// <summary>
			/// InitializeComponent must run first, because InitializeCustom and the help
			/// registration use the controls it creates.
			/// </summary>
			public DownloadMessageForm()
			{
				// This call is required by the Windows Form Designer.
				InitializeComponent();

				// Custom initialization
				InitializeCustom();

                OnlineHelpLaunch.RegisterControl(this, OnlineHelpId, false);
			}

			protected void InitializeCustom()
			{
				// A failure, for example while loading the resource strings, is logged and
				// swallowed, so the form still opens showing the designer's placeholder texts.
				try
				{
					m_pButtonsControl.WinForm = this;
                    _cbPhysicalOrLogical.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.DownloadPhysical");
                    _lPhysicalOrLogicalAttention.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Download.DownloadPhysicalAttention");
				}
				catch ( Exception ex )
				{
					ServiceProxy.Logging.AddEntry(ex);
				}
			}
		#endregion

		#region //Everything else

			// Online help ID
			private const string OnlineHelpId		= "XETKInstDownloadtoXETKdevice";


			protected IConfiguration m_pConfiguration;
			public IConfiguration Configuration
			{
				get
				{
					return m_pConfiguration;
				}
				set
				{
					m_pConfiguration = value;

					// A null assignment stores null but leaves the text boxes showing whatever
					// they showed before.
					if ( m_pConfiguration != null )
					{
						m_pTextBoxConfig.Text = m_pConfiguration.Name;
						if ( m_pConfiguration.Project != null )
						{
							m_pTextBoxProject.Text = m_pConfiguration.Project.Name;
							m_pTextBoxLocation.Text = m_pConfiguration.Project.FilePath;
						}
					    if (m_pConfiguration.ModelData != null)
					    {
					        // The physical-download option can only be used when the XETK of the
					        // model data reports IsMlEcuDevice; otherwise it is disabled and
					        // unchecked, so DownloadPhysicalConfiguration then reads false.
					        var enableLogicalAttention = m_pConfiguration.ModelData.XETK.IsMlEcuDevice;
					        _cbPhysicalOrLogical.Enabled = enableLogicalAttention;
					        _lPhysicalOrLogicalAttention.Enabled = enableLogicalAttention;
					        if (!enableLogicalAttention)
					        {
					            _cbPhysicalOrLogical.Checked = false;
					        }
					    }
					}
				}
			}

			protected IDevice m_pDevice;
			public IDevice Device
			{
				get
				{
					return m_pDevice;
				}
				set
				{
					m_pDevice = value;

					if ( m_pDevice != null )
					{
						// For a device named "A" with serial number "7", the box shows "A (S/N
						// 7)".
						string szDevice = String.Format("{0} (S/N {1})", m_pDevice.Name, m_pDevice.SerialNumber);
						m_pTextBoxDevice.Text = szDevice;
					}
				}
			}
		#endregion

		#region Implementation of IMessageForm

		public string Title
		{
			set
			{
				this.Text = value;
			}
			get
			{
				return this.Text;
			}
		}

		public System.Drawing.Image Image
		{
			set
			{
				if ( m_pMessageControl != null )
				{
					m_pMessageControl.Image = value;
				}
			}
			get
			{
				if ( m_pMessageControl != null )
				{
					return m_pMessageControl.Image;
				}
				return null;
			}
		}

		public string Caption
		{
			set
			{
				if ( m_pMessageControl != null )
				{
					m_pMessageControl.Caption = value;
				}
			}
			// Returns an empty string, not null, when the message control is missing.
			get
			{
				if ( m_pMessageControl != null )
				{
					return m_pMessageControl.Caption;
				}
				return "";
			}
		}

		public string Message
		{
			set
			{
				if ( m_pMessageControl != null )
				{
					m_pMessageControl.Message = value;
				}
			}
			get
			{
				if ( m_pMessageControl != null )
				{
					return m_pMessageControl.Message;
				}
				return "";
			}
		}

		/// <summary>
		/// Write-only, so the current buttons can't be read back through this form.
		/// </summary>
		public MessageBoxButtons Buttons
		{
			set
			{
				if ( m_pButtonsControl != null )
				{
					m_pButtonsControl.Buttons = value;
				}
			}
		}

	    public bool DownloadPhysicalConfiguration
	    {
	        get { return _cbPhysicalOrLogical.Checked; }
	        set { _cbPhysicalOrLogical.Checked = value; }
	    }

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
		/// The explicit interface members forward to the Form's own Icon, ShowIcon and ShowDialog.
		/// </summary>
		DialogResult IMessageForm.ShowDialog()
		{
			return this.ShowDialog();
		}
		#endregion
	}
}
