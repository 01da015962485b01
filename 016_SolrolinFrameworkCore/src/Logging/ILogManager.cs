using System.Collections.Generic;

using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// This interface describes a log set. A log set is a private treasury of log observers.
	/// </summary>
    [Guid("147A5914-6D66-42d1-9F27-5F80CEE74948")]
    public interface ILogManager
	{
		#region Methods and Information
		/// <summary>
		/// Registers a service ID; the other methods take this ID to pick the log set they act on.
		/// </summary>
		void AddService(string serviceId);

		/// <summary>
		/// In some cases, especially if you are in multithread environments, you want to add a log observer to a specific log instance.
		/// If you are not in a multithread environment adding the logobserver to each log instance is kind of cumbersome.
		/// Instead a call to this function has to be enough. This function adds the given log observer to all running log instances or
		/// the once which will be added in the future.
		/// </summary>
		/// <param name="observer">the new global log observer.</param>
		void AddObserver(string serviceId, ILogObserver observer);

		/// <summary>
		/// This function adds a string entry to the log set.
		/// </summary>
		void AddEntry(string serviceId, string message, MessageType level);

		/// <summary>
		/// This function adds a ILogEntry object to a log set.
		/// </summary>
		void AddEntry(string serviceId, ILogEntry logEntry, MessageType level);

		/// <summary>
		/// This function adds an exception to the log set.
		/// </summary>
		void AddEntry(string serviceId, System.Exception exception, MessageType level);

		/// <summary>
		/// This function adds an arbitrary object to the log set.
		/// </summary>
		void AddEntry(string serviceId, object entry, MessageType level);

		/// <summary>
		/// Returns a complete list of all ILogObserverInfo objects ordered by their ID's (this allows sorting the list in an efficent way).
		/// </summary>
		/// <returns>A ordered list with ILogObserverInfo.</returns>
		IEnumerable<ILogObserverInfo> GetLogObserverInfos();

		/// <summary>
		/// Returns a existing ILogObserverInfo object specifed by its unique key ID.
		/// </summary>
		/// <returns>A ILogObserverInfo object.</returns>
		ILogObserverInfo GetLogObserverInfo(string ID);

		/// <summary>
		/// Takes a service ID and returns a bool, so the call can report that calls for that
		/// service were not switched to asynchronous.
		/// </summary>
		bool EnableAsynchronousCalls(string serviceId);

		/// <summary>
		/// Removes the a service from the LogManager. Use this call if you do not need a service
		/// anymore AND you want to delete the service from the list. This call trys to remove an existing service from
		/// the LogManager. If you use this for example on a aspx page, just call shutdownServices instead, because
		/// web apps calls the LogManager in each session.
		/// </summary>
		void RemoveService(string serviceId);

		/// <summary>
		/// Removes a log observer from the LogManger. This could be important, because the LogManager keeps a internal
		/// reference which prevents the observer from being GarbageCollected.
		/// </summary>
		/// <param name="observer">The log observer which should be removed.</param>
		void RemoveObserver(string serviceId, ILogObserver observer);

		/// <summary>
		/// This call shuts down all registered services and disconnects alle Observers. Use this function,
		/// if your associated server wants to shut down your logging system. It is quite simliar to the
		/// RemoveService() function but with the exception, that no log entry is needed and that no error is returned.
		/// </summary>
		void ShutdownServices();

		#endregion // Methods
	} // interface ILogManager
} // namespace Solrolin.Framework.Core.Logging
