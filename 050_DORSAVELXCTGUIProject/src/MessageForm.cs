using System;
using System.Windows.Forms;
using System.Drawing;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
	public partial class MessageForm : Form, IMessageFormExtended
	{
		#region //Constructor

			public MessageForm()
			{
				// This call is required by the Windows Form Designer.
				InitializeComponent();

				// Custom initialization
				InitializeCustom();
			    // The checkbox stays hidden and unchecked until ShowUserOption is called, so
			    // UserOption reads false unless set or ticked.
			    m_pPanelOption.Visible = false;
			    _cbOption.Checked = false;
			}

			protected void InitializeCustom()
			{
				try
				{
					// The window has no caption until Title is assigned or the five-argument
					// ShowDialog runs.
					this.Title = "";
					m_pButtonsControl.WinForm = this;
				}
				catch ( Exception ex )
				{
					ServiceProxy.Logging.AddEntry(ex);
				}
			}
		#endregion

        public bool UserOption
        {
            get { return _cbOption.Checked; }
            set { _cbOption.Checked = value; }
        }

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
		/// <summary>
		/// Handles the display and return of a message dialog box.
		/// </summary>
		/// <param name="title">The title of the message dialog.</param>
		/// <param name="caption">The caption of the message dialog.</param>
		/// <param name="message">The actual message to display.</param>
		/// <param name="image">The image to display on the message dialog.</param>
		/// <param name="buttons">The buttons to display on the message dialog.</param>
		public DialogResult
			ShowDialog( string title, string caption, string message, System.Drawing.Image image, MessageBoxButtons buttons )
		{
			// These five properties are overwritten before the modal call; Icon, ShowIcon and
			// UserOption keep earlier values.
			this.Title	= title;
			this.Caption = caption;
			this.Message = message;
			this.Image = image;
			this.Buttons = buttons;

			return base.ShowDialog();
		}

        /// <summary>
        /// Call before showing; Checked is not reset. The client height stays 222, so the 27 px
        /// option strip comes out of the message area: 222 - 45 - 27 = 150.
        /// </summary>
        public void ShowUserOption(string optionText)
        {
            m_pPanelOption.Visible = true;
            _cbOption.Text = optionText;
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
		/// Shows whatever the properties currently hold; nothing is reset.
		/// </summary>
		DialogResult IMessageForm.ShowDialog()
		{
			return base.ShowDialog();
		}
		#endregion
	}
}
