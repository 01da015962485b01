/*
 * Checks that an observer's log level is applied as each entry arrives, and that an observer added
 * under one service id receives nothing logged to another service. The ListObserver records only
 * the text of plain message entries. The test raises and lowers the observer's level between
 * entries and expects just the one Debug entry logged while the level was Debug. GUIDs make the
 * service ids unique, and the finally block removes both services from the shared LogManager
 * instance.
 */
using System;
using System.Collections.Generic;
using Solrolin.Framework.Core.Logging;
using Xunit;

namespace XCT.Tests.P016_FrameworkCore
{
    public class ListObserver : AbstractLogObserver
    {
        /// <summary>
        /// Only string messages are recorded; the other overloads drop their entries.
        /// </summary>
        public readonly List<string> Entries = new List<string>();
        public override void AddLogEntry(DateTime time, string message, MessageType level) { Entries.Add(message); }
        public override void AddLogEntry(DateTime time, ILogEntry logEntry, MessageType level) { }
        public override void AddLogEntry(DateTime time, Exception exception, MessageType level) { }
        public override void AddLogEntry(DateTime time, object entry, MessageType level) { }
        public override bool LogTime { get; set; }
        public override void OnObserverRemove() { }
    }

    [Collection("FrameworkApplication")]
    public class LogManagerTests
    {
        [Fact]
        public void ChangedLogLevel_TakesEffectInTheObserversServiceOnly()
        {
            string id = "Test." + Guid.NewGuid().ToString("N"), other = id + ".Other";
            var observer = new ListObserver { LogLevel = ObserverDepth.Error };
            LogManager.Inst.AddObserver(id, observer);
            LogManager.Inst.AddService(other);
            try
            {
                LogManager.Inst.AddEntry(id, "hidden", MessageType.Debug);
                observer.LogLevel = ObserverDepth.Debug;
                LogManager.Inst.AddEntry(id, "shown", MessageType.Debug);
                LogManager.Inst.AddEntry(other, "elsewhere", MessageType.Error);
                observer.LogLevel = ObserverDepth.Warning;
                // Info ranks below Warning for this filter, so this entry is dropped.
                LogManager.Inst.AddEntry(id, "hidden again", MessageType.Info);

                Assert.Equal(new[] { "shown" }, observer.Entries);
            }
            finally
            {
                LogManager.Inst.RemoveService(id);
                LogManager.Inst.RemoveService(other);
            }
        }
    }
}
