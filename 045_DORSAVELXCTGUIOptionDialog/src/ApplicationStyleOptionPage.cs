/*
 * Lets the user pick the main window's visual style from a combo box and assigns the chosen style
 * to the main window. OptionStyleItem pairs a VisualAppearance value with its localized label,
 * which the combo box displays through ToString. InitializeCustom adds six items in a fixed order
 * and selects the index that matches the main window's current style. Apply reads the selected
 * item and assigns its VisualStyle to the main window. Both skip the main window when
 * ServiceProxy.MainWindow is null, and both log exceptions instead of rethrowing them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Core.Help;
using DORSAVEL.XCT.GUI.MainWindow;

namespace DORSAVEL.XCT.GUI.OptionDialog
{
    /// <summary>
    /// ApplicationStyleUI edit the Application Visual Style.
    /// </summary>
    public partial class ApplicationStyleOptionPage : UserControl, ISfOptionDialogContent, IHelpContentModal
    {
        #region OptionStyleItem class

        /// <summary>
        /// OptionStyleItem class represents a visual style which can attached the visual style combo box.
        /// </summary>
        internal class OptionStyleItem
        {
            /// <summary>
            /// Localized label, resolved once in the constructor.
            /// </summary>
            private string m_strText;
            /// <summary>
            /// Style value returned by VisualStyle, kept exactly as passed in.
            /// </summary>
            private MainWindow.VisualAppearance m_pStyle;

            public OptionStyleItem(MainWindow.VisualAppearance pStyle)
            {
                m_pStyle = pStyle;
                
                // Each known style loads its own resource key. Any other value gets the Default
                // label while m_pStyle keeps the value that was passed.
                switch (m_pStyle)
                {
                    case MainWindow.VisualAppearance.Default:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.Default");
                        break;

                    case MainWindow.VisualAppearance.Themes:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.Themes");
                        break;

                    case MainWindow.VisualAppearance.Office2003:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.Office2003");
                        break;

                    case MainWindow.VisualAppearance.OfficeXP:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.OfficeXP");
                        break;

                    case MainWindow.VisualAppearance.Office2007:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.Office2007");
                        break;

                    case MainWindow.VisualAppearance.Office2007Outlook:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.Office2007Outlook");
                        break;

                    default:
                        m_strText = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.StylePage.VisualStyle.Default");
                        break;
                }
            }

            public MainWindow.VisualAppearance VisualStyle
            {
                get
                {
                    return m_pStyle;
                }
            }


            /// <summary>
            /// The combo box calls ToString to display the item, so this label is what the user
            /// sees.
            /// </summary>
            public override string ToString()
            {
                return m_strText;
            }
        }

        #endregion

        #region Private members

        private object m_context;
        /// <summary>
        /// Set only when InitializeCustom completes without an exception.
        /// </summary>
        private bool m_dirtyFlag;
        /// <summary>
        /// Stored and returned unchanged for the help system.
        /// </summary>
        private string m_helpContentID;

        // Online Help ID
        private const string OnlineHelpId = "Options";

        #endregion

        #region Constructor

        /// <summary>
        /// Change the language.
        /// </summary>
        public ApplicationStyleOptionPage()
        {
            // InitializeComponent must run first because InitializeCustom writes to the controls
            // it creates.
            InitializeComponent();
            InitializeCustom();

            // Online help
            FunctionLibrary.OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Initializes the componentes of form. Change the language
        /// </summary>
        protected void InitializeCustom()
        {
            // Load language
            m_pGroupBoxStyle.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.Appearance.ApplicationStyle");
            m_pLabelStyle.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.Appearance.VisualStyle");

            try
            {
                // Clearing first prevents duplicate entries if InitializeCustom runs again.
                m_pComboBoxStyle.Items.Clear();

                // The order of these Add calls must match the SelectedIndex switch below: Default
                // 0, Themes 1, OfficeXP 2, Office2003 3, Office2007 4, Office2007Outlook 5.
                m_pComboBoxStyle.Items.Add(new OptionStyleItem(MainWindow.VisualAppearance.Default));
                m_pComboBoxStyle.Items.Add(new OptionStyleItem(MainWindow.VisualAppearance.Themes));
                m_pComboBoxStyle.Items.Add(new OptionStyleItem(MainWindow.VisualAppearance.OfficeXP));
                m_pComboBoxStyle.Items.Add(new OptionStyleItem(MainWindow.VisualAppearance.Office2003));
                m_pComboBoxStyle.Items.Add(new OptionStyleItem(MainWindow.VisualAppearance.Office2007));
                m_pComboBoxStyle.Items.Add(new OptionStyleItem(MainWindow.VisualAppearance.Office2007Outlook));
                
                // Without a main window no index is selected, so SelectedItem stays null and Apply
                // changes nothing.
                if (ServiceProxy.MainWindow != null)
                {
                    switch (ServiceProxy.MainWindow.VisualStyle)
                    {
                        case MainWindow.VisualAppearance.Default:
                            m_pComboBoxStyle.SelectedIndex = 0;
                            break;

                        case MainWindow.VisualAppearance.Themes:
                            m_pComboBoxStyle.SelectedIndex = 1;
                            break;

                        case MainWindow.VisualAppearance.OfficeXP:
                            m_pComboBoxStyle.SelectedIndex = 2;
                            break;

                        case MainWindow.VisualAppearance.Office2003:
                            m_pComboBoxStyle.SelectedIndex = 3;
                            break;

                        case MainWindow.VisualAppearance.Office2007:
                            m_pComboBoxStyle.SelectedIndex = 4;
                            break;

                        case MainWindow.VisualAppearance.Office2007Outlook:
                            m_pComboBoxStyle.SelectedIndex = 5;
                            break;

                        // Unknown styles select the Default entry at index 0.
                        default:
                            m_pComboBoxStyle.SelectedIndex = 0;
                            break;
                    }
                }

                // Reached only when nothing above threw, so IsDirty reports true only for a fully
                // loaded page.
                m_dirtyFlag = true;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #endregion

        #region ISfOptionDialogContent Members

        /// <summary>
        /// Tree path
        /// </summary>
        public string Path
        {
            get 
            {
                // e.g. General.Online Help
                string fmt = "Text.XCT.Options.Category.{0}";
                // Joins the localized Appearance category and page names with a dot, for example
                // Appearance.Application Style.
                return ServiceProxy.ResourceService.LoadString(string.Format(fmt, "Appearance")) + "."
                     + ServiceProxy.ResourceService.LoadString(string.Format(fmt, "Appearance.ApplicationStyle"));
            }
        }

        /// <summary>
        /// Apply changes
        /// </summary>
        public void Apply()
        {
            try
            {        
                // The as-cast yields null when nothing is selected, and the check below then skips
                // the assignment.
                OptionStyleItem optionStyleItem = m_pComboBoxStyle.SelectedItem as OptionStyleItem;
                if (ServiceProxy.MainWindow != null
                 && optionStyleItem != null)
                {
                    ServiceProxy.MainWindow.VisualStyle = optionStyleItem.VisualStyle;    
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #endregion

        #region ISfContent Members

        public object Context
        {
            get { return m_context; }
            set { m_context = value; }
        }

        /// <summary>
        /// Both Interior implementations return this control itself, typed as Control for the
        /// dialog and as object for help.
        /// </summary>
        Control ISfOptionDialogContent.Interior
        {
            get { return this; }
        }

        public bool IsDirty
        {
            get { return m_dirtyFlag; }
        }

        public string HelpContentID
        {
            get
            {
                return m_helpContentID;
            }
            set
            {
                m_helpContentID = value;
            }
        }

        object IHelpContent.Interior
        {
            get { return this; }
        }

        #endregion
    }
}
