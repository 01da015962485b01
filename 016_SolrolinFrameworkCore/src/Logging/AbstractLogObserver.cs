/*
 * Subclasses supply entry writing and the LogTime flag; the base only stores the level and
 * notifies subscribers of changes.
 */
using System;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// Base of the log observers: keeps the log level and raises
	/// ObserverDepthPolicyChangedEvent when it changes.
	/// </summary>
	public abstract class AbstractLogObserver : ILogObserver
	{
		private ObserverDepth m_logLevel;

		public abstract void AddLogEntry(DateTime time, string message, MessageType level);
		public abstract void AddLogEntry(DateTime time, ILogEntry logEntry, MessageType level);
		public abstract void AddLogEntry(DateTime time, Exception exception, MessageType level);
		public abstract void AddLogEntry(DateTime time, object entry, MessageType level);

		public abstract bool LogTime { get; set; }

		public virtual ObserverDepth LogLevel
		{
			get { return m_logLevel; }
			set
			{
				// Assigning the current level again raises no event, so handlers run only on a
				// real change.
				if (m_logLevel != value)
				{
					m_logLevel = value;
					if (ObserverDepthPolicyChangedEvent != null)
					{
						// The field is set first, so a handler reading LogLevel sees the new
						// value.
						ObserverDepthPolicyChangedEvent(this);
					}
				}
			}
		}

		public abstract void OnObserverRemove();

		public event ObserverDepthPolicyChangedEventHandler ObserverDepthPolicyChangedEvent;
	}
}
