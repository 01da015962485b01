/*
 * Defines the settings objects and contracts used by code that builds Syncfusion-based menus,
 * toolbars, context menus, option dialogs and progress splash screens. The two context classes are
 * plain property bags with no logic or validation, so every value set is returned unchanged. The
 * bar-item interfaces form a hierarchy. ISfBarItem carries only a category, and ISfSubMenuBarItem
 * groups other bar items. ISfMenuBarItem adds a command and a UI refresh, and the combo-box and
 * text-box items extend it. Most interfaces carry a fixed Guid attribute, which gives them a
 * stable identity when exposed through COM.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Solrolin.Framework.Core.GAL;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    #region Context Classes

    /// <summary>
    /// Name starts as an empty string and every flag starts false, so a context made with the
    /// parameterless constructor describes an unnamed bar with all options off until properties are
    /// set.
    /// </summary>
    public class SfMenuBarCreationContext
    {
        private string m_name = "";
        private bool m_isMainMenu = false;
        private bool m_useFullRow = false;
        private bool m_allowHiding = false;
        private bool m_drawDragBorder = false;

        public SfMenuBarCreationContext()
        {
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public bool IsMainMenu
        {
            get { return m_isMainMenu; }
            set { m_isMainMenu = value; }
        }

        public bool UseFullRow
        {
            get { return m_useFullRow; }
            set { m_useFullRow = value; }
        }

        public bool AllowHiding
        {
            get { return m_allowHiding; }
            set { m_allowHiding = value; }
        }

        public bool DrawDragBorder
        {
            get { return m_drawDragBorder; }
            set { m_drawDragBorder = value; }
        }
    }

    /// <summary>
    /// The string fields start empty, and Enabled and Customizable start true. Command has no
    /// initializer, so it is null until assigned.
    /// </summary>
    public class SfMenuBarItemCreationContext
    {
        private string m_id = "";
        private string m_category = "";
        private string m_label = "";
        private string m_tooltip = "";
        private string m_icon = "";
        private bool m_enabled = true;
        private bool m_customizable = true;
        private IMenuCommand m_command;
        private string m_strShortcut = String.Empty;
        /// <summary>
        /// Setters accept null, so code reading a context cannot assume a string property is
        /// non-null even though none starts that way.
        /// </summary>
        public SfMenuBarItemCreationContext()
        {
        }

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public string Tooltip
        {
            get { return m_tooltip; }
            set { m_tooltip = value; }
        }

        public string Icon
        {
            get { return m_icon; }
            set { m_icon = value; }
        }

        public string Shortcut
        {
            get { return m_strShortcut; }
            set { m_strShortcut = value; }
        }

        public IMenuCommand Command
        {
            get { return m_command; }
            set { m_command = value; }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool Customizable
        {
            get { return m_customizable; }
            set { m_customizable = value; }
        }
    }

    #endregion Context Classes

    #region ContextMenu

    /// <summary>
    /// Only two distinct values exist. Default and DisableIfCommandReturnsFail equal ShowDisabled
    /// (0), and Invisible equals HideDisabled (1). A switch cannot give an alias and its target
    /// separate cases because they compare equal. ToString on an aliased value may print either
    /// name.
    /// </summary>
    public enum DisablePolicy
    {
        ShowDisabled,
        HideDisabled,
        Default = ShowDisabled,
        DisableIfCommandReturnsFail = ShowDisabled,
        Invisible = HideDisabled
    }

    [Guid("EFFBBF17-4FC1-4271-BF2C-B4C8B88D0AA3")]
    public interface ISfContextMenuManager
    {
        void SetXPContextMenu(System.Windows.Forms.Control control);
        void SetXPContextMenu(System.Windows.Forms.Control control, Object context);
        void SetSubMenuItem(ISfSubMenuBarItem item);

        /// <summary>
        /// This property can be assigned five names, but it holds one of only two distinct
        /// behaviours.
        /// </summary>
        DisablePolicy DisablePolicy { get; set; }
    }

    #endregion ContextMenu

    #region Options

    /// <summary>
    /// Interface provided by SfOptionDialogManager implementer to allow contents to request actions
    /// from that implementer (usually interacting with the end user).
    /// </summary>
    public interface ISfOptionDialogManager
    {
        void ShowOptionDialog(string contentPath);

        void ShowOptionDialog(string contentPath, Object context);

        void ShowOptionDialog(string contentPath, Object context, string strCaption, System.Drawing.Icon icon);

        /// <summary>
        /// Takes the same path, context, caption and icon as the four-argument overload, plus four
        /// colours for the background and for the selected line, its highlight and its text.
        /// </summary>
        void ShowOptionDialogCustom(string contentPath, Object context, string strCaption, System.Drawing.Icon icon, System.Drawing.Color bgColor,
                                    System.Drawing.Color selectedLineColor, System.Drawing.Color selectedHighlightColor,
                                    System.Drawing.Color selectedLineTextColor
            );
    }

    ///<summary>
    /// Interface that must be implemented by every option dialog content object.
    ///</summary>
    [Guid("57BD92D4-547D-474b-9EC2-35D75A69155F")]
    public interface ISfOptionDialogContent
    {
        string Path { get; } // path from the root of the option tree: empty string if root
        System.Windows.Forms.Control Interior { get; }
        void Apply(); // get values from control and set corresponding properties (if changed)
        object Context { get; set; } // provided by init data '$context subelement'; null if element not provided
        bool IsDirty { get; } // indicates whether values have been changed or not
    }

    #endregion Options

    #region MenuBar (SubMenuBarItem, TextBoxMenuBarItem, MenuBarItem, ComboBoxMenuBarItem)

    /// <summary>
    /// Marker interface to identify objects that can be added to a menu bar.
    /// </summary>
    [Guid("7EBA857B-3B2F-42c4-9486-E7667C2B206A")]
    public interface ISfBarItem
    {
        /// <summary>
        /// Category is the only member every bar item shares, so it is all that code holding a bare
        /// ISfBarItem can read.
        /// </summary>
        string Category { get; }
    }

    ///<summary>
    /// Interface to allow control of menu items in a composite menu bar item (e.g., SfSubMenuBarItem)
    ///</summary>
    [Guid("004420B6-75EA-4aba-B290-E96D12E159A3")]
    public interface ISfSubMenuBarItem : ISfBarItem
    {
        void AddBarItem(ISfBarItem item);

        void AddBarItemWithSeparator(ISfBarItem item);
    }

    /// <summary>
    /// Inherits Command and DoUpdateUI from ISfMenuBarItem and Category from ISfBarItem. Its three
    /// events use Syncfusion XPMenus delegate types directly, so implementers and subscribers both
    /// depend on that library.
    /// </summary>
    [Guid("31745B57-B43D-4e6b-99FF-94C3DDDABC25")]
    public interface ISfComboBoxMenuBarItem : ISfMenuBarItem
    {
        bool AutoAppend { get; set; }
        /// <summary>
        /// ChoiceList has no setter, so callers change the choices by editing the returned
        /// StringCollection rather than replacing it.
        /// </summary>
        StringCollection ChoiceList { get; }
        bool CloseOnClick { get; set; }
        bool Editable { get; set; }
        /// <summary>
        /// ID here belongs to the combo-box item itself and is separate from the Id property of
        /// SfMenuBarItemCreationContext.
        /// </summary>
        string ID { get; set; }
        bool IgnoreWorkingArea { get; set; }
        System.Windows.Forms.ListBox ListBox { get; set; }
        int MaxDropDownItems { get; set; }
        int MinDropDownWidth { get; set; }
        int MinWidth { get; set; }
        bool PersistTextBoxValue { get; set; }
        string TextBoxValue { get; set; }

        event Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItemInitListBoxEventHandler InitListBox;
        event Syncfusion.Windows.Forms.Tools.XPMenus.TextBoxBoundEventHandler TextBoxBound;
        event Syncfusion.Windows.Forms.Tools.XPMenus.TextBoxValueChangeEventHandler TextBoxValueChange;
    }

    /// <summary>
    /// The text-box item exposes its content both as the string TextBoxValue and as the untyped
    /// Value. ControlType is read-only to callers.
    /// </summary>
    [Guid("66A2990B-8FBC-4c95-8424-341D30F28890")]
    public interface ISfTextBoxMenuBarItem : ISfMenuBarItem
    {
        string ControlType { get; }
        int MinWidth { get; set; }
        string TextBoxValue { get; set; }
        object Value { get; set; }
    }

    /// <summary>
    /// A single menu or toolbar item. E.g. toolbar button, or menu bar item
    /// </summary>
    [Guid("F8AA4838-0DC7-49ad-9837-017D4B43334E")]
    public interface ISfMenuBarItem : ISfBarItem
    {
        /// <summary>
        /// Command is read-only on the item, while SfMenuBarItemCreationContext.Command has a
        /// setter.
        /// </summary>
        IMenuCommand Command { get; }

        /// <summary>
        /// Force item to update its UI (menu- or toolbar- items only)
        /// </summary>
        void DoUpdateUI();
    }

    #endregion MenuBar (SubMenuBarItem, TextBoxMenuBarItem, MenuBarItem)

    #region SplashScreen

    /// <summary>
    /// Unlike most interfaces here, this one has no Guid. Text and progress-bar placement are each
    /// set through separate integer X, Y and size properties, and the interface puts no range on
    /// any of them.
    /// </summary>
    public interface ISfProgressSplashScreenAdv
    {
        bool ShowIcons { get; set; }
        bool ShowText { get; set; }
        bool ShowProgressBar { get; set; }
        System.Drawing.Color TextColor { get; set; }
        int TextXPosition { get; set; }
        int TextYPosition { get; set; }
        int TextWidth { get; set; }
        System.Drawing.Color ProgressColor { get; set; }
        System.Drawing.Color ProgressBorderColor { get; set; }
        int ProgressXPosition { get; set; }
        int ProgressYPosition { get; set; }
        int ProgressWidth { get; set; }
        int ProgressHeight { get; set; }
    }

    #endregion SplashScreen
}
