namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// This enum describes the flush policy of a LogFileObserver.
	/// </summary>
	public enum EFlushPolicy
	{
		/// <summary>
		/// The file manipulation is buffered, the flush happens automatically (e.g. in CLOSE()).
		/// </summary>
		DontFlush,

		/// <summary>
		/// The file manipulation is buffered; the flush happens with an extra call to Flush().
		/// </summary>
		FlushWriter,

		/// <summary>
		/// The file manipulation is buffered; the flush happens with an extra call to Flush().
		/// </summary>
		FlushStream,

		/// <summary>
		/// The file manipulation is synchronous; each write causes a &quot;flush to disk&quot;.
		/// </summary>
		FlushToDisk,

		/// <summary>Names the callers use: the last buffer level each flush reaches.</summary>
		StreamWriter = FlushWriter,
		Filestream = FlushStream,
		FileCache = FlushToDisk,
	}
}
