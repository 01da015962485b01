/*
 * Static shortcuts that resolve an extension path through the running application's extension
 * manager and create the node's instance. New casts with (T) and asks for errors to be thrown, so
 * a missing node or a wrong type comes out as an exception. Try checks the path first, converts
 * with as, logs any exception and returns null instead.
 */
using System;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using CoreExtensions = Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core {
	public sealed partial class SAF {
		private SAF() { }

		public static bool HasNode(string path) {
			return FrameworkApplication.Instance.GetExtensionManager().HasNode(path);
		}

		public static CoreExtensions.IExtensionManagerNode GetNode(string path) {
			return FrameworkApplication.Instance.GetExtensionManager().GetNode(path);
		}

		public static T New<T>(string path) {
			return (T)FrameworkApplication.Instance.GetExtensionManager().GetNode(path).CreateInstance(ErrorPolicy.OnErrorThrow);
		}

		public static T New<T>(string path, params object[] args) {
			return (T)FrameworkApplication.Instance.GetExtensionManager().GetNode(path).CreateInstance(args, ErrorPolicy.OnErrorThrow);
		}

		/// <summary>
		/// Returns null for a null or empty path, an unknown node, a result that is not a T, or any
		/// exception, which is logged first.
		/// </summary>
		public static T Try<T>(string path) where T : class {
			try {
				if(	path != null 
					&&	path != String.Empty 
					&&	FrameworkApplication.Instance.GetExtensionManager().HasNode(path)) 
				{
					return FrameworkApplication.Instance.GetExtensionManager().GetNode(path).CreateInstance(ErrorPolicy.OnErrorResume) as T;
				}
			} catch (Exception e) {
				DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}

		/// <summary>
		/// Same checks as the one-argument Try; args are passed on to CreateInstance.
		/// </summary>
		public static T Try<T>(string path, params object[] args) where T : class {
			try {
				if (path != null && path != String.Empty && FrameworkApplication.Instance.GetExtensionManager().HasNode(path)) {
					return FrameworkApplication.Instance.GetExtensionManager().GetNode(path).CreateInstance(args, ErrorPolicy.OnErrorResume) as T;
				}
			} catch (Exception e) {
				DefaultApplicationLog.AddEntry(e);
			}

			return null;
		}
	}
}
