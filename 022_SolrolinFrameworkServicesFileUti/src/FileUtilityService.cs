/*
 * Provides path and file-name helpers for the framework, most of them passing straight through to
 * PlatformAPI, with a few done locally: trailing-backslash handling, collapsing repeated
 * separators after canonicalization, and the invalid-character lists. Building the service
 * subscribes it to the application's shutdown event. When that event fires, or when the object is
 * finalized, the shutdown sequence runs in a fixed order: raise ServiceShutdownEvent, unsubscribe
 * from the application, then raise ServiceDownEvent.
 */
namespace Solrolin.Framework.Services.FileUtilityService
{
	using System;
	using System.Text.RegularExpressions;
	using System.IO;
	using Solrolin.Framework.Core;
	using Solrolin.Framework.Core.SAL;
	
	/// <summary>
	/// Implementation of file utility services.
	/// </summary>
	internal class FileUtilityService : IFileUtilityService, IService
	{ 
		/// <summary>
		/// Keeps the exact delegate that was registered, so the same instance can be removed later.
		/// Null means the service is no longer subscribed.
		/// </summary>
		private ApplicationShutdownEventHandler m_applicationShutdownEventHandler = null;
		

		/// <summary>
		/// Constructor.
		/// </summary>
		public FileUtilityService()
		{
			m_applicationShutdownEventHandler = new ApplicationShutdownEventHandler(OnApplicationShutdownEvent);
			// Subscribing here ties the service's shutdown to the application's shutdown.
			FrameworkApplication.Instance.ApplicationShutdownEvent += m_applicationShutdownEventHandler;
		}


		/// <summary>
		/// The service destructor.
		/// </summary>
		~FileUtilityService()
		{
			try
			{
				// The finalizer runs the same sequence as an application shutdown. Any exception
				// is swallowed because the shutdown method rethrows, and an exception escaping a
				// finalizer would end the process.
				OnApplicationShutdownEvent();
			}
			catch {}
		}
		
		
		#region Service

		/// <summary>
		/// Handles the 'ApplicationShutdownEvent'.
		/// </summary>
		private void OnApplicationShutdownEvent()
		{
			try
			{
				// Subscribers hear ServiceShutdownEvent before the service detaches from the
				// application, and ServiceDownEvent only after it.
				if (ServiceShutdownEvent != null)
				{
					ServiceShutdownEvent(this);
				}

				// The null check makes the unsubscribe happen once. This matters when the method
				// runs a second time, for example from the finalizer after the application event
				// has already fired.
				if (m_applicationShutdownEventHandler != null)
				{
					FrameworkApplication.Instance.ApplicationShutdownEvent -= m_applicationShutdownEventHandler;
					m_applicationShutdownEventHandler = null;
				}

				if (ServiceDownEvent != null)
				{
					ServiceDownEvent(this);
				}
			}
			catch (Exception Ex)
			{
				// Any failure, including an exception from a subscriber, is wrapped. A failure
				// part-way skips the remaining steps, so ServiceDownEvent is not raised.
				throw new System.ApplicationException("Failed to shutdown 'FileUtilityService'!", Ex);
			}
		}


		/// <summary>
		/// 'ServiceShutdownEvent' can be subscribed to by the service to be informed
		/// when the service should be shutdown/uninitialized. This is the first 
		/// step in shutting down an service and is either called by the 
		/// framework or by the application.
		/// </summary>
		public event ServiceShutdownEventHandler ServiceShutdownEvent;
        
        /// <summary>
		/// The 'ServiceDownEvent' can be subscribed to by the application or the framework
		/// to be informed when the service is about to go down. This event is triggered
		/// after the 'ServiceShutdownEvent'.
		/// </summary>
		public event ServiceDownEventHandler ServiceDownEvent;
        
        #endregion
		

        public string PathEnsureBackslash(string path)
		{
            // Surrounding whitespace is trimmed before the check, so " C:\dir " becomes "C:\dir\".
            // A null path throws here.
            path = path.Trim();
            if (path.EndsWith("\\")) return path;
            return path + "\\";
		}
	
	
		public string PathEnsureExtension(string path, string extension)
		{
			return PlatformAPI.PathAddExtension(path, extension);
		}


		public string PathAppend(string path, string more)
		{
			return PlatformAPI.PathAppend(path, more);
		}


		public string PathCanonicalize(string path)
		{
			string ret = PlatformAPI.PathCanonicalize(path);
            // Each run of backslashes that follows a character is reduced to one, so "C:\a\\\b"
            // becomes "C:\a\b". A run at the very start keeps its first character as the capture,
            // so a leading "\\" (as in a UNC path) stays two backslashes.
            return new Regex(@"(.)\\+").Replace(ret, "$1\\");
		}


		public string PathCommonPrefix(string path1, string path2)
		{
			return PlatformAPI.PathCommonPrefix(path1, path2);
		}


		public string PathFindFileName(string path)
		{
			return PlatformAPI.PathFindFileName(path);
		}	

	
		public string PathFindNextComponent(string path)
		{
			return PlatformAPI.PathFindNextComponent(path);
		}	


		public string PathFindOnPath(string path, string[] directories)
		{
			return PlatformAPI.PathFindOnPath(path, directories);
		}	


		public string PathFindSuffixArray(string path, string[] suffixes)
		{
			return PlatformAPI.PathFindSuffixArray(path, suffixes);
		}	


		public bool PathIsContentType(string filePath, string contentType)
		{
			return PlatformAPI.PathIsContentType(filePath, contentType);
		}	


		public bool PathIsFileSpec(string path)
		{
			return PlatformAPI.PathIsFileSpec(path);
		}	


		public bool PathIsLongFormatFileSpec(string path)
		{
			return PlatformAPI.PathIsLFNFileSpec(path);
		}	


		public bool PathIsNetworkPath(string path)
		{
			return PlatformAPI.PathIsNetworkPath(path);
		}	


		public bool PathIsRoot(string path)
		{
			return PlatformAPI.PathIsRoot(path);
		}	


		public bool PathIsSameRoot(string path1, string path2)
		{
			return PlatformAPI.PathIsSameRoot(path1, path2);
		}	


		public bool PathIsSystemFolder(string path)
		{
			return PlatformAPI.PathIsSystemFolder(path);
		}	


		public bool PathIsUNC(string path)
		{
			return PlatformAPI.PathIsUNC(path);
		}	


		public bool PathIsUNCServer(string path)
		{
			return PlatformAPI.PathIsUNCServer(path);
		}	


		public bool PathIsUNCServerShare(string path)
		{
			return PlatformAPI.PathIsUNCServerShare(path);
		}	


		public bool PathMakeSystemFolder(string path)
		{
			return PlatformAPI.PathMakeSystemFolder(path);
		}	


		public string PathQuoteSpaces(string path)
		{
			return PlatformAPI.PathQuoteSpaces(path);
		}	


		public string PathRelativePathTo(string path1, string path2)
		{
			return PlatformAPI.PathRelativePathTo(path1, path2);
		}	


		public string PathStripPath(string path)
		{
			return PlatformAPI.PathStripPath(path);
		}	


		public bool PathUnmakeSystemFolder(string path)
		{
			return PlatformAPI.PathUnmakeSystemFolder(path);
		}	


		public string PathUnquoteSpaces(string path)
		{
			return PlatformAPI.PathUnquoteSpaces(path);
		}	


		public string GetLongPathName(string path)
		{
			return PlatformAPI.GetLongPathName(path);
		}	


		public string GetShortPathName(string path)
		{
			return PlatformAPI.GetShortPathName(path);
		}
		
		public char[] InvalidPathChars
        {
            get
            {
                // The result holds the framework's invalid path characters plus the two wildcards,
                // placed at indexes 0 and 1. If the framework reports N characters, the array has
                // N+2.
                char[] ret = new char[Path.GetInvalidPathChars().Length + 2];
                ret[0] = '*';
                ret[1] = '?';
                // A fresh array is built on every get, so a caller may modify the result without
                // affecting later reads.
                Path.GetInvalidPathChars().CopyTo(ret, 2);
                return ret;
            }
        }

        public char[] InvalidFileNameChars 
        { 
            get 
            {
                // The framework list is returned unchanged. No wildcards are added here, because
                // on Windows this list already contains '*' and '?'.
                return Path.GetInvalidFileNameChars();
            } 
        }	
    }
}
