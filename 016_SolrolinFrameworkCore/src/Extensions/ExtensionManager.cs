/*
 * Keeps a list of loaded plugins and a node tree under one root node named "(ROOT)". Path
 * creation, node adding and lookups are all forwarded to that root. AddPlugin rejects null, stores
 * the plugin, then raises PluginLoadedEvent.
 */
using System.Collections.Generic;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
	/// <summary>
	/// Extension manager
	/// </summary>
	internal class ExtensionManager : IExtensionManager, IExtensionManagerEx
	{
		public static readonly string s_delimiter = ".";

		private List<IPlugin> m_plugins = new List<IPlugin>();
		private IExtensionManagerNodeEx m_rootNode = new ExtensionManagerNode(null, "(ROOT)");


		public ExtensionManager()
		{

		}

		#region IExtensionManagerEx Members

		IExtensionManagerNodeEx IExtensionManagerEx.CreatePath(string path)
		{
			return m_rootNode.CreatePath(path);
		}

		void IExtensionManagerEx.AddNode(ref IExtensionManagerNodeEx node)
		{
			m_rootNode.AddNode(ref node);
		}

		void IExtensionManagerEx.AddPlugin(IPlugin plugin)
		{
			if (plugin == null)
				throw new InvalidArgumentException("plugin", "The plugin reference must not be null", @"Lookup stack dump for calling method to fix.");

			m_plugins.Add(plugin);
			// The plugin is added before the event is raised, so handlers already see it through
			// Plugins.
			if (this.PluginLoadedEvent != null)
				this.PluginLoadedEvent(plugin);
		}

		#endregion

		#region IExtensionManager Members

		public IExtensionManagerNode GetNode(string path)
		{
			return m_rootNode.GetNode(path);
		}

		public bool HasNode(string path)
		{
			return (m_rootNode.FindNode(path) != null);
		}

		public IExtensionManagerNode RootNode
		{
			get {  return m_rootNode; }
		}

		public event PluginLoadedEventHandler PluginLoadedEvent;
		
		public List< IPlugin >.Enumerator Plugins
		{
			// Each read returns a new enumerator over the live list; adding a plugin during
			// enumeration makes the next MoveNext throw InvalidOperationException.
			get { return m_plugins.GetEnumerator(); }
		}

		public string Delimiter
		{
			get { return s_delimiter; }
		}

		#endregion
	}
}
