/*
 * An option page for the main window's startup mode and size, stored in the "WindowManager"
 * property set. On Load it reads three properties with defaults, maps the mode string to a combo
 * index, and fills the width and height spinners. Apply writes the values back, turning the
 * selected index into a mode string through c_modes. Load sets the dirty flag and nothing resets
 * it, so after the page loads, every save in the dialog applies it.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solrolin.Framework.Core;

using Syncfusion.Windows.Forms.Tools;

using Services = Solrolin.Framework.Services;
using Core = Solrolin.Framework.Core;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	#region WindowManagerOptionDialogPage UserControl
	public class SfWindowManagerOptionDialogPage : UserControl, ISfOptionDialogContent, Solrolin.Framework.Core.Help.IHelpContentModal, Solrolin.Framework.Core.Help.IHelpContent
	{
        #region FormDesigner
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Label m_lblMode;
        private System.Windows.Forms.Label m_lblWidth;
        private System.Windows.Forms.Label m_lblHeight;
        private System.Windows.Forms.Label m_lblSizeInfo;
        private System.Windows.Forms.ComboBox m_cbxWindowState;
        private Solrolin.Framework.Services.PropertyService.IPropertySet m_propertySet;
        /// <summary>
        /// Set true only in OnLoad. Nothing on this page clears it.
        /// </summary>
        private bool m_dirtyFlag;
        private object m_context;
        private string m_helpContentID;
        private Syncfusion.Windows.Forms.Tools.NumericUpDownExt m_spnWidth;
        private Syncfusion.Windows.Forms.Tools.NumericUpDownExt m_spnHeight;
        private System.Windows.Forms.GroupBox m_gbxFrame;

        #endregion

	   #region Constants
		private const int c_defaultWidth = 800;
		private const int c_defaultHeight = 600;
        /// <summary>
        /// The order here must match the combo items. OnLoad's switch and Apply's c_modes lookup
        /// both map index 0 to maximized, 1 to minimized, 2 to normal and 3 to restore.
        /// </summary>
        private static readonly string[] c_modes = new string[] { "maximized", "minimized", "normal", "restore" };
        #endregion


		#region properties
        /// <summary>
        /// Gets the categories (i.e. 'Appearance.MainWindow')  that this page defines.
        /// </summary>
        public string Path
        {
            // The dialog parses this text and splits it on '.', which gives a two-level chain of
            // category nodes.
            get { return "{res:Text.Options.Category.Appearance}.{res:Text.Options.Category.Appearance.MainWindow}"; }
        }

        public Control Interior
        {
            get { return this; }
        }

        public bool IsDirty
        {
            get { return m_dirtyFlag; }
        }

        public object Context
        {
            get { return m_context; }
            set { m_context = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Needs a selected mode. OnLoad sets one whenever the property set exists, and Apply does
        /// nothing without a property set. The decimal spinner values are truncated to int.
        /// </summary>
        public void Apply()
        {
            if (this.PropertySet != null)
            {
                this.PropertySet.SetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", c_modes[m_cbxWindowState.SelectedIndex]);
                this.PropertySet.SetProperty("Appearance.MainWindow.Startup.Size.Width", (int)m_spnWidth.Value);
                this.PropertySet.SetProperty("Appearance.MainWindow.Startup.Size.Height", (int)m_spnHeight.Value);
            }
        }

        #endregion

        #region Construction and Finalization

        /// <summary>
        /// Each resource item is replaced in place by its parsed text. Positions do not change, so
        /// the c_modes index mapping still holds.
        /// </summary>
        public SfWindowManagerOptionDialogPage()
		{
			this.InitializeComponent();
            Solrolin.Framework.Base.ResourceHelper.Localize(this, Solrolin.Framework.Base.RecursionLevel.Flat);

            for (int i = 0; i < m_cbxWindowState.Items.Count; ++i)
            {
                m_cbxWindowState.Items[i] = ServiceProvider.StringUtilityService.Parse((string)m_cbxWindowState.Items[i]);
            }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SfWindowManagerOptionDialogPage));
            this.m_lblMode = new System.Windows.Forms.Label();
            this.m_lblWidth = new System.Windows.Forms.Label();
            this.m_lblHeight = new System.Windows.Forms.Label();
            this.m_lblSizeInfo = new System.Windows.Forms.Label();
            this.m_cbxWindowState = new System.Windows.Forms.ComboBox();
            this.m_spnWidth = new Syncfusion.Windows.Forms.Tools.NumericUpDownExt();
            this.m_spnHeight = new Syncfusion.Windows.Forms.Tools.NumericUpDownExt();
            this.m_gbxFrame = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_spnWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spnHeight)).BeginInit();
            this.m_gbxFrame.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblMode
            // 
            resources.ApplyResources(this.m_lblMode, "m_lblMode");
            this.m_lblMode.Name = "m_lblMode";
            // 
            // m_lblWidth
            // 
            resources.ApplyResources(this.m_lblWidth, "m_lblWidth");
            this.m_lblWidth.Name = "m_lblWidth";
            // 
            // m_lblHeight
            // 
            resources.ApplyResources(this.m_lblHeight, "m_lblHeight");
            this.m_lblHeight.Name = "m_lblHeight";
            // 
            // m_lblSizeInfo
            // 
            resources.ApplyResources(this.m_lblSizeInfo, "m_lblSizeInfo");
            this.m_lblSizeInfo.Name = "m_lblSizeInfo";
            // 
            // m_cbxWindowState
            // 
            this.m_cbxWindowState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxWindowState.Items.AddRange(new object[] {
            resources.GetString("m_cbxWindowState.Items"),
            resources.GetString("m_cbxWindowState.Items1"),
            resources.GetString("m_cbxWindowState.Items2"),
            resources.GetString("m_cbxWindowState.Items3")});
            resources.ApplyResources(this.m_cbxWindowState, "m_cbxWindowState");
            this.m_cbxWindowState.Name = "m_cbxWindowState";
            // 
            // m_spnWidth
            // 
            this.m_spnWidth.BorderColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.m_spnWidth, "m_spnWidth");
            this.m_spnWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_spnWidth.Name = "m_spnWidth";
            this.m_spnWidth.ThemesEnabled = true;
            // 
            // m_spnHeight
            // 
            this.m_spnHeight.BorderColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.m_spnHeight, "m_spnHeight");
            this.m_spnHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_spnHeight.Name = "m_spnHeight";
            this.m_spnHeight.ThemesEnabled = true;
            // 
            // m_gbxFrame
            // 
            this.m_gbxFrame.Controls.Add(this.m_lblSizeInfo);
            this.m_gbxFrame.Controls.Add(this.m_cbxWindowState);
            this.m_gbxFrame.Controls.Add(this.m_spnHeight);
            this.m_gbxFrame.Controls.Add(this.m_lblMode);
            this.m_gbxFrame.Controls.Add(this.m_lblWidth);
            this.m_gbxFrame.Controls.Add(this.m_spnWidth);
            this.m_gbxFrame.Controls.Add(this.m_lblHeight);
            resources.ApplyResources(this.m_gbxFrame, "m_gbxFrame");
            this.m_gbxFrame.Name = "m_gbxFrame";
            this.m_gbxFrame.TabStop = false;
            // 
            // SfWindowManagerOptionDialogPage
            // 
            this.Controls.Add(this.m_gbxFrame);
            this.Name = "SfWindowManagerOptionDialogPage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_spnWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spnHeight)).EndInit();
            this.m_gbxFrame.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Fetched lazily and cached once it is non-null. A null result is fetched again on the
        /// next access.
        /// </summary>
        private Solrolin.Framework.Services.PropertyService.IPropertySet PropertySet
        {
            get
            {
                if (m_propertySet == null)
                {
                    m_propertySet = ServiceProvider.PropertyService.GetPropertySet("WindowManager");
                }
                return m_propertySet;
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (this.PropertySet != null)
            {
                object windowState = this.PropertySet.GetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", "normal");
                object windowWidth = this.PropertySet.GetProperty("Appearance.MainWindow.Startup.Size.Width", c_defaultWidth);
                object windowHeight = this.PropertySet.GetProperty("Appearance.MainWindow.Startup.Size.Height", c_defaultHeight);

                // The comparison ignores case because the value is lowered with the invariant
                // culture; for example, "Maximized" selects index 0. A missing or non-string value
                // becomes empty and falls through to index 2, which is normal.
                string strWindowState = (windowState != null) && (windowState is string) ? ((string)windowState).ToLower(CultureInfo.InvariantCulture) : string.Empty;
                switch (strWindowState)
                {
                    case "maximized":
                        m_cbxWindowState.SelectedIndex = 0;
                        break;
                    case "minimized":
                        m_cbxWindowState.SelectedIndex = 1;
                        break;
                    case "restore":
                        m_cbxWindowState.SelectedIndex = 3;
                        break;
                    default:
                        m_cbxWindowState.SelectedIndex = 2;
                        break;
                }

                // Only boxed ints are used. Any other stored type, such as a string, falls back to
                // 800 or 600.
                this.m_spnWidth.Value = (windowWidth != null) && (windowWidth is int) ? (int)windowWidth : c_defaultWidth;
                this.m_spnHeight.Value = (windowHeight != null) && (windowHeight is int) ? (int)windowHeight : c_defaultHeight;
            }
            // Set even when there is no property set. In that case the spinners keep their
            // designer values and Apply writes nothing.
            m_dirtyFlag = true;
        }

        #region IHelpContent Members

        public string HelpContentID
        {
            get { return this.m_helpContentID; }
            set { this.m_helpContentID = value; }
        }

        #endregion

        #region IHelpContentModal Members

        /// <summary>
        /// This explicit implementation returns the page as an object for help. The public Interior
        /// property, typed as Control, serves the option dialog.
        /// </summary>
        object Solrolin.Framework.Core.Help.IHelpContent.Interior
        {
            get { return this; }
        }

        /// <summary>
        /// Writes the same field that HelpContentID exposes.
        /// </summary>
        public void Initialize(string helpContentID)
        {
            m_helpContentID = helpContentID;
        }

        #endregion

	}
	#endregion
}
