/*
 * Creates a notification controller when constructed and makes itself that controller's owner, so
 * notifications report this object as sender.
 */
namespace DORSAVEL.XCT.BLC.Project {
	public class Notifiable : INotifiable {
		private INotificationController m_pNotificationController;


		public Notifiable() {
			m_pNotificationController = new NotificationController();
			m_pNotificationController.Owner = this;
		}

		#region				INotifiable
		public INotificationController NotificationController {
			get {
				return m_pNotificationController;
			}
		}
		#endregion
	}
}
