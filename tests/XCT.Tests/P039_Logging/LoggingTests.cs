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
        [Fact]
        public void Entries_ReachTheLogOnceAndTheListOfTheActiveCategory()
        {
            XctServicesHost.Run("", "", () =>
            {
                ILogging logging = SAF.New<ILogging>("XCT.ASC.Logging");
                Assert.Same(logging, SAF.New<ILogging>("XCT.ASC.Logging"));
                int start = LogRecorder.Log.Count;

                logging.AddEntry("outside", LoggingLevel.Error);
                using (new CategoryManager(Categories.Projects))
                {
                    logging.AddEntry("w1", LoggingLevel.Warning);
                    logging.AddEntry("w1", LoggingLevel.WARNING);
                    logging.AddEntry("i1", LoggingLevel.Info);
                    logging.AddEntry("t1", LoggingLevel.Timeout);
                    logging.AddEntry(new System.Exception("e1"));
                }

                Assert.Equal(new[] { "Error: outside", "Warn: w1", "Info: i1", "Timeout: t1", "Error: e1" }, LogRecorder.Log.Skip(start));
                Assert.Equal(new[] { "Projects warning: w1", "Projects timeout: t1", "Projects error: e1" }, LogRecorder.Errors);

                logging.SuppressLogging();
                logging.AddEntry("hidden", LoggingLevel.Error);
                logging.EnableLogging();
                logging.ClearLoggingBuffer();
                logging.AddEntry("w1", LoggingLevel.Warning);
                Assert.Equal(new[] { "Error: e1", "Warn: w1" }, LogRecorder.Log.Skip(start + 4));

                logging.ClearErrorAndWarningsList();
                Assert.Empty(LogRecorder.Errors);
            });
        }
    }
}
