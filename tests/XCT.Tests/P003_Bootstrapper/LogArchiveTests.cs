/*
 * Checks that archiving a Logs folder keeps files of the same name from different subfolders as
 * separate zip entries. It also checks that the zip goes to BACKUP/BACKUP_Logs.zip next to the
 * Logs folder and that the Logs folder is removed afterwards.
 */
using System;
using System.IO;
using System.Text;
using DORSAVEL.GENESIS.Bootstrapper;
using Xunit;

namespace XCT.Tests.P003_Bootstrapper
{
    public class LogArchiveTests
    {
        [Fact]
        public void SameNamedLogsOfSubfoldersAreAllArchived()
        {
            // A fresh GUID-named folder under the temp path keeps test runs apart, and the finally
            // block deletes it whether or not an assertion fails.
            string root = Path.Combine(Path.GetTempPath(), "logarchive-" + Guid.NewGuid().ToString("N"));
            string logs = Path.Combine(root, "Logs");
            try
            {
                foreach (var sub in new[] { "first", "second" })
                {
                    Directory.CreateDirectory(Path.Combine(logs, sub));
                    File.WriteAllText(Path.Combine(logs, sub, "setup.log"), "log of " + sub);
                }

                string zip = LogArchive.ArchiveLogFiles(logs);

                Assert.Equal(Path.Combine(root, "BACKUP", "BACKUP_Logs.zip"), zip);
                Assert.False(Directory.Exists(logs));
                // The zip's directory holds the part names as plain text.
                string entries = Encoding.ASCII.GetString(File.ReadAllBytes(zip));
                Assert.Contains("first/setup.log", entries);
                Assert.Contains("second/setup.log", entries);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
