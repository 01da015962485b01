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
        public readonly Dictionary<string, object> Members = new Dictionary<string, object>();
        public readonly Dictionary<string, Delegate> Events = new Dictionary<string, Delegate>();

        public Fake() : base(typeof(T)) { }

        public T Object => (T)GetTransparentProxy();

        public Fake<T> With(string name, object value) { Members[name] = value; return this; }

        public void Raise(string evt, params object[] args) { if (Events.TryGetValue(evt, out var d) && d != null) d.DynamicInvoke(args); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            string name = method.Name;
            object result = null;
            if (name.StartsWith("add_") || name.StartsWith("remove_"))
            {
                string evt = name.Substring(name.IndexOf('_') + 1);
                Events.TryGetValue(evt, out var d);
                Events[evt] = name.StartsWith("add_") ? Delegate.Combine(d, (Delegate)call.Args[0]) : Delegate.Remove(d, (Delegate)call.Args[0]);
            }
            else if (name.StartsWith("set_") && !Members.ContainsKey(name))
            {
                Members[name.Substring(4)] = call.Args[0];
            }
            else
            {
                string key = name.StartsWith("get_") ? name.Substring(4) : name;
                if (Members.TryGetValue(key, out var v))
                    result = v is Func<object[], object> f ? f(call.Args) : v;
                else if (name == "GetType") result = typeof(T);
                else if (name == "GetHashCode") result = GetHashCode();
                else if (name == "Equals") result = ReferenceEquals(call.Args[0], Object);
                if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                    result = Activator.CreateInstance(method.ReturnType);
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
