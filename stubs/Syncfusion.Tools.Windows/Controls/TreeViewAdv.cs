// Stand-in for the Syncfusion control Syncfusion.Windows.Forms.Tools.TreeViewAdv (Syncfusion.Tools.Windows), on the
// Windows Forms TreeView: nodes are TreeNodeAdv; each node shows its open, closed or no-children image from
// StateImageList; AfterSelect is a plain EventHandler; Root.Sort() sorts by the standard style's sort type and order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>How the nodes of a TreeViewAdv are sorted.</summary>
  public enum TreeNodeAdvSortType {
    Text
  }

  /// <summary>Look and sort settings of TreeViewAdv nodes.</summary>
  public class TreeNodeAdvStyleInfo {
    private TreeNodeAdvSortType m_sortType = TreeNodeAdvSortType.Text;
    private SortOrder m_sortOrder = SortOrder.None;

    public TreeNodeAdvStyleInfo() {
      ClosedImgIndex = -1;
      NoChildrenImgIndex = -1;
      OpenImgIndex = -1;
    }

    public int ClosedImgIndex { get; set; }
    public int NoChildrenImgIndex { get; set; }
    public int OpenImgIndex { get; set; }
    public bool ThemesEnabled { get; set; }
    public bool EnsureDefaultOptionedChild { get; set; }

    public TreeNodeAdvSortType SortType {
      get { return m_sortType; }
      set { m_sortType = value; }
    }

    public SortOrder SortOrder {
      get { return m_sortOrder; }
      set { m_sortOrder = value; }
    }
  }

  /// <summary>A named TreeNodeAdvStyleInfo.</summary>
  public class StyleNamePair {
    private readonly string m_name;
    private readonly TreeNodeAdvStyleInfo m_style;

    public StyleNamePair(string name, TreeNodeAdvStyleInfo style) {
      m_name = name;
      m_style = style;
    }

    internal string Name { get { return m_name; } }
    internal TreeNodeAdvStyleInfo Style { get { return m_style; } }
  }

  /// <summary>The named styles of a TreeViewAdv.</summary>
  public class StyleNamePairCollection {
    private readonly List<StyleNamePair> m_pairs = new List<StyleNamePair>();

    private void Add(StyleNamePair pair) {
      m_pairs.RemoveAll(p => p.Name == pair.Name);
      m_pairs.Add(pair);
    }

    public void AddRange(StyleNamePair[] pairs) {
      foreach (StyleNamePair pair in pairs) {
        Add(pair);
      }
    }

    internal TreeNodeAdvStyleInfo this[string name] {
      get {
        StyleNamePair pair = m_pairs.Find(p => p.Name == name);
        return pair != null ? pair.Style : null;
      }
    }
  }

  /// <summary>The tool tip and help text boxes of a TreeViewAdv.</summary>
  public class TreeViewAdvInfoControl : Label {
    public BrushInfo BackgroundColor { get; set; }
    public Border3DStyle Border3DStyle { get; set; }
    /// <summary>
    /// Border3DStyle, BorderSingle, IgnoreKeys and RestrictWidth are only stored in this stub; of
    /// these settings only BackgroundColor changes how the box looks.
    /// </summary>
    public ButtonBorderStyle BorderSingle { get; set; }
    /// <summary>Whether key presses pass through the box to the tree.</summary>
    public bool IgnoreKeys { get; set; }
    /// <summary>Maximum width of the box (0: no limit).</summary>
    public int RestrictWidth { get; set; }

    protected override void OnPaintBackground(PaintEventArgs e) {
      base.OnPaintBackground(e);
      if (BackgroundColor != null) {
        BackgroundColor.Fill(e.Graphics, ClientRectangle);
      }
    }
  }

  public class TreeViewAdv : TreeView, ISupportInitialize {
    private readonly TreeNodeAdvCollection m_nodes;
    private readonly TreeNodeAdv m_root;
    private readonly StyleNamePairCollection m_baseStylePairs = new StyleNamePairCollection();
    private readonly TreeNodeAdvStyleInfo m_defaultStyle = new TreeNodeAdvStyleInfo();
    private readonly TreeViewAdvInfoControl m_helpText = new TreeViewAdvInfoControl();
    private readonly TreeViewAdvInfoControl m_toolTip = new TreeViewAdvInfoControl();
    private ImageList m_stateImageList;
    private BrushInfo m_selectedNodeBackground;
    private BrushInfo m_inactiveSelectedNodeBackground;
    private Color m_selectedNodeForeColor = SystemColors.HighlightText;
    private Color m_inactiveSelectedNodeForeColor = SystemColors.ControlText;

    /// <summary>Raised after a node was selected.</summary>
    public new event EventHandler AfterSelect;

    public TreeViewAdv() {
      m_nodes = new TreeNodeAdvCollection(this, base.Nodes);
      m_root = new TreeNodeAdv(this);
      ClosedImgIndex = -1;
      NoChildrenImgIndex = -1;
      OpenImgIndex = -1;
      // This stub never adds these two boxes to the tree or shows them, whereas Syncfusion pops
      // them up for node tool tips and help text.
      m_helpText.Visible = false;
      m_toolTip.Visible = false;
      DrawMode = TreeViewDrawMode.OwnerDrawText;
    }

    public void BeginInit() {
    }

    public void EndInit() {
    }

    public new TreeNodeAdvCollection Nodes { get { return m_nodes; } }

    /// <summary>The invisible node whose children are the top-level nodes.</summary>
    public TreeNodeAdv Root { get { return m_root; } }

    public new TreeNodeAdv SelectedNode {
      get { return base.SelectedNode as TreeNodeAdv; }
      set { base.SelectedNode = value; }
    }

    public TreeNodeAdv GetNodeAtPoint(Point point) {
      return GetNodeAt(point) as TreeNodeAdv;
    }

    public StyleNamePairCollection BaseStylePairs { get { return m_baseStylePairs; } }

    /// <summary>The style named "Standard" in BaseStylePairs.</summary>
    public TreeNodeAdvStyleInfo StandardStyle {
      get { return m_baseStylePairs["Standard"] ?? m_defaultStyle; }
    }

    /// <summary>Whether sorting a node sorts its descendants too.</summary>
    public bool SortWithChildNodes { get; set; }

    public int ClosedImgIndex { get; set; }
    public int NoChildrenImgIndex { get; set; }
    public int OpenImgIndex { get; set; }
    /// <summary>
    /// Only stored in this stub, which adds no middle-button scrolling, unlike Syncfusion, where
    /// this turns that scrolling on.
    /// </summary>
    public bool EnableIntelliMouse { get; set; }
    public bool ThemesEnabled { get; set; }

    /// <summary>The images of the open, closed and no-children state of the nodes.</summary>
    public ImageList StateImageList {
      get { return m_stateImageList; }
      set {
        m_stateImageList = value;
        ImageList = value;
        RefreshImages(m_nodes);
      }
    }

    /// <summary>
    /// Never drawn in this stub, unlike Syncfusion, which draws a node's LeftImageIndices from this
    /// list before the node. Here RefreshImage only uses a node's first LeftImageIndices entry, and
    /// only as a fallback index into StateImageList.
    /// </summary>
    public ImageList LeftImageList { get; set; }
    public ImageList RightImageList { get; set; }

    public TreeViewAdvInfoControl HelpTextControl { get { return m_helpText; } }
    public TreeViewAdvInfoControl ToolTipControl { get { return m_toolTip; } }

    public BrushInfo SelectedNodeBackground {
      get { return m_selectedNodeBackground; }
      set { m_selectedNodeBackground = value; Invalidate(); }
    }

    public BrushInfo InactiveSelectedNodeBackground {
      get { return m_inactiveSelectedNodeBackground; }
      set { m_inactiveSelectedNodeBackground = value; Invalidate(); }
    }

    public Color SelectedNodeForeColor {
      get { return m_selectedNodeForeColor; }
      set { m_selectedNodeForeColor = value; Invalidate(); }
    }

    public Color InactiveSelectedNodeForeColor {
      get { return m_inactiveSelectedNodeForeColor; }
      set { m_inactiveSelectedNodeForeColor = value; Invalidate(); }
    }

    protected override void OnAfterSelect(TreeViewEventArgs e) {
      base.OnAfterSelect(e);
      EventHandler handler = AfterSelect;
      if (handler != null) {
        handler(this, EventArgs.Empty);
      }
    }

    protected override void OnAfterExpand(TreeViewEventArgs e) {
      base.OnAfterExpand(e);
      TreeNodeAdv node = e.Node as TreeNodeAdv;
      if (node != null) {
        node.RefreshImage();
      }
    }

    protected override void OnAfterCollapse(TreeViewEventArgs e) {
      base.OnAfterCollapse(e);
      TreeNodeAdv node = e.Node as TreeNodeAdv;
      if (node != null) {
        node.RefreshImage();
      }
    }

    /// <summary>Draws the selected node with the selection brush and colours, then the node's right images.</summary>
    protected override void OnDrawNode(DrawTreeNodeEventArgs e) {
      TreeNodeAdv node = e.Node as TreeNodeAdv;
      bool selected = (e.State & TreeNodeStates.Selected) != 0;
      if (node == null || e.Bounds.IsEmpty) {
        e.DrawDefault = true;
        return;
      }
      Color foreColor = node.ForeColor.IsEmpty ? ForeColor : node.ForeColor;
      if (selected) {
        BrushInfo brush = Focused ? m_selectedNodeBackground : m_inactiveSelectedNodeBackground;
        if (brush != null) {
          brush.Fill(e.Graphics, e.Bounds);
        } else {
          e.Graphics.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.Control, e.Bounds);
        }
        foreColor = Focused ? m_selectedNodeForeColor : m_inactiveSelectedNodeForeColor;
      }
      Font font = node.NodeFont ?? Font;
      TextRenderer.DrawText(e.Graphics, node.Text, font, e.Bounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
      int x = e.Bounds.Right + 2;
      if (RightImageList != null) {
        foreach (int index in node.RightImageIndices) {
          if (index >= 0 && index < RightImageList.Images.Count) {
            e.Graphics.DrawImage(RightImageList.Images[index], x, e.Bounds.Top + (e.Bounds.Height - RightImageList.ImageSize.Height) / 2);
            x += RightImageList.ImageSize.Width + 2;
          }
        }
      }
    }

    /// <summary>Sorts <paramref name="nodes"/> (and, with SortWithChildNodes, their descendants) by the standard style.</summary>
    internal void SortNodes(TreeNodeAdvCollection nodes) {
      TreeNodeAdvStyleInfo style = StandardStyle;
      List<TreeNodeAdv> list = new List<TreeNodeAdv>();
      foreach (TreeNodeAdv node in nodes) {
        list.Add(node);
      }
      if (style.SortOrder != SortOrder.None) {
        Comparison<TreeNodeAdv> compare = (a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCulture);
        List<TreeNodeAdv> sorted = StableSort(list, style.SortOrder == SortOrder.Descending
          ? (a, b) => compare(b, a) : compare);
        TreeNodeAdv selected = SelectedNode;
        BeginUpdate();
        try {
          nodes.Clear();
          foreach (TreeNodeAdv node in sorted) {
            nodes.Add(node);
          }
        } finally {
          EndUpdate();
        }
        if (selected != null) {
          SelectedNode = selected;
        }
      }
      if (SortWithChildNodes) {
        foreach (TreeNodeAdv node in list) {
          SortNodes(node.Nodes);
        }
      }
    }

    private static List<TreeNodeAdv> StableSort(List<TreeNodeAdv> list, Comparison<TreeNodeAdv> compare) {
      List<KeyValuePair<int, TreeNodeAdv>> keyed = new List<KeyValuePair<int, TreeNodeAdv>>();
      for (int i = 0; i < list.Count; ++i) {
        keyed.Add(new KeyValuePair<int, TreeNodeAdv>(i, list[i]));
      }
      keyed.Sort((a, b) => {
        int result = compare(a.Value, b.Value);
        return result != 0 ? result : a.Key.CompareTo(b.Key);
      });
      return keyed.ConvertAll(pair => pair.Value);
    }

    internal static void RefreshImages(TreeNodeAdvCollection nodes) {
      foreach (TreeNodeAdv node in nodes) {
        node.RefreshImage();
        RefreshImages(node.Nodes);
      }
    }
  }

  /// <summary>The child nodes of a TreeViewAdv or a TreeNodeAdv.</summary>
  public class TreeNodeAdvCollection : IEnumerable {
    private readonly TreeNodeCollection m_inner;
    private readonly TreeNodeAdv m_owner;

    internal TreeNodeAdvCollection(TreeViewAdv treeView, TreeNodeCollection inner) {
      m_inner = inner;
    }

    internal TreeNodeAdvCollection(TreeNodeAdv owner, TreeNodeCollection inner) {
      m_owner = owner;
      m_inner = inner;
    }

    public int Count { get { return m_inner.Count; } }

    public TreeNodeAdv this[int index] { get { return (TreeNodeAdv)m_inner[index]; } }

    public int Add(TreeNodeAdv node) {
      int index = m_inner.Add(node);
      Changed(node);
      return index;
    }

    public void Insert(int index, TreeNodeAdv node) {
      m_inner.Insert(index, node);
      Changed(node);
    }

    public void Clear() {
      m_inner.Clear();
      Changed(null);
    }

    public int IndexOf(TreeNodeAdv node) {
      return m_inner.IndexOf(node);
    }

    public IEnumerator GetEnumerator() {
      return m_inner.GetEnumerator();
    }

    private void Changed(TreeNodeAdv added) {
      if (added != null) {
        added.RefreshImage();
      }
      if (m_owner != null) {
        m_owner.RefreshImage();
      }
    }
  }

  [Serializable]
  public class TreeNodeAdv : TreeNode {
    [NonSerialized] private TreeNodeAdvCollection m_nodes;
    [NonSerialized] private readonly TreeViewAdv m_rootOf;
    private int m_closedImgIndex = -1;
    private int m_openImgIndex = -1;
    private int m_noChildrenImgIndex = -1;
    private int[] m_leftImageIndices = new int[0];
    private int[] m_rightImageIndices = new int[0];

    public TreeNodeAdv() {
    }

    public TreeNodeAdv(string text) : base(text) {
    }

    /// <summary>The root node of <paramref name="treeView"/>.</summary>
    internal TreeNodeAdv(TreeViewAdv treeView) {
      m_rootOf = treeView;
    }

    public new TreeNodeAdvCollection Nodes {
      get {
        if (m_rootOf != null) {
          return m_rootOf.Nodes;
        }
        if (m_nodes == null) {
          m_nodes = new TreeNodeAdvCollection(this, base.Nodes);
        }
        return m_nodes;
      }
    }

    public new TreeViewAdv TreeView {
      get { return m_rootOf ?? base.TreeView as TreeViewAdv; }
    }

    public int ClosedImgIndex {
      get { return m_closedImgIndex; }
      set { m_closedImgIndex = value; RefreshImage(); }
    }

    public int OpenImgIndex {
      get { return m_openImgIndex; }
      set { m_openImgIndex = value; RefreshImage(); }
    }

    public int NoChildrenImgIndex {
      get { return m_noChildrenImgIndex; }
      set { m_noChildrenImgIndex = value; RefreshImage(); }
    }

    /// <summary>Indices into the tree's LeftImageList of the images before the node.</summary>
    public int[] LeftImageIndices {
      get { return m_leftImageIndices; }
      set { m_leftImageIndices = value ?? new int[0]; RefreshImage(); }
    }

    /// <summary>Indices into the tree's RightImageList of the images after the node's text.</summary>
    public int[] RightImageIndices {
      get { return m_rightImageIndices; }
      set {
        m_rightImageIndices = value ?? new int[0];
        if (TreeView != null) {
          TreeView.Invalidate();
        }
      }
    }

    /// <summary>Sorts the child nodes by the tree's standard style.</summary>
    public void Sort() {
      TreeViewAdv treeView = TreeView;
      if (treeView != null) {
        treeView.SortNodes(Nodes);
      }
    }

    /// <summary>Shows the no-children, open or closed image as the node's state asks (the tree's defaults when -1).</summary>
    internal void RefreshImage() {
      if (m_rootOf != null) {
        return;
      }
      TreeViewAdv treeView = TreeView;
      int index;
      if (base.Nodes.Count == 0) {
        index = m_noChildrenImgIndex >= 0 ? m_noChildrenImgIndex : m_closedImgIndex;
        if (index < 0 && treeView != null) {
          index = treeView.NoChildrenImgIndex;
        }
      } else if (IsExpanded) {
        index = m_openImgIndex >= 0 ? m_openImgIndex : (treeView != null ? treeView.OpenImgIndex : -1);
      } else {
        index = m_closedImgIndex >= 0 ? m_closedImgIndex : (treeView != null ? treeView.ClosedImgIndex : -1);
      }
      if (index < 0 && m_leftImageIndices.Length > 0) {
        index = m_leftImageIndices[0];
      }
      ImageIndex = index >= 0 ? index : -1;
      SelectedImageIndex = ImageIndex;
    }
  }
}
