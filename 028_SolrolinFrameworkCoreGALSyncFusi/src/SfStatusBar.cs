/*
 * Status bar on StatusBarAdv, with designer layout settings kept in InitializeComponent.
 */
using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	class SfStatusBar : StatusBarAdv
	{
		public SfStatusBar()
		{
		}

		void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			this.SuspendLayout();
			// 
			// SfStatusBar
			// 
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.AutoHeightControls = false;
			this.AutoSize = true;
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Dock = System.Windows.Forms.DockStyle.None;
			this.Size = new System.Drawing.Size(500, 24);
			this.ThemesEnabled = true;
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);
		}
	}
}
