namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Passes notifications on along the Owner and Parent chain.
    /// </summary>
    public interface INotificationController
    {
        event NotificationEventHandler          OnNotifyEventHandler;  

        INotifiable                             Owner { get; set; }                  // an asynchronous notifiable must not process events raized by "Parent"
        INotifiable                             Parent { get; set; }                 // if the a notifiable implements a Controler for containing notifiables "Owner" should be this.
                                                                                     // if a notifiables shares a Controler with every contained notifiable the the owner should be null.
                                                                                      
        void                                    Notify(INotificationEventArgs e);
        /// <summary>
        /// This overload names the sender explicitly instead of using the owner.
        /// </summary>
        void                                    Notify(INotifiable sender, INotificationEventArgs e);
    }
}
