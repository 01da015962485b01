using Solrolin.Framework.Core.GAL;
using Solrolin.GUI.Logging.AdvancedLoggingCtrl;
using Syncfusion.Windows.Forms.Tools;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.GUI.Logging.AdvancedLoggingPad
{
	/// <summary>
	/// Dockable pad hosting an advanced logging control.
	/// </summary>
	public class AdvLoggingPad : System.Windows.Forms.UserControl,
        Solrolin.Framework.Core.GAL.IPad, IAdvLoggingPad, Solrolin.Framework.Core.Help.IHelpContent
    {
        IAdvLoggingCtrl m_loggingControl;
        private string m_tabText = "";
        object m_tabIcon;
        string m_tabTooltip = "";
        /// <summary>
        /// Pads dock on the right unless PositionHint is changed.
        /// </summary>
        DockingStyle m_PositionHint = DockingStyle.Right;
        string m_helpContentID;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public AdvLoggingPad(string helpContentID)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_helpContentID = helpContentID;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Framework.Utils.GUI BaseDockContent
        public virtual object Interior
        {
            // The pad itself is the control the docking host places.
            get { return this; }
        }

        /// <summary>
        /// Gets/sets the dock orientatation for a docked control.
        /// </summary>
        public virtual object PositionHint
        {
            get { return m_PositionHint; }
            // The value must be a boxed DockingStyle. Any other type throws InvalidCastException
            // when unboxed.
            set { m_PositionHint = (DockingStyle)value; }
        }

        /// <summary>
        /// Gets/Sets the text to be displayed on the tab used to contain this page.
        /// </summary>
        public virtual string TabText
        {
            get { return m_tabText; }
            // Name is kept equal to the caption, so renaming the tab also renames the control.
            set { m_tabText = value; this.Name = value; }
        }

        /// <summary>
        /// Gets/Sets the Icon to use to display within the tab header for this page.
        /// </summary>
        /// <remarks>Can either be a ComObj Icon or an Object whose 
        /// ToString() method returns an
        /// file system path or URL to an icon (or any other valid image)
        /// </remarks>
        public virtual object TabIcon
        {
            get { return m_tabIcon; }
            set { m_tabIcon = value; }
        }

        /// <summary>
        /// Gets/Sets the Tooltip for the Tab header displaying on mouse-over
        /// </summary>
        public virtual string Tooltip
        {
            get { return m_tabTooltip; }
            set { m_tabTooltip = value; }
        }
        #endregion
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // AdvLoggingPad
            // 
            this.Name = "AdvLoggingPad";
            this.Size = new System.Drawing.Size(288, 232);
            this.ResumeLayout(false);

        }
        public IAdvLoggingCtrl LoggingControl {
            get { return m_loggingControl; }
            set {
                // The hosted control can be attached only once. A second assignment throws
                // NotSupportedException. The value must be non-null and its Interior must be a
                // Windows Forms Control, or the cast below throws.
                if (m_loggingControl == null) {
                    m_loggingControl = value;
                    Controls.Add((System.Windows.Forms.Control)m_loggingControl.Interior);
                    ((System.Windows.Forms.Control)m_loggingControl.Interior).Dock = System.Windows.Forms.DockStyle.Fill;
                } else {
                    throw new System.NotSupportedException();
                }
            }
        }
        /// <summary>
        /// This and the members below forward to the hosted control. Calling them before
        /// LoggingControl is set throws NullReferenceException.
        /// </summary>
        public virtual string ObjectTrackerExtensionPoint {
            get { return m_loggingControl.ObjectTrackerExtensionPoint; }
            set { m_loggingControl.ObjectTrackerExtensionPoint = value; }
        }
        public virtual string LogServiceID {
            get { return m_loggingControl.LogServiceID; }
            set { m_loggingControl.LogServiceID = value; }
        }
        #region IAdvLoggingPad Members

        ObserverDepth IAdvLoggingPad.LogLevel {
            get {
                // The hosted control must also implement ILogObserver, or this cast throws
                // InvalidCastException.
                return ((ILogObserver)m_loggingControl).LogLevel;
            }
            set {
                ((ILogObserver)m_loggingControl).LogLevel = value;
            }
        }

        public virtual void AddColumn(ColumnType type, string visibleName, int width, string logObjectAttribute, bool bDefaultColumn) {
            m_loggingControl.AddColumn(type, visibleName, width, logObjectAttribute, bDefaultColumn);
        }

        #endregion

        public void Clear() {
            m_loggingControl.Clear();
        }

        public string HelpContentID {
            get {
                return m_helpContentID;
            }
            set {
                m_helpContentID = value;
            }
        }
    }
}
