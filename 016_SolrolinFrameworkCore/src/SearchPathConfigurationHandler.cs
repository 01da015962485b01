/*
 * Reads a configuration section into a StringCollection of plugin search directories. The
 * application root comes first unless the section's IgnoreApplicationDirecotry attribute is true.
 * Then comes each PluginPath element whose text names an existing directory, followed by all of
 * its subdirectories when its recursive attribute is true.
 */
using System.IO;
using System.Configuration;
using System.Collections.Specialized;
using System.Xml;

namespace Solrolin.Framework.Core {
	public class SearchPathConfigurationHandler : IConfigurationSectionHandler {
        public SearchPathConfigurationHandler() { }

		/// <summary>
		/// Adds each level's children before descending; for example, A holding B and C, with B
		/// holding D, adds B, C, D.
		/// </summary>
		protected void GetSubdirectoriesRecursively(DirectoryInfo startDirectory, StringCollection resultPathCollection) {
			DirectoryInfo[] subDirectories = startDirectory.GetDirectories();
			foreach (DirectoryInfo subDirectory in subDirectories) {
				resultPathCollection.Add(subDirectory.FullName);
			}
			foreach (DirectoryInfo subDirectory in subDirectories) {
				GetSubdirectoriesRecursively(subDirectory, resultPathCollection);
			}
		}

		private static void CheckIgnoreApplicationDirectory(XmlElement xmlElement, StringCollection resultPathCollection) {
			// bool.Parse accepts only true or false, in any letter case, so any other attribute
			// value throws FormatException.
			if (xmlElement.HasAttribute("IgnoreApplicationDirecotry") && bool.Parse(xmlElement.GetAttribute("IgnoreApplicationDirecotry"))) {
				return;
			}

			resultPathCollection.Add(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory));
		}

		#region IConfigurationSectionHandler Members

		public object Create(object parent, object configContext, XmlNode section) {
			StringCollection resultPathCollection = new StringCollection();

			XmlElement element = (XmlElement)section;
			CheckIgnoreApplicationDirectory(element, resultPathCollection);
			
			// Matches PluginPath elements at any depth below the section; a path that does not
			// exist is skipped without notice.
			foreach (XmlElement pluginPath in element.GetElementsByTagName("PluginPath")) {
				string path = pluginPath.InnerText;
				if (Directory.Exists(path)) {
					resultPathCollection.Add(path);
					if (pluginPath.HasAttribute("recursive") && bool.Parse(pluginPath.GetAttribute("recursive"))) {						
						GetSubdirectoriesRecursively(new DirectoryInfo(path), resultPathCollection);
					}
				}
			}

			return resultPathCollection;
		}
		#endregion
	}
}
