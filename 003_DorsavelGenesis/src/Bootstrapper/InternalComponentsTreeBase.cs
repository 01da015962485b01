namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.WizardPages;

    /// <summary>
    /// Base of the pages that show the packages and features as a tree (component selection, ready to
    /// install, progress).
    /// </summary>
    internal class InternalComponentsTreeBase : InternalBasePage
    {
        internal TreeView TreeViewComponentsBase { get; set; }

        internal Color InactiveColor { get; set; }

        /// <summary>Holds the third-party packages; the pages remove it when it stays empty.</summary>
        internal TreeNode ThirdPartyNode { get; private set; }

        /// <summary>All package nodes of the tree, so the nodes can follow each other's selection.</summary>
        internal List<TreeNodeExt> PackageNodes { get; } = new List<TreeNodeExt>();

        /// <summary>Adds the state of a package to its node text, e.g. "(installed)".</summary>
        internal static void AddNodeNameAddOns(IInstallerPackage package, TreeNode node)
        {
            if (package.IsInstalled && BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install)
            {
                node.Text = string.Format(CultureInfo.CurrentCulture, "{0} (installed)", node.Text);
            }
        }

        internal static void AddNodeNameAddOns(IPackageFeature feature, TreeNode node)
        {
            if (feature.InstallationImportanceMandatory)
            {
                node.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>Shows each node's selection state as its check box.</summary>
        private static void ShowSelectionStates(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                ShowSelectionStates(node.Nodes);
                if (node is TreeNodeExt nodeExt)
                {
                    switch (nodeExt.SelectionState)
                    {
                        case ESelectionState.eNOT_SELECTED:
                            TreeViewExt.UnCheckNode(node);
                            break;
                        case ESelectionState.eSELECTED:
                            TreeViewExt.CheckNode(node);
                            break;
                        default:
                            TreeViewExt.PartialCheckNode(node);
                            break;
                    }
                }
            }
        }

        /// <summary>Only the packages this run processes are shown (ready to install, progress).</summary>
        protected virtual bool ShowProcessedPackagesOnly => true;

        /// <summary>
        /// Fills the tree with the visible packages and their features. With groupThirdParty the third-party
        /// packages go under ThirdPartyNode, which the caller removes when it stays empty.
        /// </summary>
        internal void BuildTree(bool groupThirdParty)
        {
            var tree = TreeViewComponentsBase;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            PackageNodes.Clear();
            ThirdPartyNode = new TreeNode("Third party components") { Name = "ThirdParty" };
            bool uninstall = GlobalVariables.OperationMode == EOperationMode.Uninstall;

            foreach (var package in BootstrapperConfiguration.Packages.Where(p => p.Visible))
            {
                bool processed = uninstall ? package.IsInstalled : package.UserSelection == ESelectionState.Installed;
                if (ShowProcessedPackagesOnly && !processed)
                {
                    continue;
                }

                var node = new TreeNodeInstallerPackage(null, package);
                PackageNodes.Add(node);
                foreach (var feature in package.Features.Where(f => f.Visible))
                {
                    node.Nodes.Add(new TreeNodePackageFeature(PackageNodes, node, feature));
                }

                if (groupThirdParty && package.ComponentType == EComponentType.Item3rdParty)
                {
                    ThirdPartyNode.Nodes.Add(node);
                }
                else
                {
                    tree.Nodes.Add(node);
                }
            }

            foreach (var node in PackageNodes.OfType<TreeNodeInstallerPackage>())
            {
                node.InitializeReferences(PackageNodes);
            }

            if (groupThirdParty && ThirdPartyNode.Nodes.Count > 0)
            {
                tree.Nodes.Add(ThirdPartyNode);
            }

            ShowSelectionStates(tree.Nodes);
            tree.ExpandAll();
            tree.EndUpdate();
        }
    }
}
