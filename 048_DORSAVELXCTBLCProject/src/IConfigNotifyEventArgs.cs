/*
 * Adds the specific configuration lifecycle notification to notification event data.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IConfigNotifyEventArgs : INotificationEventArgs
   {
      /// <summary>
      /// Config Notification.
      /// </summary>
      ConfigNotification Notification { get; set; }
   }
}
