/*
 * Combo box bar item for the XP menus whose text, tooltip, category, icon and shortcut come from a
 * creation context, with label strings passed through the string utility parser. A click runs the
 * attached menu command. An update pass lets that command change text, icon, tooltip, enabled and
 * checked state through a menu item context. Category and command are saved alongside the base
 * state for serialization. The combo-specific base members are exposed through explicit
 * ISfComboBoxMenuBarItem members.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Specialized;


using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfComboBoxMenuBarItem : ComboBoxBarItem, ISfComboBoxMenuBarItem
    {
        /// <summary>
        /// Command run on click and asked for UI state on each update; when it is null, clicks do
        /// nothing and only the base update runs.
        /// </summary>
        private IMenuCommand m_command;

        /// <summary>
        /// Parsed category name, exposed read-only through Category and stored under the key
        /// m_category when serialized.
        /// </summary>
        private string m_category = "";

        public SfComboBoxMenuBarItem(SfMenuBarItemCreationContext context)
        {
            ID = context.Id;
            Text = ServiceProvider.StringUtilityService.Parse(context.Label);
            Tooltip = ServiceProvider.StringUtilityService.Parse(context.Tooltip);
            m_category = ServiceProvider.StringUtilityService.Parse(context.Category);
            m_command = context.Command;
            Enabled = context.Enabled;
            Customizable = context.Customizable;
            
            if (!String.IsNullOrEmpty(context.Icon))
            {
                // SetIcon accepts a null icon, in which case existing image lists are dropped and
                // no new lists are created.
                SetIcon(ServiceProvider.ResourceService.LoadIcon(context.Icon));
            }
            if (context.Shortcut != null)
            {
                // The shortcut string is converted by enum member name, so "CtrlS" gives
                // Shortcut.CtrlS. A name that is not a Shortcut member makes ConvertFromString
                // throw, which aborts construction.
                EnumConverter shortcutConverter = new EnumConverter(typeof(Shortcut));
                Shortcut = (Shortcut)shortcutConverter.ConvertFromString(context.Shortcut);
            }
            // The handler is also attached in the deserialization constructor, so deserialized
            // items still run their command on click.
            Click += new EventHandler(OnClick);
        }

#region Serializarle interface
        /// <summary>
        /// Restores the two fields that GetObjectData writes, under the same keys, and reattaches
        /// the click handler, since the handler is not among the values stored here.
        /// </summary>
        protected SfComboBoxMenuBarItem(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            m_category = (string)info.GetValue("m_category", typeof(string));            
            m_command = (IMenuCommand)info.GetValue("m_command", typeof(IMenuCommand));
            Click += new EventHandler(OnClick);
        }
#endregion

        /// <summary>
        /// Keeps one 16x16 image in ImageList and one 24x24 image in LargeImageList, each at index
        /// 0. When lists exist, a null icon drops both lists and a non-null icon replaces their
        /// single image. When there are no lists, a null icon does nothing and a non-null icon
        /// creates both lists at 32-bit depth and selects index 0. Both lists are created and
        /// cleared together, and the existing-list branch relies on that.
        /// </summary>
        private void SetIcon(Icon icon)
        {       
            if (ImageList != null)
            {
                if (icon == null)
                {
                    ImageList = null;
                    LargeImageList = null;
                }
                else
                {
                    ImageList.Images.Clear();
                    ImageList.Images.Add(new Icon(icon, new System.Drawing.Size(16, 16)));
                    LargeImageList.Images.Clear();
                    LargeImageList.Images.Add(new Icon(icon, new System.Drawing.Size(24, 24)));
                }
            }
            else
            {
                if (icon != null)
                {
                    ImageList = new ImageList();
                    ImageList.ImageSize = new Size(16, 16);
                    ImageList.ColorDepth = ColorDepth.Depth32Bit;
                    ImageList.Images.Add(new Icon(icon, new System.Drawing.Size(16, 16)));
                    LargeImageList = new ImageList();
                    LargeImageList.ImageSize = new Size(24, 24);
                    LargeImageList.ColorDepth = ColorDepth.Depth32Bit;
                    LargeImageList.Images.Add(new Icon(icon, new System.Drawing.Size(24, 24)));                    
                    ImageIndex = 0;
                }
            }            
        }

        /// <summary>
        /// Lets callers run the same update pass on demand, outside the base item's own update
        /// cycle.
        /// </summary>
        public void DoUpdateUI()
        {
            OnUpdateUI(EventArgs.Empty);
        }

        /// <summary>
        /// The base update runs first, then the command fills a fresh context for this item. Only
        /// properties whose Changed flag the command set are copied back, so untouched properties
        /// keep their current values. New text and tooltip are parsed again, and a changed icon is
        /// reloaded by name through SetIcon.
        /// </summary>
        protected override void OnUpdateUI(EventArgs args)
        {
            base.OnUpdateUI(args);
            if (m_command != null)
            {
                SfMenuItemContext context = new SfMenuItemContext(this);
                m_command.OnUpdateUI(context);
                if (context.TextChanged)
                {
                    Text = ServiceProvider.StringUtilityService.Parse(context.Text);
                }
                if (context.IconChanged)
                {
                    SetIcon(ServiceProvider.ResourceService.LoadIcon(context.Icon));
                }
                if (context.TooltipChanged)
                {
                    Tooltip = ServiceProvider.StringUtilityService.Parse(context.Tooltip);
                }
                if (context.EnabledChanged)
                {
                    Enabled = context.Enabled;                    
                }
                if (context.CheckedChanged)
                {
                    Checked = context.Checked;
                }
            }
        }
        
        public string Category
        {
            get
            {
                return m_category;
            }
        }
        public IMenuCommand Command
        {
            get
            {
                return m_command;
            }
        }
        private void OnClick(object sender, EventArgs e)
        {
            if (m_command != null)
            {
                m_command.Run();
            }
        }

        /// <summary>
        /// Writes the two fields under the keys the deserialization constructor reads, then lets
        /// the base add its own state. The key names on both sides must stay in step.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_category", m_category);
            info.AddValue("m_command", m_command);

            base.GetObjectData(info, context);
        }

        #region ISfComboBoxMenuBarItem Members
        /// <summary>
        /// These explicit members forward directly to the base members, so code holding only the
        /// interface can use the combo features.
        /// </summary>
        bool ISfComboBoxMenuBarItem.AutoAppend
        {
            get
            {
                return base.AutoAppend;
            }
            set
            {
                base.AutoAppend = value;
            }
        }
        StringCollection ISfComboBoxMenuBarItem.ChoiceList
        {
            get
            {
                return base.ChoiceList;
            }
        }
        bool ISfComboBoxMenuBarItem.Editable
        {
            get
            {
                return base.Editable;
            }
            set
            {
                base.Editable = value;
            }
        }
        ListBox ISfComboBoxMenuBarItem.ListBox
        {
            get
            {
                return base.ListBox;
            }
            set
            {
                base.ListBox = value;
            }
        }
        bool ISfComboBoxMenuBarItem.PersistTextBoxValue
        {
            get
            {
                return base.PersistTextBoxValue;
            }
            set
            {
                base.PersistTextBoxValue = value;
            }
        }
        string ISfComboBoxMenuBarItem.TextBoxValue
        {
            get
            {
                return base.TextBoxValue;
            }
            set
            {
                base.TextBoxValue = value;
            }
        }
        event ComboBoxBarItemInitListBoxEventHandler ISfComboBoxMenuBarItem.InitListBox
        {
            add
            {
                base.InitListBox += value;
            }
            remove
            {
                base.InitListBox -= value;
            }
        }
        event TextBoxBoundEventHandler ISfComboBoxMenuBarItem.TextBoxBound
        {
            add
            {
                base.TextBoxBound += value;
            }
            remove
            {
                base.TextBoxBound -= value;
            }
        }
        event TextBoxValueChangeEventHandler ISfComboBoxMenuBarItem.TextBoxValueChange
        {
            add
            {
                base.TextBoxValueChange += value;
            }
            remove
            {
                base.TextBoxValueChange -= value;
            }
        }
        #endregion
    }
}
