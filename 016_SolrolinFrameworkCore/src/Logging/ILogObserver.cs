using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// A log observer has to implemented this interface. Log observers are higher business objects which
	/// are responsible for writing, e.g. log entries.
	/// </summary>
    [Guid("438C5DFA-2AF2-4025-85ED-706CF380FAB5")]
    public interface ILogObserver
	{
		#region Methods and Information

		/// <summary>
		/// A log observer must have a mode to add adittional time information to a string entry as a prefix.
		/// </summary>
		void AddLogEntry(DateTime time, string message, MessageType level);

		/// <summary>
		/// This function is called when ILogEntry object has been written to the log.
		/// </summary>
		void AddLogEntry(DateTime time, ILogEntry logEntry, MessageType level);

		/// <summary>
		/// This function is called when an exception object has been written to the log.
		/// </summary>
		void AddLogEntry(DateTime time, Exception exception, MessageType level);

		/// <summary>
		/// This function is called if an feneral object has been written to the log. If you are using this function,
		/// you have to ensure by yourself that your observer knows how to process the object.
		/// </summary>
		void AddLogEntry(DateTime time, object entry, MessageType level);

		/// <summary>
		/// A log observer must have a mode to add adittional time information to a string entry as a prefix.
		/// </summary>
		bool LogTime
		{ get; }

		/// <summary>
		/// Log observers must have a log level, which indicates the lowest level of messages these
		/// observer log.
		/// </summary>
		ObserverDepth LogLevel
		{ get; set; }

		/// <summary>
		/// Called when the observer is taken out of the manager, so it can release what it holds.
		/// </summary>
		void OnObserverRemove();

		/// <summary>
		/// This event is fired, when the current depth of a observer has changed.
		/// </summary>
		event ObserverDepthPolicyChangedEventHandler ObserverDepthPolicyChangedEvent;

		#endregion
	} // interface ILogObserver
} // namespace Solrolin.Framework.Core.Logging
