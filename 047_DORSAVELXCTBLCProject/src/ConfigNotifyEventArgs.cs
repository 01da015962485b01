/*
 * Carries one ConfigNotification as event arguments through two interfaces, and the value can
 * still be replaced after construction.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    #region Class

    public class ConfigNotifyEventArgs : IConfigNotifyEventArgs, INotificationEventArgs
    {
        /// <summary>
        /// Protected, so derived argument types can read or replace the notification without the
        /// property.
        /// </summary>
        protected ConfigNotification m_eNotification;

        public ConfigNotifyEventArgs(ConfigNotification eNotification)
        {
            m_eNotification = eNotification;
        }

        #region Properties

        public ConfigNotification Notification
        {
            get
            {
                return m_eNotification;
            }
            set
            {
                m_eNotification = value;
            }
        }

        #endregion Properties
    }

    #endregion Class
}
