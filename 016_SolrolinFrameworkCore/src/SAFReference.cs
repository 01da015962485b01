/*
 * Typed references to extension paths whose ~ operator yields an object through a storage policy.
 * Each reference creates its own policy instance, so any caching is per reference object. The
 * instance policy returns a cached object, trying the global object table first and then creating
 * one from the path. The extension policy caches only the node and creates a new object on every
 * ~.
 */
using CoreExtensions = Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core {

	public partial class SAF {

		public abstract class StoragePolicy<U> where U : class {
			public abstract U CreateInstance(string path);

			protected StoragePolicy() { }

			public class Instance<T> : SAF.StoragePolicy<T> where T : class {
				private T m_instance = null;

				public override T CreateInstance(string path) {
					// Only a non-null result is cached, so a null from both sources is tried again
					// on the next call.
					if (m_instance != null) {
						return m_instance;
					}

					return GOTorCreate(path);
				}

				private T GOTorCreate(string path) {
					T t;
					// An object registered in the global object table for T takes priority over
					// the path.
					m_instance = t = SAF.GOT.Get<T>();
					if (t == null) {
						m_instance = SAF.New<T>(path);
					}
					return m_instance;
				}
			}

			public class Extension<T> : SAF.StoragePolicy<T> where T : class {
				private CoreExtensions.IExtensionManagerNode m_node = null;

				public override T CreateInstance(string path) {
					if (m_node == null) {
						// Looks the node up on first use and reuses it after that; each call still
						// creates a new instance and throws on errors.
						m_node = FrameworkApplication.Instance.GetExtensionManager().GetNode(path);
					}
					return (T)m_node.CreateInstance(ErrorPolicy.OnErrorThrow);
				}
			}
		}

		public class InstanceStoragePolicy<T> : SAF.StoragePolicy<T>.Instance<T> where T : class { }
		public class ExtensionStoragePolicy<T> : SAF.StoragePolicy<T>.Extension<T> where T : class { }

		public sealed class SingletonRef<T> : SAF.ExtensionRef<T, SAF.InstanceStoragePolicy<T>> where T : class {
			public SingletonRef(string path) : base(path) { }
		}

		public sealed class ExtensionRef<T> : SAF.ExtensionRef<T, SAF.ExtensionStoragePolicy<T>> where T : class {
			public ExtensionRef(string path) : base(path) { }
		}

		public class ExtensionRef<T, SP> where T : class where SP : SAF.StoragePolicy<T>, new() {
			private string m_path;
			private SP m_storage = new SP();

			public ExtensionRef(string path) {
				m_path = path;
			}

			/// <summary>
			/// For example, repeated ~ on one SingletonRef returns its cached object, whereas each
			/// ~ on an ExtensionRef&lt;T&gt; creates a new one.
			/// </summary>
			public static T operator ~ (SAF.ExtensionRef<T,SP> reference) {
				return reference.m_storage.CreateInstance(reference.m_path);
			}
		}

	}
}
