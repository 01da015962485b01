namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// LogHeaderPolicy describes a logging mechanism.
	/// </summary>
	public enum LogHeaderPolicy
	{
		/// <summary>
		/// Don't write a adittional information (i.e. the current date time) to a string entry.
		/// </summary>
		None,

		/// <summary>
		/// Writes a header the the current data time
		/// </summary>
		WriteHeader,
	}
}
