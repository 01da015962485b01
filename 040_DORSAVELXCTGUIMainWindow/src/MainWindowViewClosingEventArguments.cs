/*
 * Arguments for the main window view's closing event: they hold the view through the base class,
 * plus Cancel and Hide flags that handlers may set, and both flags start false.
 */
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.GUI.MainWindow
{
    public class  MainWindowViewClosingEventArguments:MainWindowViewEventArguments
                                                      ,IMainWindowViewClosingEventArguments
    {
        //Fields
        private bool m_cancel = false;
        private bool m_hide = false;

        /// <summary>
        /// Internal, so only code inside this assembly can create these arguments.
        /// </summary>
        internal MainWindowViewClosingEventArguments(IView view)
            :base(view)
        {
            //Constructor
        }

        #region Public properties
        
        public bool Cancel { 
            get => this.m_cancel; 
            set => this.m_cancel = value; 
        }

        public bool Hide
        {
            get => this.m_hide; 
            set => this.m_hide = value; 
        }
        #endregion Public properties
    }
}
