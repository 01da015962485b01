/*
 * Builds a modal options dialog that shows a category tree on the left and the selected option
 * page on the right. At Load, each page's Path is run through the string utility service and split
 * on dots; each segment becomes a tree node, created on demand, and the last node's Tag holds the
 * page's Interior control. Selecting a node shows that control in the page panel. If the node has
 * no page, selection moves down through first children until it reaches one. OK and Apply share
 * one handler, which calls Apply on every page that reports IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Tools;

using Services = Solrolin.Framework.Services;
using Core = Solrolin.Framework.Core;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	#region SfOptionDialog
    public class SfOptionDialog : Form, Solrolin.Framework.Core.Help.IHelpContentModal, Solrolin.Framework.Core.Help.IHelpContent
	{

		#region FormDesigner

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox m_sepButtonSection;
		private System.Windows.Forms.Button m_btnHelp;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Panel m_pnlButtons;
		private System.Windows.Forms.Panel m_pnlContent;
        private Syncfusion.Windows.Forms.Tools.TreeViewAdv m_tvwCategory;
		private System.Windows.Forms.Splitter m_splVertical;
		private System.Windows.Forms.Panel m_pnlPage;

		#endregion

        private string m_helpContentID;
        /// <summary>
        /// Set by every public constructor. The same list is read twice: once at Load to build the
        /// tree, and again on every save to apply the dirty pages.
        /// </summary>
        private List<ISfOptionDialogContent> m_contentPages;

        #region Construction and Finalization
        // we really want that this dialog is opened with data. That's why
        // the default constructor is private    
        private SfOptionDialog()
            : this(null)
		{
		}

        public SfOptionDialog(List<ISfOptionDialogContent> contentPages)
        {
            this.Initialize(contentPages);
        }

        /// <summary>
        /// The caption and icon are set after Initialize has localized the form, so the caption
        /// passed in replaces any text that localization set.
        /// </summary>
        public SfOptionDialog(List<ISfOptionDialogContent> contentPages, string strCaption, Icon icon)
        {
            this.Initialize(contentPages);
            Solrolin.Framework.Base.ResourceHelper.Localize(this, Solrolin.Framework.Base.RecursionLevel.Flat);

            this.SetCaption(strCaption);
            this.SetIcon(icon);
            
            m_contentPages = contentPages;
        }

        /// <summary>
        /// bgColor paints both the form and the splitter. The selected node's text uses
        /// selectedLineTextColor whether or not the tree has focus. Its background is
        /// selectedHighlightColor while focused and selectedLineColor otherwise.
        /// </summary>
        public SfOptionDialog(List<ISfOptionDialogContent> contentPages, string strCaption, Icon icon, Color bgColor, Color selectedLineColor, Color selectedHighlightColor, Color selectedLineTextColor)
        {
            this.Initialize(contentPages);
            Solrolin.Framework.Base.ResourceHelper.Localize(this, Solrolin.Framework.Base.RecursionLevel.Flat);

            this.SetCaption(strCaption);
            this.SetIcon(icon);

            m_contentPages = contentPages;

            this.BackColor = bgColor;
            m_splVertical.BackColor = bgColor;
            m_tvwCategory.SelectedNodeForeColor = selectedLineTextColor;
            m_tvwCategory.InactiveSelectedNodeForeColor = selectedLineTextColor;
            m_tvwCategory.InactiveSelectedNodeBackground = new BrushInfo(selectedLineColor);
            m_tvwCategory.SelectedNodeBackground = new BrushInfo(selectedHighlightColor);
        }

		/// <summary>
		/// Only the components container is disposed here. Child controls are left to base.Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}

            base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SfOptionDialog));
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_pnlButtons = new System.Windows.Forms.Panel();
            this.m_btnHelp = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_sepButtonSection = new System.Windows.Forms.GroupBox();
            this.m_pnlContent = new System.Windows.Forms.Panel();
            this.m_pnlPage = new System.Windows.Forms.Panel();
            this.m_splVertical = new System.Windows.Forms.Splitter();
            this.m_tvwCategory = new Syncfusion.Windows.Forms.Tools.TreeViewAdv();
            this.m_pnlButtons.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_tvwCategory)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new System.EventHandler(this.OnSave);
            // 
            // m_pnlButtons
            // 
            this.m_pnlButtons.BackColor = System.Drawing.Color.Transparent;
            this.m_pnlButtons.Controls.Add(this.m_btnHelp);
            this.m_pnlButtons.Controls.Add(this.groupBox1);
            this.m_pnlButtons.Controls.Add(this.m_btnApply);
            this.m_pnlButtons.Controls.Add(this.m_btnOk);
            this.m_pnlButtons.Controls.Add(this.m_btnCancel);
            this.m_pnlButtons.Controls.Add(this.m_sepButtonSection);
            resources.ApplyResources(this.m_pnlButtons, "m_pnlButtons");
            this.m_pnlButtons.Name = "m_pnlButtons";
            // 
            // m_btnHelp
            // 
            resources.ApplyResources(this.m_btnHelp, "m_btnHelp");
            this.m_btnHelp.Name = "m_btnHelp";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_btnApply
            // 
            resources.ApplyResources(this.m_btnApply, "m_btnApply");
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Click += new System.EventHandler(this.OnSave);
            // 
            // m_sepButtonSection
            // 
            resources.ApplyResources(this.m_sepButtonSection, "m_sepButtonSection");
            this.m_sepButtonSection.Name = "m_sepButtonSection";
            this.m_sepButtonSection.TabStop = false;
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.BackColor = System.Drawing.Color.Transparent;
            this.m_pnlContent.Controls.Add(this.m_pnlPage);
            this.m_pnlContent.Controls.Add(this.m_splVertical);
            this.m_pnlContent.Controls.Add(this.m_tvwCategory);
            resources.ApplyResources(this.m_pnlContent, "m_pnlContent");
            this.m_pnlContent.Name = "m_pnlContent";
            // 
            // m_pnlPage
            // 
            resources.ApplyResources(this.m_pnlPage, "m_pnlPage");
            this.m_pnlPage.Name = "m_pnlPage";
            // 
            // m_splVertical
            // 
            resources.ApplyResources(this.m_splVertical, "m_splVertical");
            this.m_splVertical.Name = "m_splVertical";
            this.m_splVertical.TabStop = false;
            // 
            // m_tvwCategory
            // 
            treeNodeAdvStyleInfo.EnsureDefaultOptionedChild = true;
            this.m_tvwCategory.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo)});
            resources.ApplyResources(this.m_tvwCategory, "m_tvwCategory");
            this.m_tvwCategory.FullRowSelect = true;
            this.m_tvwCategory.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tvwCategory.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("m_tvwCategory.HelpTextControl.Location")));
            this.m_tvwCategory.HelpTextControl.Name = "helpText";
            this.m_tvwCategory.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("m_tvwCategory.HelpTextControl.Size")));
            this.m_tvwCategory.HelpTextControl.TabIndex = ((int)(resources.GetObject("m_tvwCategory.HelpTextControl.TabIndex")));
            this.m_tvwCategory.HelpTextControl.Text = resources.GetString("m_tvwCategory.HelpTextControl.Text");
            this.m_tvwCategory.HideSelection = false;
            this.m_tvwCategory.Name = "m_tvwCategory";
            this.m_tvwCategory.SortWithChildNodes = true;
            this.m_tvwCategory.ThemesEnabled = true;
            this.m_tvwCategory.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.m_tvwCategory.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tvwCategory.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("m_tvwCategory.ToolTipControl.Location")));
            this.m_tvwCategory.ToolTipControl.Name = "toolTip";
            this.m_tvwCategory.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("m_tvwCategory.ToolTipControl.Size")));
            this.m_tvwCategory.ToolTipControl.TabIndex = ((int)(resources.GetObject("m_tvwCategory.ToolTipControl.TabIndex")));
            this.m_tvwCategory.ToolTipControl.Text = resources.GetString("m_tvwCategory.ToolTipControl.Text");
            this.m_tvwCategory.AfterSelect += new System.EventHandler(this.OnAfterSelect);
            // 
            // SfOptionDialog
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_pnlContent);
            this.Controls.Add(this.m_pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SfOptionDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoad);
            this.m_pnlButtons.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_tvwCategory)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        #region OptionDialog content
		/// <summary>
		/// Clearing the nodes first means a repeated call rebuilds the tree instead of duplicating
		/// it. For example, the paths "A.B" and "A.C" give one node A with children B and C. The
		/// tree is sorted by text only after all pages are added.
		/// </summary>
		protected void InitializeContent(List<ISfOptionDialogContent> contentPages)
        {
			m_tvwCategory.SortWithChildNodes = true;
			m_tvwCategory.StandardStyle.SortOrder = SortOrder.Ascending;
            m_tvwCategory.StandardStyle.SortType = TreeNodeAdvSortType.Text;
			m_tvwCategory.BeginUpdate();
			m_tvwCategory.Nodes.Clear();
            foreach (ISfOptionDialogContent child in contentPages)
            {
                // Parse runs before the split, so any dot in the parsed text also starts a new
                // level.
                string[] path = ServiceProvider.StringUtilityService.Parse(child.Path).Split('.');
                TreeNodeAdv node = GetCategoryNode(m_tvwCategory.Nodes, path[0]);
                for (int i = 1; i < path.Length; i++)
                {
                    node = GetCategoryNode(node.Nodes, path[i]);
                }
                // Fill docking makes the page take up the whole page panel once UpdateContent adds
                // it.
                child.Interior.Dock = DockStyle.Fill;
                // If two pages share a path, the later one overwrites this Tag and the earlier
                // page cannot be reached.
                node.Tag = child.Interior;
            }
            m_tvwCategory.Root.Sort();
			m_tvwCategory.EndUpdate();
		}

        /// <summary>
        /// Searches only the given level, matching the text exactly and case-sensitively, and
        /// returns the first match. If there is no match, it appends a new node and returns it.
        /// </summary>
        private static TreeNodeAdv GetCategoryNode(TreeNodeAdvCollection treeNodes, string category)
        {
            for (int i = 0; i < treeNodes.Count; ++i)
            {
                if (treeNodes[i].Text == category)
                {
                    return treeNodes[i];
                }
            }

            TreeNodeAdv ret = new TreeNodeAdv(category);
            treeNodes.Add(ret);
            return ret;
        }

		private void OnAfterSelect(object sender, EventArgs e)
		{
			m_tvwCategory.BeginUpdate();
            TreeNodeAdv selectedNode = m_tvwCategory.SelectedNode;
            if (selectedNode.Tag == null)
			{
                // Only the last node of a path gets a Tag, and every node without a Tag has
                // children. The descent therefore ends at a leaf at the latest; for example,
                // selecting "Appearance" lands on its first child.
                for (; selectedNode.Tag == null; selectedNode = selectedNode.Nodes[0])
				{
                    // empty section. This is used to iterate until it reaches the first node which 
                    // a property page associated
				}
                m_tvwCategory.SelectedNode = selectedNode;
			}
			else
			{
				UpdateContent();
			}
			m_tvwCategory.EndUpdate();
		}

		/// <summary>
		/// The page panel holds at most one control. Reselecting the current page returns early.
		/// Otherwise the old control is removed but not disposed, so it can be shown again later.
		/// </summary>
		private void UpdateContent()
		{
            TreeNodeAdv selectedNode = m_tvwCategory.SelectedNode;
            if (m_pnlPage.Controls.Count > 0)
            {
                if (m_pnlPage.Controls[0].Equals(selectedNode.Tag))
                {
                    return;
                }
                m_pnlPage.Controls.RemoveAt(0);
            }
            m_pnlPage.Controls.Add(selectedNode.Tag as Control);
            ((Control)selectedNode.Tag).Focus();
            ((Control)selectedNode.Tag).Select();
            ((Control)selectedNode.Tag).Show();
		}

        /// <summary>
        /// Node 0 is the first category alphabetically, because InitializeContent sorted the tree.
        /// With no pages, nothing is selected and the page panel stays empty.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
			InitializeContent(m_contentPages);
			if (m_tvwCategory.Nodes.Count != 0)
			{
                m_tvwCategory.SelectedNode = m_tvwCategory.Nodes[0];
            }
        }
        /// <summary>
        /// Pages are applied in list order. Pages that are not dirty are skipped.
        /// </summary>
        private void UpdateOptionProviders()
        {
            foreach (ISfOptionDialogContent optionProvider in m_contentPages)
            {
                if (optionProvider.IsDirty)
                {
                    optionProvider.Apply();
                }
            }
        }
        #endregion

        #region Event handlers for button
        /// <summary>
        /// OK and Apply both use this handler. OK also closes the dialog because its DialogResult
        /// is OK.
        /// </summary>
        private void OnSave(object sender, EventArgs e)
        {
            this.UpdateOptionProviders();
        }
        #endregion

        #region Construction and Loading

        /// <summary>
        /// The controls are created before localization runs over the form.
        /// </summary>
        private void Initialize(List<ISfOptionDialogContent> contentPages)
        {
            this.InitializeComponent();
            Solrolin.Framework.Base.ResourceHelper.Localize(this, Solrolin.Framework.Base.RecursionLevel.Flat);

            m_contentPages = contentPages;   
        }

        #endregion

		#region property access methods
		private void SetIcon(Icon icon)
		{
			Icon = icon;
		}

		private void SetCaption(string strCaption)
		{
			Text = strCaption;
		}
		#endregion
		
        #region IHelpContent Members

        public string HelpContentID
        {
            get { return m_helpContentID; }
            set { m_helpContentID = value; }
        }        
        #endregion

        #region IHelpContentModal Members

        /// <summary>
        /// Returns the dialog itself as its help interior.
        /// </summary>
        public object Interior
        {
            get { return this; }
        }

        #endregion

	}
	#endregion
}
