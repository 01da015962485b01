/*
 * Declares the one member every notifiable object exposes: its read-only INotificationController.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface INotifiable
    {                       
        INotificationController                 NotificationController { get; }
    }
}
