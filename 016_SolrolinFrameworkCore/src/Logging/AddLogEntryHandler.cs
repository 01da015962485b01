using System;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// A log observer has to implement this event handler.
	/// </summary>
	public delegate void AddLogEntryHandler(DateTime time, ILogEntry logEntry, MessageType level);
}
