/*
 * Builds decorated trees on the Syncfusion TreeViewAdv. SfTreeNode adds positional insert helpers
 * and virtual icon ids for subclasses to override, and SfTreeView turns those ids into image-list
 * indices and creates nodes for arbitrary objects. Through the ISfTreeViewNodeHandling methods,
 * GetNode asks the extension node set by SetNodeFactoryPath for a decorator keyed by the object's
 * type name. The decorator gets the object as Tag and its own ToString as Text, and is then
 * inserted at the root or under a parent. Root insertion refreshes the icons of the whole new
 * subtree; insertion under a parent node does not.
 */
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Drawing;
using System.Collections.Specialized;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Base
{
	[System.Serializable]
	public class SfTreeNode : TreeNodeAdv
	{
		public SfTreeNode()
		{
		}

		/// <summary>
		/// Inserts among this node's own children without refreshing icons, unlike
		/// SfTreeView.InsertNode; call UpdateIcons afterwards if the icons are needed.
		/// </summary>
		public void InsertNode(int position, SfTreeNode node)
		{
			this.Nodes.Insert(position, node);
		}

		public int IndexOfNode(SfTreeNode node)
		{
			return this.Nodes.IndexOf(node);
		}

		public void PrependNode(SfTreeNode node)
		{
			this.InsertNode(0, node);
		}

		/// <summary>
		/// A sibling not among the children (index -1) puts the new node first. With children A, B,
		/// C and sibling B, the new node goes to index 1, just before B.
		/// </summary>
		public void InsertNodeBefore(SfTreeNode newNode, SfTreeNode siblingNode)
		{
			int index = this.IndexOfNode(siblingNode);
			this.InsertNode(index == -1 ? 0 : index, newNode);
		}

		/// <summary>
		/// A sibling not among the children appends at the end. With children A, B, C and sibling
		/// B, the index is 1 + 1 = 2, between B and C.
		/// </summary>
		public void InsertNodeAfter(SfTreeNode newNode, SfTreeNode siblingNode)
		{
			int index = this.IndexOfNode(siblingNode);
			this.InsertNode(index == -1 ? this.Nodes.Count : index + 1, newNode);
		}

		public void AppendNode(SfTreeNode node)
		{
			this.InsertNode(this.Nodes.Count, node);
		}

		/// <summary>
		/// Icon ids are resource ids resolved through SfTreeView.GetImageIndex. Null means no icon,
		/// which UpdateIcons turns into index -1; subclasses override these properties to choose
		/// their images.
		/// </summary>
		public virtual string OpenIconId 
		{
			get
			{
				return null;
			}
		}

		public virtual string ClosedIconId 
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Falls back to the closed icon, so a node without children shows its closed image unless
		/// a subclass overrides this.
		/// </summary>
		public virtual string NoChildrenIconId 
		{
			get
			{
				return ClosedIconId;
			}
		}

		/// <summary>
		/// Extra icons beside the node. Null or an empty collection clears any indices set earlier.
		/// </summary>
		public virtual StringCollection LeftIconIds
		{
			get
			{
				return null;
			}
		}

		public virtual StringCollection RightIconIds 
		{
			get
			{
				return null;
			}
		}

		public void UpdateIcons()
		{
			UpdateIcons(RecursionLevel.Flat);
		}

		/// <summary>
		/// Needs the node to be inside an SfTreeView, because the image list lives there; otherwise
		/// it returns without changing anything. Flat updates only this node, while Recursive also
		/// visits each non-null child and its descendants.
		/// </summary>
		public void UpdateIcons(RecursionLevel level)
		{
			SfTreeView treeView = this.TreeView as SfTreeView;
			if ( treeView == null )
			{
				return;
			}
			NoChildrenImgIndex = (NoChildrenIconId == null) ? -1 : treeView.GetImageIndex(NoChildrenIconId);
			ClosedImgIndex = (ClosedIconId == null) ? -1 : treeView.GetImageIndex(ClosedIconId);
			OpenImgIndex = (OpenIconId == null) ? -1 : treeView.GetImageIndex(OpenIconId);
			UpdateLeftIcons(treeView);
			UpdateRightIcons(treeView);
			if ( level == RecursionLevel.Recursive )
			{
				foreach ( SfTreeNode childNode in this.Nodes )
				{
					if ( childNode != null )
					{
						childNode.UpdateIcons(level);
					}
				}
			}
		}

		/// <summary>
		/// Shared empty array assigned whenever a side's icon list is cleared.
		/// </summary>
		private static readonly int[] c_NoIcons = new int[]{};

		/// <summary>
		/// Maps the ids in order into a new array, so ids [a, b] become [GetImageIndex(a),
		/// GetImageIndex(b)], and an icon that cannot be loaded leaves -1 in its slot. Without ids,
		/// existing indices are replaced by the empty array.
		/// </summary>
		private void UpdateRightIcons(SfTreeView oTreeView)
		{
			if ( RightIconIds != null && RightIconIds.Count > 0 )
			{
				int[] indices = new int[RightIconIds.Count];
				for ( int i = 0 ; i < RightIconIds.Count ; i++ )
				{
					indices[i] = oTreeView.GetImageIndex(RightIconIds[i]);
				}
				RightImageIndices = indices;
			}
			else
			{
				if ( RightImageIndices.Length > 0 )
				{
					RightImageIndices = c_NoIcons;
				}
			}
		}

		/// <summary>
		/// Left-side counterpart of UpdateRightIcons.
		/// </summary>
		private void UpdateLeftIcons(SfTreeView oTreeView)
		{
			if ( LeftIconIds != null && LeftIconIds.Count > 0 )
			{
				int[] indices = new int[LeftIconIds.Count];
				for ( int i = 0 ; i < LeftIconIds.Count ; i++ )
				{
					indices[ i ] = oTreeView.GetImageIndex(LeftIconIds[ i ]);
				}
				LeftImageIndices = indices;
			}
			else
			{
				if ( LeftImageIndices.Length > 0 )
				{
					LeftImageIndices = c_NoIcons;
				}
			}
		}

	}

	public class SfTreeView : TreeViewAdv, ISfTreeViewNodeHandling
	{
		public SfTreeView()
		{
			// No image list exists at first; GetImageIndex creates one when the first icon loads.
			StateImageList = null;
		}

		/// <summary>
		/// The node is inserted before UpdateIcons runs, because UpdateIcons does nothing until the
		/// node belongs to this tree.
		/// </summary>
		public void InsertNode(int position, SfTreeNode node)
		{
			this.Nodes.Insert(position, node);
			node.UpdateIcons(RecursionLevel.Recursive);
		}

		public int IndexOfNode(SfTreeNode node)
		{
			return this.Nodes.IndexOf(node);
		}

		public void PrependNode(SfTreeNode node)
		{
			this.InsertNode(0, node);
		}

		public void InsertNodeBefore(SfTreeNode newNode, SfTreeNode siblingNode)
		{
			int index = this.IndexOfNode(siblingNode);
			// Same fallback as SfTreeNode.InsertNodeBefore, applied to the root nodes.
			this.InsertNode(index == -1 ? 0 : index, newNode);
		}

		public void InsertNodeAfter(SfTreeNode newNode, SfTreeNode siblingNode)
		{
			int index = this.IndexOfNode(siblingNode);
			// Same fallback as SfTreeNode.InsertNodeAfter, applied to the root nodes.
			this.InsertNode(index == -1 ? this.Nodes.Count : index + 1, newNode);
		}

		public void AppendNode(SfTreeNode node)
		{
			this.InsertNode(this.Nodes.Count, node);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo styleStandard = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// styleStandard
			// 
			styleStandard.ClosedImgIndex = -1;
			styleStandard.NoChildrenImgIndex = -1;
			styleStandard.OpenImgIndex = -1;
			styleStandard.ThemesEnabled = true;
			this.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
																								 new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard",  styleStandard)});
			this.ClosedImgIndex = -1;
			this.EnableIntelliMouse = true;
			this.HelpTextControl.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
			this.HelpTextControl.Border3DStyle = System.Windows.Forms.Border3DStyle.Sunken;
			this.HelpTextControl.BorderSingle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.HelpTextControl.IgnoreKeys = true;
			this.HelpTextControl.Location = new System.Drawing.Point(732, 0);
			this.HelpTextControl.Name = "helpText";
			this.HelpTextControl.RestrictWidth = 0;
			this.HelpTextControl.Size = new System.Drawing.Size(50, 17);
			this.HelpTextControl.TabIndex = 0;
			this.HelpTextControl.Text = "help text";
			this.HelpTextControl.Visible = false;
			this.NoChildrenImgIndex = -1;
			this.OpenImgIndex = -1;
			this.ThemesEnabled = true;
			this.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
			this.ToolTipControl.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
			this.ToolTipControl.Border3DStyle = System.Windows.Forms.Border3DStyle.Sunken;
			this.ToolTipControl.BorderSingle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ToolTipControl.IgnoreKeys = true;
			this.ToolTipControl.Location = new System.Drawing.Point(642, 0);
			this.ToolTipControl.Name = "toolTip";
			this.ToolTipControl.RestrictWidth = 0;
			this.ToolTipControl.Size = new System.Drawing.Size(41, 17);
			this.ToolTipControl.TabIndex = 1;
			this.ToolTipControl.Text = "toolTip";
			this.ToolTipControl.Visible = false;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		#endregion

		/// <summary>
		/// Extension node that creates decorators. It stays null until SetNodeFactoryPath succeeds,
		/// and while it is null no object gets a node.
		/// </summary>
		IExtensionManagerNode		m_node = null;

		/// <summary>
		/// Cache from icon id to image index. Only icons that loaded are cached, so an id whose
		/// icon fails to load is requested from the resource service again on every call.
		/// </summary>
		System.Collections.Generic.Dictionary<string, int>	m_imageIndexDictionary = new System.Collections.Generic.Dictionary<string, int>();

		/// <summary>
		/// Creates the image list on first need with 16x16 size and 32-bit colour, and uses it as
		/// the state, left and right list, so one index is valid for all three. A new icon's index
		/// is the current image count: the first id that loads gets 0 and the next gets 1. An icon
		/// that cannot be loaded returns -1.
		/// </summary>
		public int GetImageIndex(string iconId)
		{
			if (m_imageIndexDictionary.ContainsKey(iconId))
			{
				return m_imageIndexDictionary[iconId];
			}
	
			int index = -1;
			
			System.Drawing.Icon icon = ServiceProvider.ResourceService.LoadIcon(iconId);
			if ( icon != null )
			{
				if ( StateImageList == null )
				{
					StateImageList = new System.Windows.Forms.ImageList();
					StateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
					StateImageList.ImageSize = new System.Drawing.Size(16, 16);
					LeftImageList = StateImageList;
					RightImageList = StateImageList;
				}				
				index = StateImageList.Images.Count;
				StateImageList.Images.Add(new System.Drawing.Icon(icon, 16, 16));

				m_imageIndexDictionary.Add(iconId, index);
			}
			return index;
		}

		/// <summary>
		/// A failed lookup is logged as a warning and clears the factory instead of throwing, so
		/// later inserts just return null.
		/// </summary>
		public void SetNodeFactoryPath(string nodeFactoryPath)
		{
			try 
			{
				m_node = FrameworkApplication.Instance.GetExtensionManager().GetNode(nodeFactoryPath);
			}
			catch ( System.Exception ex )
			{
				FrameworkApplication.Instance.GetLoggingManager().AddEntry(FrameworkApplication.Instance.GetLogServiceId(), "Could not find extension path for tree decorators:" + ex.ToString(), Core.Logging.MessageType.Warning);
				m_node = null;
			}            
		}

		/// <summary>
		/// Looks the decorator up by the object's short type name, so an object of type Ns.Customer
		/// is requested as Customer. The object must not be null because its type is read. Creation
		/// errors are logged and give null, as does a result that is not an SfTreeNode.
		/// </summary>
		SfTreeNode GetNode(object objectToDecorate)
		{
			if ( m_node != null )
			{
				try 
				{
					return m_node.CreateInstance(objectToDecorate.GetType().Name, ErrorPolicy.Throw) as SfTreeNode;
				}
				catch ( System.Exception ex )
				{
					FrameworkApplication.Instance.GetLoggingManager().AddEntry(FrameworkApplication.Instance.GetLogServiceId(), "Error creating decorator for object of type " + objectToDecorate.GetType().ToString() + ex.ToString(), Core.Logging.MessageType.Warning);
				}
			}
			return null;
		}

		#region ISfTreeViewNodeHandling Members

		/// <summary>
		/// Every explicit interface method follows the same steps: create the decorator, store the
		/// object in Tag, take Text from the decorator's ToString, then place it with the matching
		/// helper. When no decorator could be made, nothing is inserted and null is returned.
		/// Overloads that take a parent need a non-null parent.
		/// </summary>
		SfTreeNode ISfTreeViewNodeHandling.InsertNodeBefore(object objectToDecorate, SfTreeNode siblingNode, SfTreeNode parent)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				// ToString is virtual, so a decorator subclass decides the displayed text.
				result.Text = result.ToString();
				parent.InsertNodeBefore(result, siblingNode);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.InsertNodeBefore(object objectToDecorate, SfTreeNode siblingNode	)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				// Root-level overloads use this tree's helpers, which also resolve the icons for
				// the new subtree.
				InsertNodeBefore(result, siblingNode);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.PrependNode(object objectToDecorate, SfTreeNode parent)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				// Overloads that take a parent use the parent node's helpers, which do not refresh
				// icons.
				parent.PrependNode(result);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.PrependNode(object objectToDecorate)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				PrependNode(result);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.InsertNodeAfter(object objectToDecorate, SfTreeNode siblingNode, SfTreeNode parent)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				parent.InsertNodeAfter(result, siblingNode);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.InsertNodeAfter(object objectToDecorate, SfTreeNode siblingNode)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				InsertNodeAfter(result, siblingNode);
			}
			return result;
		}
     
		SfTreeNode ISfTreeViewNodeHandling.InsertNode(int position, object objectToDecorate, SfTreeNode parent)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				parent.InsertNode(position, result);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.InsertNode(int position, object objectToDecorate)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				InsertNode(position, result);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.AppendNode(object objectToDecorate, SfTreeNode parent)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				parent.AppendNode(result);
			}
			return result;
		}

		SfTreeNode ISfTreeViewNodeHandling.AppendNode(object objectToDecorate)
		{
			SfTreeNode result = GetNode(objectToDecorate);
			if ( result != null )
			{
				result.Tag = objectToDecorate;
				result.Text = result.ToString();
				AppendNode(result);
			}
			return result;
		}

		#endregion

	}
}
