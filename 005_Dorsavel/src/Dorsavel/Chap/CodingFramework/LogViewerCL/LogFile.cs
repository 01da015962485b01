using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    /// <summary>
    /// Tails one log file; the caller must hold the global file lock around open and read calls.
    /// Entries may span several text lines, and a replaced file is detected by creation time,
    /// length and a hash of the first entry.
    /// </summary>
    class LogFile
    {
        // Input file
        public string FullFileName { get; }
        private StreamReader m_streamReader;
        private Encoding m_encoding;
        // Current position in the input file
        private long m_currentStreamPosition;

        // Time of the last file read access; used mainly for inotify drops
        private DateTime m_lastReadTime = DateTime.MinValue;

        // File system attributes; used mainly to check whether a file has been recreated
        private FileInfo m_fileInfo;

        // Accumulator holding partial log lines; we need this, since logLineConverter.exe may split log
        // lines into multiple lines
        private readonly StringBuilder m_logLineTextAccumulator = new StringBuilder();

        // Hash Code of FirstLogline of MainLogFile
        private int? FirstLogLineHash { get; set; }

        public LogFile(string fullFileName)
        {
            FullFileName = fullFileName;
        }

        // Open input file but it's expected that caller holds global file lock until done.
        public void OpenInputFileUnlocked()
        {
            m_fileInfo = new FileInfo(FullFileName);
            m_fileInfo.Refresh();
            // m_encoding stays null until ScanFileForUnicode has run, so that scan should come
            // first.
            m_streamReader = OpenInputFileUnlocked(FullFileName, m_encoding);
        }

        private static StreamReader OpenInputFileUnlocked(string filename, Encoding encoding)
        {
            // Sharing read, write and delete lets the writing tool keep appending to the file, or
            // replace it, while it is open here.
            var stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
            return new StreamReader(stream, encoding);
        }

        public void CloseInputFile()
        {
            if (m_streamReader != null) 
            {
                m_streamReader.Close();
            }
        }

        /// <summary>
        /// Picks the encoding from the first line read as ASCII: "&lt;log&gt;" means ASCII,
        /// anything else means UTF-16. An empty file leaves the encoding unchanged and still
        /// returns true.
        /// </summary>
        public bool ScanFileForUnicode()
        {
            try
            {
                String line = null;
                // Read the first line of the file.
                using (StreamReader logFileReader = OpenInputFileUnlocked(FullFileName, Encoding.ASCII))
                {
                    line = logFileReader.ReadLine();
                }
                if (line != null)
                {
                    if (line.StartsWith("<log>")) // Old format uses ASCII encoding
                    {
                        m_encoding = Encoding.ASCII;
                    }
                    else // New format uses UTF-16 encoding
                    {
                        m_encoding = Encoding.Unicode;
                    }
                }
            }

            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.\n", e);

                return false;
            }

            return true;
        }
        /// <summary>
        /// Merges the attribute names of the first entry into lstAttribute, keeping the existing
        /// order and skipping duplicates. It returns false on any failure, including a file with no
        /// complete entry.
        /// </summary>
        public bool ScanFileForAttributes(List<string> lstAttribute)
        {
            if (ScanFileForUnicode() == false)
            {
                return false;
            }
            try
            {
                LogLine logLine = null;

                using (StreamReader logFileReader = OpenInputFileUnlocked(FullFileName, m_encoding))
                {
                    logLine = ReadLogLine(logFileReader);
                }

                // logLine is null when no complete entry could be read. The catch below turns that
                // into a false return.
                foreach (string s in logLine.Attributes)
                {
                    if (lstAttribute.Contains(s) == false)
                    {
                        lstAttribute.Add(s);
                    }
                }
            }

            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.\n", e);

                return false;
            }

            return true;
        }
        // Scan the input file, write the log lines to the data structure and create a corresponding UI
        // item for each.
        [System.CLSCompliant(false)]
        public bool ReadInputFile(List<string> modules, DataLine dataLines, ref UInt64
       dataLineCount, long? position = null)
        {
            // Returns true when the caller should rebuild its view, either because the file was
            // replaced or because new data was consumed.
            bool readFromScratch = false;
            long _position = 0;
            if (position == null)
            {
                position = m_currentStreamPosition;
            }

            try
            {
                bool isNewLogFile = IsNewLogFile();
                if (isNewLogFile)
                {
                    // File operatior indicators that this used to be a different file.
                    position = 0L;
                    readFromScratch = true;

                    // Reset the hash code of the log file's first log line
                    FirstLogLineHash = null;
                }

                _position = position.GetValueOrDefault();
                if (_position == 0L)
                {
                    // Seek to start of the input file by reopening it again to avoid wasting the one
                    // time unicode test
                    CloseInputFile();
                    OpenInputFileUnlocked();
                }
                else
                {
                    // Seek to current position in the input file.
                    m_streamReader.DiscardBufferedData();
                    m_streamReader.BaseStream.Seek(_position, SeekOrigin.Begin);
                }

                if (modules == null)
                {
                    modules = new List<string>();
                }

                // The loop runs until the reader reaches the length of the file at this moment.
                // Bytes appended later are picked up by the next call from
                // m_currentStreamPosition.
                while (m_streamReader.BaseStream.Position < m_streamReader.BaseStream.Length)
                {
                    List<LogLine> newLines = ReadLogLines();
                    if (newLines != null)
                    {
                        // Only the first batch after a restart holds the file's first entry. Later
                        // batches would overwrite its hash with an unrelated value.
                        if (isNewLogFile && (FirstLogLineHash == null) && (newLines.Count > 0))
                        {
                            // Used in the future to detect log file changes
                            FirstLogLineHash = ComputeHashCode(newLines[0]);
                        }

                        // Add collected modules to the module list and the lines to the data lines
                        foreach (LogLine l in newLines)
                        {
                            // A null modules list is replaced by a local list, so the module names
                            // found are not returned to the caller.
                            if (l.HasAttribute("mod") && !modules.Contains(l["mod"]))
                                modules.Add(l["mod"]);

                            dataLines.AddLine(l);
                            dataLineCount++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Re-throw exception
                Console.WriteLine("{0} Exception caught.\n", e);
                throw;
            }

            m_lastReadTime = DateTime.Now;
            // The reader's buffering can put BaseStream.Position past the last character handed
            // out. The next read resumes from this byte offset.
            m_currentStreamPosition = m_streamReader.BaseStream.Position;

            // Mark as re-read if position has changed
            if (_position != m_currentStreamPosition)
            {
                readFromScratch = true;
            }

            return readFromScratch;
        }

        private List<LogLine> ReadLogLines()
        {
            List<LogLine> logLines = new List<LogLine>();
            LogLine logLine;

            // Stops at the first null, which is returned both at end of file and on a read or
            // parse error.
            while ((logLine = ReadLogLine(m_streamReader)) != null)
            {
                logLines.Add(logLine);
            }

            return logLines;
        }

        // Read a log line from the input file; this may involve multiple lines of text from the file if
        // logLineConverter.exe has been used to format the input file.
        private LogLine ReadLogLine(StreamReader logFileReader)
        {
            LogLine logLine = null;
            String line = null;

            try
            {
                do
                {
                    line = logFileReader.ReadLine();
                    if (!String.IsNullOrEmpty(line))
                    {
                        // Start a new log entry.
                        if (line.StartsWith("<entry"))
                        {
                            m_logLineTextAccumulator.Clear().Append(line);
                        }
                        else
                        {
                            // Concatenate the subsequent lines of a log entry that has exceeded a
                            // certain length; inject a special delimiter so that the log line detail
                            // window can properly highlight the line.
                            m_logLineTextAccumulator.Append(">>>");
                            m_logLineTextAccumulator.Append(line);
                        }

                        // Check if line is a complete log entry by checking the end tag.
                        if (line.EndsWith("</entry>"))
                        {
                            logLine = ParseLogLine(m_logLineTextAccumulator.ToString());
                        }
                    }
                }
                while (logLine == null && line != null); // Keep reading until we find a log line or we
                                                         // reach end of file.
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.\n", e);

                return null;
            }

            return logLine;
        }

        private LogLine ParseLogLine(string lineText)
        {
            if (lineText == null)
            {
                return null;
            }

            LogLine logLine = null;

            try
            {
                // Parse log line
                logLine = LogLine.ParseXML(lineText);

                // Reformat t/cat, set fil and unescape loc
                logLine["t"] = TimeReformat(logLine["t"]);
                logLine["fil"] = FullFileName;
                CTableCategory CATABLE = new CTableCategory();
                logLine["cat"] = CATABLE.GetLabel(logLine["cat"]);

                // "loc" is only unescaped when it has no raw angle brackets, so text that is
                // already unescaped is not processed twice.
                if (!logLine["loc"].Contains(">") && !logLine["loc"].Contains("<"))
                {
                    logLine["loc"] = UnEscape(logLine["loc"]);
                }
            }

            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.\n", e);

                return null;
            }

            return logLine;
        }

        /// <summary>
        /// Replacement is judged in order: no stored hash yet, creation time newer than the last
        /// read, a file shorter than the read position, and last a change in the hash of the first
        /// entry.
        /// </summary>
        public bool IsNewLogFile()
        {
            // Detect log file change

            // Each time we open the log viewer, we want to start scanning in the beginning of the new log
            // file, regardless of the how the log file was generated (AROS, BABOS restart, etc)
            if (FirstLogLineHash == null)
            {
                return true;
            }

            // If inotify drops any file system event!
            m_fileInfo.Refresh();
            if ((m_fileInfo.CreationTime > m_lastReadTime) || (m_currentStreamPosition > m_fileInfo.Length))
            {
                return true;
            }

            LogLine logLine = null;
            //Get the first logline again
            using (StreamReader logFileReader = OpenInputFileUnlocked(FullFileName, m_encoding))
            {
                // The accumulator may hold an entry still being written; it is kept for the next read.
                string pendingText = m_logLineTextAccumulator.ToString();
                logLine = ReadLogLine(logFileReader);
                m_logLineTextAccumulator.Clear().Append(pendingText);
                if ((logLine == null) || (logLine.Count == 0))
                {
                    return true;
                }
            }

            // Detect if the file has already been opened, but replaced or when the file has been opened
            // for the first time

            return (ComputeHashCode(logLine) != FirstLogLineHash);
        }

        /// <summary>
        /// "t" is parsed as hexadecimal. The value is divided by 100 to get 100 ns ticks and then
        /// shifted by the Unix-epoch offset in FILETIME ticks. For example, 0 gives 1970-01-01
        /// 00:00:00 UTC, which is then shown in local time with microseconds.
        /// </summary>
        private static string TimeReformat(string time)
        {
            DateTime timestamp = DateTime.FromFileTimeUtc((long)(Convert.ToUInt64(time, 16) / 100) + 116444736000000000);
            timestamp = timestamp.ToLocalTime();
            return timestamp.ToString("yyyy-MM-dd HH:mm:ss.ffffff");
        }

        private static string UnEscape(string escapedString)
        {
            // SecurityElement.Text returns the XML-unescaped form of the text it was given.
            SecurityElement se = new SecurityElement("dummy", escapedString);
            return se.Text;
        }

        /// <summary>
        /// The hash is order-sensitive over the attribute/value pairs and wraps silently on
        /// overflow. It is only compared within one process run, because string.GetHashCode is not
        /// stable across processes.
        /// </summary>
        private static int ComputeHashCode(LogLine line)
        {
            // Choice of magic numbers based on: https://stackoverflow.com/a/263416
            // Alternatively, we can just create a string representation of LogLine to compute hash code,
            // but that's probably more performance intensive.
            int hash = 17;
            for (int i = 0; i < line.Count; i++)
            {
                hash = (hash * 23) + (line.Attributes[i] ?? string.Empty).GetHashCode();
                hash = (hash * 23) + (line.Values[i] ?? string.Empty).GetHashCode();
            }

            return hash;
        }
    }
}
