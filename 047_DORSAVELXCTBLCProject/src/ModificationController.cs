/*
 * Tracks whether an owning object has been modified and reports it through two events: a changed
 * event when the flag flips, and a modified event that carries the list of modified objects.
 * BeginModification and EndModification nest a counter. While the counter is above zero, events
 * are only remembered in flags; they are raised once, when the outermost EndModification brings
 * the counter back to zero. Each modified event copies the collected objects into the parent's
 * controller and sets the parent's Modified, so changes bubble up the owner chain before the local
 * list is cleared.
 */
namespace DORSAVEL.XCT.BLC.Project {
	using System;
	using System.Collections.Generic;
	using DORSAVEL.XCT.ASC.Logging;

	public class ModificationController : IModificationController {
		/// <summary>
		/// Nesting depth of Begin/EndModification. Any value at or below zero means events are
		/// raised at once.
		/// </summary>
		private int m_iModification;

		private IModifiable m_pOwner;

		private IModifiable m_pParent;

		private bool m_bModified;

		private bool m_bModifiedChangedEvent;

		private bool m_bModifiedEvent;

		/// <summary>
		/// Objects reported as modified since the last modified event. Each owner appears at most
		/// once, and the list is emptied after it has been passed upward.
		/// </summary>
		private IList<IModifiable> m_pModifications;


		public ModificationController() {
			this.m_iModification = 0;
			this.m_pOwner = null;
			this.m_pParent = null;
			this.m_bModified = false;
			this.m_bModifiedChangedEvent = false;
			this.m_bModifiedEvent = false;
			this.m_pModifications = new List<IModifiable>();
		}

		#region				IModifiable
		public IModifiable Owner {
			get {
				return this.m_pOwner;
			}
			set {
				this.m_pOwner = value;
			}
		}

		public IModifiable Parent {
			get {
				return this.m_pParent;
			}
			set {
				this.m_pParent = value;
			}
		}

		public bool Modified {
			get {
				return this.m_bModified;
			}
			set {
				// The changed event fires only on a real flip, such as false to true, and not when
				// true is assigned again.
				if (this.m_bModified != value) {
					this.m_bModified = value;
					if (this.m_iModification <= 0) {
						this.RaiseModifiedChangedEvent();
					} else {
						this.m_bModifiedChangedEvent = true;
					}
				}

				// Every assignment of true produces a modified event, even when the flag is
				// already true, either at once or deferred. For example, BeginModification,
				// Modified = true twice, then EndModification gives one changed event and one
				// modified event.
				if (value == true) {
					if (this.m_iModification <= 0) {
						this.AddModification();
						this.RaiseModifiedEvent();
					} else {
						this.m_bModifiedEvent = true;
					}
				}
			}
		}

		public IList<IModifiable> Modifications {
			get {
				return this.m_pModifications;
			}
		}

		public void BeginModification() {
			this.m_iModification++;
		}

		/// <summary>
		/// The deferred changed event is raised before the deferred modified event. Each flag is
		/// cleared before its event runs, so a handler that re-enters does not find it still set.
		/// </summary>
		public void EndModification() {
			this.m_iModification--;
			if (this.m_iModification <= 0) {
				if (this.m_bModifiedChangedEvent == true) {
					this.m_bModifiedChangedEvent = false;
					this.RaiseModifiedChangedEvent();
				}
				if (this.m_bModifiedEvent == true) {
					this.m_bModifiedEvent = false;
					this.AddModification();
					this.RaiseModifiedEvent();
				}
			}
		}
		#endregion

		/// <summary>
		/// The owner is listed only when it is set and not already present.
		/// </summary>
		private void AddModification() {
			if (this.m_pModifications != null && this.m_pOwner != null) {
				if (this.m_pModifications.Contains(this.m_pOwner) == false) {
					this.m_pModifications.Add(this.m_pOwner);
				}
			}
		}

		/// <summary>
		/// The handler call is wrapped in Begin/End, so any Modified assignment made by a handler
		/// is deferred until the handler returns.
		/// </summary>
		public void RaiseModifiedChangedEvent() {
			BeginModification();

			OnModifiedChanged(m_pOwner, new EventArgs());

			EndModification();
		}

		public void RaiseModifiedEvent() {
			BeginModification();

			// With an empty list nothing is reported or propagated; only the Begin/End pair runs.
			if (this.m_pModifications != null && this.m_pModifications.Count > 0) {
				OnModified(m_pOwner, new ModificationEventArgs(m_pModifications));

				//Parent might be null if destructors have been called
				if (m_pParent != null && m_pParent.ModificationController != null &&
				  m_pParent.ModificationController.Modifications != null) {
					foreach (IModifiable pModifiable in m_pModifications) {
						if (m_pParent.ModificationController.Modifications.Contains(pModifiable) == false) {
							m_pParent.ModificationController.Modifications.Add(pModifiable);
						}
					}

					// Setting the parent's Modified runs this same logic in the parent's
					// controller, so propagation repeats for each ancestor that has a parent.
					m_pParent.ModificationController.Modified = true;
				}

				// The list is cleared only after propagation, so the parent receives the full set.
				this.m_pModifications.Clear();
			}

			EndModification();
		}

		/// <summary>
		/// Handler exceptions are logged and swallowed, so a failing subscriber cannot break the
		/// Begin/End bookkeeping around the call.
		/// </summary>
		protected virtual void OnModifiedChanged(IModifiable sender, EventArgs e) {
			try {
				if (this.OnModifiedChangedEventHandler != null) {
					this.OnModifiedChangedEventHandler(sender, e);
				}
			}
			catch (Exception oException) {
				ServiceProxy.Logging.AddEntry(oException);
			}
		}

		protected virtual void OnModified(IModifiable sender, IModificationEventArgs e) {
			try {
				if (this.OnModifiedEventHandler != null) {
					this.OnModifiedEventHandler(sender, e);
				}
			}
			catch (Exception oException) {
				ServiceProxy.Logging.AddEntry(oException);
			}
		}

		public event EventHandler OnModifiedChangedEventHandler;

		public event ModificationEventHandler OnModifiedEventHandler;
	}
}
