/*
 * User control that shows an image beside a bold caption and a message in two read-only rich text
 * boxes. Setting Caption or Message stores the string and calls UpdateText, which copies both
 * stored strings into the boxes as plain text. At construction, it also fills a font name and
 * character set from RTFHelper into an RTF template and loads a default image from the resource
 * service.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FunctionLibrary;


namespace DORSAVEL.XCT.GUI.Project
{

	public class MessageControl : UserControl
	{

		#region Constants

		/// <summary>
		/// RTF skeleton with %FontName%, %CharSet%, %Caption% and %Text% placeholders;
		/// InitializeCustom replaces only the first two.
		/// </summary>
		private const string RTF_TEMPLATE =
			"{" +
			"\\rtf1" +
			"\\ansi" +
			"\\ansicpg1252" +
			"\\deff0" +
			"\\deflang1031" +
					// font table
					"{" +
					"\\fonttbl" +
							"{" +
							"\\f0" +
							"%FontName%" + // "Microsoft Sans Serif" 
							"\\fcharset%CharSet%" + // "0" 
							" Microsoft Sans Serif;" +
							"}" +
					"}" +
			"\\viewkind4" +
			"\\uc1" +
			// caption
			"\\pard\\b" +
			"\\f0" +
			"\\fs18 %Caption%" + // "Caption" 
			"\\b0" +
			"\\par" +
			"\\par" +
			// text
			" %Text%" + // "Text" 
			"\\par" +
			"}";

		#endregion


		#region Attributes

		/// <summary>
		/// Template with the font name and character set filled in; the %Caption% and %Text%
		/// placeholders remain.
		/// </summary>
		protected string m_strRtfTemplate;

		protected string m_strCaption;

		protected string m_strMessage;

		#endregion


		#region Construction

		public MessageControl()
		{
			this.InitializeComponent();
			this.InitializeCustom();
		}

		/// <summary>
		/// Caption and message are set to empty first, so they are never null even if the steps
		/// below throw.
		/// </summary>
		protected void InitializeCustom()
		{
			this.m_strCaption = "";
			this.m_strMessage = "";
			// If any step throws, the remaining steps are skipped without notice, which can leave
			// the template unset or the default image not loaded.
			try
			{
				FunctionLibrary.RTFHelper.Initialize();
				this.m_strRtfTemplate = MessageControl.RTF_TEMPLATE.Replace( "%FontName%", FunctionLibrary.RTFHelper.GetFontString() );
				this.m_strRtfTemplate = this.m_strRtfTemplate.Replace( "%CharSet%", FunctionLibrary.RTFHelper.GetCharacterSet() );
				this.Image = ServiceProxy.ResourceService.LoadBitmap( "Image.Dialog.Message" );
			}
			catch ( Exception )
			{}
		}

		#endregion


		#region Properties

		/// <summary>
		/// Reads null and ignores writes while the picture box does not exist.
		/// </summary>
		public Image Image
		{
			get
			{
				if ( this.m_pPictureBox != null )
					return this.m_pPictureBox.Image;
				else
					return null;
			}
			set
			{
				if ( this.m_pPictureBox != null )
					this.m_pPictureBox.Image = value;
			}
		}

		public string Caption
		{
			get
			{
				return this.m_strCaption;
			}
			set
			{
				this.m_strCaption = value;
				this.UpdateText();
			}
		}

		public string Message
		{
			get
			{
				return this.m_strMessage;
			}
			set
			{
				this.m_strMessage = value;
				this.UpdateText();
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Assigns both boxes every time, so changing one property also rewrites the other box from
		/// its stored value.
		/// </summary>
		private void UpdateText()
		{
			this.m_pCaptionBox.Text = this.m_strCaption;
			this.m_pMessageBox.Text = this.m_strMessage;
		}

		#endregion


		#region Event Handling

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( this.components != null ) )
				this.components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pPictureBox = new System.Windows.Forms.PictureBox();
			this.m_pCaptionBox = new System.Windows.Forms.RichTextBox();
			this.m_pMessageBox = new System.Windows.Forms.RichTextBox();
			( (System.ComponentModel.ISupportInitialize)( this.m_pPictureBox ) ).BeginInit();
			this.SuspendLayout();
			//
			// m_pPictureBox
			//
			this.m_pPictureBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
																					| System.Windows.Forms.AnchorStyles.Left ) ) );
			this.m_pPictureBox.InitialImage = null;
			this.m_pPictureBox.Location = new System.Drawing.Point( 12, 12 );
			this.m_pPictureBox.Margin = new System.Windows.Forms.Padding( 3, 3, 10, 3 );
			this.m_pPictureBox.Name = "m_pPictureBox";
			this.m_pPictureBox.Size = new System.Drawing.Size( 128, 123 );
			this.m_pPictureBox.TabIndex = 0;
			this.m_pPictureBox.TabStop = false;
			//
			// m_pCaptionBox
			//
			this.m_pCaptionBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
																					| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pCaptionBox.BackColor = System.Drawing.SystemColors.Window;
			this.m_pCaptionBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_pCaptionBox.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, ( (System.Drawing.FontStyle)( ( System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Regular ) ) ),
				System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.m_pCaptionBox.Location = new System.Drawing.Point( 153, 12 );
			this.m_pCaptionBox.Name = "m_pCaptionBox";
			this.m_pCaptionBox.ReadOnly = true;
			this.m_pCaptionBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.m_pCaptionBox.Size = new System.Drawing.Size( 328, 31 );
			this.m_pCaptionBox.TabIndex = 1;
			this.m_pCaptionBox.Text = "";
			//
			// m_pMessageBox
			//
			this.m_pMessageBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
																					| System.Windows.Forms.AnchorStyles.Left )
																					| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pMessageBox.BackColor = System.Drawing.SystemColors.Window;
			this.m_pMessageBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_pMessageBox.Location = new System.Drawing.Point( 153, 49 );
			this.m_pMessageBox.Name = "m_pMessageBox";
			this.m_pMessageBox.ReadOnly = true;
			this.m_pMessageBox.Size = new System.Drawing.Size( 328, 86 );
			this.m_pMessageBox.TabIndex = 2;
			this.m_pMessageBox.Text = "";
			//
			// MessageControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add( this.m_pMessageBox );
			this.Controls.Add( this.m_pCaptionBox );
			this.Controls.Add( this.m_pPictureBox );
			this.Name = "MessageControl";
			this.Size = new System.Drawing.Size( 492, 150 );
			( (System.ComponentModel.ISupportInitialize)( this.m_pPictureBox ) ).EndInit();
			this.ResumeLayout( false );
		}

		#endregion


		#region Necessary Variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox m_pPictureBox;
		private System.Windows.Forms.RichTextBox m_pCaptionBox;
		private System.Windows.Forms.RichTextBox m_pMessageBox;

		#endregion

	}

}
