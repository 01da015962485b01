using System;
using System.Collections.Generic;

namespace Solrolin.Framework.Core.Logging
{
    internal class LogObserverInfo : ILogObserverInfo
    {
        /// <summary>
        /// The default ID is a new GUID, so every info gets its own ID.
        /// </summary>
        private string m_ID = Guid.NewGuid().ToString();
        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
    }

	/// <summary>
	/// Singleton pattern log manager. Holds an instance of a <see cref="LogService"/> and exposes some of its
	/// methods similarly to the LogService-interface. The static <see cref="Inst"/> propery returns an instance
	/// of the log manager.
	/// </summary>
	public sealed class LogManager : ILogManager
	{
		/// <summary>
		/// Created lazily without a lock, so two threads reading Inst for the first time at once
		/// can create two managers.
		/// </summary>
		static private LogManager statLogManager;
        private Dictionary<string, LogService> m_ServiceCollection = new Dictionary<string, LogService>();
        private Dictionary<string, ILogObserverInfo> m_ObserverInfos = new Dictionary<string, ILogObserverInfo>();
        
		private LogManager()
		{
		}

		/// <summary>
		/// Gets an instance of the log manager singleton. 
		/// </summary>
		static public ILogManager Inst
		{
			get
			{
				if (statLogManager == null)
					statLogManager = new LogManager();

				return statLogManager;
			}
		}
        
		/// <summary>
		/// Add a service to the log manager
		/// </summary>
		/// <param name="serviceId">A unique identifier</param>
		public void AddService(string serviceId)
		{
            // Adding an existing ID does nothing, and the existing service keeps its observers.
            if (!m_ServiceCollection.ContainsKey(serviceId))
            {
                LogService service = new LogService();
                m_ServiceCollection.Add(serviceId, service);
            }
		}

		/// <summary>
		/// Remove a service from the log manager
		/// </summary>
		/// <param name="serviceId">The service ID</param>
		public void RemoveService(string serviceId)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
            {
                m_ServiceCollection[serviceId].RemoveAllObserver();
                m_ServiceCollection.Remove(serviceId);
            }
		}


		/// <summary>
		/// Enables asynchronous file IO for the given service. This only takes effect, if it has been called
		/// before any observer is added to the service. You should call this method only once in the
		/// lifetime of the application. It will have no further post effects after the first observer has 
		/// been added to the service.
		/// </summary>
		/// <param name="serviceId">The service id</param>
		/// <returns>True if the method could be applied, false if error.</returns>
		public bool EnableAsynchronousCalls(string serviceId)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
            {
                m_ServiceCollection[serviceId].AsynchronousCallsEnabled = true;
                return true;
            }
			return false;
		}

		/// <summary>
		/// Shutdown all services from the log manager
		/// </summary>
		public void ShutdownServices()
		{
            // Observers are not removed or closed here, unlike RemoveService. Services are only
            // dropped from the dictionary.
            m_ServiceCollection.Clear();
		}


		/// <summary>
		/// Add a log entry
		/// </summary>
		/// <param name="serviceId">The ID of the service.</param>
		/// <param name="message">The message.</param>
		/// <param name="level">The level. Only observers are invoked that have at least the given level set.</param>
		public void AddEntry(string serviceId, string message, MessageType level)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
                m_ServiceCollection[serviceId].AddEntry(message, level);
		}


		/// <summary>
		/// Add a log entry
		/// </summary>
		/// <param name="serviceId">The ID of the service.</param>
		/// <param name="logEntry">The <see cref="ILogEntry"/> with additional data.</param>
		/// <param name="level">The level. Only observers are invoked that have at least the given level set.</param>
		public void AddEntry(string serviceId, ILogEntry logEntry, MessageType level)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
                m_ServiceCollection[serviceId].AddEntry(logEntry, level);
		}


		/// <summary>
		/// Add a log entry
		/// </summary>
		/// <param name="serviceId">The ID of the service.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The level. Only observers are invoked that have at least the given level set.</param>
		public void AddEntry(string serviceId, Exception exception, MessageType level)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
                m_ServiceCollection[serviceId].AddEntry(exception, level);
		}

		/// <summary>
		/// Add a log entry
		/// </summary>
		/// <param name="serviceId">The ID of the service.</param>
		/// <param name="entry">An object to be converted to string and logged</param>
		/// <param name="level">The level. Only observers are invoked that have at least the given level set.</param>
		public void AddEntry(string serviceId, object entry, MessageType level)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
                m_ServiceCollection[serviceId].AddEntry(entry, level);
		}


		/// <summary>
		/// Add a log entry observer
		/// </summary>
		/// <param name="serviceId">The ID of the service</param>
		/// <param name="observer">The observer</param>
		public void AddObserver(string serviceId, ILogObserver observer)
		{
			// Add service if it isn't present.
            if (!m_ServiceCollection.ContainsKey(serviceId))
				AddService(serviceId);

			// Add observer to the given service
            m_ServiceCollection[serviceId].AddObserver(observer, observer.LogLevel);
            // An observer with the same info ID replaces the existing info entry.
            AddObserverInfo(observer);

            // The handler is subscribed once for every AddObserver call, so the same observer
            // added twice is notified twice.
            observer.ObserverDepthPolicyChangedEvent += OnObserverDepthPolicyChangedEvent;
            
		}

        /// <summary>
        /// Re-registers the observer with its new LogLevel so the per-level handler arrays match it
        /// again.
        /// </summary>
        private void OnObserverDepthPolicyChangedEvent(ILogObserver observer)
        {
            foreach (var keyValuePair in m_ServiceCollection)
            {
                // Only services that hold the observer re-register it.
                if (keyValuePair.Value.ContainsObserver(observer))
                {
                    m_ServiceCollection[keyValuePair.Key].RemoveObserver(observer);
                    m_ServiceCollection[keyValuePair.Key].AddObserver(observer, observer.LogLevel);
                }
            }
        }


        /// <summary>
		/// Remove an observer from a log services
		/// </summary>
		/// <param name="serviceId">The service id</param>
		/// <param name="observer">the observer to be removed</param>
		public void RemoveObserver(string serviceId, ILogObserver observer)
		{
            if (m_ServiceCollection.ContainsKey(serviceId))
            {
                // Do some closing stuff if any
                observer.OnObserverRemove();
                // Remove the observer
                m_ServiceCollection[serviceId].RemoveObserver(observer);
                RemoveObserverInfo(observer);
            }
		}

        /// <summary>
        /// Add an observer to the logobserver info list
        /// </summary>
        /// <param name="observer"></param>
        private void AddObserverInfo(ILogObserver observer)
        {
            // Only observers that provide info are tracked. Others are logged to but never listed.
            if (observer is ILogObserverInfoProvider)
            {
                ILogObserverInfo logObserverinfo = ((ILogObserverInfoProvider)observer).LogObserverInfo;
                m_ObserverInfos[logObserverinfo.ID] = logObserverinfo;
            }
            
        }

        /// <summary>
        /// Remove an observer from the logobserver info list
        /// </summary>
        /// <param name="observer"></param>
        private void RemoveObserverInfo(ILogObserver observer)
        {
            if (observer is ILogObserverInfoProvider)
            {
                m_ObserverInfos.Remove(((ILogObserverInfoProvider)observer).LogObserverInfo.ID);
            }
        }

        /// <summary>
        /// Get the log observer info collection
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ILogObserverInfo> GetLogObserverInfos()
        {
            // Returns the live dictionary's value collection. Changing observers while enumerating
            // it makes the enumeration fail.
            return m_ObserverInfos.Values;
        }

        /// <summary>
        /// Get a logObserverInfo by the ID
        /// and cast this as your needs
        /// type safety is used
        /// (use of = operator) and use assert before
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public ILogObserverInfo GetLogObserverInfo(string ID)
        {
            ILogObserverInfo logObserverinfo = null;
            // Returns null for an unknown ID instead of throwing.
            m_ObserverInfos.TryGetValue(ID, out logObserverinfo);
            return logObserverinfo;
        }
	}
}
