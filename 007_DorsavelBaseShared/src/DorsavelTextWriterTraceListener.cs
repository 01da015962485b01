/*
 * Sends trace output to a text file named by a constructor argument that may start with "new" to
 * truncate the file instead of appending to it. The string constructors split that argument, then
 * InitializeTextWriter opens the file through InitializeFile, which writes a header of time,
 * process, machine, OS, runtime and user details before handing back the writer. If that open
 * fails, the error goes to TraceWriter and the file is reopened in plain append mode without a
 * header. Fail writes assertion messages and a stack trace straight to the same writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Configuration;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Trace listener that writes to a text file.
    /// The file is opened in append mode unless a new log file is requested.
    /// A header with process and environment information is written when the file is opened.
    /// </summary>
    public class DorsavelTextWriterTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Instance field set by InitializeFile once the header is written; it starts false on
        /// every new listener, so each constructor's open attempts the header.
        /// </summary>
        private bool s_initialized;

        /// <summary>
        /// Constructor
        /// </summary>
        public DorsavelTextWriterTraceListener() : base() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stream"></param>
        public DorsavelTextWriterTraceListener(Stream stream) : base(stream) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="name"></param>
        public DorsavelTextWriterTraceListener(Stream stream, string name) : base(stream, name) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="writer"></param>
        public DorsavelTextWriterTraceListener(TextWriter writer) : base(writer) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="name"></param>
        public DorsavelTextWriterTraceListener(TextWriter writer, string name) : base(writer, name) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="argument"></param>
        public DorsavelTextWriterTraceListener(string argument)
        {
            // Only null is rejected here; an empty argument reaches SplitArgument as one empty
            // token, and the empty name then goes to File.AppendText.
            if (argument == null)
            {
                throw new ArgumentNullException("argument");
            }

            string traceFileName;
            bool createNewLogFile;
            // For "new trace.log" this yields trace.log with createNewLogFile true; for
            // "trace.log" it yields the same name in append mode.
            SplitArgument(argument, out traceFileName, out createNewLogFile);
            InitializeTextWriter(traceFileName, createNewLogFile);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="name"></param>
        public DorsavelTextWriterTraceListener(string argument, string name)
        {
            if (String.IsNullOrEmpty(argument))
            {
                throw new ArgumentException("The string is null or empty", "argument");
            }
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The string is null or empty", "name");
            }
            string traceFileName;
            bool createNewLogFile;
            SplitArgument(argument, out traceFileName, out createNewLogFile);
            InitializeTextWriter(traceFileName, createNewLogFile);
            // Name is assigned only after the file is open, so an exception while opening leaves
            // no listener at all.
            Name = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="traceFileName"></param>
        /// <param name="name"></param>
        /// <param name="createNewLogFile"></param>
        public DorsavelTextWriterTraceListener(string traceFileName, string name, bool createNewLogFile)
        {
            if (String.IsNullOrEmpty(traceFileName))
            {
                throw new ArgumentException("The string is null or empty", "traceFileName");
            }
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The string is null or empty", "name");
            }
            // This constructor skips SplitArgument, so the file name is taken whole, spaces
            // included, and the mode comes from the flag.
            InitializeTextWriter(traceFileName, createNewLogFile);
            Name = name;
        }

        /// <summary>
        /// Log assertions to the writer.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="detailMessage"></param>
        public override void Fail(string message, string detailMessage)
        {
            // The blank line keeps the assertion block apart from earlier trace text on the same
            // line.
            Writer.WriteLine();
            Writer.WriteLine("---- DEBUG ASSERTION FAILED ----");
            Writer.WriteLine("---- Assert Short Message ----");
            if (message != null)
            {
                Writer.WriteLine(message);
            }
            Writer.WriteLine("---- Assert Long Message ----");
            if (detailMessage != null)
            {
                Writer.WriteLine(detailMessage);
            }
            // Skips the four innermost frames, so the printed trace begins further out from this
            // method.
            StackTrace st = new StackTrace(4);
            Writer.WriteLine(st.ToString());
        }

        /// <summary>
        /// Split the argument into tracefile name and new/append option
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="traceFileName"></param>
        /// <param name="createNewLogFile"></param>
        private void SplitArgument(string filename, out string traceFileName, out bool createNewLogFile)
        {
            createNewLogFile = false;
            // Splits on every single space, so two spaces in a row give an extra empty token and
            // count toward the three-token error.
            string[] tokenList = filename.Split(new char[] { ' ' });
            if (tokenList.Length == 1)
            {
                traceFileName = filename;
            }
            else if (tokenList.Length == 2)
            {
                // Example: "NEW log.txt" lowercases to "new" and truncates log.txt; "old log.txt"
                // still uses log.txt but appends, because any other first word leaves the flag
                // false.
                if (tokenList[0].ToLower(CultureInfo.InvariantCulture).CompareTo("new") == 0)
                {
                    createNewLogFile = true;
                }
                traceFileName = tokenList[1];
            }
            else
            {
                // Three or more tokens, such as a prefixed path that itself contains a space, fail
                // as a configuration error.
                throw new ConfigurationErrorsException();
            }
        }        

        /// <summary>
        /// Initialize the text writer
        /// </summary>
        /// <param name="traceFileName"></param>
        /// <param name="createNewLogFile"></param>
        private void InitializeTextWriter(string traceFileName, bool createNewLogFile)
        {
            // Initialize our output file...
            TextWriter tw = null;
            if (!s_initialized)
            {
                tw = InitializeFile(traceFileName, createNewLogFile);
            }
            // tw is null when InitializeFile failed or was skipped; this fallback always appends
            // and writes no header, and any exception it raises reaches the constructor's caller.
            if (tw == null)
            {
                tw = File.AppendText(traceFileName);
            }

            Writer = tw;
        }

        /// <summary>
        /// Initialize the log file
        /// </summary>
        /// <param name="traceFileName"></param>
        /// <param name="createNewLogFile"></param>
        private TextWriter InitializeFile(string traceFileName, bool createNewLogFile)
        {
            TextWriter result;

            // An empty name returns null, which leaves the open to the append fallback in
            // InitializeTextWriter.
            if ((traceFileName == null) || (traceFileName.Length == 0))
            {
                return null;
            }

            try
            {
                if (createNewLogFile)
                {
                    result = File.CreateText(traceFileName);
                }
                else
                {
                    result = File.AppendText(traceFileName);
                }
            }
            catch (Exception e)
            {
                // The exception is reported rather than rethrown, and the null result makes
                // InitializeTextWriter retry with a plain append.
                TraceWriter.WriteLine(e.ToString());
                return null;
            }

            // A line of 67 asterisks frames the header above and below.
            string delimit = ("".PadRight(67, '*'));
            result.WriteLine();
            result.WriteLine();
            result.WriteLine(delimit);
            // The invariant culture keeps the timestamp format the same on every machine locale.
            result.WriteLine("Time:\t\t\t{0}", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            result.WriteLine("Process:\t\t{0}", Process.GetCurrentProcess().ProcessName);
            result.WriteLine("Machine:\t\t{0}", Environment.MachineName);
            result.WriteLine("Operating System:\t{0}", Environment.OSVersion);
            result.WriteLine(".NET version:\t\t{0}", Environment.Version.ToString());
            result.WriteLine("User name:\t\t{0}", Environment.UserName);
            result.WriteLine("Domain:\t\t\t{0}", Environment.UserDomainName);
            result.WriteLine("Interactive:\t\t{0}", Environment.UserInteractive);
            result.WriteLine(delimit);

            // Set only after the header is complete, so a failed open leaves the flag false.
            s_initialized = true;
            return result;
        }
    }
}
