namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// LogTimePolicy describes a logging mechanism.
	/// </summary>
	public enum LogTimePolicy
	{
		/// <summary>
		/// Don't write a adittional information (i.e. the current date time) to a string entry.
		/// </summary>
		None,

		/// <summary>
		/// Writes the current date time as a timestamp
		/// </summary>
		Timestamp,

		/// <summary>Writes the current time as a timestamp (name the callers use).</summary>
		UTC = Timestamp,
	}
}
