/*
 * Shows a borderless, topmost splash window whose progress bar advances as the application reports
 * its startup states. The constructor resolves the splash text through the string service and then
 * subscribes to the application's state-change event. Each reported state sets the bar to a fixed
 * value between 0 and 100, and states that are not listed leave the bar unchanged.
 */
#region Using
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
#endregion

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    /// <summary>
    /// Features a progress bar that dynamically displays the progress of application startup.
    /// Logically implements the flow of application startup.
    /// </summary>
    public class SfProgressSplashScreenForm : System.Windows.Forms.Form
    {
        private const string c_strSplashText = "{res:Text.SplashScreen}";
        #region Constructor/Destructor
        /// <summary>
		/// A constructor to initialize the SfProgressSplashScreenForm.
        /// </summary>
        public SfProgressSplashScreenForm()
        {
            InitializeComponent();
			
			m_txtSplashText.Text = ServiceProvider.StringUtilityService.Parse ( c_strSplashText );
			// An unchanged result means the token was not resolved, so the label is left empty
			// rather than showing the raw token.
			if ( m_txtSplashText.Text == c_strSplashText ) m_txtSplashText.Text = string.Empty;
			
            // Subscribing after InitializeComponent ensures the progress bar the handler writes to
            // already exists.
            FrameworkApplication.Instance.ApplicationStateChangedEvent += new ApplicationStateChangedEventHandler(OnStartupStateChanged);
        }
        
        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.Container components = null;
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SfProgressSplashScreenForm));
			this.m_txtSplashText = new Syncfusion.Windows.Forms.Tools.AutoLabel();
			this.m_txtSplashState = new Syncfusion.Windows.Forms.Tools.AutoLabel();
			this.m_barSplashProgress = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
			((System.ComponentModel.ISupportInitialize)(this.m_barSplashProgress)).BeginInit();
			this.SuspendLayout();
			// 
			// m_txtSplashText
			// 
			this.m_txtSplashText.BackColor = System.Drawing.Color.Transparent;
			this.m_txtSplashText.DX = 0;
			this.m_txtSplashText.DY = 0;
			this.m_txtSplashText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_txtSplashText.Location = new System.Drawing.Point(10, 90);
			this.m_txtSplashText.Name = "m_txtSplashText";
			this.m_txtSplashText.Size = new System.Drawing.Size(460, 200);
			this.m_txtSplashText.TabIndex = 0;
			this.m_txtSplashText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_txtSplashState
			// 
			this.m_txtSplashState.BackColor = System.Drawing.Color.Transparent;
			this.m_txtSplashState.DX = 0;
			this.m_txtSplashState.DY = 0;
			this.m_txtSplashState.Location = new System.Drawing.Point(10, 300);
			this.m_txtSplashState.Name = "m_txtSplashState";
			this.m_txtSplashState.Size = new System.Drawing.Size(460, 20);
			this.m_txtSplashState.TabIndex = 1;
			this.m_txtSplashState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_barSplashProgress
			// 
			this.m_barSplashProgress.BackColor = System.Drawing.Color.Transparent;
			this.m_barSplashProgress.BackGradientEndColor = System.Drawing.Color.White;
			this.m_barSplashProgress.BackGradientStartColor = System.Drawing.Color.LightGray;
			this.m_barSplashProgress.BackMultipleColors = new System.Drawing.Color[0];
			this.m_barSplashProgress.BackSegments = false;
			this.m_barSplashProgress.BackTubeEndColor = System.Drawing.Color.White;
			this.m_barSplashProgress.BackTubeStartColor = System.Drawing.Color.LightGray;
			this.m_barSplashProgress.BorderColor = System.Drawing.Color.Black;
			this.m_barSplashProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_barSplashProgress.CustomWaitingRender = false;
			this.m_barSplashProgress.FontColor = System.Drawing.Color.White;
			this.m_barSplashProgress.ForegroundImage = null;
			this.m_barSplashProgress.ForeSegments = false;
			this.m_barSplashProgress.GradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(117)))), ((int)(((byte)(174)))));
			this.m_barSplashProgress.GradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(32)))), ((int)(((byte)(66)))));
			this.m_barSplashProgress.Location = new System.Drawing.Point(10, 330);
			this.m_barSplashProgress.MultipleColors = new System.Drawing.Color[0];
			this.m_barSplashProgress.Name = "m_barSplashProgress";
			this.m_barSplashProgress.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.Tube;
			this.m_barSplashProgress.SegmentWidth = 12;
			this.m_barSplashProgress.Size = new System.Drawing.Size(460, 20);
			this.m_barSplashProgress.TabIndex = 2;
			this.m_barSplashProgress.Text = "progressBarAdv1";
			this.m_barSplashProgress.TextVisible = false;
			this.m_barSplashProgress.ThemesEnabled = false;
			this.m_barSplashProgress.TubeEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(117)))), ((int)(((byte)(174)))));
			this.m_barSplashProgress.TubeStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(32)))), ((int)(((byte)(66)))));
			this.m_barSplashProgress.Value = 0;
			this.m_barSplashProgress.WaitingGradientInterval = 20;
			this.m_barSplashProgress.WaitingGradientWidth = 400;
			// 
			// SfProgressSplashScreenForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(480, 360);
			this.ControlBox = false;
			this.Controls.Add(this.m_barSplashProgress);
			this.Controls.Add(this.m_txtSplashState);
			this.Controls.Add(this.m_txtSplashText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SfProgressSplashScreenForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SfProgressSplashScreenForm";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.m_barSplashProgress)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion

        private AutoLabel m_txtSplashText;
        private AutoLabel m_txtSplashState;
        private ProgressBarAdv m_barSplashProgress;

        /// <summary>
        /// Each milestone sets an absolute value rather than adding to it, so repeated states
        /// cannot push the bar past 100. For example, LoadLayoutDone shows 50 even if
        /// LoadPluginsDone was never reported.
        /// </summary>
        private void OnStartupStateChanged(FrameworkApplication.State state)
        {
            switch (state)
            {
                case FrameworkApplication.State.InitializeStart:
                    m_barSplashProgress.Value = 0;
                    break;
                case FrameworkApplication.State.LoadPluginsDone:
                    m_barSplashProgress.Value = 25;
                    break;
                case FrameworkApplication.State.LoadLayoutDone:
                    m_barSplashProgress.Value = 50;
                    break;
                case FrameworkApplication.State.ShowShellDone:
                    m_barSplashProgress.Value = 75;
                    break;
                case FrameworkApplication.State.InitializeDone:
                    m_barSplashProgress.Value = 100;
                    break;
            }
        }
    }
}
