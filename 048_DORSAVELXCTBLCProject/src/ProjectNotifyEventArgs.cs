/*
 * Lists the twelve project lifecycle notifications and an args interface that carries one of them
 * as a settable value.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public enum ProjectNotification
    {
        /// <summary>
        /// Grouped in threes per operation, so value / 3 gives Create, Open, Save or Close (0 to 3)
        /// and value % 3 gives Before, On or After. For example, AfterSave is 8, giving 2 and 2.
        /// </summary>
        BeforeCreate,
        OnCreate,
        AfterCreate,
        BeforeOpen,
        OnOpen,
        AfterOpen,
        BeforeSave,
        OnSave,
        AfterSave,
        BeforeClose,
        OnClose,
        AfterClose,
    }
    
    public interface IProjectNotifyEventArgs : INotificationEventArgs
    {
        ProjectNotification Notification { get; set; }
    }
}
