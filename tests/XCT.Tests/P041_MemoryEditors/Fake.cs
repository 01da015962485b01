/*
 * Fake<T> makes an object of interface T through a RealProxy: every call on Object lands in
 * Invoke, which keeps event subscriptions in Events, stores setter values in Members, and answers
 * getters and methods from Members. A Func<object[], object> entry is called with the call's
 * arguments. Anything else is answered with null or a value-type default. Services writes such
 * fakes, or a workspace, into the private static fields of the editors' proxy classes and of the
 * project's proxies. Inject has to run before an editor asks those proxies for logging or
 * resources. Its returned list fills up as the editor logs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace XCT.Tests
{
    /// <summary>
    /// An object of interface T whose members answer from a dictionary (property or method name ->
    /// value or Func&lt;object[], object&gt;); events are accepted and kept; other members return default.
    /// Stands in for the project classes (047) the editors are handed.
    /// </summary>
    public class Fake<T> : RealProxy where T : class
    {
        /// <summary>
        /// Keys are property names without their get_/set_ prefix, or method names; a "set_X" key
        /// takes over that setter, because Invoke then calls it instead of storing the value.
        /// </summary>
        public readonly Dictionary<string, object> Members = new Dictionary<string, object>();
        /// <summary>
        /// Event name to the combined handler delegate; the entry stays with a null value once its
        /// last handler is removed.
        /// </summary>
        public readonly Dictionary<string, Delegate> Events = new Dictionary<string, Delegate>();

        public Fake() : base(typeof(T)) { }

        public T Object => (T)GetTransparentProxy();

        /// <summary>
        /// Overwrites any earlier value under the same name and returns this, so calls can be
        /// chained.
        /// </summary>
        public Fake<T> With(string name, object value) { Members[name] = value; return this; }

        /// <summary>A collection interface T that enumerates the items.</summary>
        public static T Of<TItem>(params TItem[] items)
        {
            // GetEnumerator is wrapped in a Func, so each enumeration gets a fresh enumerator,
            // while Count is fixed at construction, e.g. Of<string>("a", "b") reports 2.
            var fake = new Fake<T>().With("GetEnumerator", (Func<object[], object>)(a => ((IEnumerable<TItem>)items).GetEnumerator())).With("Count", items.Length);
            return fake.Object;
        }

        /// <summary>
        /// Does nothing when the event was never subscribed or all of its handlers were removed.
        /// </summary>
        public void Raise(string evt, params object[] args) { if (Events.TryGetValue(evt, out var d) && d != null) d.DynamicInvoke(args); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            string name = method.Name;
            object result = null;
            if (name.StartsWith("add_") || name.StartsWith("remove_"))
            {
                // Takes the text after the first underscore, e.g. "add_Changed" gives "Changed".
                string evt = name.Substring(name.IndexOf('_') + 1);
                Events.TryGetValue(evt, out var d);
                // Delegate.Combine with a null first delegate returns the new handler, and
                // Delegate.Remove of the last handler returns null.
                Events[evt] = name.StartsWith("add_") ? Delegate.Combine(d, (Delegate)call.Args[0]) : Delegate.Remove(d, (Delegate)call.Args[0]);
            }
            else if (name.StartsWith("set_") && !Members.ContainsKey(name))
            {
                // "set_Size" is stored under "Size", so a later get_Size returns the value that
                // was set.
                Members[name.Substring(4)] = call.Args[0];
            }
            else
            {
                string key = name.StartsWith("get_") ? name.Substring(4) : name;
                // Members entries win over the GetType, GetHashCode and Equals fallbacks below.
                if (Members.TryGetValue(key, out var v))
                    result = v is Func<object[], object> f ? f(call.Args) : v;
                else if (name == "GetType") result = typeof(T);
                else if (name == "GetHashCode") result = GetHashCode();
                else if (name == "Equals") result = ReferenceEquals(call.Args[0], Object);
                // A value-type result that is still null (no entry, or an entry holding null)
                // becomes the type's default, e.g. 0 for an int.
                if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                    result = Activator.CreateInstance(method.ReturnType);
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}

namespace XCT.Tests
{
    using DORSAVEL.XCT.ASC.Logging;
    using Solrolin.Framework.Services.ResourceService;

    /// <summary>
    /// Puts fakes into the service caches of an editor's ServiceProxy/WorkspaceProxy (what SAF would
    /// have created): texts are their keys, log entries are recorded.
    /// </summary>
    public static class Services
    {
        public static void Set(System.Type proxy, string field, object value)
        {
            proxy.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        public static List<string> Inject(Assembly editor, string ns)
        {
            var log = new List<string>();
            var logging = new Fake<ILogging>();
            // AddResourceEntry records its first argument as a string, and AddEntry records the
            // first argument's ToString().
            logging.Members["AddResourceEntry"] = (Func<object[], object>)(a => { log.Add((string)a[0]); return null; });
            logging.Members["AddEntry"] = (Func<object[], object>)(a => { log.Add(a[0].ToString()); return null; });
            var resources = new Fake<IResourceService>();
            // Texts come back as their own keys, so tests can assert on resource keys.
            resources.Members["LoadString"] = (Func<object[], object>)(a => a[0]);
            resources.Members["LoadIcon"] = (Func<object[], object>)(a => System.Drawing.SystemIcons.Information);
            resources.Members["LoadBitmap"] = (Func<object[], object>)(a => new System.Drawing.Bitmap(16, 16));
            // the editors' own proxies, and the project's (047) public one that code under 'using BLC.Project' binds to
            foreach (System.Type proxy in new[] { editor.GetType(ns + ".ServiceProxy"), typeof(DORSAVEL.XCT.BLC.Project.ServiceProxy) })
            {
                // Both proxy types share the same two fakes, so entries logged through either land
                // in one list.
                Set(proxy, "m_sLogging", logging.Object);
                Set(proxy, "m_sResourceService", resources.Object);
            }
            return log;
        }

        public static void Workspace(Assembly editor, string ns, object workspace)
        {
            Set(editor.GetType(ns + ".WorkspaceProxy"), "m_sWorkspace", workspace);
            Set(typeof(DORSAVEL.XCT.BLC.Project.WorkspaceProxy), "m_sWorkspace", workspace);
        }

        /// <summary>
        /// GetMethod looks the method up by name only, so an overloaded method name makes it throw
        /// AmbiguousMatchException.
        /// </summary>
        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);

        /// <summary>
        /// The field is looked up on the target's runtime type only, so private fields declared in
        /// a base class are not found.
        /// </summary>
        public static object Get(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }
}
