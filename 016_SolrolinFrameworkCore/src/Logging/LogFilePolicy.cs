using System.Linq;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// This enum describes the file policy of a LogFileObserver.
	/// </summary>
	public enum LogFilePolicy
	{
		/// <summary>
		/// The policy doesn't take measures to prevent the logfile from growing.
		/// </summary>
		Unlimited,

		/// <summary>
		/// If the filesize exceeds the given limit, the file is shortened at the top by it's
		/// half part.
		/// </summary>
		Shortened,

		/// <summary>
		/// If the filesize exceeds the given limit, the file is split and a extension is
		/// added to the orginal files which is a counter.
		/// </summary>
		Split,

		/// <summary>
		/// SplitAndMove splits the file withe the extension WorkingLogFile_000X.log. The highest digit file
		/// will be moved to HistoricalLog directory, outputting also the time and day the log was moved.
		/// If there are more than 5 WorkingLogFile was found in order of time first moved file is deleted.
		/// </summary>
		SplitAndMove,

		/// <summary>
		/// The file is created anew on each start; when it exceeds the given limit it is
		/// overwritten from the start.
		/// </summary>
		OverwriteAfterRestart,

		/// <summary>Names the callers use for the unlimited policy.</summary>
		NoPolicy = Unlimited,
		Default = Unlimited,
	}
}
