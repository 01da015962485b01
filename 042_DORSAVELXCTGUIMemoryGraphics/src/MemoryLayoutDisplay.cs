/*
 * Hosts a memory layout canvas as a tab page and creates the canvas lazily on the first
 * Configuration assignment. The constructor sets up only the help grabber and the control's own
 * look. Each later assignment reuses that canvas and hands it the new configuration.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Tabbing;
using Dorsavel.Base.UI.Framework.Help.HelpGrabber;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
	public class MemoryLayoutDisplay : UserControl, ITabPage, IConfigAssignment
	{
		protected IConfiguration m_pConfiguration;
		private MemoryLayoutCanvas m_canvas;
		private IContainer components;
		private HelpGrabber helpGrabber1;

		public object Interior => this;

		public object TabIcon => null;

		public string TabText
		{
			get
			{
				var text = ServiceProxy.ResourceService.LoadString("Text.MemoryGraphics.TabText");
				// Falls back to a fixed English title when the resource lookup returns null or an
				// empty string.
				return string.IsNullOrEmpty(text) ? "Memory Layout Display" : text;
			}
		}

		public int TabPosition => 2;

		public string Tooltip => null;

		public object HelpGrabber => helpGrabber1;

		public IConfiguration Configuration
		{
			get => m_pConfiguration;
			set
			{
				m_pConfiguration = value;
				if (m_canvas == null)
				{
					// The canvas is built with a null configuration and gets the real value below,
					// so assigning null first still creates it.
					m_canvas = new MemoryLayoutCanvas
					{
						AccessibleRole = AccessibleRole.Chart,
						BackColor = SystemColors.Window,
						Configuration = null,
						Location = new Point(3, 3),
						Name = "m_pMemoryLayoutCanvas",
						Size = new Size(634, 474),
						TabIndex = 0
					};
					SuspendLayout();
					Controls.Add(m_canvas);
					// Passing false resumes layout without forcing an immediate layout pass.
					ResumeLayout(false);
				}

				m_canvas.Configuration = m_pConfiguration;
			}
		}
		
		public event TabPageVisibilityHandler VisibilityChanged;

		public MemoryLayoutDisplay()
		{
			m_pConfiguration = null;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			helpGrabber1 = new HelpGrabber(components);
			SuspendLayout();
            helpGrabber1.AssociatedControl = this;
            helpGrabber1.HelpNamespace = "XCT_MemoryLayoutDisplay";
			helpGrabber1.NamePrefix = "";
			AutoScroll = true;
			BackColor = SystemColors.Window;
			Name = "MemoryLayoutDisplay";
			Size = new Size(640, 480);
			ResumeLayout(false);
        }
	}
}
