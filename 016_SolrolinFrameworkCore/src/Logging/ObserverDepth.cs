namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// This enum describes the restriction of the log levels for one log observer.
	/// </summary>
	public enum ObserverDepth
	{
		/// <summary>
		/// The observer logs only error messages.
		/// </summary>
		Error = 0, // should be the default value

		/// <summary>
		/// The observer logs error messages or warning messages.
		/// </summary>
		ErrorWarning,

		/// <summary>
		/// The observer logs error messages, warning messages or info messages.
		/// </summary>
		ErrorWarningInfo,

		/// <summary>
		/// All entries are logged.
		/// </summary>
		Debug, // most error prone but also most informative value

		/// <summary>Names the callers use.</summary>
		Warning = ErrorWarning,
		Info = ErrorWarningInfo,
		Deep = Debug,
	}
}
