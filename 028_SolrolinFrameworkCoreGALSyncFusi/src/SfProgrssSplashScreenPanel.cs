/*
 * Shows framework startup as five state icons, an info text and a progress bar on a splash panel.
 * The constructor builds the designer controls, gives every state a grey icon, then subscribes to
 * the application's state and progress events. OnStartupStateChanged swaps in the coloured icon
 * and localized text for each state entered and records which third of the bar belongs to that
 * state. OnApplicationStateProgressChanged then fills the bar, either per state when icons are
 * shown or across those three thirds otherwise. The public properties let the host toggle parts
 * and set colours, positions and sizes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Syncfusion.Windows.Forms.Tools;
using Solrolin.Framework.Services.StringUtilityService;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// Represents a splash screen that shows a progress bar and images
	/// depending on the framework state.
	/// </summary>
	public class SfProgrssSplashScreenPanel : SplashPanel
	{
		#region Private members

		/// <summary>
		/// Read only in icon mode; without icons the progress handler makes the bar visible
		/// regardless of this flag.
		/// </summary>
		private bool m_showProgressBar = false;
		private bool m_showText = false;
		private bool m_showIcons = false;

		/// <summary>
		/// Index 0 to 2 of the third of the bar that the current state fills when icons are hidden;
		/// written only by OnStartupStateChanged.
		/// </summary>
		private int m_progressRange = 0;
		
		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Creates a new instance of SfProgrssSplashScreenPanel.
		/// </summary>
		public SfProgrssSplashScreenPanel()
		{
			InitializeComponent();

			m_pbxInitialize.Image = LoadImage("Icon.FrameworkState.Initialize.Grey");
			m_pbxSearchPlugins.Image = LoadImage("Icon.FrameworkState.SearchPlugins.Grey");
			m_pbxLoadPlugins.Image = LoadImage("Icon.FrameworkState.LoadPlugins.Grey");
			m_pbxAutostart.Image = LoadImage("Icon.FrameworkState.Autostart.Grey");
			m_pbxStartup.Image = LoadImage("Icon.FrameworkState.Startup.Grey");

			// Grey icons are assigned before subscribing, so states not yet reached look inactive
			// when the first event arrives.
			FrameworkApplication.Instance.ApplicationStateChangedEvent += new ApplicationStateChangedEventHandler(OnStartupStateChanged);
			FrameworkApplication.Instance.ApplicationStateProgressChangedEvent += new ApplicationStateProgressChangedEventHandler(OnApplicationStateProgressChanged);
		}

		private void OnApplicationStateProgressChanged(int steps, int position)
		{
			if (ShowIcons == true)
			{
				// Zero steps hides the bar and returns before Maximum would be set to zero.
				if (steps == 0)
				{
					m_pbrProgress.Visible = false;
					return;
				}

				m_pbrProgress.Visible = ShowProgressBar;
				m_pbrProgress.Maximum = steps;
				m_pbrProgress.Value = position;
				m_pbrProgress.Refresh();
			}
			else
			{
				m_pbrProgress.Visible = true;
				m_pbrProgress.Maximum = 100;
				// Each range covers 33 units of 100. With range 1 and position 5 of 10 steps the
				// value is 33 + 16 = 49. Math.Max keeps the bar from moving backwards when a later
				// state starts its count at zero. At range 2 with the position equal to steps the
				// bar reaches 99.
				m_pbrProgress.Value = Math.Max(m_progressRange * 33 + (int)(33.0 * position / steps), m_pbrProgress.Value);
				m_pbrProgress.Refresh();
			}
		}

		private void OnStartupStateChanged(FrameworkApplication.State currentState)
		{
			switch (currentState)
			{
				case FrameworkApplication.State.Initialize:
					// SearchPlugins and Startup do not change the range, so SearchPlugins progress
					// stays in the first third and Startup progress stays in the last.
					m_progressRange = 0;
					m_pbxInitialize.Image = LoadImage("Icon.FrameworkState.Initialize");
					m_txtInformation.Text = ServiceProvider.ResourceService.LoadString("Text.FrameworkState.Initialize");
					break;
				case FrameworkApplication.State.SearchPlugins:
					m_pbxSearchPlugins.Image = LoadImage("Icon.FrameworkState.SearchPlugins");
					m_txtInformation.Text = ServiceProvider.ResourceService.LoadString("Text.FrameworkState.SearchPlugins");
					break;
				case FrameworkApplication.State.LoadPlugins:
					m_progressRange = 1;
					m_pbxLoadPlugins.Image = LoadImage("Icon.FrameworkState.LoadPlugins");
					m_txtInformation.Text = ServiceProvider.ResourceService.LoadString("Text.FrameworkState.LoadPlugins");
					break;
				case FrameworkApplication.State.Autostart:
					m_progressRange = 2;
					m_pbxAutostart.Image = LoadImage("Icon.FrameworkState.Autostart");
					m_txtInformation.Text = ServiceProvider.ResourceService.LoadString("Text.FrameworkState.Autostart");
					break;
				case FrameworkApplication.State.Startup:
					m_pbxStartup.Image = LoadImage("Icon.FrameworkState.Startup");
					m_txtInformation.Text = ServiceProvider.ResourceService.LoadString("Text.FrameworkState.Startup");
					break;
			}
			// Refresh repaints the controls at once instead of waiting for the message loop to
			// process an invalidation.
			m_txtInformation.Refresh();
			m_pnlIcons.Refresh();
			m_pbrProgress.Refresh();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value which defines if the state icons are shown.
		/// </summary>
		public bool ShowIcons
		{
			get
			{
				return m_showIcons;
			}
			set
			{
				m_showIcons = value;
				// Also switches how the progress handler scales the bar.
				m_pnlIcons.Visible = m_showIcons;
			}
		}

		/// <summary>
		/// Gets or sets a value which defines if the info text is shown.
		/// </summary>
		public bool ShowText
		{
			get
			{
				return m_showText;
			}
			set
			{
				m_showText = value;
				m_txtInformation.Visible = m_showText;
			}
		}

		/// <summary>
		/// Gets or sets a value which defines if the progress bar is shown.
		/// </summary>
		public bool ShowProgressBar
		{
			get
			{
				return m_showProgressBar;
			}
			set
			{
				// Only stored; it takes effect at the next progress event, and only while icons
				// are shown.
				m_showProgressBar = value;
			}
		}

		/// <summary>
		/// Sets the color of the info text.
		/// </summary>
		public Color TextColor
		{
			set
			{
				m_txtInformation.ForeColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the location of the info text.
		/// </summary>
		public Point TextPosition
		{
			get
			{
				return m_txtInformation.Location;
			}
			set
			{
				m_txtInformation.Location = value;
			}
		}

		/// <summary>
		/// Sets the width of the text.
		/// </summary>
		public int TextWidth
		{
			set
			{
				m_txtInformation.Width = value;
			}
		}

		/// <summary>
		/// Sets the color of the progress bar.
		/// </summary>
		public Color ProgressColor
		{
			set
			{
				m_pbrProgress.ForeColor = value;
				m_pbrProgress.FontColor = value;
			}
		}

		/// <summary>
		/// Sets the color of the border around the progress bar.
		/// </summary>
		public Color ProgressBorderColor
		{
			set
			{
				m_pbrProgress.BorderColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the location of the progress bar.
		/// </summary>
		public Point ProgressPosition
		{
			get
			{
				return m_pbrProgress.Location;
			}
			set
			{
				m_pbrProgress.Location = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the progress bar.
		/// </summary>
		public Size ProgressExtent
		{
			get
			{
				return m_pbrProgress.Size;
			}
			set
			{
				m_pbrProgress.Size = value;
			}
		}

		#endregion

		#region Protected, disible, internal methods

		/// <summary>
		/// Overwrite SizeProperty because Background image has changed.
		/// </summary>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);

			// The panel grows to the background image but never below 268 by 108. A 481 by 361
			// image gives that size, while a 200 by 100 image gives 268 by 108. Setting
			// BackgroundImage in InitializeComponent already triggers this.
			this.Size = new System.Drawing.Size(Math.Max(this.BackgroundImage.Size.Width, 268),
													Math.Max(this.BackgroundImage.Size.Height, 108));
		}

		private static Image LoadImage(string key)
		{
			// Returns null when the resource service has no icon for the key, so the picture box
			// shows no image.
			Icon icon = ServiceProvider.ResourceService.LoadIcon(key);
			if (icon != null)
			{
				return icon.ToBitmap();
			}
			return null;
		}

		/// <summary>
		/// Clean up any resources being used.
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
		private System.ComponentModel.IContainer components;
		private ProgressBarAdv m_pbrProgress;
		private Panel m_pnlIcons;
		private PictureBox m_pbxLoadPlugins;
		private PictureBox m_pbxSearchPlugins;
		private PictureBox m_pbxInitialize;
		private PictureBox m_pbxStartup;
		private PictureBox m_pbxAutostart;
		private AutoLabel m_txtInformation;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SfProgrssSplashScreenPanel));
			this.m_pbxInitialize = new System.Windows.Forms.PictureBox();
			this.m_pbxSearchPlugins = new System.Windows.Forms.PictureBox();
			this.m_pbxLoadPlugins = new System.Windows.Forms.PictureBox();
			this.m_pbxAutostart = new System.Windows.Forms.PictureBox();
			this.m_pbxStartup = new System.Windows.Forms.PictureBox();
			this.m_pbrProgress = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
			this.m_txtInformation = new Syncfusion.Windows.Forms.Tools.AutoLabel();
			this.m_pnlIcons = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxInitialize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxSearchPlugins)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxLoadPlugins)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxAutostart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxStartup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbrProgress)).BeginInit();
			this.m_pnlIcons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pbxInitialize
			// 
			this.m_pbxInitialize.BackColor = System.Drawing.Color.Transparent;
			this.m_pbxInitialize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_pbxInitialize.Location = new System.Drawing.Point(0, 0);
			this.m_pbxInitialize.MaximumSize = new System.Drawing.Size(50, 50);
			this.m_pbxInitialize.MinimumSize = new System.Drawing.Size(50, 50);
			this.m_pbxInitialize.Name = "m_pbxInitialize";
			this.m_pbxInitialize.Size = new System.Drawing.Size(50, 50);
			this.m_pbxInitialize.TabIndex = 0;
			this.m_pbxInitialize.TabStop = false;
			// 
			// m_pbxSearchPlugins
			// 
			this.m_pbxSearchPlugins.BackColor = System.Drawing.Color.Transparent;
			this.m_pbxSearchPlugins.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_pbxSearchPlugins.Location = new System.Drawing.Point(56, 0);
			this.m_pbxSearchPlugins.MaximumSize = new System.Drawing.Size(50, 50);
			this.m_pbxSearchPlugins.MinimumSize = new System.Drawing.Size(50, 50);
			this.m_pbxSearchPlugins.Name = "m_pbxSearchPlugins";
			this.m_pbxSearchPlugins.Size = new System.Drawing.Size(50, 50);
			this.m_pbxSearchPlugins.TabIndex = 0;
			this.m_pbxSearchPlugins.TabStop = false;
			// 
			// m_pbxLoadPlugins
			// 
			this.m_pbxLoadPlugins.BackColor = System.Drawing.Color.Transparent;
			this.m_pbxLoadPlugins.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_pbxLoadPlugins.Location = new System.Drawing.Point(112, 0);
			this.m_pbxLoadPlugins.MaximumSize = new System.Drawing.Size(50, 50);
			this.m_pbxLoadPlugins.MinimumSize = new System.Drawing.Size(50, 50);
			this.m_pbxLoadPlugins.Name = "m_pbxLoadPlugins";
			this.m_pbxLoadPlugins.Size = new System.Drawing.Size(50, 50);
			this.m_pbxLoadPlugins.TabIndex = 0;
			this.m_pbxLoadPlugins.TabStop = false;
			// 
			// m_pbxAutostart
			// 
			this.m_pbxAutostart.BackColor = System.Drawing.Color.Transparent;
			this.m_pbxAutostart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_pbxAutostart.Location = new System.Drawing.Point(168, 0);
			this.m_pbxAutostart.MaximumSize = new System.Drawing.Size(50, 50);
			this.m_pbxAutostart.MinimumSize = new System.Drawing.Size(50, 50);
			this.m_pbxAutostart.Name = "m_pbxAutostart";
			this.m_pbxAutostart.Size = new System.Drawing.Size(50, 50);
			this.m_pbxAutostart.TabIndex = 0;
			this.m_pbxAutostart.TabStop = false;
			// 
			// m_pbxStartup
			// 
			this.m_pbxStartup.BackColor = System.Drawing.Color.Transparent;
			this.m_pbxStartup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_pbxStartup.Location = new System.Drawing.Point(224, 0);
			this.m_pbxStartup.MaximumSize = new System.Drawing.Size(50, 50);
			this.m_pbxStartup.MinimumSize = new System.Drawing.Size(50, 50);
			this.m_pbxStartup.Name = "m_pbxStartup";
			this.m_pbxStartup.Size = new System.Drawing.Size(50, 50);
			this.m_pbxStartup.TabIndex = 0;
			this.m_pbxStartup.TabStop = false;
			// 
			// m_pbrProgress
			// 
			this.m_pbrProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
			this.m_pbrProgress.BackColor = System.Drawing.Color.Transparent;
			this.m_pbrProgress.BackGradientEndColor = System.Drawing.Color.White;
			this.m_pbrProgress.BackGradientStartColor = System.Drawing.Color.LightGray;
			this.m_pbrProgress.BackMultipleColors = new System.Drawing.Color[0];
			this.m_pbrProgress.BackSegments = false;
			this.m_pbrProgress.BackTubeEndColor = System.Drawing.Color.White;
			this.m_pbrProgress.BackTubeStartColor = System.Drawing.Color.LightGray;
			this.m_pbrProgress.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
			this.m_pbrProgress.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(32)))), ((int)(((byte)(65)))));
			this.m_pbrProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_pbrProgress.CustomWaitingRender = false;
			this.m_pbrProgress.FontColor = System.Drawing.Color.White;
			this.m_pbrProgress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(32)))), ((int)(((byte)(65)))));
			this.m_pbrProgress.ForegroundImage = null;
			this.m_pbrProgress.ForeSegments = false;
			this.m_pbrProgress.GradientEndColor = System.Drawing.Color.Lime;
			this.m_pbrProgress.GradientStartColor = System.Drawing.Color.Red;
			this.m_pbrProgress.Location = new System.Drawing.Point(99, 326);
			this.m_pbrProgress.MultipleColors = new System.Drawing.Color[0];
			this.m_pbrProgress.Name = "m_pbrProgress";
			this.m_pbrProgress.ProgressFallbackStyle = ((Syncfusion.Windows.Forms.Tools.ProgressBarStyles)(5));
			this.m_pbrProgress.SegmentWidth = 12;
			this.m_pbrProgress.Size = new System.Drawing.Size(274, 23);
			this.m_pbrProgress.TabIndex = 1;
			this.m_pbrProgress.Text = "progressBarAdv1";
			this.m_pbrProgress.TextVisible = false;
			this.m_pbrProgress.ThemesEnabled = false;
			this.m_pbrProgress.TubeEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(32)))), ((int)(((byte)(65)))));
			this.m_pbrProgress.TubeStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(117)))), ((int)(((byte)(173)))));
			this.m_pbrProgress.Value = 0;
			this.m_pbrProgress.Visible = false;
			this.m_pbrProgress.WaitingGradientWidth = 400;
			// 
			// m_txtInformation
			// 
			this.m_txtInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
			this.m_txtInformation.AutoSize = false;
			this.m_txtInformation.BackColor = System.Drawing.Color.Transparent;
			this.m_txtInformation.DX = 0;
			this.m_txtInformation.DY = 0;
			this.m_txtInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_txtInformation.Location = new System.Drawing.Point(96, 300);
			this.m_txtInformation.Name = "m_txtInformation";
			this.m_txtInformation.Position = ((Syncfusion.Windows.Forms.Tools.AutoLabelPosition)(0));
			this.m_txtInformation.Size = new System.Drawing.Size(277, 23);
			this.m_txtInformation.TabIndex = 2;
			this.m_txtInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_pnlIcons
			// 
			this.m_pnlIcons.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
			this.m_pnlIcons.BackColor = System.Drawing.Color.Transparent;
			this.m_pnlIcons.Controls.Add(this.m_pbxLoadPlugins);
			this.m_pnlIcons.Controls.Add(this.m_pbxSearchPlugins);
			this.m_pnlIcons.Controls.Add(this.m_pbxInitialize);
			this.m_pnlIcons.Controls.Add(this.m_pbxStartup);
			this.m_pnlIcons.Controls.Add(this.m_pbxAutostart);
			this.m_pnlIcons.Location = new System.Drawing.Point(99, 247);
			this.m_pnlIcons.Name = "m_pnlIcons";
			this.m_pnlIcons.Size = new System.Drawing.Size(274, 50);
			this.m_pnlIcons.TabIndex = 3;
			// 
			// SfCustomSplashPanel
			// 
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(481, 361);
			this.Controls.Add(this.m_pnlIcons);
			this.Controls.Add(this.m_txtInformation);
			this.Controls.Add(this.m_pbrProgress);
			this.Name = "SfCustomSplashPanel";
			this.ShowAnimation = false;
			this.ShowInTaskbar = false;
			this.TimerInterval = -1;
			((System.ComponentModel.ISupportInitialize)(this.m_pbxInitialize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxSearchPlugins)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxLoadPlugins)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxAutostart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxStartup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pbrProgress)).EndInit();
			this.m_pnlIcons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion
    }
}
