/*
 * Event arguments for the main window view: the constructor stores the view, and View returns it.
 */
using System;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.GUI.MainWindow
{
    public class  MainWindowViewEventArguments:EventArgs
                                               ,IMainWindowViewEventArguments
    {
        //Fields
        private IView m_view;

        public MainWindowViewEventArguments(IView view)
        {
            this.m_view = view;
        }

        #region Public properties

        /// <summary>
        /// View has no setter, so it keeps the constructor's value.
        /// </summary>
        public IView View => this.m_view;

        #endregion Public properties
    }
}
