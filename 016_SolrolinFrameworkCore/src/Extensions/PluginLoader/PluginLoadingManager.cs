using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.Extensions.PluginLoader
{
	/// <summary>
	/// Loads the plug-in descriptions found by the searcher through the application's loader. A
	/// description whose required extension points are not there yet is tried again after the
	/// others, until a pass loads nothing more.
	/// </summary>
	internal sealed class PluginLoadingManager
	{
		private IPluginLoader m_pluginLoader;

		public PluginLoadingManager(IPluginLoader pluginLoader)
		{
			m_pluginLoader = pluginLoader;
		}

		/// <summary>
		/// Loads every description; throws a RequirementException for a required plug-in whose
		/// requirements stay unresolved, other plug-ins with unresolved requirements are skipped.
		/// </summary>
		public void LoadPlugins(StringCollection descriptions, ApplicationStateSetProgressCallback progressCallback)
		{
			List<string> pending = new List<string>();
			foreach (string description in descriptions)
			{
				pending.Add(description);
			}

			int loaded = 0;
			Dictionary<string, PluginLoadingYield> unresolved = new Dictionary<string, PluginLoadingYield>();
			bool progress = true;
			while (pending.Count != 0 && progress)
			{
				progress = false;
				unresolved.Clear();
				List<string> next = new List<string>();
				foreach (string description in pending)
				{
					progressCallback(descriptions.Count, loaded);
					PluginLoadingYield loadingYield = new PluginLoadingYield();
					m_pluginLoader.Load(description, loadingYield);
					if (loadingYield.HasUnresolvedRequirements)
					{
						next.Add(description);
						unresolved[description] = loadingYield;
					}
					else
					{
						++loaded;
						progress = true;
					}
				}
				pending = next;
			}
			progressCallback(descriptions.Count, descriptions.Count);

			foreach (KeyValuePair<string, PluginLoadingYield> entry in unresolved)
			{
				string[] paths = new string[entry.Value.UnresolvedRequirements.Count];
				entry.Value.UnresolvedRequirements.CopyTo(paths, 0);
				if (entry.Value.IsRequired)
				{
					throw new RequirementException(string.Join(", ", paths));
				}
				DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Plugin description '{0}' skipped: unresolved requirements {1}.", entry.Key, string.Join(", ", paths)), MessageType.Warning);
			}
		}
	}
}
