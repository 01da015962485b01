/*
 * Checks that TrackingEventsManager passes a fired event only to handlers that trackers attached,
 * and only while that event is registered and the handler is still attached. The manager and
 * ClickTracker are registered as extensions. InitializeTrackers sets up the trackers under
 * TrackersExtensionPoint and gives each a context that carries the manager. ClickTracker attaches
 * its static handler there and records each sender in Seen.
 */
using System.Collections.Generic;
using Solrolin.BLC.ObjectTracking.TrackingEventsManager;
using Solrolin.Framework.Core;
using Solrolin.Patterns.ObjectTracking.ObjectTracking.Interfaces;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P018_TrackingEvents
{
    public class ClickArgs : ITrackingEventArgs { }

    public class ClickTracker : IObjectTracker
    {
        /// <summary>
        /// Static because the manager, not the test, creates the tracker instance; the test reads
        /// the results through the class.
        /// </summary>
        public static readonly List<object> Seen = new List<object>();
        public static void OnClick(object sender, ITrackingEventArgs args) { Seen.Add(sender); }
        /// <summary>
        /// Attaches by event name to whichever manager the context carries.
        /// </summary>
        public void Initialize(ITrackingContext context) { context.EventsManager.AttachToEvent("ItemDoubleClick", OnClick); }
    }

    public class Context : ITrackingContext
    {
        public ITrackingEventsManager EventsManager { get; set; }
    }

    [Collection("FrameworkApplication")]
    public class TrackingEventsManagerTests
    {
        [Fact]
        public void FireEvent_ReachesTheHandlersTheTrackersAttached()
        {
            string xml = App.Extension("Application", App.Reflect("TrackingEventsManager", typeof(TrackingEventsManager)))
                + App.Extension("Test.Trackers", App.Reflect("Click", typeof(ClickTracker)));
            App.Run(xml, a =>
            {
                ClickTracker.Seen.Clear();
                ITrackingEventsManager manager = SAF.New<ITrackingEventsManager>("Application.TrackingEventsManager");
                // Points the manager at the extension that holds ClickTracker, before the trackers
                // are initialized.
                manager.TrackersExtensionPoint = "Test.Trackers";
                manager.AddAvailableEvents(new[] { "ItemDoubleClick" });
                manager.InitializeTrackers(new Context { EventsManager = manager });

                manager.FireEvent("ItemDoubleClick", "first", new ClickArgs());
                // "Other" was never added as an available event, so no handler sees it.
                manager.FireEvent("Other", "other", new ClickArgs());
                // After unregistering, firing reaches nothing. Re-adding the event brings delivery
                // back to the handler attached earlier ("again" is seen).
                manager.UnRegisterEvents(new[] { "ItemDoubleClick" });
                manager.FireEvent("ItemDoubleClick", "unregistered", new ClickArgs());
                manager.AddAvailableEvents(new[] { "ItemDoubleClick" });
                manager.FireEvent("ItemDoubleClick", "again", new ClickArgs());
                // Detaching by the same static method stops delivery, so "detached" is not
                // recorded.
                manager.DetachFromEvent("ItemDoubleClick", ClickTracker.OnClick);
                manager.FireEvent("ItemDoubleClick", "detached", new ClickArgs());

                Assert.Equal(new object[] { "first", "again" }, ClickTracker.Seen);
            });
        }
    }
}
