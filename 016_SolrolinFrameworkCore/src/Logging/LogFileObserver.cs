using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// An observer for text log files with a automatically generated header.
	/// </summary>
	public class LogFileObserver : AbstractLogObserver, IDisposable, ILogObserverInfoProvider
	{
		/// <summary>
		/// Replaced by the setter of LogObserverInfo; Init writes the file path into whatever
		/// object is held here at construction time.
		/// </summary>
		private ILogFileObserverInfo m_LogFileObserverInfo = new LogFileObserverInfo();		
		private bool m_disposed;
		private LogTimePolicy m_timePolicy;
		private ulong m_maxLogFileSize;
		private ulong m_minLogFileSize;
		private ulong m_headerSize;
		private ulong m_minHistorySize;
		private Stream m_logStream;
		private StreamWriter m_streamWriter;
		private string m_logFileName;
		private string m_logFilePath;
		/// <summary>
		/// -1 marks the Shortened policy, 0 or more is the split counter. AddLogEntry uses it to
		/// choose between shortening and splitting.
		/// </summary>
		private int m_logFileNumber;
		/// <summary>
		/// Holds the converted form once set through LogFileNameFormatString, so it contains
		/// {0}..{4} placeholders instead of the %...% names.
		/// </summary>
		private string m_logFileNameFormatString = @"%Directory%\%Name%%Extension%";
		private const string c_SplitLogFileNameFormatString = @"%Directory%\(%Counter%).%Name%%Extension%";
		private LogFilePolicy m_filePolicy;
		private EFlushPolicy m_flushPolicy;


		/// <summary>
		/// Creates a file observer for all levels with timestamps, 1024 KB at most and a 16 KB
		/// history, and opens the given file.
		/// </summary>
		/// <param name="fullPath">The path of the log file.</param>
		/// <param name="filePolicy">The file policy</param>
		public LogFileObserver(string fullPath, LogFilePolicy filePolicy)
			: this(fullPath, filePolicy, ObserverDepth.Debug, 1024, 16, LogTimePolicy.Timestamp)
		{
		}

		/// <summary>
		/// Creates a file observer and opens the given file.
		/// </summary>
		/// <param name="fullPath">The path of the log file.</param>
		/// <param name="filePolicy">The file policy</param>
		/// <param name="level">
		/// The observer level. This value determines which of the given log entries are 
		/// written to the log file.
		/// </param>
		/// <param name="maxFileSizeInKB">
		/// The maximum file size in kilobytes.
		/// </param>
		/// <param name="minHistorySizeInKB">
		/// The minimum history size in kilobytes. If the policy <see cref="LogFilePolicy.Shortened"/>
		/// is chosen, this history is preserved when the file is shortened.
		/// </param>
		/// <param name="timePolicy">Determines whether the time is written</param>
		public LogFileObserver(string fullPath, LogFilePolicy filePolicy, ObserverDepth level, int maxFileSizeInKB, int minHistorySizeInKB, LogTimePolicy timePolicy)
		{
            Init(fullPath, filePolicy, level, maxFileSizeInKB, minHistorySizeInKB, timePolicy, LogHeaderPolicy.WriteHeader, m_logFileNameFormatString);
		}

        /// <summary>
        /// Creates a file observer and opens the given file.
        /// </summary>
        /// <param name="fullPath">The path of the log file.</param>
        /// <param name="filePolicy">The file policy</param>
        /// <param name="level">
        /// The observer level. This value determines which of the given log entries are 
        /// written to the log file.
        /// </param>
        /// <param name="maxFileSizeInKB">
        /// The maximum file size in kilobytes.
        /// </param>
        /// <param name="minHistorySizeInKB">
        /// The minimum history size in kilobytes. If the policy <see cref="LogFilePolicy.Shortened"/>
        /// is chosen, this history is preserved when the file is shortened.
        /// </param>
        /// <param name="timePolicy">Determines whether the time is written</param>
        /// <param name="headerPolicy">Determines whether the header is written</param>
        public LogFileObserver(string fullPath, LogFilePolicy filePolicy, ObserverDepth level, int maxFileSizeInKB, int minHistorySizeInKB, LogTimePolicy timePolicy, LogHeaderPolicy headerPolicy)
        {
            Init(fullPath, filePolicy, level, maxFileSizeInKB, minHistorySizeInKB, timePolicy, headerPolicy, m_logFileNameFormatString);
        }

        /// <summary>
        /// Creates a file observer and opens the given file.
        /// </summary>
        /// <param name="fullPath">The path of the log file.</param>
        /// <param name="filePolicy">The file policy</param>
        /// <param name="level">
        /// The observer level. This value determines which of the given log entries are 
        /// written to the log file.
        /// </param>
        /// <param name="maxFileSizeInKB">
        /// The maximum file size in kilobytes.
        /// </param>
        /// <param name="minHistorySizeInKB">
        /// The minimum history size in kilobytes. If the policy <see cref="LogFilePolicy.Shortened"/>
        /// is chosen, this history is preserved when the file is shortened.
        /// </param>
        /// <param name="timePolicy">Determines whether the time is written</param>
        /// <param name="headerPolicy">Determines whether the header is written</param>
        /// <param name="logFileFormatString">Format string of log filename</param>
        public LogFileObserver(string fullPath, LogFilePolicy filePolicy, ObserverDepth level, int maxFileSizeInKB, int minHistorySizeInKB, LogTimePolicy timePolicy, LogHeaderPolicy headerPolicy, string logFileFormatString)
        {
            Init(fullPath, filePolicy, level, maxFileSizeInKB, minHistorySizeInKB, timePolicy, headerPolicy, logFileFormatString);
        }

        /// <summary>
        /// Shared by all constructors. Order matters: policy and sizes must be set before
        /// OpenNextFile, because the file name and counter depend on them, and the header needs the
        /// open writer.
        /// </summary>
        private void Init(string fullPath, LogFilePolicy filePolicy, ObserverDepth level, int maxFileSizeInKB, int minHistorySizeInKB, LogTimePolicy timePolicy, LogHeaderPolicy headerPolicy, string logFileFormatString)
        {
            // new Uri throws for a relative path, so fullPath has to be absolute before anything
            // else is set up.
            m_LogFileObserverInfo.Uri = new Uri(fullPath);            

            lock (this)
            {
                // Sizes are in bytes with a floor of 1 KB. The int multiply happens before
                // widening to long, so a KB value above about 2 million overflows. Example: 500 KB
                // gives 512000.
                long maxLogFileSize = Math.Max(maxFileSizeInKB * 1024, 1024);
                long minHistorySize = minHistorySizeInKB * 1024;
                // Fixed defaults. ShortenLogFile later overwrites both from the current stream
                // length.
                m_headerSize = 1024;
                m_minHistorySize = 1024;

                m_timePolicy = timePolicy;
                // The bool result is ignored, so a path without an extension or a read-only file
                // does not stop construction; File.Open fails later instead.
                SetPath(fullPath);
                SetFilePolicy(filePolicy);
                // Keeps the kept history clearly below the limit so shortening frees space.
                // Example: max 10240 with history 9500 or more becomes 5120.
                if (filePolicy == LogFilePolicy.Shortened && minHistorySize >= maxLogFileSize * 0.9)
                    minHistorySize = maxLogFileSize / 2;

                // Test for default file name behaviour
                // ==========================================================================================
                bool bUseDefaultLogFileNameFormat = false;
                if (logFileFormatString == "")
                {
                    // not set > use default
                    logFileFormatString = m_logFileNameFormatString;
                    bUseDefaultLogFileNameFormat = true;
                }
                else if (m_logFileNameFormatString.CompareTo(logFileFormatString) == 0)
                    // default file name behaviour
                    bUseDefaultLogFileNameFormat = true;

                // Split needs %Counter% in the name from the first file on, so the default pattern
                // becomes the counted one before the file is opened.
                if (bUseDefaultLogFileNameFormat && filePolicy == LogFilePolicy.Split)
                    // set split default format string
                    logFileFormatString = c_SplitLogFileNameFormatString;
                // ==========================================================================================

                LogFileNameFormatString = logFileFormatString;
                SetMaxSize(maxLogFileSize);
                SetMinSize(minHistorySize);

                // Creates or truncates the file (FileMode.Create), so the previous content at this
                // path is lost.
                OpenNextFile();
                WriteHeader(maxLogFileSize, minHistorySize, filePolicy, fullPath, headerPolicy);

                // Set split and move log filename to default format
                if (bUseDefaultLogFileNameFormat && filePolicy == LogFilePolicy.SplitAndMove)
                    LogFileNameFormatString = c_SplitLogFileNameFormatString;
            }
			LogLevel = level;
        }

        /// <summary>
		/// Finalizer
		/// </summary>
		~LogFileObserver()
		{
			// Exceptions are swallowed so the finalizer thread never throws, including the
			// ObjectDisposedException from a second Dispose.
			try
			{
				Dispose(false);
			}
			catch
			{
				// NOP
			}
		}


		
		// IDisposable members

		/// <summary>
		/// Frees unmanaged resources and object references.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Performs the actual deallocation of system resources.
		/// </summary>
		/// <param name="disposing">Set to false if the method is called by the finalizer.</param>
		private void Dispose(bool disposing)
		{
			// A second Dispose throws instead of doing nothing.
			if (m_disposed)
				throw new ObjectDisposedException(this.GetType().Name);

			// Only managed streams are closed. During finalization they may already have been
			// finalized, so they are left alone.
			if (disposing)
			{
				// free managed resources
				CloseFile();
			}

			m_disposed = true;
		}



		/// <summary>
		/// The two size arguments are only printed. The header text is what ShortenLogFile tries to
		/// preserve at the start of the file.
		/// </summary>
		private void WriteHeader(long cbMaxSize, long cbMinSize, LogFilePolicy filePolicy, string fullPath, LogHeaderPolicy headerPolicy)
		{
            if (headerPolicy == LogHeaderPolicy.WriteHeader)
			{
				m_streamWriter.WriteLine("Log file: {0}", fullPath);
				m_streamWriter.WriteLine("Policy:   {0}", Enum.GetName(filePolicy.GetType(), filePolicy));

				if (filePolicy == LogFilePolicy.Shortened) 
				{
					m_streamWriter.WriteLine("Min size: {0} bytes", cbMinSize.ToString(CultureInfo.InvariantCulture));
					m_streamWriter.WriteLine("Max size: {0} bytes", cbMaxSize.ToString(CultureInfo.InvariantCulture));
				}
				else if (filePolicy == LogFilePolicy.Split ||
						 filePolicy == LogFilePolicy.SplitAndMove) 
				{
					m_streamWriter.WriteLine("Max size: {0} bytes", cbMaxSize.ToString(CultureInfo.InvariantCulture));
				}

				// Uses the current culture's long date format, unlike the invariant sizes above.
				m_streamWriter.WriteLine("Created:  {0}", DateTime.Now.ToLongDateString());

				m_streamWriter.WriteLine();
			}
		}

		/// <summary>
		/// Provides the destination of the logging output
		/// </summary>
		public string Destination
		{
			get
			{
				if (m_disposed)
					throw new ObjectDisposedException(this.GetType().Name);

				return m_logFilePath;
			}
		}


        /// <summary>
        /// Flag that signals if the time information is to be written.
        /// </summary>
        public override bool LogTime
		{
			get
			{
				if (m_disposed)
					throw new ObjectDisposedException(this.GetType().Name);

				// Any policy other than Timestamp counts as no time.
				return (m_timePolicy == LogTimePolicy.Timestamp);
			}
			set
			{
				if (m_disposed)
					throw new ObjectDisposedException(this.GetType().Name);
				m_timePolicy = value ? LogTimePolicy.Timestamp : LogTimePolicy.None;
			}
		}


        /// <summary>
        /// Flush policy for the file stream
        /// </summary>
        public EFlushPolicy FlushPolicy
        {
            get
            {
                return m_flushPolicy;
            }
            set
            {
                m_flushPolicy = value;
            }
        }

        /// <summary>
        /// Format string for log file naming (default: @"%Directory%\%Name%%Extension%")
        /// </summary> 
        ///
        /// <example>
        /// Identifiers that could be used:
        /// target C:\Temp\Sample.log
        /// %Directory%     = C:\Temp
        /// %Name%          = Sample
        /// %Extension%     = .log
        /// %Timestamp%     = short date and long time, '.', '/' and ':' replaced by '_'
        /// %Counter%       = three digit counter (into LogFilePolicy.Split or LogFilePolicy.SplitAndMove)
        ///
        /// sample usages:
        /// @"%Directory%\%Name%_%Counter%%Extension%" = C:\Temp\Sample_001.log
        /// @"%Directory%\(%Counter%).%Name%%Extension%" = C:\Temp\(001).Sample.log
        /// </example>
        public string LogFileNameFormatString
        {
            get
            {
                return m_logFileNameFormatString;
            }
            set
            {
                // Converts %Directory%, %Name%, %Extension%, %Timestamp% and %Counter% into
                // positional placeholders {0}..{4} for string.Format. The getter therefore returns
                // the converted form, not the text that was assigned.
                m_logFileNameFormatString = ReplaceFormatStringIdentifier(value);
            }
        }

		/// <summary>
		/// Determines the path of the file.
		/// </summary>
		/// <param name="fullPath">The path including the file name or null</param>
		/// <returns>True if the operation succeeded.</returns>
		protected bool SetPath(string fullPath)
		{
			lock (this)
			{
				if (m_disposed)
					throw new ObjectDisposedException(this.GetType().Name);

				m_logFileName = fullPath;

				// false means the caller cannot use this path. m_logFileName is stored even in
				// that case.
				if (!Path.HasExtension(m_logFileName))
					return false;

				// An existing file only matters for its read-only flag. The directory check below
				// is skipped because the directory already exists.
				if (File.Exists(m_logFileName))
				{
					FileAttributes attributes = File.GetAttributes(m_logFileName);

					return (attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly;
				}

				// Make sure that the directory exists
				string directory = Path.GetDirectoryName(m_logFileName);
				// For a bare file name GetDirectoryName returns an empty string, and
				// Directory.Exists("") is false, so CreateDirectory would throw.
				if (!Directory.Exists(directory))
					Directory.CreateDirectory(directory);

				return true;
			}
		}

        /// <summary>
        /// Determines the file policy.
        /// </summary>
        /// <param name="filePolicy">The file policy.</param>
        protected void SetFilePolicy(LogFilePolicy filePolicy)
        {
            lock (this)
            {
                if (m_disposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                m_filePolicy = filePolicy;

                if (m_filePolicy == LogFilePolicy.Shortened)
                    m_logFileNumber = -1;
                else if (m_filePolicy == LogFilePolicy.Split ||
                    m_filePolicy == LogFilePolicy.SplitAndMove)
                    m_logFileNumber = 0;
            }
        }

        /// <summary>
        /// Sets the maximum file size.
        /// </summary>
        /// <param name="size">Maximum file size</param>
        protected void SetMaxSize(long size)
        {
            lock (this)
            {
                if (m_disposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                m_maxLogFileSize = (ulong)size;
            }
        }

        /// <summary>
        /// Sets the history size.
        /// </summary>
        /// <param name="size">History file size</param>
        protected void SetMinSize(long size)
        {
            lock (this)
            {
                if (m_disposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                m_minLogFileSize = (ulong)size;
            }
        }

        /// <summary>
        /// Sets the header size
        /// </summary>
        /// <param name="size">Header file size</param>
        protected void SetHeaderSize(long size)
        {
            lock (this)
            {
                if (m_disposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                m_headerSize = (ulong)size;
            }
        }


        /// <summary>
        /// Plain text replace: an unknown %name% stays as written, and literal braces in the
        /// pattern will make string.Format throw.
        /// </summary>
        protected string ReplaceFormatStringIdentifier(string formatString)
        {
            // identifiers
            return formatString.Replace("%Directory%", @"{0}").
                                Replace("%Name%", @"{1}").
                                Replace("%Extension%", @"{2}").
                                Replace("%Timestamp%", @"{3}").
                                Replace("%Counter%", @"{4}");
        }


		/// <summary>
		/// Closes the current file and opens the next possible output file.
		/// </summary>
		protected void OpenNextFile()
		{
			lock (this)
			{
				if (m_disposed)
					throw new ObjectDisposedException(this.GetType().Name);

				CloseFile();

                // concat timestamp information
                string date = DateTime.Now.ToShortDateString();
                string time = DateTime.Now.ToLongTimeString();
				// Dots, slashes and colons become underscores so that culture date and time text is
				// usable in a file name.
				string timestamp = string.Format("{0}-{1}", date.Replace('.', '_').Replace('/', '_'), time.Replace(':', '_'));

                // split file policy increments number each call
				if (m_logFileNumber != -1)
				{
                    // Split: Always increment the file number
					if (m_filePolicy == LogFilePolicy.Split)
					{
						// The counter is padded to three digits. Example: 7 becomes "007", 1234
						// stays "1234".
						++m_logFileNumber;
						m_logFilePath = string.Format(CultureInfo.InvariantCulture,
                                                      LogFileNameFormatString,
                                                      Path.GetDirectoryName(m_logFileName),
                                                      Path.GetFileNameWithoutExtension(m_logFileName), 
                                                      Path.GetExtension(m_logFileName), 
                                                      timestamp,
                                                      m_logFileNumber.ToString().PadLeft(3, '0'));
					}
                    // Split and move:
                    // Before incrementing the counter we have to move the current file to the new File name ( current filenumber)
					else if (m_filePolicy == LogFilePolicy.SplitAndMove)
					{
                        // Counter 0 means the first file, which has not been written yet, so there
                        // is nothing to rename. Later calls move the closed file to the name for
                        // the current counter, then reuse the plain path.
                        if (m_logFileNumber > 0)
                        {
                            string newFilePath = string.Format(CultureInfo.InvariantCulture,
                                                               LogFileNameFormatString,
                                                               Path.GetDirectoryName(m_logFileName),
                                                               Path.GetFileNameWithoutExtension(m_logFileName),
                                                               Path.GetExtension(m_logFileName),
                                                               timestamp,
                                                               m_logFileNumber.ToString().PadLeft(3, '0'));
                            // File.Move throws if the target already exists, so a leftover target
                            // from an earlier run is deleted first.
                            if (File.Exists(newFilePath) && !string.Equals(newFilePath, m_logFilePath, StringComparison.OrdinalIgnoreCase))
                                File.Delete(newFilePath);
                            File.Move(m_logFilePath, newFilePath);
                        }

						++m_logFileNumber;
					}
				}

				// Only the first call, or non-split policies, reach this with a null path. After
				// that the path stays fixed, so Shortened keeps rewriting the same file.
				if (m_logFilePath == null) 
				{
                    m_logFilePath = string.Format(CultureInfo.InvariantCulture,
                                        LogFileNameFormatString,
                                        Path.GetDirectoryName(m_logFileName),
                                        Path.GetFileNameWithoutExtension(m_logFileName),
                                        Path.GetExtension(m_logFileName),
                                        timestamp,
                                        string.Empty);
				}
                // Create/open the file for writing. Other applications may read the file (while it is locked).
				m_logStream = File.Open(m_logFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
				m_streamWriter = new StreamWriter(m_logStream);
                // Each WriteLine goes straight to the FileStream. The Flush method below only adds
                // the deeper levels.
                m_streamWriter.AutoFlush = true;
			}
		}

		/// <summary>
		/// Closes the file stream
		/// </summary>
		protected void CloseFile()
		{
			lock (this)
			{
				if (m_disposed)
					throw new ObjectDisposedException(this.GetType().Name);

				// The writer is closed before the stream. Both are set to null so a second
				// CloseFile from OpenNextFile or Dispose does nothing.
				if (m_streamWriter != null)
				{
					m_streamWriter.Close();
					m_streamWriter.Dispose();
					m_streamWriter = null;
				}

				if (m_logStream != null)
				{
					m_logStream.Close();
					m_logStream.Dispose();
					m_logStream = null;
				}
			}
		}



		/// <summary>
		/// Writes an entry to the log file.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="exception">The Exception with additional data.</param>
		/// <param name="level">The level.</param>
		public override void AddLogEntry(DateTime time, Exception exception, MessageType level)
		{
			if (m_disposed)
				throw new ObjectDisposedException(this.GetType().Name);

			// A null exception, entry or logEntry throws NullReferenceException here, outside the
			// try in the string overload.
			this.AddLogEntry(time, exception.ToString(), level);
		}
		
		/// <summary>
		/// Writes an entry to the log file.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="logEntry">The <see cref="ILogEntry"/> with additional data.</param>
		/// <param name="level">The level.</param>
		public override void AddLogEntry(DateTime time, ILogEntry logEntry, MessageType level)
		{
			if (m_disposed)
				throw new ObjectDisposedException(this.GetType().Name);

			this.AddLogEntry(time, logEntry.ToString(), level);
		}
		
		/// <summary>
		/// Writes an object entry to the log file.
		/// </summary>
		/// <param name="time">The time of the event.</param>
		/// <param name="entry">The object with aditional data.</param>
		/// <param name="level">The level.</param>
		public override void AddLogEntry(DateTime time, object entry, MessageType level)
		{
			if (m_disposed)
				throw new ObjectDisposedException(this.GetType().Name);

			this.AddLogEntry(time, entry.ToString(), level);
		}

		/// <summary>
		/// Writes an entry to the log file.
		/// </summary>
		/// <param name="time">The time of the entry.</param>
		/// <param name="message">The message, which will be logged.</param>
		/// <param name="level">The level of this message.</param>
		public override void AddLogEntry(DateTime time, string message, MessageType level)
		{
			if (m_disposed)
				throw new ObjectDisposedException(this.GetType().Name);

			// One lock per observer keeps the size check, the rotation and the write together, so
			// asynchronous calls from LogService do not interleave.
			lock (this)
			{
				try
				{
					
					// File does not have enough capacity for the entry
					if (m_logStream.Length > (long)m_maxLogFileSize && m_filePolicy != LogFilePolicy.NoPolicy)
					{
						if (m_logFileNumber == -1)
						{
							// Shorten the short log
							ShortenLogFile();
						}
						else
						{
							// Split the long log
							SplitLogFile();
						}
					}

					if (m_timePolicy == LogTimePolicy.Timestamp)
						m_streamWriter.WriteLine(ComposeLineWithTimestamp(level, message, time));
					else
						m_streamWriter.WriteLine(ComposeLine(level, message));

                    // Call sequence: StreamWriter, FileStream and filesystem cache
                    Flush();
				}
				catch
				{
					// NOP
				}
			}
		}

        /// <summary>
        /// Each level includes the ones below it, following the enum order: writer buffer, then
        /// FileStream buffer, then the operating system cache.
        /// </summary>
        private void Flush()
        {
            if (FlushPolicy >= EFlushPolicy.StreamWriter)
            {
                // internal buffer of the streamwriter
                m_streamWriter.Flush();
                
                if (FlushPolicy >= EFlushPolicy.Filestream)
                {
                    // internal buffer of the filestream
                    m_logStream.Flush();
                    
                    if (FlushPolicy >= EFlushPolicy.FileCache)
                    {
                        // Get the reference to the FileStream; Flush(true) also writes the
                        // operating system cache to disk.
                        FileStream fs = m_logStream as FileStream;
                        if (fs != null)
                            fs.Flush(true);
                    }
                }
            }
        }

		/// <summary>
		/// Composes the line to be written to the log file. Override in derived classes to provide
		/// special formating.
		/// </summary>
		/// <remarks>
		/// 'Message:' is only printed if the given error level is 'Error', 'Warning' or 'Debug'.
		/// </remarks>
		/// <param name="level">The level.</param>
		/// <param name="message">The message.</param>
		/// <returns>The composed string</returns>
		protected virtual string ComposeLine(MessageType level, string message)
		{
			// If the entry has an error level, then add this info
			if (level == MessageType.Error || level == MessageType.Warning || level == MessageType.Debug)
				return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Enum.GetName(level.GetType(), level), message);

			// else just return the message
			return message;
		}

		/// <summary>
		/// Composes the line to be written to the log file. Override in derived classes to provide
		/// special formating.
		/// </summary>
		/// <remarks>
		/// 'Message:' is only printed if the given error level is 'Error', 'Warning' or 'Debug'.
		/// </remarks>
		/// <param name="level">The level.</param>
		/// <param name="message">The message.</param>
		/// <param name="time">The time.</param>
		/// <returns>The composed string</returns>
		protected virtual string ComposeLineWithTimestamp(MessageType level, string message, DateTime time)
		{
			string timestring = TimeToString(time);

			// If the entry has an error level, then add this info
			if (level == MessageType.Error || level == MessageType.Warning || level == MessageType.Debug)
				return string.Format(CultureInfo.InvariantCulture, "[{0}] {1}: {2}", timestring, Enum.GetName(level.GetType(), level), message);

			// else just return the message
			return string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", timestring, message);
		}

		/// <summary>
		/// Method is called by <see cref="ComposeLineWithTimestamp"/> to retrieve a string representation of the timestamp.
		/// Override this method to further customize the timestamp.
		/// </summary>
		/// <param name="time">The time that the message request was made</param>
		/// <returns>A string representation of the timestamp to be added at the log message</returns>
		protected virtual string TimeToString(DateTime time)
		{
			// A 24-hour clock with no date, for example 14:05:09.
			return time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits the log file.
		/// </summary>
		private void SplitLogFile()
		{
			// Write at end of current log file
			m_streamWriter.WriteLine(@"================ Log file split ===== [{0}] ===================", DateTime.Now.ToLongTimeString());
			m_streamWriter.WriteLine();

			OpenNextFile();
		}

		/// <summary>
		/// Shortens the log.
		/// </summary>
		private void ShortenLogFile()
		{
			// The kept tail is a tenth of the current length. Example: 1 100 000 bytes gives a 110
			// 000-byte history. The constructor's minimum history setting is not used here.
			m_minHistorySize = (ulong)m_logStream.Length / 10;

			// The buffers are sized before m_headerSize may shrink below, so the header buffer can
			// be larger than what is written back.
			byte[] header = new byte[m_headerSize];
			byte[] history = new byte[m_minHistorySize];

			// if the log file is too short, use whole file as header
			if ((ulong)m_logStream.Length < m_headerSize)
				m_headerSize = (ulong)m_logStream.Length / 10;

			// read header and history into memory
			if (m_logStream.CanRead)
			{
				m_logStream.Position = 0;
				// Each read completes before the Position change and the next read.
				m_logStream.Read(header, 0, (int)m_headerSize);

				m_logStream.Position = m_logStream.Length - (long)m_minHistorySize;
				m_logStream.Read(history, 0, (int)m_minHistorySize);
			}

			// close and reopen the log file
			OpenNextFile();

			// write header and history
			m_logStream.Position = 0;
			// Raw bytes bypass the StreamWriter. Text written afterwards through the writer is
			// appended at the stream's current position.
			m_logStream.Write(header, 0, (int)m_headerSize);

			// indicate the file shortening
			m_streamWriter.Write("...");
			m_streamWriter.WriteLine();
			m_streamWriter.Write("...");

			m_logStream.Write(history, 0, (int)m_minHistorySize);
			m_streamWriter.WriteLine();
			m_streamWriter.WriteLine();

			m_streamWriter.WriteLine(@"================ Log file shorted === [{0}] ===================", DateTime.Now.ToLongTimeString());
			m_streamWriter.WriteLine();
		}

		/// <summary>
		/// Close log file on remove observer.
		/// </summary>
		public override void OnObserverRemove()
		{
			if (m_disposed)
				throw new ObjectDisposedException(GetType().Name);
			CloseFile();
		}

        /// <summary>
        /// Setting a value that is not ILogFileObserverInfo keeps the current object and copies
        /// only its ID into it.
        /// </summary>
        public ILogObserverInfo LogObserverInfo
        {
            get
            {
                return m_LogFileObserverInfo;
            }
            set
            {
                if (value is ILogFileObserverInfo)
                {
                    m_LogFileObserverInfo = (ILogFileObserverInfo)value;
                }
                else
                {
                    // copy existing info
                    m_LogFileObserverInfo.ImportLogObserverInfo(value);
                }
                
            }
        }
    }
    /// <summary>
    /// Adds the log file location to the base observer info.
    /// </summary>
    internal class LogFileObserverInfo : LogObserverInfo, ILogFileObserverInfo
    {
        private Uri m_Uri;
        public Uri Uri
        {
            get
            {
                return m_Uri;
            }
            set
            {
                m_Uri = value;
            }
        }


        /// <summary>
        /// Import the parameter from other logobserver infos
        /// Reference lost
        /// </summary>
        /// <param name="logObserverInfo"></param>
        public void ImportLogObserverInfo(ILogObserverInfo logObserverInfo)
        {
            ID = logObserverInfo.ID;
            m_Uri = null;
        }
    }
}
