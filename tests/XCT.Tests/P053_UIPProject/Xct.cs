using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P053_UIPProject
{
    /// <summary>
    /// A stand-in for an interface of another part (workspace, project, device...):
    /// a set property reads back, a property of interface type is another stand-in (the same one on
    /// every read), other results are defaults unless Calls answers them; every call is logged.
    /// </summary>
    public class Fake : RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly Dictionary<string, Func<object[], object>> Calls = new Dictionary<string, Func<object[], object>>();
        public readonly List<string> Log = new List<string>();
        readonly Type m_type;

        readonly Type[] m_also;

        /// <param name="also">Further interfaces the stand-in can be cast to.</param>
        public Fake(Type type, params Type[] also) : base(type) { m_type = type; m_also = also; }

        public static T Of<T>() { return (T)new Fake(typeof(T)).GetTransparentProxy(); }

        public object Proxy { get { return GetTransparentProxy(); } }

        public string TypeName { get { return m_type.FullName; } set { } }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsAssignableFrom(m_type) || m_also.Any(t => fromType.IsAssignableFrom(t));
        }

        public static Fake Get(object proxy) { return (Fake)RemotingServices_GetRealProxy(proxy); }
        static RealProxy RemotingServices_GetRealProxy(object proxy) { return System.Runtime.Remoting.RemotingServices.GetRealProxy(proxy); }

        /// <summary>The stand-in behind a property path such as "Project.ProjectData".</summary>
        public Fake At(string path)
        {
            Fake f = this;
            foreach (string p in path.Split('.'))
            {
                PropertyInfo property = f.m_type.GetProperty(p) ?? FindProperty(f.m_type, p);
                if (f.Read(p, property) == null)
                    f.Values[p] = new Fake(property.PropertyType).GetTransparentProxy();
                f = Get(f.Values[p]);
            }
            return f;
        }

        static PropertyInfo FindProperty(Type t, string name)
        {
            return t.GetInterfaces().Select(i => i.GetProperty(name)).FirstOrDefault(p => p != null);
        }

        object Read(string name, PropertyInfo p)
        {
            object v;
            if (!Values.TryGetValue(name, out v))
                Values[name] = v = Default(p.PropertyType);
            return v;
        }

        static object Default(Type t)
        {
            if (t == typeof(void)) return null;
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.IsInterface && !typeof(IEnumerable).IsAssignableFrom(t)) return new Fake(t).GetTransparentProxy();
            return null;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo m = (MethodInfo)call.MethodBase;
            object ret;
            if (m.DeclaringType == typeof(object))
            {
                if (m.Name == "Equals") ret = ReferenceEquals(GetTransparentProxy(), call.Args[0]);
                else if (m.Name == "GetHashCode") ret = RuntimeHelpers.GetHashCode(this);
                else ret = m_type.Name;
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
            Log.Add(m.Name);
            Func<object[], object> answer;
            if (Calls.TryGetValue(m.Name, out answer)) ret = answer(call.Args);
            else if (m.Name.StartsWith("add_") && call.ArgCount == 1) { Values[m.Name.Substring(4)] = Delegate.Combine(Event(m.Name.Substring(4)), (Delegate)call.Args[0]); ret = null; }
            else if (m.Name.StartsWith("remove_") && call.ArgCount == 1) { Values[m.Name.Substring(7)] = Delegate.Remove(Event(m.Name.Substring(7)), (Delegate)call.Args[0]); ret = null; }
            else if (m.Name.StartsWith("set_") && call.ArgCount == 1) { Values[m.Name.Substring(4)] = call.Args[0]; ret = null; }
            else if (m.Name.StartsWith("get_") && call.ArgCount == 0) ret = Read(m.Name.Substring(4), FindPropertyOf(m));
            else ret = Default(m.ReturnType);
            return new ReturnMessage(ret, call.Args, call.ArgCount, call.LogicalCallContext, call);
        }

        /// <summary>The handlers added to an event.</summary>
        public Delegate Event(string name)
        {
            object d;
            return Values.TryGetValue(name, out d) ? (Delegate)d : null;
        }

        /// <summary>Raises an event with the given arguments.</summary>
        public void Raise(string name, params object[] args)
        {
            Delegate d = Event(name);
            if (d != null)
                d.DynamicInvoke(args);
        }

        PropertyInfo FindPropertyOf(MethodInfo getter)
        {
            return getter.DeclaringType.GetProperty(getter.Name.Substring(4), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }
    }

    /// <summary>
    /// The extension point "TestObject": the node yields the object the test put under its key.
    /// </summary>
    [ExtensionPoint("TestObject")]
    public class TestObjectFactory : IClassFactory
    {
        public static readonly Dictionary<string, object> Objects = new Dictionary<string, object>();

        [ExtensionPointParameter("key", IsRequired = true)]
        private string m_key = null;

        public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy) { return Objects[m_key]; }
        public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy) { return Objects[m_key]; }
        public IClassFactory GetSingletonFactory() { return this; }
    }

    /// <summary>
    /// Runs a test inside an XCT framework application: the resource service with the resources of
    /// the given parts, stand-ins (kept for the whole run, reset per test, as the parts cache the
    /// services they find) for logging, error buffer, error messaging and the workspace, and the
    /// extensions the test adds.
    /// </summary>
    public static class Xct
    {
        public static readonly Fake Logging = new Fake(typeof(DORSAVEL.XCT.ASC.Logging.ILogging));
        public static readonly Fake ErrorBuffer = new Fake(typeof(DORSAVEL.XCT.ASC.ErrorHandling.IErrorBuffer));
        public static readonly Fake ErrorMessaging = new Fake(typeof(DORSAVEL.XCT.GUI.ErrorHandling.IErrorMessaging));
        public static readonly Fake Workspace = new Fake(typeof(DORSAVEL.XCT.BLC.Project.IWorkspace));

        /// <summary>A node that yields the given object.</summary>
        public static string Object(string extension, object value)
        {
            string key = Guid.NewGuid().ToString("N");
            TestObjectFactory.Objects[key] = value;
            return "<TestObject extension=\"" + extension + "\" key=\"" + key + "\"/>";
        }

        public static App Run(string extensions, Action<App> body, params Type[] resourcesOf)
        {
            foreach (Fake f in new[] { Logging, ErrorBuffer, ErrorMessaging, Workspace })
            {
                f.Values.Clear(); f.Calls.Clear(); f.Log.Clear();
            }
            ForgetCachedServices();
            StringBuilder xml = new StringBuilder("<TypeLibraries><TypeLibrary location=\"" + typeof(Xct).Assembly.Location + "\"/></TypeLibraries><Resources>");
            foreach (Type t in resourcesOf)
                xml.Append("<Resource location=\"" + t.Assembly.Location + "\"/>");
            xml.Append("</Resources>");
            xml.Append(App.Extension("Framework.Services", App.Reflect("ResourceService", typeof(Solrolin.Framework.Services.ResourceService.ResourceService), true),
                App.Reflect("StringUtilityService", typeof(Solrolin.Framework.Services.StringUtilityService.StringUtilityService), true)));
            xml.Append(App.Extension("XCT.ASC", Object("Logging", Logging.GetTransparentProxy()), Object("ErrorBuffer", ErrorBuffer.GetTransparentProxy())));
            xml.Append(App.Extension("XCT.GUI", Object("ErrorMessaging", ErrorMessaging.GetTransparentProxy())));
            xml.Append(App.Extension("XCT.BLC", Object("Workspace", Workspace.GetTransparentProxy())));
            xml.Append(extensions);
            return App.Run(xml.ToString(), body);
        }

        /// <summary>
        /// The parts' proxies keep the services they found in static fields; a test run before this one may have left
        /// other services there, so they are emptied and the parts find this run's stand-ins.
        /// </summary>
        static void ForgetCachedServices()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.GetName().Name.StartsWith("DORSAVEL.XCT", StringComparison.Ordinal))
                    continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in types.Where(t => t.Name.EndsWith("Proxy", StringComparison.Ordinal) && !t.IsGenericTypeDefinition))
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                        if (!field.IsInitOnly && !field.IsLiteral && !field.FieldType.IsValueType && !field.FieldType.ContainsGenericParameters)
                            field.SetValue(null, null);
            }
        }

        /// <summary>
        /// Answers the modal dialogs the action opens, one after the other, with the given handlers
        /// (each gets the form and closes it); returns the titles of the dialogs shown.
        /// </summary>
        public static List<string> Answering(Action action, params Action<Form>[] answers)
        {
            List<string> shown = new List<string>();
            HashSet<Form> handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Visible || !form.Modal || handled.Contains(form))
                        continue;
                    handled.Add(form);
                    shown.Add(form.Text);
                    if (shown.Count <= answers.Length)
                        answers[shown.Count - 1](form);
                    else
                        form.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        /// <summary>Closes a dialog with the given result.</summary>
        public static Action<Form> Close(DialogResult result) { return f => f.DialogResult = result; }

        /// <summary>The controls of a form or control, at any depth.</summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }
    }
}
