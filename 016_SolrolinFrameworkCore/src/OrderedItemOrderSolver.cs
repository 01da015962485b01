/*
 * Orders the direct child extension nodes of one extension-manager node by their Before and After
 * declarations, using a depth-first topological sort. Solve first collects the children into items
 * keyed by extension name, then links the named dependencies in both directions, then visits the
 * items and appends each one only after the items it must follow. Grey marks an item on the
 * current path and black marks one already placed; a cycle is logged through the framework log and
 * broken at the edge that closes it. The sortable collection and its enumerator wrap solver items
 * in position-keyed entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using CoreExtensions = Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core {

	public class OrderedItemOrderSolver {
	private static readonly char[] s_delimiter = { ',' };

		/// <summary>
		/// Keyed by ExtensionName, which the dependency strings refer to; Add throws if two
		/// children share a name. The items and their colours remain after Solve returns.
		/// </summary>
		private Dictionary<string, OrderedItemOrderSolverItem> m_nodes = new Dictionary<string, OrderedItemOrderSolverItem>();
		private OrderedItemOrderSolverStrategy m_strategy;

		private delegate void AddDependencyCallback(OrderedItemOrderSolverItem node);
		
		/// <summary>
		/// By default only children whose factory is an IOrderedItemClassFactory take part; the
		/// others are left out of the result.
		/// </summary>
		public OrderedItemOrderSolver() : this(OrderedItemOrderSolverStrategy.OrderedItemsOnly) { }

		public OrderedItemOrderSolver(OrderedItemOrderSolverStrategy strategy) {
			m_strategy = strategy;
		}

		/// <summary>
		/// For example, A declares After "B" and B declares nothing. A gets B as an after
		/// dependency and B gets A as a before dependency, so only A lacks before dependencies;
		/// visiting A places B first, giving the order B, A.
		/// </summary>
		public IList<CoreExtensions.IExtensionManagerNode> Solve(CoreExtensions.IExtensionManagerNode node) {
			FillNodeCollection(node);
			FillDependencies();

			List<CoreExtensions.IExtensionManagerNode> sortedCollection = new List<CoreExtensions.IExtensionManagerNode>(m_nodes.Count);
			// Starts from items with no Before dependency. Items that form a cycle where every
			// one has such a dependency are then visited too, so the cycle is logged and broken.
			foreach (string key in m_nodes.Keys) {
				if (!m_nodes[key].HasBeforeDependencies()) {
					Solve(m_nodes[key], sortedCollection);
				}
			}
			foreach (string key in m_nodes.Keys) {
				if (m_nodes[key].Color != OrderedItemOrderSolverItemColor.Black) {
					Solve(m_nodes[key], sortedCollection);
				}
			}

			return sortedCollection;
		}

		/// <summary>
		/// Post-order visit: every unvisited item this one must follow is placed first, then this
		/// one. A grey neighbour lies on the current path, so that edge closes a cycle and is
		/// skipped with a warning; a black neighbour is already placed and needs nothing.
		/// </summary>
		private void Solve(OrderedItemOrderSolverItem node, IList<CoreExtensions.IExtensionManagerNode> oSortedCollection) {
			node.Color = OrderedItemOrderSolverItemColor.Grey;

			if (node.AfterDependencies != null) {
				foreach (OrderedItemOrderSolverItem dependantNode in node.AfterDependencies) {
					switch (dependantNode.Color) {
						case OrderedItemOrderSolverItemColor.White:
							Solve(dependantNode, oSortedCollection);
							break;
						case OrderedItemOrderSolverItemColor.Grey:
							FrameworkApplication.Instance.GetLoggingManager().AddEntry(FrameworkApplication.Instance.GetLogServiceId(), String.Format("OrderedItemSolver: Ignoring cyclic dependency from {0} to {1}", node.Node.ExtensionPath, dependantNode.Node.ExtensionPath), MessageType.Warning);
							break;
					}
				}
			}

			node.Color = OrderedItemOrderSolverItemColor.Black;
			oSortedCollection.Add(node.Node);
		}

		/// <summary>
		/// Reads only direct children, not deeper descendants. Under AllNodes, children without an
		/// ordered factory are wrapped in an adapter before being added.
		/// </summary>
		private void FillNodeCollection(CoreExtensions.IExtensionManagerNode node) {
			Dictionary<string, CoreExtensions.IExtensionManagerNode>.Enumerator subNodes = node.SubNodes;
			while (subNodes.MoveNext()) {
				KeyValuePair<string, CoreExtensions.IExtensionManagerNode> pair = subNodes.Current;
				if (pair.Value.ClassFactory is IOrderedItemClassFactory) {
					m_nodes.Add(pair.Value.ExtensionName, new OrderedItemOrderSolverItem(pair.Value));
				} else {
					if (m_strategy == OrderedItemOrderSolverStrategy.AllNodes) {
						m_nodes.Add(pair.Value.ExtensionName, new OrderedItemOrderSolverItem(new Tools.ExtensionManagerNodeAdapter(pair.Value)));
					}
				}
			}
		}

		private void FillDependencies() {
			foreach (KeyValuePair<string, OrderedItemOrderSolverItem> pair in m_nodes) {
				FillDependencies(pair.Value);
			}
		}

		private void FillDependencies(OrderedItemOrderSolverItem item) {
			// Both values are comma-separated extension names. For example, After "B,C" orders
			// this item after both B and C.
			if (!String.IsNullOrEmpty(item.Factory.After)) {
				FillDependencyCollection(item.Factory.After, new AddDependencyCallback(item.AddAfterDependency));
			}
			if(!String.IsNullOrEmpty(item.Factory.Before)) {
				FillDependencyCollection(item.Factory.Before, new AddDependencyCallback(item.AddBeforeDependency));
			}
		}

		private void FillDependencyCollection(string dependencies, AddDependencyCallback callback) {
			// Split does not trim, so "B, C" looks up " C"; names not found among the collected
			// children are skipped without notice.
			string[]								    nodesDependensies = dependencies.Split(s_delimiter);
			OrderedItemOrderSolverItem   currentDependency;

			for (int i = 0; i < nodesDependensies.GetLength(0); i++) {
				if (m_nodes.TryGetValue(nodesDependensies[i], out currentDependency)) {
					callback(currentDependency);
				}
			}
		}
	}


	/// <summary>
	/// One node of the ordering graph. The after list holds the items it must follow and the before
	/// list holds those that must follow it; both are keyed by extension name and created on first
	/// use.
	/// </summary>
	public class OrderedItemOrderSolverItem {
		private Dictionary<string, OrderedItemOrderSolverItem> m_afterDependency;
		private Dictionary<string, OrderedItemOrderSolverItem> m_beforeDependency;
		private CoreExtensions.IExtensionManagerNode m_node;
		private OrderedItemOrderSolverItemColor m_color;

		public OrderedItemOrderSolverItem(CoreExtensions.IExtensionManagerNode node) {
			m_node = node;
		}

		public CoreExtensions.IExtensionManagerNode Node { get { return m_node; } }

		/// <summary>
		/// Keeps the two directions in step: adding B here adds this item to B's before list, whose
		/// mirror call finds B already present and stops, so the pair recurses only once. Duplicate
		/// names are ignored.
		/// </summary>
		public void AddAfterDependency(OrderedItemOrderSolverItem node) {
			if (m_afterDependency == null) {
				m_afterDependency = new Dictionary<string, OrderedItemOrderSolverItem>();
			}
			string name = node.m_node.ExtensionName;
			if (!m_afterDependency.ContainsKey(name)) {
				m_afterDependency.Add(name, node);
				node.AddBeforeDependency(this);
			}
		}

		/// <summary>
		/// Mirror of AddAfterDependency, with the same single round of mutual recursion.
		/// </summary>
		public void AddBeforeDependency(OrderedItemOrderSolverItem node) {
			if (m_beforeDependency == null) {
				m_beforeDependency = new Dictionary<string, OrderedItemOrderSolverItem>();
			}
			string name = node.m_node.ExtensionName;
			if (!m_beforeDependency.ContainsKey(name)) {
				m_beforeDependency.Add(name, node);
				node.AddAfterDependency(this);
			}
		}

		/// <summary>
		/// Casts on every read; a node whose class factory is not an IOrderedItemClassFactory
		/// throws InvalidCastException here.
		/// </summary>
		public IOrderedItemClassFactory Factory { get { return ((IOrderedItemClassFactory)m_node.ClassFactory); } }

		public OrderedItemOrderSolverItemColor Color {
			get { return m_color; }
			set { m_color = value; }
		}

		internal bool HasBeforeDependencies() {
			return (m_beforeDependency != null && m_beforeDependency.Count > 0);
		}

		/// <summary>
		/// Returns null rather than an empty collection when nothing was added, so callers must
		/// test for null.
		/// </summary>
		internal ICollection<OrderedItemOrderSolverItem> AfterDependencies {
			get {
				if (m_afterDependency == null)
					return null;
				return m_afterDependency.Values;
			}
		}
	}

	/// <summary>
	/// Holds solver items in insertion order behind a sort that keeps that order.
	/// </summary>
	public class OrderedItemSortableCollection
	{
		/// <summary>
		/// Keyed entry whose CompareTo orders by key and treats any value that is not an Item as
		/// equal.
		/// </summary>
		internal struct Item : IComparable
		{
			public double m_key;
			public OrderedItemOrderSolverItem m_item;
			public Item(double key, OrderedItemOrderSolverItem value)
			{
				m_key = key; m_item = value;
			}

			public int CompareTo(object value)
			{
				if (value is Item) {
					double diff = m_key - ((Item)value).m_key;
					// Maps the difference to -1, 0 or +1 instead of casting it, so fractional
					// differences keep their sign. For example, 2.0 minus 3.0 gives -1.
					return diff != 0.0 ? (diff < 0.0 ? -1 : +1) : 0;
				}
				else
					return 0;
			}
		}

		ArrayList m_items;

		public OrderedItemSortableCollection() : this(20) {}
		public OrderedItemSortableCollection(int capacity) {
			m_items = new ArrayList(capacity);
		}

		/// <summary>
		/// Stores an Item keyed by its position, so Sort keeps the order of the adds.
		/// </summary>
		public void Add(OrderedItemOrderSolverItem value) {
			// For example, the third Add gets key 2.
			m_items.Add(new Item(m_items.Count, value));
		}

		public void Sort() {
			// The keys are distinct positions, so the result equals insertion order even though
			// ArrayList.Sort is not stable.
			m_items.Sort();
		}

		public OrderedItemSortableCollectionEnumerator GetEnumerator() {
			return new OrderedItemSortableCollectionEnumerator(m_items.GetEnumerator());
		}

		/// <exception cref="ExceptionHandling.FrameworkException">Thrown if index <paramref name="index"/> is out of range.</exception>
		public OrderedItemOrderSolverItem GetByIndex(int index) {
			// An index outside 0..Count-1 raises ArgumentOutOfRangeException from the ArrayList,
			// and that exception becomes the inner exception of the one thrown.
			try {
				return ((Item)m_items[index]).m_item;
			} catch (Exception e) {
				throw new ExceptionHandling.FrameworkException ("Failed to get an element by its index", "See inner exception.", "N/A", e);
			}

		}

		public int Count { get { return m_items.Count; } }
	}

	/// <summary>
	/// Unwraps each entry to its solver item; Current casts to Item, so it works only over the list
	/// of an OrderedItemSortableCollection.
	/// </summary>
	public class OrderedItemSortableCollectionEnumerator {
		private IEnumerator m_enumerator;
		public OrderedItemSortableCollectionEnumerator(IEnumerator enumerator) { m_enumerator = enumerator;  }
		public bool	 MoveNext() { return m_enumerator.MoveNext(); }
		public void Reset()		{ m_enumerator.Reset(); }

		public OrderedItemOrderSolverItem Current {
			get { return ((OrderedItemSortableCollection.Item)m_enumerator.Current).m_item; }
		}
	}

}
