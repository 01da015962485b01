/*
 * Builds, for one application context, a table that maps each FrameworkDirectory value to a path.
 * The constructor computes the base paths from the entry assembly location, the HOMEDRIVE and
 * HOMEPATH variables, the temp path, and the machine-wide and per-user application data folders,
 * the last two extended by the context's vendor and name. It then fills the alias keys by copying
 * those strings. Callers read paths through the indexer, and writes pass through an invariant
 * check that needs every enum value mapped to a non-empty path.
 */
using System;
using System.IO;
using System.Reflection;

using Solrolin.Framework.Core.ExceptionHandling;


namespace Solrolin.Framework.Core {
	public class FrameworkDirectoryInfo {
		private System.Collections.Generic.Dictionary<FrameworkDirectory, string> m_directoryDictionary = new System.Collections.Generic.Dictionary<FrameworkDirectory, string>();

		/// <summary>
		/// Needs the context's Vendor and Name for the storage and logging paths; a null there
		/// reaches Path.Combine, which throws ArgumentNullException.
		/// </summary>
		public FrameworkDirectoryInfo(FrameworkApplicationContext context) {
			m_directoryDictionary[FrameworkDirectory.ApplicationRootDirectory]	= GetApplicationRootDirectory();
			m_directoryDictionary[FrameworkDirectory.UserDirectory]				= GetUserDirectory();
			// DataDirectory is the application root, not a storage area.
			m_directoryDictionary[FrameworkDirectory.DataDirectory]				= GetApplicationRootDirectory();
			m_directoryDictionary[FrameworkDirectory.TempDirectory]				= GetTempDirectory();
			m_directoryDictionary[FrameworkDirectory.UserRelatedStorageArea]	= GetApplicationDataDirectory(context, StorageArea.User);
			m_directoryDictionary[FrameworkDirectory.ApplicationRelatedStorageArea] = GetApplicationDataDirectory(context, StorageArea.Application);
			m_directoryDictionary[FrameworkDirectory.SessionLoggingFolder]		= GetLoggingDirectory(context, StorageArea.User);
			m_directoryDictionary[FrameworkDirectory.ApplicationLoggingFolder]	= GetLoggingDirectory(context, StorageArea.Application);
			// This and the later keys copy the string at construction time; setting
			// ApplicationRootDirectory afterwards does not change XmlSchemaDirectory, Start, Base
			// or Root.
			m_directoryDictionary[FrameworkDirectory.XmlSchemaDirectory]		= m_directoryDictionary[FrameworkDirectory.ApplicationRootDirectory];
			m_directoryDictionary[FrameworkDirectory.PersonalFolder]		    = GetPersonalFolder();
			// The names the applications use: start files beside the application, per-user files in
			// the user's storage area, logs in its Logfiles folder.
			m_directoryDictionary[FrameworkDirectory.Start]				= m_directoryDictionary[FrameworkDirectory.ApplicationRootDirectory];
			m_directoryDictionary[FrameworkDirectory.Base]				= m_directoryDictionary[FrameworkDirectory.ApplicationRootDirectory];
			m_directoryDictionary[FrameworkDirectory.Root]				= m_directoryDictionary[FrameworkDirectory.ApplicationRootDirectory];
			m_directoryDictionary[FrameworkDirectory.Home]				= m_directoryDictionary[FrameworkDirectory.UserRelatedStorageArea];
			m_directoryDictionary[FrameworkDirectory.UserApplication]	= m_directoryDictionary[FrameworkDirectory.UserRelatedStorageArea];
			m_directoryDictionary[FrameworkDirectory.UserSettings]		= m_directoryDictionary[FrameworkDirectory.UserRelatedStorageArea];
			m_directoryDictionary[FrameworkDirectory.ApplicationData]	= m_directoryDictionary[FrameworkDirectory.UserRelatedStorageArea];
			m_directoryDictionary[FrameworkDirectory.TemporaryFiles]	= m_directoryDictionary[FrameworkDirectory.TempDirectory];
			m_directoryDictionary[FrameworkDirectory.ApplicationTemp]	= m_directoryDictionary[FrameworkDirectory.TempDirectory];
			m_directoryDictionary[FrameworkDirectory.LogFiles]			= m_directoryDictionary[FrameworkDirectory.SessionLoggingFolder];
			m_directoryDictionary[FrameworkDirectory.ApplicationLog]	= m_directoryDictionary[FrameworkDirectory.SessionLoggingFolder];
			m_directoryDictionary[FrameworkDirectory.FrameworkLog]		= m_directoryDictionary[FrameworkDirectory.SessionLoggingFolder];
			m_directoryDictionary[FrameworkDirectory.UserDocuments]		= m_directoryDictionary[FrameworkDirectory.PersonalFolder];
		}

		/// <exception cref="KeyNotFoundException"></exception>
		public string this[FrameworkDirectory directory] {
			get {
				// Throws KeyNotFoundException for any value the constructor did not set.
				return m_directoryDictionary[directory];
			}
			/// <exception cref="InvalidArgumentException">Thrown if parameter <paramref name="value"/> is an empty string.</exception>
			set {
				// IsValid is passed to the checker around the write; it needs every enum value
				// present and non-empty, so assigning "" or null makes it return false.
				using (InvariantChecker ic = new InvariantChecker(new InvariantCheck(this.IsValid))) {
					m_directoryDictionary[directory] = value;
				}
			}
		}

		/// <summary>
		/// Takes the folder of the entry assembly's file, or of the executing assembly's when there
		/// is no entry assembly. For example, "C:\App\bin\app.exe" gives "C:\App\bin". The
		/// current-directory start value also goes through GetDirectoryName, so on that path it
		/// yields the parent of the current folder.
		/// </summary>
		private static string GetApplicationRootDirectory() {
			string resultPath = Environment.CurrentDirectory;
			if (Assembly.GetEntryAssembly() != null) {
				resultPath = Assembly.GetEntryAssembly().Location;
			} else {
				if (Assembly.GetExecutingAssembly() != null) {
					resultPath = Assembly.GetExecutingAssembly().Location;
				}
			}
			resultPath = Path.GetDirectoryName(resultPath);

			return resultPath;
		}

		/// <exception cref="InvalidArgumentException"></exception>
		private static string GetApplicationDataDirectory(FrameworkApplicationContext context, StorageArea storageArea) {
			string baseDir;

			switch (storageArea) {
				case StorageArea.Application:
					baseDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).Trim();
					break;
				case StorageArea.User:
					baseDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Trim();
					break;
				default:
					throw new InvalidArgumentException("storageArea", "Must be either 'User' or 'Application'!", "Keep 'StorageArea' enumeration and this method synchronized.");
			}
			baseDir = Path.Combine(baseDir, Path.Combine(context.Vendor, context.Name));

			return baseDir;
		}

		/// <exception cref="InvalidArgumentException"></exception>
		private static string GetLoggingDirectory(FrameworkApplicationContext context, StorageArea storageArea) {
			// Adds a Logfiles folder under the chosen storage area, for example
			// "...\Vend\App\Logfiles".
			return Path.Combine(GetApplicationDataDirectory(context, storageArea), "Logfiles");
		}

		private static string GetUserDirectory() {
			// Falls back to the application root when either variable is unset.
			if(Environment.GetEnvironmentVariable("HOMEDRIVE") == null || Environment.GetEnvironmentVariable("HOMEPATH") == null) {
				return GetApplicationRootDirectory();
			}

			string driveRoot = Environment.GetEnvironmentVariable("HOMEDRIVE").Trim();
			string homepath =Environment.GetEnvironmentVariable("HOMEPATH").Trim();
			string path = Path.Combine(driveRoot + Path.DirectorySeparatorChar, homepath.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));

			// A combined path that does not exist also falls back to the application root.
			if (path.Length == 0 || !Directory.Exists(path)) {
				path = GetApplicationRootDirectory();
			}

			return path;
		}

		/// <summary>
		/// GetTempPath ends with a separator, so GetDirectoryName only drops it; for example,
		/// "C:\Temp\" gives "C:\Temp".
		/// </summary>
		private static string GetTempDirectory() {
			// Win32: Concatenate GetTempPath with GetLongPathName...
			return PlatformAPI.GetLongPathName(Path.GetDirectoryName(Path.GetTempPath()));
		}

		private bool IsValid() {
			// Walks every defined FrameworkDirectory value, so an enum value with no constructor
			// entry makes IsValid return false for every later indexer write.
			foreach (FrameworkDirectory directory in Enum.GetValues(typeof(FrameworkDirectory))) {
				if (!m_directoryDictionary.ContainsKey(directory)) {
					return false;
				}
				if (m_directoryDictionary[directory] == null || m_directoryDictionary[directory].Length == 0) {
					return false;
				}
			}

			return true;
		}

		private static string GetPersonalFolder() {
			// Environment.GetFolderPath returns an empty string when the system has no such
			// folder, and IsValid then reports false.
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}
	}
}
