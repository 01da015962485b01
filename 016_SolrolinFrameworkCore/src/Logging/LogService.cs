using System;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// Holds the event for log adding
	/// </summary>
	public class LogService
	{
		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="entry">An object to be converted to string and stored.</param>
		/// <param name="level">The level.</param>
		private AddEntryHandler m_EntryHandlerDebug;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="entry">An object to be converted to string and stored.</param>
		/// <param name="level">The level.</param>
		private AddEntryHandler m_EntryHandlerInfo;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="entry">An object to be converted to string and stored.</param>
		/// <param name="level">The level.</param>
		private AddEntryHandler m_EntryHandlerWarning;
		
		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="entry">An object to be converted to string and stored.</param>
		/// <param name="level">The level.</param>
		private AddEntryHandler m_EntryHandlerError;

        /// <summary>
        /// One multicast delegate for each MessageType, indexed by (int)level. Slot i holds every
        /// observer whose depth is i or higher.
        /// </summary>
        private AddEntryHandler[] m_addEntryHandlerMap;


        /// <summary>
		/// Multicast event handler for adding a string log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="message">A message to be logged.</param>
		/// <param name="level">The level.</param>
		private AddStringEntryHandler m_StringHandlerDebug;

		/// <summary>
		/// Multicast event handler for adding a string log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="message">A message to be logged.</param>
		/// <param name="level">The level.</param>
		private AddStringEntryHandler m_StringHandlerInfo;

		/// <summary>
		/// Multicast event handler for adding a string log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="message">A message to be logged.</param>
		/// <param name="level">The level.</param>
		private AddStringEntryHandler m_StringHandlerWarning;

		/// <summary>
		/// Multicast event handler for adding a string log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="message">A message to be logged.</param>
		/// <param name="level">The level.</param>
		private AddStringEntryHandler m_StringHandlerError;

        private AddStringEntryHandler[] m_addStringHandlerMap;


        /// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="logEntry">The log entry.</param>
		/// <param name="level">The level.</param>
		private AddLogEntryHandler m_LogEntryHandlerDebug;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="logEntry">The log entry.</param>
		/// <param name="level">The level.</param>
		private AddLogEntryHandler m_LogEntryHandlerInfo;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="logEntry">The log entry.</param>
		/// <param name="level">The level.</param>
		private AddLogEntryHandler m_LogEntryHandlerWarning;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="logEntry">The log entry.</param>
		/// <param name="level">The level.</param>
		private AddLogEntryHandler m_LogEntryHandlerError;

        private AddLogEntryHandler[] m_addLogEntryHandlerMap;

        
		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The level.</param>
		private AddExceptionEntryHandler m_ExceptionHandlerDebug;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The level.</param>
		private AddExceptionEntryHandler m_ExceptionHandlerInfo;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The level.</param>
		private AddExceptionEntryHandler m_ExceptionHandlerWarning;

		/// <summary>
		/// Multicast event handler for adding a log entry to the queue.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The level.</param>
		private AddExceptionEntryHandler m_ExceptionHandlerError;

        private AddExceptionEntryHandler[] m_addExceptionHandlerMap;

		/// <summary>
		/// Indicates whether any observer proceed log entries with the time information.
		/// </summary>
		private bool m_anyObserverLogsTime;

		/// <summary>
		/// Indicates whether the log service performs asynchronous calls to the log observers
		/// </summary>
		private bool m_enableAsynchronousCalls = false;
        
        /// <summary>
        /// Time of the current log entry
        /// </summary>
        private DateTime m_time;
        /// <summary>
        /// Constructor
        /// </summary>
        public LogService()
        {
            // The arrays copy the fields' current values, which are null. Later += and -= change
            // only the array slots, never the named fields.
            m_addEntryHandlerMap = new AddEntryHandler[]{
                                                              m_EntryHandlerDebug,
                                                              m_EntryHandlerInfo,
                                                              m_EntryHandlerWarning,
                                                              m_EntryHandlerError
                                                        };
            m_addStringHandlerMap = new AddStringEntryHandler[]{
                                                                      m_StringHandlerDebug,
                                                                      m_StringHandlerInfo,
                                                                      m_StringHandlerWarning,
                                                                      m_StringHandlerError
                                                                };
            m_addLogEntryHandlerMap = new AddLogEntryHandler[]{
                                                                     m_LogEntryHandlerDebug,
                                                                     m_LogEntryHandlerInfo,
                                                                     m_LogEntryHandlerWarning,
                                                                     m_LogEntryHandlerError
                                                               };
            m_addExceptionHandlerMap = new AddExceptionEntryHandler[]{
                                                                            m_ExceptionHandlerDebug,
                                                                            m_ExceptionHandlerInfo,
                                                                            m_ExceptionHandlerWarning,
                                                                            m_ExceptionHandlerError
                                                                      };

        }

        /// <summary>
		/// Should the log service perform the calls to the log observers asynchronously
		/// </summary>
		/// <remarks>
		/// If this flag is enabled, the log service will use background threads for the output operations.
		/// </remarks>
		public bool AsynchronousCallsEnabled
		{
			get { return m_enableAsynchronousCalls; }
			set { 
                m_enableAsynchronousCalls = value; 
            } 
		}

		/// <summary>
		/// Adds an ILog observer to the log.
		/// </summary>
		/// <param name="observer">The observer</param>
		/// <param name="depth">Defines the log depth that the observer prints</param>
		public void AddObserver(ILogObserver observer, ObserverDepth depth)
		{
			// Stays true once set, even after that observer is removed.
			if (!m_anyObserverLogsTime && observer.LogTime == true)
				m_anyObserverLogsTime = true;

			// 
			// Build an event for logging purposes
			//

			AddEntryHandler entry = new AddEntryHandler(observer.AddLogEntry);
			AddStringEntryHandler message = new AddStringEntryHandler(observer.AddLogEntry);
			AddLogEntryHandler logentry = new AddLogEntryHandler(observer.AddLogEntry);
			AddExceptionEntryHandler exception = new AddExceptionEntryHandler(observer.AddLogEntry);

            // An observer is added to every level from 0 up to its depth. Example: depth 2
            // receives levels 0, 1 and 2. This assumes ObserverDepth values line up with
            // MessageType indexes 0..3; a larger depth throws IndexOutOfRangeException.
            for (int i = 0; i <= (int)depth; i++)
			{
                m_addEntryHandlerMap[i] += entry;
                m_addStringHandlerMap[i] += message;
                m_addLogEntryHandlerMap[i] += logentry;
                m_addExceptionHandlerMap[i] += exception;
			}
		}


        /// <summary>
		/// Removes a log observer
		/// </summary>
		/// <param name="observer">The observer</param>
		public void RemoveObserver(ILogObserver observer)
		{
			// Checks every slot, so handlers are removed whatever depth was used in AddObserver.
			for (int i = 0; i < m_addEntryHandlerMap.Length; i++)
			{
                RemoveHandler(ref m_addEntryHandlerMap[i], observer);
                RemoveHandler(ref m_addStringHandlerMap[i], observer);
                RemoveHandler(ref m_addLogEntryHandlerMap[i], observer);
                RemoveHandler(ref m_addExceptionHandlerMap[i], observer);
			}
		}

		/// <summary>
		/// Tells whether the observer is added. Every observer gets the level 0 slot.
		/// </summary>
		/// <param name="observer">The observer</param>
		internal bool ContainsObserver(ILogObserver observer)
		{
			return m_addEntryHandlerMap[0] != null && Array.Exists(m_addEntryHandlerMap[0].GetInvocationList(), handler => handler.Target == observer);
		}

		/// <summary>
		/// Removes handlers of the given observer 
		/// </summary>
		/// <param name="handlers">The entry handler container</param>
		/// <param name="observer">The observer</param>
		static private void RemoveHandler(ref AddEntryHandler handlers, ILogObserver observer)
		{
			if (handlers != null)
				foreach (AddEntryHandler handler in handlers.GetInvocationList())
					if (handler.Target == observer)
						handlers -= handler;
		}

		/// <summary>
		/// Removes handlers of the given observer 
		/// </summary>
		/// <param name="handlers">The entry handler container</param>
		/// <param name="observer">The observer</param>
		static private void RemoveHandler(ref AddStringEntryHandler handlers, ILogObserver observer)
		{
			if (handlers != null)
				foreach (AddStringEntryHandler handler in handlers.GetInvocationList())
					if (handler.Target == observer)
						handlers -= handler;
		}

		/// <summary>
		/// Removes handlers of the given observer 
		/// </summary>
		/// <param name="handlers">The entry handler container</param>
		/// <param name="observer">The observer</param>
		static private void RemoveHandler(ref AddLogEntryHandler handlers, ILogObserver observer)
		{
			if (handlers != null)
				foreach (AddLogEntryHandler handler in handlers.GetInvocationList())
					if (handler.Target == observer)
						handlers -= handler;
		}

		/// <summary>
		/// Removes handlers of the given observer 
		/// </summary>
		/// <param name="handlers">The entry handler container</param>
		/// <param name="observer">The observer</param>
		static private void RemoveHandler(ref AddExceptionEntryHandler handlers, ILogObserver observer)
		{
			if (handlers != null)
				foreach (AddExceptionEntryHandler handler in handlers.GetInvocationList())
					if (handler.Target == observer)
						handlers -= handler;
		}


		/// <summary>
		/// Removes all observers
		/// </summary>
		public void RemoveAllObserver()
		{
			m_EntryHandlerDebug = null;
			m_EntryHandlerInfo = null;
			m_EntryHandlerWarning = null;
			m_EntryHandlerError = null;

			m_StringHandlerDebug = null;
			m_StringHandlerInfo = null;
			m_StringHandlerWarning = null;
			m_StringHandlerError = null;

			m_LogEntryHandlerDebug = null;
			m_LogEntryHandlerInfo = null;
			m_LogEntryHandlerWarning = null;
			m_LogEntryHandlerError = null;

			m_ExceptionHandlerDebug = null;
			m_ExceptionHandlerInfo = null;
			m_ExceptionHandlerWarning = null;
			m_ExceptionHandlerError = null;

			// These arrays are what AddEntry reads. Clearing them is what actually detaches the
			// observers.
			for (int i = 0; i < m_addEntryHandlerMap.Length; i++)
			{
				m_addEntryHandlerMap[i] = null;
				m_addStringHandlerMap[i] = null;
				m_addLogEntryHandlerMap[i] = null;
				m_addExceptionHandlerMap[i] = null;
			}
		}

		/// <summary>
		/// Adds a log entry with an object.
		/// </summary>
		/// <param name="entry">The object entry.</param>
		/// <param name="level">The level.</param>
		public void AddEntry(object entry, MessageType level)
		{
			try
			{
				// set time only if necessary, since it is quite expensive
				if (m_anyObserverLogsTime) 
					m_time = DateTime.Now;

				// Invoke delegates

                
				if (m_addEntryHandlerMap[(int)level] != null)
				{
                    // Each handler is invoked separately so that one failing observer does not
                    // stop the rest.
                    foreach (AddEntryHandler handler in m_addEntryHandlerMap[(int)level].GetInvocationList())
                    {
                        try
                        {
                            if (m_enableAsynchronousCalls)
                                handler.BeginInvoke(m_time, entry, level, null, null);
                            else
                                handler(m_time, entry, level);
                        }
                        catch (Exception)
                        {
                            // Ignore exceptions if an error is logged
                        }
                    }
				}
					
			}
			catch (Exception)
			{
				// Ignore exceptions if an error is logged
			}
		}

		/// <summary>
		/// Adds a log entry with a string.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="level">The level.</param>
		public void AddEntry(string message, MessageType level)
		{
			try
			{
				// set time only if necessary, since it is quite expensive
				if (m_anyObserverLogsTime) 
					m_time = DateTime.Now;

				// Invoke delegates

				if (m_addStringHandlerMap[(int)level] != null)
				{
                    foreach (AddStringEntryHandler handler in m_addStringHandlerMap[(int)level].GetInvocationList())
                    {
                        try
                        {
                            if (m_enableAsynchronousCalls)
                                handler.BeginInvoke(m_time, message, level, null, null);
                            else
                                handler(m_time, message, level);
                        }
                        catch (Exception)
                        {
                            // Ignore exceptions if an error is logged
                        }
                    }
				}
					
			}
			catch (Exception)
			{
				// Ignore exceptions if an error is logged
			}
		}

		/// <summary>
		/// Adds a log entry with a logentry.
		/// </summary>
		/// <param name="logEntry">The LogEntry.</param>
		/// <param name="level">The level.</param>
		public void AddEntry(ILogEntry logEntry, MessageType level)
		{
			try
			{
				// set time only if necessary, since it is quite expensive
				if (m_anyObserverLogsTime) 
					m_time = DateTime.Now;

				// Invoke delegates

				if (m_addLogEntryHandlerMap[(int)level] != null)
				{
				    foreach (AddLogEntryHandler handler in m_addLogEntryHandlerMap[(int)level].GetInvocationList())
				    {
				        try
				        {
				            if (m_enableAsynchronousCalls)
				                handler.BeginInvoke(m_time, logEntry, level, null, null);
				            else
				                handler(m_time, logEntry, level);
				        }
				        catch (Exception)
				        {
				            // Ignore exceptions if an error is logged
				        }
				    }
				}
					
			}
			catch (Exception)
			{
				// Ignore exceptions if an error is logged
			}
		}

		/// <summary>
		/// Adds a log entry with an exception.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The level.</param>
		public void AddEntry(Exception exception, MessageType level)
		{
			try
			{
				// set time only if necessary, since it is quite expensive
				if (m_anyObserverLogsTime) 
					m_time = DateTime.Now;

				// Invoke delegates

				if (m_addExceptionHandlerMap[(int)level] != null)
				{
					foreach (AddExceptionEntryHandler handler in m_addExceptionHandlerMap[(int)level].GetInvocationList())
					{
						try
						{
							if (m_enableAsynchronousCalls)
								handler.BeginInvoke(m_time, exception, level, null, null);
							else
								handler(m_time, exception, level);
						}
						catch (Exception)
						{
							// Ignore exceptions if an error is logged
						}
					}
				}
					
			}
			catch (Exception)
			{
				// Ignore exceptions if an error is logged
			}
		}
	}
}
