/*
 * Raises a notify event for its owner and forwards the same sender and arguments to the parent's
 * controller. A notification therefore travels up the parent chain, and handlers at every level
 * see the originating object.
 */
namespace DORSAVEL.XCT.BLC.Project {
	public class NotificationController : INotificationController {
		private INotifiable m_pOwner;

		private INotifiable m_pParent;


		public NotificationController() {
			this.m_pOwner = null;
			this.m_pParent = null;
		}

		#region				INotificationController
		public INotifiable Owner {
			get {
				return m_pOwner;
			}
			set {
				m_pOwner = value;
			}
		}

		public INotifiable Parent {
			get {
				return m_pParent;
			}
			set {
				m_pParent = value;
			}
		}

		public void Notify(INotificationEventArgs e) {
			// Uses the owner as sender; if no owner has been set, the sender is null.
			Notify(m_pOwner, e);
		}

		public void Notify(INotifiable sender, INotificationEventArgs e) {
			OnNotify(sender, e);

			if (m_pParent != null && m_pParent.NotificationController != null) {
				m_pParent.NotificationController.Notify(sender, e);
			}
		}
		#endregion

		protected virtual void OnNotify(INotifiable sender, INotificationEventArgs e) {
			if (this.OnNotifyEventHandler != null) {
				this.OnNotifyEventHandler(sender, e);
			}
		}

		public event NotificationEventHandler OnNotifyEventHandler;
	}
}
