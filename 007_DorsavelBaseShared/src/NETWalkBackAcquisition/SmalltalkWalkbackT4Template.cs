/*
 * Renders a walkback report as plain text: callers fill the message, stack trace, ID, version and
 * time, then TransformText writes a fixed header, the error line and the stack trace into one
 * buffer and returns it.
 */
using System;
using System.Globalization;
using System.Text;

namespace Dorsavel.Base.Shared.NETWalkBackAcquisition
{
    /// <summary>
    /// Text of a Smalltalk style walkback file (*.netwkb): a header with the walkback ID, time,
    /// process and machine, the error message, then the stack trace.
    /// </summary>
    public partial class SmalltalkWalkbackT4Template
    {
        private readonly StringBuilder _generationEnvironment = new StringBuilder();

        public string Message { get; set; }
        public string StackTraceText { get; set; }
        public string WalkbackID { get; set; }
        public string ProductVersion { get; set; }
        public DateTime Time { get; set; }

        /// <summary>
        /// Fills the template for the INCA 7.1.0 walkback layout.
        /// </summary>
        public static SmalltalkWalkbackT4Template GenerateBasicINCA7_1_0_Template(string message, string stackTrace, string wkbID)
        {
            // The time is taken when the template is built, not when it is rendered.
            return new SmalltalkWalkbackT4Template
            {
                Message = message,
                StackTraceText = stackTrace,
                WalkbackID = wkbID,
                ProductVersion = "7.1.0",
                Time = DateTime.Now
            };
        }

        public virtual string TransformText()
        {
            // The buffer is a field, so clearing it keeps a second call from returning the first
            // report twice over.
            _generationEnvironment.Clear();
            Write("Walkback ID: " + WalkbackID + Environment.NewLine);
            Write("Version: " + ProductVersion + Environment.NewLine);
            // A fixed format with the invariant culture gives the same 24-hour timestamp under
            // every machine locale.
            Write("Time: " + Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + Environment.NewLine);
            // Process and machine are read at render time, so they describe the process that calls
            // TransformText.
            Write("Process: " + AppDomain.CurrentDomain.FriendlyName + Environment.NewLine);
            Write("Machine: " + Environment.MachineName + Environment.NewLine);
            Write(Environment.NewLine);
            Write("Error: " + Message + Environment.NewLine);
            Write(Environment.NewLine);
            Write("Walkback:" + Environment.NewLine);
            // A null stack trace still yields an empty Walkback section.
            Write(StackTraceText ?? string.Empty);
            Write(Environment.NewLine);
            return _generationEnvironment.ToString();
        }

        private void Write(string text)
        {
            _generationEnvironment.Append(text);
        }
    }
}
