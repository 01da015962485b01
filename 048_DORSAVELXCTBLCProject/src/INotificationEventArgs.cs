/*
 * Declares an empty marker type for notification event data; it has no members of its own.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface INotificationEventArgs
    {             
    }
}
