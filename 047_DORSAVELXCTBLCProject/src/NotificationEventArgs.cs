/*
 * Event arguments for notifications, carrying no data beyond EventArgs.
 */
namespace DORSAVEL.XCT.BLC.Project {
	using System;

	public class NotificationEventArgs : EventArgs, INotificationEventArgs {
		public NotificationEventArgs() {
		}
	}
}
