using Dorsavel.ETKA2LHandler;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Decribes the event which notifies about changed values of a project.
    /// </summary>
    public class ProjectNotifyEventArgs : IProjectNotifyEventArgs
    {

        #region Members
        /// <summary>
        /// Holds the notification kind carried by this event; it can be replaced after
        /// construction.
        /// </summary>
        protected ProjectNotification m_eNotification;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eNotification">ProjectNotification of the exiting project.</param>
        public ProjectNotifyEventArgs(ProjectNotification eNotification)
        {
            m_eNotification = eNotification;
        }
        #endregion Constructor
	
        #region Properties
        /// <value>
        /// Gets or sets ProjectNotification.
        /// </value>
        public ProjectNotification Notification
        {
            get{return m_eNotification;}
            set{m_eNotification = value;}
        }


        #endregion Properties
    }
}
