///
/// GOT : Global Object Table
/// The global object table must be set statically to 'boot strapping' the framework itself.
///
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrolin.Framework.Core {
	public sealed partial class SAF {

		// Only a hack for singletons!
		public sealed class GOT {
			/// <summary>
			/// A type is registered either by path, created lazily, or by instance, never both,
			/// because Set refuses a type already in either table.
			/// </summary>
			private static Dictionary<Type, string> s_pathTable = new Dictionary<Type, string>();
			private static Dictionary<Type, object> s_objectTable = new Dictionary<Type, object>();
			private GOT() { }

			/// <summary>
			/// Opens empty tables for a new application.
			/// </summary>
			internal static void Initialize() {
				s_pathTable = new Dictionary<Type, string>();
				s_objectTable = new Dictionary<Type, object>();
			}

			internal static void Shutdown() {
				// After this, every GOT call throws NullReferenceException, and Get logs it and
				// returns null.
				s_objectTable = null;
				s_pathTable = null;
			}

			/// <exception cref="FrameworkException">Throws if type <typeparamref name="T"/> already exists in the GOT.</exception>
			public static void Set<T>(string path) where T : class {
				if (GOT.ContainsType(typeof(T))) {
					throw new ExceptionHandling.FrameworkException("Type already registered!", String.Format(CultureInfo.InvariantCulture, "The global object table already has already a definition for type '{0}'.", typeof(T).FullName), "N/A");
				}
				s_pathTable.Add(typeof(T), path);
			}

			/// <exception cref="FrameworkException">Throws if type <typeparamref name="T"/> already exists in the GOT.</exception>
			public static void Set<T>(T instance) where T : class {
				if (GOT.ContainsType(typeof(T))) {
					throw new ExceptionHandling.FrameworkException("Type already registered!", String.Format(CultureInfo.InvariantCulture, "The global object table already has already a definition for type '{0}'.", typeof(T).FullName), "N/A");
				}
				s_objectTable.Add(typeof(T), instance);
			}

			public static bool ContainsType(Type type) {
				return (s_pathTable.ContainsKey(type) || s_objectTable.ContainsKey(type));
			}

			public static T Get<T>() where T : class {
				try {
					Type type = typeof(T);
					if (s_objectTable.ContainsKey(type)) {
						return s_objectTable[type] as T;
					} else {
						if (s_pathTable.ContainsKey(type)) {
							// The first Get creates the object through SAF.Try and caches it. A
							// null result is cached too, so a failed creation is not retried.
							object value = SAF.Try<T>(s_pathTable[type]);
							s_objectTable.Add(type, value);
							return (value as T);
						}
					}
				} catch (Exception e) {
					Logging.DefaultApplicationLog.AddEntry(e);
				}
				return null;
			}
		}
	}
}
