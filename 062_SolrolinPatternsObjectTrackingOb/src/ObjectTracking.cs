using System.Collections;

namespace Solrolin.Patterns.ObjectTracking.ObjectTracking.Interfaces
{
	/// <summary>
	/// Handler of a named tracking event (see ITrackingEventsManager.AttachToEvent).
	/// </summary>
	public delegate void TrackingEventHandler(object sender, ITrackingEventArgs args);

	/// <summary>
	/// Arguments of a tracking event; each event defines its own.
	/// </summary>
	public interface ITrackingEventArgs
	{
	}

	/// <summary>
	/// The object whose events the trackers follow; it holds the events manager.
	/// </summary>
	public interface ITrackingContext
	{
		ITrackingEventsManager EventsManager { get; }
	}

	/// <summary>
	/// A tracker created from the trackers extension point; it attaches to the events of the
	/// context it is given.
	/// </summary>
	public interface IObjectTracker
	{
		void Initialize(ITrackingContext context);
	}

	/// <summary>
	/// A hub of named events: the owner names the events it fires, trackers attach handlers.
	/// </summary>
	public interface ITrackingEventsManager
	{
		string TrackersExtensionPoint { get; set; }

		void InitializeTrackers(ITrackingContext context);

		void AddAvailableEvents(string[] eventNames);

		void UnRegisterEvents(string[] eventNames);

		IList EventNames { get; }

		void AttachToEvent(string eventName, TrackingEventHandler handler);

		void DetachFromEvent(string eventName, TrackingEventHandler handler);

		void FireEvent(string eventName, object sender, ITrackingEventArgs args);
	}
}
