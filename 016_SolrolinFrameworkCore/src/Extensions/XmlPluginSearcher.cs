using Solrolin.Framework.Core.Logging;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

namespace Solrolin.Framework.Core.Extensions
{
	/// <summary>
	/// The standard Solrolin XML-based plugin searcher.
	/// </summary>
	public class XmlPluginSearcher : IPluginSearcher
	{
		/// <summary>
		/// Searches the given locations for plugin descriptions.
		/// </summary>
		/// <param name="searchLocations">Search locations that shall used for lookups.</param>
		/// <param name="mainPluginDescriptionSource">File system path to the main plugin description.</param>
		/// <param name="progressCallback">Callback which gets called every time a new search location is searched.</param>
		/// <returns>Returns absolute paths to all found plugin descriptions except the main one.</returns>
		public StringCollection SearchForPlugins(StringCollection searchLocations, string mainPluginDescriptionSource, ApplicationStateSetProgressCallback progressCallback)
		{
			var result = new StringCollection();

			for (var index = 0; index < searchLocations.Count; ++index)
			{
				// The callback runs before each location, with the total count and the zero-based
				// index. The final call, with index equal to count, signals completion.
				progressCallback(searchLocations.Count, index);

				GetLoggingManager().AddEntry(GetLogServiceId(), string.Format(CultureInfo.InvariantCulture, "    Searching in '{0}' for '*.plugin.xml' ...", searchLocations[index]), MessageType.Debug);
				var directoryInfo = new DirectoryInfo(searchLocations[index]);
				// A location that does not exist throws DirectoryNotFoundException. Subfolders are
				// not searched.
				var fileSystemInfos = directoryInfo.GetFiles("*.plugin.xml");
				foreach (var fileSystemInfo in fileSystemInfos)
				{
					// The main description is excluded by file name alone, ignoring case. A file
					// with the same name in any other folder is skipped too.
					if (string.Compare(Path.GetFileName(fileSystemInfo.FullName), Path.GetFileName(mainPluginDescriptionSource), true, CultureInfo.InvariantCulture) != 0)
					{
						GetLoggingManager().AddEntry(GetLogServiceId(), string.Format(CultureInfo.InvariantCulture, "      Description '{0}' found.", fileSystemInfo.FullName), MessageType.Debug);
						result.Add(fileSystemInfo.FullName);
					}
				}
			}

			progressCallback(searchLocations.Count, searchLocations.Count);

			GetLoggingManager().AddEntry(GetLogServiceId(), "  Searching for plugin descriptions done.", MessageType.Debug);

			return result;
		}

		/// <summary>
		/// Retrieves LoggingManager from FrameworkApplication. Not for reuse.
		/// </summary>
		private ILogManager GetLoggingManager()
		{
			return FrameworkApplication.Instance.GetLoggingManager();
		}

		/// <summary>
		/// Retrieves LogServiceId from FrameworkApplication. Not for reuse.
		/// </summary>
		private string GetLogServiceId()
		{
			return FrameworkApplication.Instance.GetLogServiceId();
		}
	}
}
