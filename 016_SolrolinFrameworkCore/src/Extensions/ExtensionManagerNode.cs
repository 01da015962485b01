using System;
using System.Globalization;
using System.Collections.Generic;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
	/// <summary>
	/// The <see cref="ExtensionManagerNode"/> class implements the <see cref="IExtensionManagerNode"/> interface.
	/// Since the interface is donated as mediator between the <see cref="Plugin"/> class and the <see cref="ExtensionManager"/> class
	/// the class holds a reference to its corresponding <see cref="Plugin"/>.
	/// </summary>
	internal class ExtensionManagerNode : IExtensionManagerNode, IExtensionManagerNodeEx
	{
		/// <summary>
		/// The constructor initializes the node instance.
		/// </summary>
		/// <param name="parent">
		/// All nodes except root nodes must provide a reference to their parent.
		/// </param>
		/// <param name="name">
		/// The name of the node.
		/// </param>
		public ExtensionManagerNode(IExtensionManagerNode parent, string name)
		{
			// A null parent marks this node as a root; ExtensionPath relies on that to stop
			// climbing the tree.
			m_parent = parent;
			m_name = name;			
		}

		/// <summary>
		/// Returns the name of the extension.
		/// </summary>
		public string ExtensionName
		{
			get
			{
				return m_name;
			}
		}
				
		/// <summary>
		/// Returns the full path of the extension.
		/// </summary>
		public string ExtensionPath
		{
			get
			{
				// Parent can only be 'null' if this node is the root node
				if (m_parent != null)
				{
					// Built recursively up to the root, so a node "b" under "a" under root "r"
					// yields "r", delimiter, "a", delimiter, "b". Names containing the delimiter
					// would make the path ambiguous.
					return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", Parent.ExtensionPath, ExtensionManager.s_delimiter, ExtensionName);
				}
				// This is the root node
				return ExtensionName;
			}
		}
		
		/// <summary>
		/// The plugin that contributed this node's factory; AddNode copies it onto an existing
		/// structural node together with the factory.
		/// </summary>
		public IPlugin Plugin
		{
			get
			{
				return m_plugin;
			}
			set
			{
				m_plugin = value;
			}
		}

		/// <summary>
		/// Returns the parent node if one exists.
		/// For all nodes except root nodes <c>Parent</c> will return a <b>not null</b> value.
		/// For root nodes the value is <b>null</b>.
		/// </summary>
		public IExtensionManagerNode Parent
		{
			get
			{
				return m_parent;
			}
		}

		/// <summary>
		/// Returns the corresponding <see cref="IClassFactory"/> if one has been set, otherwise <b>null</b>.
		/// </summary>
		public IClassFactory ClassFactory
		{
			get
			{
				return m_classFactory;
			}
			// No value setter because the factoryRef gets only set through SetClassFactory()
		}

		/// <summary>
		/// A node without a factory is purely structural and only groups sub nodes; CreateInstance
		/// on it throws.
		/// </summary>
		public bool HasClassFactory
		{
			get
			{
				return m_classFactory != null;
			}
			// No value setter because the factoryRef gets only set through SetClassFactory()
		}

		/// <summary>
		/// Retrieves a dotted path to an extension point instance.
		/// </summary>
		/// <param name="path">
		/// The dotted node path to follow in finding the needed <see cref="ExtensionManagerNode"/>.
		/// </param>
		/// <returns>
		/// The corresponding <see cref="ExtensionManagerNode"/>.
		/// </returns>
		/// <exception cref="ExtensionNodeNotFoundException">
		/// The method will throw an <c>ExtensionNodeNotFoundException</c> when the denoted path does <b>not exist</b>.
		/// </exception>
		public IExtensionManagerNode GetNode(string path)
		{
			// This is just a convenience method. Its sole purpose is the improvement of code readability.

			IExtensionManagerNodeEx node = ((IExtensionManagerNodeEx)this).FindNode(path);

			// Unlike FindNode, a missing path is an error here rather than a null result.
			if (node == null)
			{
				throw new ExtensionNodeNotFoundException(path);
			}
			
			return node;
		}
		
		public bool HasNode(string path)
		{
			return ((IExtensionManagerNodeEx)this).FindNode(path) != null;
		}

		/// <summary>
		/// The method retrieves a sub node from the extension point hierarchy represented by the 
		/// current node with the use of a <c>dotted path</c>. 
		/// A <c>dotted path</c> presents information about the name of an extension point.
		/// </summary>
		/// <param name="path">
		/// The dotted node path to follow in finding the needed <see cref="ExtensionManagerNode"/>.
		/// </param>
		/// <returns>
		/// The corresponding <see cref="ExtensionManagerNode"/> if any. Otherwise the returned
		/// node reference is <c>null</c>.
		/// </returns>
		IExtensionManagerNodeEx IExtensionManagerNodeEx.FindNode(string path)
		{
			// Search for subnodes and find requested node if possible
			int index = path.IndexOf(ExtensionManager.s_delimiter);
			// No more dots ?
			if (index == -1)
			{
				// Kind of recursion exit condition
				if (m_subNodes.ContainsKey(path) == true)
				{
					// Only direct children are searched at this level; the path is relative to
					// this node, not to the root.
					return m_subNodes[path] as IExtensionManagerNodeEx;
				}
				else 
				{
					return null;
				}
			}
			else
			{
				// Split path at first dot
				string first = path.Substring(0, index);
				
				// Recursion: Ask my child if he knows the requested node
				if (m_subNodes.ContainsKey(first))
				{
					// Consumes one path segment per level, so "a.b.c" asks child "a" for "b.c". An
					// empty segment, as in "a..b", finds nothing because names are never empty.
					return (m_subNodes[first] as IExtensionManagerNodeEx).FindNode(path.Substring(index + 1));
				}
				else 
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The method is used to enumerate through all of the children nodes.
		/// This method is usually called by the <see cref="ExtensionManager"/> object.
		/// </summary>
		public Dictionary<string, IExtensionManagerNode>.Enumerator SubNodes
		{
			get
			{
				return m_subNodes.GetEnumerator();
			}
		}

		/// <summary>
		/// The method retrieves the information about the existence of at least one child node.
		/// </summary>
		/// <returns>
		/// <c>True</c> if the node has more child nodes.
		/// </returns>
		public bool HasSubNodes
		{
			get
			{
				return m_subNodes.Count != 0;
			}
		}

		/// <summary>
		/// The method creates an instance of the object associated with the node.
		/// For that it invokes the <see cref="IClassFactory.CreateInstance"/> method of the factory object
		/// associated with the node.
		/// </summary>
		/// <param name="errorPolicy"> 
		/// Defines the error handling policy.
		/// </param>
		/// <returns>
		/// A reference to the instantiated object.
		/// </returns>
		/// <exception cref="ExtensionPointNotFoundException">
		/// The method will throw an <c>ExtensionPointNotFoundException</c> if no corresponding factory object 
		/// has been added to the node manually.
		/// </exception>
		public object CreateInstance(ErrorPolicy errorPolicy)
		{
			if (m_classFactory != null)
			{
				// The node passes itself so the factory knows which extension point it serves.
				return m_classFactory.CreateInstance(this, errorPolicy);
			}
			else 
			{
				throw new ExtensionPointNotFoundException(this);
			}
		}

		public object CreateInstance(object[] args, ErrorPolicy errorPolicy)
		{
			if (m_classFactory != null)
			{
				return m_classFactory.CreateInstance(this, args, errorPolicy);
			}
			else 
			{
				throw new ExtensionPointNotFoundException(this);
			}
		}

		public object CreateInstance(string path, ErrorPolicy errorPolicy)
		{
			return GetNode(path).CreateInstance(errorPolicy);
		}

		public object CreateInstance(string path, object[] args, ErrorPolicy errorPolicy)
		{
			return GetNode(path).CreateInstance(args, errorPolicy);
		}

		/// <summary>
		/// The factory is invoked with this node, not with the node passed in, as the node
		/// argument.
		/// </summary>
		public void CreateInstancesForNode(IExtensionManagerNode node, object parent, CreationPolicy creationPolicy, InstanceCreatedCallback callback)
		{
			if (node != null)
			{
				object instance = null;

				// Create instance if object to use as parent in callback function
				if (node.ClassFactory != null) 
				{
					// Always throws on error here, whatever policy the caller uses elsewhere.
					instance = node.ClassFactory.CreateInstance(this, ErrorPolicy.OnErrorThrow);
					callback(parent, instance);
				}

				// The created instance (or null when the node has no factory) becomes the parent
				// for the next level's callbacks.
				if (creationPolicy == CreationPolicy.Recursive)
				{
					node.CreateInstances(instance, CreationPolicy.Recursive, callback);
				}
			}
		}

		/// <summary>
		/// The method creates the instances of the subextensionpoints contained in the <c>subnode</c> hierarchy.
		/// </summary>
		/// <param name="parent">
		/// The required reference to the parent object.
		/// </param>
		/// <param name="creationPolicy">
		/// The recursion policy.
		/// </param>
		/// <param name="createdCallback">
		/// The required callback delegate object to call when the object instance has been created.
		/// </param>
		public void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback)
		{
			CreateInstances(parent, creationPolicy, createdCallback, ErrorPolicy.OnErrorThrow);
		}

		/// <summary>
		/// The method creates the instances of the subextensionpoints contained in the <c>subnode</c> hierarchy.
		/// </summary>
		/// <param name="parent">
		/// The required reference to the parent object.
		/// </param>
		/// <param name="creationPolicy">
		/// The recursion policy.
		/// </param>
		/// <param name="createdCallback">
		/// The required callback delegate object to call when the object instance has been created.
		/// </param>
		public void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback, ErrorPolicy errorPolicy)
		{
			// Iterates only direct children; recursion happens through each child's own
			// CreateInstances.
			Dictionary<string, IExtensionManagerNode>.Enumerator enumerator = m_subNodes.GetEnumerator();

			while (enumerator.MoveNext())
			{
				object instance = null;

				if (enumerator.Current.Value.ClassFactory != null)
				{
					// Under a non-throwing policy this may be null, and the callback and children
					// still receive that null.
					instance = enumerator.Current.Value.ClassFactory.CreateInstance(this, errorPolicy);
					createdCallback(parent, instance);
				}
				if (creationPolicy == CreationPolicy.Recursive)
				{
					// The recursive call passes errorPolicy on, so deeper levels use the same policy.
					enumerator.Current.Value.CreateInstances(instance, CreationPolicy.Recursive, createdCallback, errorPolicy);
				}
			}
		}

		/// <summary>
		/// The method creates the instances of the subextensionpoints contained in the <c>subnode</c> hierarchy
		/// whose class factories pass the filter.
		/// </summary>
		/// <param name="parent">
		/// The required reference to the parent object.
		/// </param>
		/// <param name="creationPolicy">
		/// The recursion policy.
		/// </param>
		/// <param name="createdCallback">
		/// The required callback delegate object to call when the object instance has been created.
		/// </param>
		public void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback, FactoryFilterCallback filterCallback)
		{			
			Dictionary<string, IExtensionManagerNode>.Enumerator enumerator = m_subNodes.GetEnumerator();

			while (enumerator.MoveNext())
			{
				// Structural nodes without a factory are skipped entirely here, including their
				// subtrees, unlike the unfiltered overload.
				if (enumerator.Current.Value.ClassFactory != null)
				{
					if (filterCallback(enumerator.Current.Value.ClassFactory) == true)
					{
						object instance = enumerator.Current.Value.ClassFactory.CreateInstance(this, ErrorPolicy.OnErrorThrow);
						createdCallback(parent, instance);
						// Only children whose factory passed the filter are descended into, and
						// the filter is not applied below them.
						if (creationPolicy == CreationPolicy.Recursive)
						{
							enumerator.Current.Value.CreateInstances(instance, CreationPolicy.Recursive, createdCallback);
						}
					}
				}
			}
		}

		IExtensionManagerNodeEx IExtensionManagerNodeEx.CreateSubNode(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				// Empty names are rejected because they would create unreachable segments in
				// dotted paths.
				throw new InvalidArgumentException("strNodeName", "The node name must not be null or empty.", "Lookup stack dump for calling method to fix.");
			}
			else 
			{
				IExtensionManagerNodeEx node;
				
				// Does any child node exist and has already my requested subnode ?
				if (m_subNodes.ContainsKey(name))
				{
					// Returns the existing child, so calling this repeatedly with the same name is
					// idempotent.
					node = m_subNodes[name] as IExtensionManagerNodeEx;
				}
				// Create a new sub node
				else 
				{
					node = new ExtensionManagerNode(this, name);
					((IExtensionManagerNodeEx)this).AddNode(ref node);
				}
				return node;
			}
		}

		IExtensionManagerNodeEx IExtensionManagerNodeEx.CreatePath(string path)
		{
			// An empty path denotes this node itself, which also ends the CreatePath recursion.
			if (path == null || path.Length == 0)
			{
				return this;
			}

			// Search for subnodes and find requested node if possible
			int index = path.IndexOf(ExtensionManager.s_delimiter);
			// No more dots ?
			IExtensionManagerNodeEx node;
			if (index == -1)
			{
				// Create node
				node = ((IExtensionManagerNodeEx)this).CreateSubNode(path);
			}
			else
			{
				// Create node
				node = ((IExtensionManagerNodeEx)this).CreateSubNode(path.Substring(0, index));
			    // Recursion
				node = node.CreatePath(path.Substring(index + 1));
			}
			return node;
		}

		/// <summary>
		/// The method adds the node as subnode in its tree of subnodes but
		/// if it is a structural node which is already present in the 
		/// tree it will just use the already present node and add its class factory to it.
		/// In such a case the passed <paramref name="node"/> will be removed
		/// and the old reference will be reassigned with the found
		/// node from the tree.
		/// </summary>
		/// <param name="node">
		/// The required reference to the node which is going to be added.
		/// </param>
		/// <exception cref="InvalidArgumentException">
		/// The method will throw an <c>InvalidArgumentException</c> when the <c>node</c> parameter is <b>null</b>.
		/// </exception>
		void IExtensionManagerNodeEx.AddNode(ref IExtensionManagerNodeEx node)
		{
			// The node is passed by ref because it may be replaced by an already present node of
			// the same name.
			if (node == null) 
			{
				throw new InvalidArgumentException("node", "The node referece must not be null", "Lookup stack dump for calling method to fix.");
			}
			// Does already such a node exist ?
			// If yes then check wether it has a factory registered or is just a structural node which is supposed to be converted to an extension node
			else if(m_subNodes.ContainsKey(node.ExtensionName))
			{
				// Get old node
				IExtensionManagerNodeEx oldNode = (m_subNodes[node.ExtensionName] as IExtensionManagerNodeEx);
				// Does the old(existing in collection) node already contain a class factory ?
				if (oldNode.HasClassFactory)
				{
					// A name may carry at most one factory; a second registration for the same
					// path fails instead of overwriting.
					throw new ExtensionPointAlreadyRegisteredException(node.ExtensionName, node.ClassFactory, oldNode.ClassFactory);
				}
				// Add the factory of the new node to the old node
				oldNode.SetClassFactory(node.ClassFactory);
				// Add the plugin of the new node to the old node
				oldNode.SetPlugin(node.Plugin);
				// Reuse existing node 
				node = oldNode;
			}
			else 
			{
				// A node created with a different parent would report a wrong ExtensionPath once
				// stored here.
				if (node.Parent.Equals(this) == false)
				{
					throw new InvalidArgumentException("node", "The parent node of the node to add must be this node.", "In the constructor of the node to add this node must be passed as parent.");
				}
				// Add to collection
				m_subNodes.Add(node.ExtensionName, node);
			}
		}

		void IExtensionManagerNodeEx.SetClassFactory(IClassFactory classFactory)
		{
			// Store a reference to the factory object
			m_classFactory = classFactory;
		}

		void IExtensionManagerNodeEx.SetPlugin(IPlugin plugin)
		{
			// Store a reference to the plugin object
			m_plugin = plugin;
		}

		#region Data Members

		// The reference to the parent object
		private IExtensionManagerNode m_parent;

		// The name of the node
		private string m_name;
		
		// A reference to the ExtensionPoint factory object
		private IClassFactory m_classFactory;

		// A reference to the plugin object
		private IPlugin m_plugin;

		// The sub nodes managed by this object
		private Dictionary<string, IExtensionManagerNode> m_subNodes = new Dictionary<string, IExtensionManagerNode>();
		
		#endregion
	}
}
