/*
 * Wraps another node so that the OrderedItemOrderSolver can sort it. Every member forwards to the
 * wrapped node except ClassFactory. ClassFactory returns an adapter built once in the constructor,
 * whose Before and After are null while creation and the singleton lookup go to the node's own
 * factory.
 */
using System.Collections.Generic;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.Tools
{
	/// <summary>
	/// Shows a plain extension node to the OrderedItemOrderSolver as an ordered item without
	/// Before/After constraints; everything else is passed to the node.
	/// </summary>
	public class ExtensionManagerNodeAdapter : IExtensionManagerNode
	{
		private IExtensionManagerNode m_node;
		private IClassFactory m_classFactory;

		public ExtensionManagerNodeAdapter(IExtensionManagerNode node)
		{
			m_node = node;
			// The node's factory is read only here, so the adapter keeps the factory the node had
			// at construction. A null node throws a NullReferenceException at this point.
			m_classFactory = new OrderedItemClassFactoryAdapter(node.ClassFactory);
		}

		public string ExtensionName { get { return m_node.ExtensionName; } }
		public string ExtensionPath { get { return m_node.ExtensionPath; } }
		public IPlugin Plugin { get { return m_node.Plugin; } }
		public IExtensionManagerNode Parent { get { return m_node.Parent; } }
		/// <summary>
		/// Hands out the adapter, not the node's own factory, so callers get an
		/// IOrderedItemClassFactory.
		/// </summary>
		public IClassFactory ClassFactory { get { return m_classFactory; } }
		public bool HasClassFactory { get { return m_node.HasClassFactory; } }
		public bool HasSubNodes { get { return m_node.HasSubNodes; } }
		/// <summary>
		/// Nodes reached through GetNode or SubNodes are the wrapped node's own, not adapters; each
		/// one that must be ordered needs its own wrapper.
		/// </summary>
		public IExtensionManagerNode GetNode(string path) { return m_node.GetNode(path); }
		public bool HasNode(string path) { return m_node.HasNode(path); }
		public Dictionary<string, IExtensionManagerNode>.Enumerator SubNodes { get { return m_node.SubNodes; } }
		public object CreateInstance(ErrorPolicy errorPolicy) { return m_node.CreateInstance(errorPolicy); }
		public object CreateInstance(object[] args, ErrorPolicy errorPolicy) { return m_node.CreateInstance(args, errorPolicy); }
		public object CreateInstance(string path, ErrorPolicy errorPolicy) { return m_node.CreateInstance(path, errorPolicy); }
		public object CreateInstance(string path, object[] args, ErrorPolicy errorPolicy) { return m_node.CreateInstance(path, args, errorPolicy); }
		public void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback) { m_node.CreateInstances(parent, creationPolicy, createdCallback); }
		public void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback, ErrorPolicy errorPolicy) { m_node.CreateInstances(parent, creationPolicy, createdCallback, errorPolicy); }
		public void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback, FactoryFilterCallback filterCallback) { m_node.CreateInstances(parent, creationPolicy, createdCallback, filterCallback); }

		private class OrderedItemClassFactoryAdapter : IOrderedItemClassFactory
		{
			private IClassFactory m_factory;

			public OrderedItemClassFactoryAdapter(IClassFactory factory)
			{
				m_factory = factory;
			}

			/// <summary>
			/// Null for both means the item names no neighbour it must follow or precede.
			/// </summary>
			public string Before { get { return null; } }
			public string After { get { return null; } }
			public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy) { return m_factory.CreateInstance(node, errorPolicy); }
			public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy) { return m_factory.CreateInstance(node, args, errorPolicy); }
			/// <summary>
			/// The singleton factory is returned as the wrapped factory gives it, without an
			/// ordered-item adapter around it.
			/// </summary>
			public IClassFactory GetSingletonFactory() { return m_factory.GetSingletonFactory(); }
		}
	}
}
