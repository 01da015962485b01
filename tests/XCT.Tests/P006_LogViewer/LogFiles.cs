using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Linq;
using System.Text;
using Xunit;

namespace XCT.Tests.P006_LogViewer
{
    /// <summary>Tests that share the logger configuration (registry, LogViewer.ini, toggles file) run one after another.</summary>
    [CollectionDefinition("BaseLogging", DisableParallelization = true)]
    public class BaseLoggingCollection { }

    /// <summary>Mono's Windows Forms keeps its windows on one thread: every form of these tests lives on this one.</summary>
    public static class UiThread
    {
        private static readonly BlockingCollection<Action> s_queue = new BlockingCollection<Action>();

        static UiThread()
        {
            var thread = new Thread(() => { foreach (Action action in s_queue.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                s_queue.Add(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>Writes log files in the CFW logger format the viewer reads.</summary>
    public static class LogFiles
    {
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xct-logs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>count entries of module mod; the category of entry i is cats[i % cats.Length].</summary>
        public static string Write(string dir, string name, string mod, int count, int[] cats, int first = 1)
        {
            long t0 = (new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc).Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) * 100;
            string path = Path.Combine(dir, name);
            var sb = new StringBuilder();
            for (int i = first; i < first + count; i++)
            {
                sb.AppendFormat("<entry n=\"{0}\" t=\"{1:x}\" pro=\"42\" mod=\"{2}\" thd=\"{3}\" loc=\"M{0}\" cat=\"{4}\"><![CDATA[{2} text {0}]]></entry>\r\n",
                    i, t0 + i * 1000000000L, mod, 7 + i % 2, cats[i % cats.Length]);
            }
            File.AppendAllText(path, sb.ToString(), new UnicodeEncoding(false, first == 1));
            return path;
        }
    }
}
