namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// This enum describes the level of a log entry.
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// The log entry is an error message.
		/// </summary>
		Error = 0, // should be the default value

		/// <summary>
		///The log entry is a warning.
		/// </summary>
		Warning,

		/// <summary>
		///The log entry is an information.
		/// </summary>
		Info,

		/// <summary>
		///The log entry is a debugging information.
		/// </summary>
		Debug,

		/// <summary>Names the callers use.</summary>
		ERROR = Error,
		StatusLine = Info,
	}
}
