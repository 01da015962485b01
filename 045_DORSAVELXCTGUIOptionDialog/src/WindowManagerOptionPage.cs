/*
 * Option page where the user picks how the main window starts (maximized, minimized, normal or
 * restore) and its startup width and height, all stored in the "WindowManager" property set. The
 * constructor builds the controls, then translates their texts and the combo entries through the
 * resource service. The Load handler reads the three properties into the controls and marks the
 * page dirty. Apply writes the controls back by mapping the combo's selected index onto c_modes,
 * so the combo order and that array must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using Solrolin.Framework.Core.Help;
using Solrolin.Framework.Core.GAL.SyncFusionUI;


using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.OptionDialog
{
    /// <summary>
    /// manage MDI-Host visual parameters (window size, mode, ...)
    /// </summary>
    public class WindowManagerOptionPage : UserControl, ISfOptionDialogContent, IHelpContentModal, IHelpContent
    {
        /// <summary>
        /// Help id under which the constructor registers the page with OnlineHelpLaunch.
        /// </summary>
        private const string OnlineHelpId = "Options";

        // modes of window state at startup
        private static readonly string[] c_modes = new string[] { "maximized", "minimized", "normal", "restore" };

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lblMode;
        private System.Windows.Forms.Label m_lblWidth;
        private System.Windows.Forms.Label m_lblHeight;
        private System.Windows.Forms.Label m_lblSizeInfo;
        private System.Windows.Forms.ComboBox m_cbxWindowState;
        private Syncfusion.Windows.Forms.Tools.NumericUpDownExt m_spnWidth;
        private Syncfusion.Windows.Forms.Tools.NumericUpDownExt m_spnHeight;
        private System.Windows.Forms.GroupBox m_gbxFrame;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// Cached by the PropertySet getter and null until its first access.
        /// </summary>
        private Solrolin.Framework.Services.PropertyService.IPropertySet m_propertySet = null;    // property set to operate on

        /// <summary>
        /// Set only by OnLoad; nothing in this class clears it.
        /// </summary>
        private bool m_dirtyFlag = false;                                                   // dirty flag
        private object m_context;                                                           // page context

        // path for Structure
        public string Path
        {
            get
            {
                string res = "Text.XCT.Options.Category.{0}";
                // Display path made of two translated segments joined by '.': first the
                // 'Appearance' category, then 'Appearance.MainWindow'.
                return DORSAVEL.XCT.GUI.OptionDialog.ServiceProxy.ResourceService.LoadString(string.Format(res, "Appearance")) + "." +
                 DORSAVEL.XCT.GUI.OptionDialog.ServiceProxy.ResourceService.LoadString(string.Format(res, "Appearance.MainWindow"));
            }
        }

        // control object
        public Control Interior { get { return this; } }

        // dirty flag
        public bool IsDirty { get { return m_dirtyFlag; } }

        // page context
        public object Context
        {
            get
            {
                return m_context;
            }
            set
            {
                m_context = value;
            }
        }

        // apply changes
        public void Apply()
        {
            // Without a property set, nothing is written.
            if (PropertySet != null)
            {
                // The index is turned back into the untranslated mode string, so the stored value
                // does not depend on the UI language.
                PropertySet.SetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", c_modes[this.m_cbxWindowState.SelectedIndex]);
                // The decimal spinner values are truncated to int; the spinner Maximum caps them
                // at 10000.
                PropertySet.SetProperty("Appearance.MainWindow.Startup.Size.Width", (int)m_spnWidth.Value);
                PropertySet.SetProperty("Appearance.MainWindow.Startup.Size.Height", (int)m_spnHeight.Value);
            }
        }


        public WindowManagerOptionPage() : base()
        {
            InitializeComponent();
            
            InitializeCustom();

            string metaInfStartMode = "Text.XCT.Options.MainWindowPage.{0}";
            // Runs after InitializeComponent because the keys are built from the designer's
            // English item texts, e.g. 'normal' gives Text.XCT.Options.MainWindowPage.normal; each
            // item is replaced in place, so its index is kept.
            for (int n = 0; n < m_cbxWindowState.Items.Count; n++)
            {
                string resource = string.Format(metaInfStartMode, this.m_cbxWindowState.Items[n]);
                this.m_cbxWindowState.Items[n] = DORSAVEL.XCT.GUI.OptionDialog.ServiceProxy.ResourceService.LoadString(resource);
            }

            OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lblMode = new System.Windows.Forms.Label();
            this.m_lblWidth = new System.Windows.Forms.Label();
            this.m_lblHeight = new System.Windows.Forms.Label();
            this.m_lblSizeInfo = new System.Windows.Forms.Label();
            this.m_cbxWindowState = new System.Windows.Forms.ComboBox();
            this.m_spnWidth = new Syncfusion.Windows.Forms.Tools.NumericUpDownExt();
            this.m_spnHeight = new Syncfusion.Windows.Forms.Tools.NumericUpDownExt();
            this.m_gbxFrame = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_spnWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spnHeight)).BeginInit();
            this.m_gbxFrame.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblMode
            // 
            this.m_lblMode.AutoSize = true;
            this.m_lblMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblMode.Location = new System.Drawing.Point(3, 3);
            this.m_lblMode.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblMode.Name = "m_lblMode";
            this.m_lblMode.Size = new System.Drawing.Size(61, 34);
            this.m_lblMode.TabIndex = 0;
            this.m_lblMode.Text = "Start mode:";
            this.m_lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblWidth
            // 
            this.m_lblWidth.AutoSize = true;
            this.m_lblWidth.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblWidth.Location = new System.Drawing.Point(10, 10);
            this.m_lblWidth.Margin = new System.Windows.Forms.Padding(10);
            this.m_lblWidth.Name = "m_lblWidth";
            this.m_lblWidth.Size = new System.Drawing.Size(41, 13);
            this.m_lblWidth.TabIndex = 1;
            this.m_lblWidth.Text = "Width:";
            this.m_lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblHeight
            // 
            this.m_lblHeight.AutoSize = true;
            this.m_lblHeight.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblHeight.Location = new System.Drawing.Point(10, 44);
            this.m_lblHeight.Margin = new System.Windows.Forms.Padding(10);
            this.m_lblHeight.Name = "m_lblHeight";
            this.m_lblHeight.Size = new System.Drawing.Size(41, 13);
            this.m_lblHeight.TabIndex = 2;
            this.m_lblHeight.Text = "Height:";
            this.m_lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblSizeInfo
            // 
            this.m_lblSizeInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblSizeInfo.Location = new System.Drawing.Point(10, 62);
            this.m_lblSizeInfo.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblSizeInfo.Name = "m_lblSizeInfo";
            this.m_lblSizeInfo.Size = new System.Drawing.Size(413, 61);
            this.m_lblSizeInfo.TabIndex = 3;
            this.m_lblSizeInfo.Text = "The 'height' and 'width' properties are evaluated in start mode 'normal' only.";
            this.m_lblSizeInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_cbxWindowState
            // 
            this.m_cbxWindowState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cbxWindowState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxWindowState.Items.AddRange(new object[] {
            "maximized",
            "minimized",
            "normal",
            "restore"});
            this.m_cbxWindowState.Location = new System.Drawing.Point(77, 10);
            this.m_cbxWindowState.Margin = new System.Windows.Forms.Padding(10);
            this.m_cbxWindowState.Name = "m_cbxWindowState";
            this.m_cbxWindowState.Size = new System.Drawing.Size(277, 21);
            this.m_cbxWindowState.TabIndex = 4;
            // 
            // m_spnWidth
            // 
            this.m_spnWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_spnWidth.Location = new System.Drawing.Point(64, 7);
            this.m_spnWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_spnWidth.Name = "m_spnWidth";
            this.m_spnWidth.Size = new System.Drawing.Size(79, 20);
            this.m_spnWidth.TabIndex = 5;
            this.m_spnWidth.ThemesEnabled = true;
            // 
            // m_spnHeight
            // 
            this.m_spnHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_spnHeight.Location = new System.Drawing.Point(64, 41);
            this.m_spnHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_spnHeight.Name = "m_spnHeight";
            this.m_spnHeight.Size = new System.Drawing.Size(79, 20);
            this.m_spnHeight.TabIndex = 6;
            this.m_spnHeight.ThemesEnabled = true;
            // 
            // m_gbxFrame
            // 
            this.m_gbxFrame.Controls.Add(this.tableLayoutPanel2);
            this.m_gbxFrame.Controls.Add(this.tableLayoutPanel1);
            this.m_gbxFrame.Controls.Add(this.m_lblSizeInfo);
            this.m_gbxFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gbxFrame.Location = new System.Drawing.Point(0, 0);
            this.m_gbxFrame.Margin = new System.Windows.Forms.Padding(0);
            this.m_gbxFrame.Name = "m_gbxFrame";
            this.m_gbxFrame.Size = new System.Drawing.Size(429, 389);
            this.m_gbxFrame.TabIndex = 7;
            this.m_gbxFrame.TabStop = false;
            this.m_gbxFrame.Text = "Main Window";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.m_lblWidth, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_spnWidth, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_spnHeight, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_lblHeight, 0, 1);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 139);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(146, 68);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_lblMode, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_cbxWindowState, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 19);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(364, 40);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // WindowManagerOptionPage
            // 
            this.Controls.Add(this.m_gbxFrame);
            this.Name = "WindowManagerOptionPage";
            this.Size = new System.Drawing.Size(429, 389);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_spnWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_spnHeight)).EndInit();
            this.m_gbxFrame.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the designer's English texts of the frame and the labels with resource strings.
        /// </summary>
        private void InitializeCustom()
        {
            SetTranslatedControlText(this.m_gbxFrame, "MainWindow");
            SetTranslatedControlText(this.m_lblMode, "StartMode");
            SetTranslatedControlText(this.m_lblSizeInfo, "SizeInfo");
            SetTranslatedControlText(this.m_lblWidth, "Width");
            SetTranslatedControlText(this.m_lblHeight, "Height");
        }

        private void SetTranslatedControlText(Control c, string resourceId)
        {
            // All keys share the Appearance category prefix, e.g. 'Width' becomes
            // Text.XCT.Options.Category.Appearance.Width.
            string resource = string.Format("Text.XCT.Options.Category.Appearance.{0}", resourceId);
            string translation = DORSAVEL.XCT.GUI.OptionDialog.ServiceProxy.ResourceService.LoadString(resource);
            c.Text = DORSAVEL.XCT.GUI.OptionDialog.ServiceProxy.ResourceService.LoadString(resource);
        }

        #region IHelpContentModal Members

        private string m_helpContentID;


        #endregion

        /// <summary>
        /// property set of the window manager
        /// </summary>
        private Solrolin.Framework.Services.PropertyService.IPropertySet PropertySet
        {
            get
            {
                if (m_propertySet == null)
                {
                    // Fetched on first use; if the service returns null, the lookup is repeated on
                    // the next access.
                    m_propertySet = ServiceProxy.PropertyService.GetPropertySet("WindowManager");
                }
                return m_propertySet;
            }
        }

        
        /// <summary>
        /// page initialization - only on full load - get parameters
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // These defaults apply both when a property is absent and when it holds a value that
            // is not an int.
            const int c_defaultWidth = 800;
            const int c_defaultHeight = 600;
            

            if (PropertySet != null)
            {
                object objStartMode = PropertySet.GetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", "normal");
                object objWidth = PropertySet.GetProperty("Appearance.MainWindow.Startup.Size.Width", c_defaultWidth);
                object objHeight = PropertySet.GetProperty("Appearance.MainWindow.Startup.Size.Height", c_defaultHeight);

                // Lowercasing with the invariant culture makes the match case-insensitive, e.g.
                // 'Maximized' selects index 0; non-string or unknown modes such as 'fullscreen'
                // fall to the default branch and select 2 (normal).
                switch ((((objStartMode != null) && (objStartMode is string)) ? ((string)objStartMode).ToLower(CultureInfo.InvariantCulture) : string.Empty))
                {
                    case "maximized":
                        this.m_cbxWindowState.SelectedIndex = 0;
                        break;
                    case "minimized":
                        this.m_cbxWindowState.SelectedIndex = 1;
                        break;
                    case "restore":
                        this.m_cbxWindowState.SelectedIndex = 3;
                        break;
                    default:
                        this.m_cbxWindowState.SelectedIndex = 2;
                        break;
                }
                // Only boxed ints are accepted; a width or height stored as another numeric type
                // or as a string reverts to 800 or 600.
                this.m_spnWidth.Value = (objWidth != null) && (objWidth is int) ? (int)objWidth : c_defaultWidth;
                this.m_spnHeight.Value = (objHeight != null) && (objHeight is int) ? (int)objHeight : c_defaultHeight;
            }   // if

            // Set even when no property set was found, so the page reports itself as changed once
            // it has loaded.
            m_dirtyFlag = true;                 // new page - mark dirty
        }

        public string HelpContentID { get => m_helpContentID; set => m_helpContentID = value; }

        object IHelpContent.Interior => this;

        // set help Id
        public void Initialize(string helpContentID)
        {
            // Stores the id that HelpContentID exposes.
            m_helpContentID = helpContentID;
        }

    }
}
