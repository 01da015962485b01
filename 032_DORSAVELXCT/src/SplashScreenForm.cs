/*
 * Borderless splash form that shows a stretched bitmap with the version text laid over its lower
 * right corner.
 */
using System.Windows.Forms;
using FunctionLibrary;
using System.Drawing;
using DORSAVEL.XCT.Resources;
using System.Diagnostics;

namespace DORSAVEL.XCT
{
	public class SplashScreenForm : Form
	{
		private PictureBox pictureBox1;
    private Label versionLabel;
		private System.ComponentModel.IContainer components = null;

		public SplashScreenForm()
		{
			InitializeComponent();
			pictureBox1.Image = ImageResource.Bitmap_SplashScreen;
			Point pos = PointToScreen(versionLabel.Location);
			// The label is reparented onto the picture box so that its transparent background
			// shows the bitmap rather than the form.
			versionLabel.Parent = pictureBox1;
			versionLabel.BackColor = Color.Transparent;
			versionLabel.Text = DorsavelGeneralDll.GetDriversAndToolsVersion();
		}

		/// <summary>
		/// Calls to this method are compiled only into DEBUG builds, where it swaps in the debug
		/// bitmap.
		/// </summary>
		[Conditional("DEBUG")]
		private void SetDebugImage()
		{
			pictureBox1.Image = ImageResource.Bitmap_SplashScreenDebug;
		}

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.versionLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox1.InitialImage = null;
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(484, 363);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // versionLabel
      // 
      this.versionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.versionLabel.AutoSize = true;
      this.versionLabel.BackColor = System.Drawing.Color.Transparent;
      this.versionLabel.ForeColor = System.Drawing.Color.White;
      this.versionLabel.Location = new System.Drawing.Point(9, 338);
      this.versionLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
      this.versionLabel.MinimumSize = new System.Drawing.Size(470, 13);
      this.versionLabel.Name = "versionLabel";
      this.versionLabel.Size = new System.Drawing.Size(470, 13);
      this.versionLabel.TabIndex = 1;
      this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // SplashScreenForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(484, 363);
      this.Controls.Add(this.versionLabel);
      this.Controls.Add(this.pictureBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SplashScreenForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion
	}
}
