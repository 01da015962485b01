using System;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// A log observer has to implement this event handler.
	/// </summary>
	public delegate void AddStringEntryHandler(DateTime time, string message, MessageType level);
}
