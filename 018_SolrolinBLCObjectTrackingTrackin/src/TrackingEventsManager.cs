/*
 * Routes named tracking events from publishers to subscribed handlers, and starts up object
 * trackers listed at an extension point. Each event name maps in a Hashtable to a container
 * holding its handlers. Attaching creates that container on demand, while firing dispatches only
 * when the name is both in the available list and has a container. InitializeTrackers has the
 * framework's extension manager create singleton instances from the configured node and hands each
 * one the given context through a callback.
 */
using System;
using System.Collections;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;

using Solrolin.Patterns.ObjectTracking.ObjectTracking.Interfaces;

namespace Solrolin.BLC.ObjectTracking.TrackingEventsManager
{
	public class TrackingEventsManager :ITrackingEventsManager
	{
		
		/// <summary>
		/// Wraps one event's handler list so handlers can be stored per name in the Hashtable.
		/// </summary>
		protected class EventTrackerContainer
		{
			public event TrackingEventHandler TrackingEvent;

			public EventTrackerContainer()
			{
			}

            public void FireEvent (object sender,ITrackingEventArgs args)
            {
                // A handler's exception is caught and dropped, so it never reaches the caller of
                // the manager's FireEvent.
                try {
                    if (TrackingEvent != null)
                        TrackingEvent (sender,args);
                }
                catch (Exception) {
                }
            }
		};

		private IExtensionManager	m_ExtensionManager = null;
		/// <summary>
		/// Maps each event name to its EventTrackerContainer; an entry is created on first attach
		/// and is not removed by UnRegisterEvents.
		/// </summary>
		private Hashtable			m_EventTable = new Hashtable ();
		/// <summary>
		/// Names that FireEvent will dispatch, kept free of duplicates by AddAvailableEvents.
		/// </summary>
		private ArrayList			m_AvailableEvents = new ArrayList ();

		public TrackingEventsManager()
		{
			m_ExtensionManager = FrameworkApplication.Instance.GetExtensionManager ();
		}

		#region IObjectTracker Members

		private string m_TrackersExtensionPoint = "";

        /// <summary>
        /// Holds the context only while CreateInstances runs, so OnCreateObjectTracker can reach
        /// it; it is null outside that call.
        /// </summary>
        private ITrackingContext m_tempParent;

        public virtual void InitializeTrackers (ITrackingContext context)
        {
            if (m_ExtensionManager.HasNode (TrackersExtensionPoint) == false)
                return;

            
            IExtensionManagerNode extensionNode = m_ExtensionManager.GetNode (TrackersExtensionPoint);

            m_tempParent = context;
            extensionNode.CreateInstances (null, CreationPolicy.Singleton, OnCreateObjectTracker);
            m_tempParent = null;
        }

        private void OnCreateObjectTracker (object oParent, object oCreatedChild)
        {
            IObjectTracker tracker = oCreatedChild as IObjectTracker;

            try {
                // Exceptions from Initialize are caught and ignored here.
                tracker.Initialize (m_tempParent);
            }
            catch {
            }
        }


		public virtual string TrackersExtensionPoint
		{
			get	{ return m_TrackersExtensionPoint; }
			set	{ m_TrackersExtensionPoint = value;	}
		}

		#endregion

		#region ITrackingEventsManager Members

		/// <summary>
		/// Skips names already present, so adding ["Save","Save"] leaves one "Save".
		/// </summary>
		public virtual void AddAvailableEvents (string[] eventNames)
		{
			foreach	(string eventName in eventNames)
			{
				if (m_AvailableEvents.Contains (eventName) == false)
				{
					m_AvailableEvents.Add (eventName);
				}
			}
		}



		/// <summary>
		/// Removing a name stops dispatch but keeps its attached handlers; adding the name again
		/// restores delivery.
		/// </summary>
		public virtual void UnRegisterEvents (string[] eventNames)
		{
			foreach	(string eventName in eventNames)
			{
				if (m_AvailableEvents.Contains (eventName) == true)
				{
					m_AvailableEvents.Remove (eventName);
				}
			}
		}



		/// <summary>
		/// Returns the live list itself, so callers' changes affect which events fire.
		/// </summary>
		public virtual IList EventNames
		{
			get { return m_AvailableEvents; }
		}

		/// <summary>
		/// Attaching works before the name is available; the handler runs once the name is added.
		/// </summary>
		public virtual void AttachToEvent (string eventName, TrackingEventHandler handler)
		{
			EventTrackerContainer container = AutoGetEventContainer (eventName);

			container.TrackingEvent += handler;
		}


        public virtual void DetachFromEvent (string eventName, TrackingEventHandler handler)
        {
			// Passes false so detaching from an unknown name creates no empty container.
			EventTrackerContainer container = AutoGetEventContainer (eventName, false);

			if (container != null)
			{
				container.TrackingEvent -= handler;
			}
		}


		public virtual void FireEvent (string eventName, object sender, ITrackingEventArgs args)
		{
			// An attached but unavailable name fires nothing, and an available name without a
			// container has nothing to call.
			if (m_AvailableEvents.Contains (eventName) == true && m_EventTable.Contains (eventName) == true)
			{
			    (m_EventTable [eventName] as EventTrackerContainer).FireEvent (sender,args);
			}
		}

		#endregion

		#region Utilities

		private EventTrackerContainer AutoGetEventContainer (string eventName)
		{
			EventTrackerContainer container = null;

			if (m_EventTable.Contains (eventName) == false)
			{
				container = new EventTrackerContainer();
				m_EventTable [eventName] = container;
			}
			else
			{
				container = m_EventTable [eventName] as EventTrackerContainer;
			}

			return container;
		}


		/// <summary>
		/// With bCreate true this behaves like the one-argument overload; with false it returns
		/// null for an unknown name.
		/// </summary>
		private EventTrackerContainer AutoGetEventContainer (string eventName, bool bCreate)
		{
			if (bCreate == true)
			{
				return AutoGetEventContainer (eventName);
			}
			else
			{
				if (m_EventTable.Contains (eventName) == true)
				{
					return m_EventTable [eventName] as EventTrackerContainer;
				}
			}

			return null;
		}

		#endregion
	}
}
