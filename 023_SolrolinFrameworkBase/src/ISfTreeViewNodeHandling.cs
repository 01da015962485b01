/*
 * Declares the operations that wrap any object in an SfTreeNode and place it at the tree root or
 * under a given parent: at a position, first, last, or beside a sibling. In SfTreeView,
 * SetNodeFactoryPath picks the source of the wrapping nodes, and the insert methods return null
 * until it has succeeded.
 */
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Base
{
	/// <summary>
	/// The fixed Guid gives the interface a stable COM identity.
	/// </summary>
	[Guid("EFBBB210-5094-4879-8428-CBAC32602E98")]
	public interface ISfTreeViewNodeHandling
	{
		void SetNodeFactoryPath(string nodeFactoryPath);

		SfTreeNode AppendNode(object objectToDecorate);
		SfTreeNode AppendNode(object objectToDecorate, SfTreeNode parent);
		SfTreeNode InsertNode(int position, object objectToDecorate);
		SfTreeNode InsertNode(int position, object objectToDecorate, SfTreeNode parent);
		SfTreeNode PrependNode(object objectToDecorate);
		SfTreeNode PrependNode(object objectToDecorate, SfTreeNode parent);
		SfTreeNode InsertNodeBefore(object objectToDecorate, SfTreeNode siblingNode);
		SfTreeNode InsertNodeBefore(object objectToDecorate, SfTreeNode siblingNode, SfTreeNode parent);
		SfTreeNode InsertNodeAfter(object objectToDecorate, SfTreeNode siblingNode);
		SfTreeNode InsertNodeAfter(object objectToDecorate, SfTreeNode siblingNode, SfTreeNode parent);

	}
}
