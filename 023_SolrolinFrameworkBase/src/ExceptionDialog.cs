/*
 * Shows a caught exception in a form whose read-only text box holds the exception's type, message
 * and stack trace, followed by those of its loader and inner exceptions. The constructor checks
 * its argument, builds the controls, puts the application name in the title bar and then fills the
 * text. The Ok button closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Base
{
	public class ExceptionDialog : Form
	{
		private Button m_btnOk;
		private PictureBox m_imgException;
		private TextBox m_txtException;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Throws InvalidArgumentException on a null exception before any control is built.
		/// </summary>
		public ExceptionDialog(Exception exception)
		{
			#region Contract
			if ( exception == null )
			{
				throw new InvalidArgumentException("exception", "The exception reference must not be null", "Lookup stack dump for calling method to fix.");
			}
			#endregion
			InitializeComponent();
			
			// Must follow InitializeComponent, which sets the caption to "Exception caught" and
			// would otherwise overwrite this title.
			Text = FrameworkApplication.Instance.ApplicationName;

			m_btnOk.Click += new EventHandler(OnOk);

			AppendExceptionMessage(exception);
		}

		/// <summary>
		/// Appends instead of assigning, so the recursive calls build a single report. Each call
		/// adds the type, the message and the stack trace, then recurses into non-null loader
		/// exceptions with no separator, then into the inner exception after a row of asterisks.
		/// For example, an exception with two loader exceptions and one inner exception gives four
		/// blocks, and only the last one has the asterisk line before it.
		/// </summary>
		private void AppendExceptionMessage(Exception exception)
		{
			m_txtException.Text += exception.GetType().ToString();
			m_txtException.Text += "\r\n\r\n";
			m_txtException.Text += exception.Message;
			m_txtException.Text += "\r\n\r\n";
			m_txtException.Text += exception.StackTrace;
			ReflectionTypeLoadException reflectionTypeLoadException = exception as ReflectionTypeLoadException;
			if ( reflectionTypeLoadException != null )
			{
				Exception[] loaderExceptions = reflectionTypeLoadException.LoaderExceptions;
				for ( int i = 0 ; i < loaderExceptions.Length ; i++ )
				{
					if ( loaderExceptions[ i ] != null )
					{
						AppendExceptionMessage(loaderExceptions[ i ]);
					}
				}
			}
			if ( exception.InnerException != null )
			{
				m_txtException.Text += "\r\n***************************************************************\r\n";
				AppendExceptionMessage(exception.InnerException);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExceptionDialog));
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_imgException = new System.Windows.Forms.PictureBox();
			this.m_txtException = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.Location = new System.Drawing.Point(528, 416);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 0;
			this.m_btnOk.Text = "Ok";
			// 
			// m_imgException
			// 
			this.m_imgException.Image = ((System.Drawing.Image)(resources.GetObject("m_imgException.Image")));
			this.m_imgException.Location = new System.Drawing.Point(8, 24);
			this.m_imgException.Name = "m_imgException";
			this.m_imgException.Size = new System.Drawing.Size(64, 64);
			this.m_imgException.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_imgException.TabIndex = 2;
			this.m_imgException.TabStop = false;
			// 
			// m_txtException
			// 
			this.m_txtException.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtException.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_txtException.HideSelection = false;
			this.m_txtException.Location = new System.Drawing.Point(80, 8);
			this.m_txtException.Multiline = true;
			this.m_txtException.Name = "m_txtException";
			this.m_txtException.ReadOnly = true;
			this.m_txtException.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_txtException.Size = new System.Drawing.Size(544, 400);
			this.m_txtException.TabIndex = 3;
			this.m_txtException.Text = "";
			// 
			// ExceptionDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Controls.Add(this.m_txtException);
			this.Controls.Add(this.m_imgException);
			this.Controls.Add(this.m_btnOk);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(320, 240);
			this.Name = "ExceptionDialog";
			this.Text = "Exception caught";
			this.ResumeLayout(false);
		}
		#endregion

		private void OnOk(Object sender, EventArgs e)
		{
			Close();
		}

	}
}
