/*
 * Tests the logging service. SAF.New gives the same instance twice. Each entry reaches
 * LogRecorder.Log with its level word, while warnings, timeouts and errors made inside a
 * CategoryManager scope also reach LogRecorder.Errors under the category's name. Own filters both
 * lists down to this test's messages.
 */
using System.Linq;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;
using Solrolin.Framework.Core;
using XCT.Tests.P052_HAC;
using Xunit;

namespace XCT.Tests.P039_Logging
{
    [Collection("FrameworkApplication")]
    public class LoggingTests
    {
        /// <summary>The entries of a list that this test wrote (the messages it gave), in their order.</summary>
        static string[] Own(System.Collections.Generic.IEnumerable<string> entries)
        {
            string[] messages = { "outside", "w1", "i1", "t1", "e1", "hidden" };
            // The message is the text after the first ": "; entries from other code are dropped.
            return entries.Where(e => messages.Contains(e.Substring(e.IndexOf(": ") + 2))).ToArray();
        }

        [Fact]
        public void Entries_ReachTheLogOnceAndTheListOfTheActiveCategory()
        {
            XctServicesHost.Run("", "", () =>
            {
                ILogging logging = SAF.New<ILogging>("XCT.ASC.Logging");
                Assert.Same(logging, SAF.New<ILogging>("XCT.ASC.Logging"));

                logging.AddEntry("outside", LoggingLevel.Error);
                using (new CategoryManager(Categories.Projects))
                {
                    logging.AddEntry("w1", LoggingLevel.Warning);
                    // The second Warning-level "w1" gets no second entry in either list.
                    logging.AddEntry("w1", LoggingLevel.WARNING);
                    // Info goes only to the log, and "outside", written before the category scope,
                    // reaches only the log as well.
                    logging.AddEntry("i1", LoggingLevel.Info);
                    logging.AddEntry("t1", LoggingLevel.Timeout);
                    logging.AddEntry(new System.Exception("e1"));
                }

                Assert.Equal(new[] { "Error: outside", "Warn: w1", "Info: i1", "Timeout: t1", "Error: e1" }, Own(LogRecorder.Log));
                Assert.Equal(new[] { "Projects warning: w1", "Projects timeout: t1", "Projects error: e1" }, Own(LogRecorder.Errors));

                // "hidden", written while logging is suppressed, is missing everywhere.
                logging.SuppressLogging();
                logging.AddEntry("hidden", LoggingLevel.Error);
                logging.EnableLogging();
                logging.ClearLoggingBuffer();
                logging.AddEntry("w1", LoggingLevel.Warning);
                // Own log before the new "w1" held five entries, so Skip(4) leaves "e1" then "w1":
                // ClearLoggingBuffer did not remove what was already recorded.
                Assert.Equal(new[] { "Error: e1", "Warn: w1" }, Own(LogRecorder.Log).Skip(4));

                logging.ClearErrorAndWarningsList();
                // Clearing the list removes every entry this test put into it.
                Assert.Empty(Own(LogRecorder.Errors));
            });
        }
    }
}
