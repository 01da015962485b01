/*
 * Signals that a new extension node clashes by name with a node already in the tree, and holds
 * both nodes so callers can see which plug-ins collide. Both nodes travel through serialization
 * under keys that GetObjectData and the protected constructor must keep in step.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
	/// <summary>
	/// Thrown when two nodes are valid parallel child nodes of one another.
	/// </summary>
	[Serializable()]
	public class ExtensionNodeNameConflictException : FrameworkException
	{
		#region Construction

		public ExtensionNodeNameConflictException() : base() { }
		public ExtensionNodeNameConflictException(string message) : base(message) { }
		public ExtensionNodeNameConflictException(string message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// The details list the old node's plug-in summary first and the new node's second. A null
		/// node prints as '???' but is still stored.
		/// </summary>
		public ExtensionNodeNameConflictException(IExtensionManagerNode newNode, IExtensionManagerNode oldNode)
			: base(
				"Two child nodes can not have the same name.",
				string.Format(CultureInfo.InvariantCulture, "There already exists a node in the tree with the same name as the new node.\r\n --- Plug-in of old node: ---\r\n{0}\r\n --- Plug-in of new node: ---\r\n{1}", oldNode != null ? oldNode.Plugin.Summary() : "???", newNode != null ? newNode.Plugin.Summary() : "???"),
				"Change extension paths for one of the nodes and make sure to update references to the node in your code."
			)
		{
			m_newNode = newNode;
			m_oldNode = oldNode;
		}

		/// <summary>
		/// For internal framework usage only.
		/// </summary>
		protected ExtensionNodeNameConflictException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The keys match those written in GetObjectData, and the stored nodes must themselves
			// be serializable for this round trip to work.
			m_newNode = (IExtensionManagerNode)info.GetValue("m_newNode", typeof(IExtensionManagerNode));
			m_oldNode = (IExtensionManagerNode)info.GetValue("m_oldNode", typeof(IExtensionManagerNode));
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_newNode", m_newNode);
			info.AddValue("m_oldNode", m_oldNode);
			base.GetObjectData(info, context);
		}

		#endregion

		#region Access

		/// <summary>
		/// The node passed as newNode; OldNode is the one already present in the tree under that
		/// name.
		/// </summary>
		public IExtensionManagerNode NewNode
		{
			get { return m_newNode; }
		}

		public IExtensionManagerNode OldNode
		{
			get { return m_oldNode; }
		}

		#endregion
		#region Members

		private IExtensionManagerNode m_newNode;
		private IExtensionManagerNode m_oldNode;

		#endregion
	}
}
