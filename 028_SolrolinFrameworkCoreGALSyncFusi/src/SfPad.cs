/*
 * Describes one dockable pad through fixed values set once in the constructor. These are tab text,
 * tooltip, an optional icon loaded through the resource service, a docking side and a control
 * instance created from an extension id. The shorter constructors chain into the five-argument one
 * with empty strings and the "bottom" side.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Core.GAL;
using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfPad : IPad
    {
        private string m_tabText = "";
        private string m_toolTip = "";

        private Icon m_tabIcon;
        private object m_control;
        /// <summary>
        /// Every constructor chains to the one that assigns this field, so this initial value is
        /// always replaced.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.DockingStyle m_posHint = Syncfusion.Windows.Forms.Tools.DockingStyle.Bottom;
        
        public SfPad(string ctrl)  : this( ctrl, "", "", "")
        {
        }

        public SfPad(string ctrl, string tabText, string tabIcon, string tipText) : this(ctrl, tabText, tabIcon, tipText, "bottom")
        {
        }

        public SfPad(string ctrl, string tabText, string tabIcon, string tipText, string posHint)
        {
            m_tabText = tabText;
            m_toolTip = tipText;
            // The parse ignores case, so "bottom" or "Bottom" both give DockingStyle.Bottom. A
            // name that is not in the enum makes Enum.Parse throw ArgumentException, and
            // construction fails.
            m_posHint = (Syncfusion.Windows.Forms.Tools.DockingStyle)Enum.Parse(typeof(Syncfusion.Windows.Forms.Tools.DockingStyle), posHint, true);
            // The control comes from SAF using the ctrl string as its id. Interior later returns
            // this object uncast.
            m_control = SAF.New<object>(ctrl);

            // An empty or null icon name leaves TabIcon null and skips the resource service
            // lookup.
            m_tabIcon = String.IsNullOrEmpty(tabIcon) ? null : SAF.New<IResourceService>("Framework.Services.ResourceService").LoadIcon(tabIcon);
        }
         

        public string TabText
        {
            get
            {
                return m_tabText;
            }            
        }
        public string Tooltip
        {
            get
            {
                return m_toolTip;
            }
        }
        public object TabIcon
        {
            get
            {
                return m_tabIcon;
            }
        }

        public object Interior
        {
            get
            {
                return m_control;
            }
        }

        public object PositionHint
        {
            get
            {
                return m_posHint;
            }
        }
    }

}
