/*
 * Holds the application identity and the types used at shutdown and during start-up.
 * FrameworkApplicationContext keeps the name, vendor and version, and hands its IsValid test to an
 * InvariantChecker around each setter. A shutdown context collects at most one current rejection
 * and any number of repulses; the default handler turns a rejection into a logged warning and a
 * false result. Each state singleton pairs a FrameworkApplication.State value with an IsValid
 * test, and each later state's test calls the previous one's, so a state is valid only if every
 * earlier one is; LoadPlugins and the states after it also need plugin search locations.
 */
using System;

using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Extensions.PluginLoader;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;


namespace Solrolin.Framework.Core {
	public class FrameworkApplicationContext {
		private string m_name;
		private string m_vendor;
		/// <summary>
		/// Starts at 1 and nothing in the class assigns it again, so every context reports 1.
		/// </summary>
		private int m_contextId = 1;

		/// <summary>
		/// Starts as an empty string rather than null, so the Version getter's EnsureNotNull holds
		/// until null is assigned through the setter.
		/// </summary>
		private string m_version = "";

		public FrameworkApplicationContext(string name, string vendor) {
			m_name = name;
			m_vendor = vendor;
		}

		/// <summary>
		/// Requires a non-null, non-empty name and vendor and does not look at the version. For
		/// example, name "App" with vendor "" gives false.
		/// </summary>
		private bool IsValid() {
			return (m_name != null && m_name != String.Empty && m_vendor != null && m_vendor != String.Empty);
		}

		public int ContextId {
			get {
				return m_contextId;
			}
		}

		public string Name {
			get { return m_name; }
			set {
				// IsValid is handed to the checker that wraps the assignment; a null or empty name
				// makes IsValid return false.
				using (InvariantChecker ic = new InvariantChecker(new InvariantCheck(this.IsValid))) {
					m_name = value;
				}
			}
		}

		public string Vendor {
			get { return m_vendor; }
			set {
				using (InvariantChecker ic = new InvariantChecker(new InvariantCheck(this.IsValid))) {
					m_vendor = value;
				}
			}
		}

		public string Version {
			get {
				// The setter's check does not cover the version, so this getter is where a null
				// assigned earlier is caught.
				Check.EnsureNotNull(m_version);
				return m_version;
			}
			set {
				// IsValid ignores m_version, so its result does not depend on the value assigned
				// here.
				using (InvariantChecker ic = new InvariantChecker(new InvariantCheck(this.IsValid))) {
					m_version = value;
				}
			}
		}
	}


	public class FrameworkApplicationDefaultShutdownHandler : IFrameworkApplicationShutdownHandler {
		public FrameworkApplicationDefaultShutdownHandler() {
		}
		/// <summary>
		/// Returns false to block shutdown only when the context holds a rejection; repulses do not
		/// affect the result. A rejection whose message is null still blocks, but nothing is
		/// logged.
		/// </summary>
		public bool Handle(IFrameworkApplicationShutdownHandlerContext context) {
			if (context.IsRejected) {
				if(context.Rejection.Message != null) {
					DefaultApplicationLog.AddEntry(context.Rejection.Message, MessageType.Warning);
				}
				return false;
			}

			return true;
		}
	}

	public class FrameworkApplicationShutdownContext 
		: IFrameworkApplicationShutdownRequestContext,
		  IFrameworkApplicationShutdownHandlerContext {

		/// <summary>
		/// Null means not rejected; IsRejected is derived from this field alone.
		/// </summary>
		private IFrameworkApplicationShutdownRejection m_rejection = null;
		private System.Collections.Generic.List<IFrameworkApplicationShutdownRepulse> m_repulseCollection = new System.Collections.Generic.List<IFrameworkApplicationShutdownRepulse>();

		public FrameworkApplicationShutdownContext() {
		}

		public bool IsRejected { get { return m_rejection != null; } }
		public bool IsRepulsed { get { return m_repulseCollection.Count != 0; } }

		public IFrameworkApplicationShutdownRejection Rejection { get { return m_rejection; } }
		/// <summary>
		/// Enumerates the live list, so calling Repulse during enumeration invalidates the
		/// enumerator; Repulses returns a copied array instead.
		/// </summary>
		public System.Collections.Generic.List<IFrameworkApplicationShutdownRepulse>.Enumerator RepulseEnumerator { get { return m_repulseCollection.GetEnumerator(); } }

		/// <summary>
		/// Replaces any earlier rejection, so the last caller wins, and passing null clears the
		/// rejected state.
		/// </summary>
		public void Reject(IFrameworkApplicationShutdownRejection rejection) {
			m_rejection = rejection;
		}

		public void Repulse(IFrameworkApplicationShutdownRepulse repulse) {
			m_repulseCollection.Add(repulse);
		}

		public IFrameworkApplicationShutdownRepulse[] Repulses {
			get { return m_repulseCollection.ToArray(); }
		}
	}



	/// <summary>
	/// Base of the start-up state singletons: each wraps one FrameworkApplication.State value and
	/// decides whether the application's fields are ready for that state.
	/// </summary>
	abstract class FrameworkApplicationState {
		private FrameworkApplication.State m_state;

		abstract public bool IsValid(FrameworkApplication application);

		public static readonly FrameworkApplicationState Uninitialized = StateUninitialized.s_instance;
		public static readonly FrameworkApplicationState Initialize = StateInitialize.s_instance;
		public static readonly FrameworkApplicationState SearchPlugins = StateSearchPlugins.s_instance;
		public static readonly FrameworkApplicationState LoadPlugins = StateLoadPlugins.s_instance;
		public static readonly FrameworkApplicationState Autostart = StateAutostart.s_instance;
		public static readonly FrameworkApplicationState Startup = StateStartup.s_instance;
		public static readonly FrameworkApplicationState Run = StateRun.s_instance;


		protected FrameworkApplicationState(FrameworkApplication.State state) {
			m_state = state;
		}

		public FrameworkApplication.State State {
			get { return m_state; }
		}

	}

	class StateUninitialized : FrameworkApplicationState {
		public static readonly StateUninitialized s_instance = new StateUninitialized();

		private StateUninitialized() : base(FrameworkApplication.State.Uninitialized) {
		}
		/// <summary>
		/// The first state has nothing to require.
		/// </summary>
		override public bool IsValid(FrameworkApplication application) {
			return true;
		}

	}

	class StateInitialize : FrameworkApplicationState {
		public static readonly StateInitialize s_instance = new StateInitialize();
		
		private StateInitialize() : base(FrameworkApplication.State.Initialize) {
		}

		/// <summary>
		/// Requires the static instance and all nine listed application fields to be non-null;
		/// every later state builds on this test by calling it through its chain.
		/// </summary>
		override public bool IsValid(FrameworkApplication application) {
			return (	FrameworkApplication.s_instance != null 
				&&	application.m_assemblyResolver != null 
				&&	application.m_shutdownHandler != null 
				&&	application.m_applicationContext != null
				&&	application.m_directoryInfo != null 
				&&	application.m_commandLineArgs != null 
				&&	application.m_loggingManager != null
				&&	application.m_extensionManager != null
				&&	application.m_extensionPointTypeManager != null
			    &&	application.m_pluginLoader != null);
		}
	}

	class StateSearchPlugins : FrameworkApplicationState {
		public static readonly StateSearchPlugins s_instance = new StateSearchPlugins();
		
		private StateSearchPlugins() : base(FrameworkApplication.State.SearchPlugins) {
		}

		override public bool IsValid(FrameworkApplication application) {
			// Adds no requirement of its own beyond Initialize.
			return (StateInitialize.s_instance.IsValid(application));
		}
	}

	class StateLoadPlugins : FrameworkApplicationState {
		public static readonly StateLoadPlugins s_instance = new StateLoadPlugins();
		
		private StateLoadPlugins() : base(FrameworkApplication.State.LoadPlugins) {
		}

		override public bool IsValid(FrameworkApplication application) {
			// The first state that needs plugin search locations; Autostart, Startup and Run
			// inherit this through their chained calls.
			return (	StateSearchPlugins.s_instance.IsValid(application) 
				&&	application.m_pluginSearchLocations != null);
		}
	}

	class StateAutostart : FrameworkApplicationState {
		public static readonly StateAutostart s_instance = new StateAutostart();
		
		private StateAutostart() : base(FrameworkApplication.State.Autostart) {
		}

		override public bool IsValid(FrameworkApplication application) {
			return (StateLoadPlugins.s_instance.IsValid(application));
		}
	}

	class StateStartup : FrameworkApplicationState {
		public static readonly StateStartup s_instance = new StateStartup();
		
		private StateStartup() : base(FrameworkApplication.State.Startup) {
		}

		override public bool IsValid(FrameworkApplication application) {
			return (StateAutostart.s_instance.IsValid(application));
		}

	}

	class StateRun : FrameworkApplicationState {
		public static readonly StateRun s_instance = new StateRun();
		
		private StateRun() : base(FrameworkApplication.State.Run) {
		}

		override public bool IsValid(FrameworkApplication application) {
			return (StateStartup.s_instance.IsValid(application));
		}

	}
}
