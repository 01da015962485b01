/*
 * Keeps the package selection tree consistent, storing each node's choice in the IPackage held in
 * its Tag. A node change in ChangeSelectionState fires ChildStateChanged to its child nodes,
 * ParentStateChanged to its parent and ReferenceStateChanged to nodes that depend on it; each
 * listener reacts by setting its own SelectionState. DoNotNotifyObject holds the node that started
 * the current change, so events skip it and the chain does not echo back. TreeNodeInstallerPackage
 * tracks which nodes reference it and locks itself while another of them is selected.
 * TreeNodePackageFeature builds feature sub-trees and blocks itself when a linked package or a
 * mandatory subfeature cannot be installed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;

using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

namespace DORSAVEL.GENESIS.Bootstrapper.WizardPages
{
    /// <summary>
    /// Extension of the TreeNode control
    /// </summary>
    internal class TreeNodeExt : TreeNode
    {
        #region Members

        /// <summary>
        /// Each table is keyed by the subscriber object (the handler's Target), so the sender can
        /// leave out one subscriber by comparing keys with DoNotNotifyObject.
        /// </summary>
        private Dictionary<object, EventHandler<EventArgs>> parentStateChangedEventTable = new Dictionary<object, EventHandler<EventArgs>>();
        private Dictionary<object, EventHandler<EventArgs>> childStateChangedEventTable = new Dictionary<object, EventHandler<EventArgs>>();
        private Dictionary<object, EventHandler<EventArgs>> referenceStateChangedEventTable = new Dictionary<object, EventHandler<EventArgs>>();

        #endregion Members

        #region events

        /// <summary>
        /// An object can hold only one handler per event: Dictionary.Add throws if the same Target
        /// subscribes twice, and removal drops whatever handler that Target registered.
        /// </summary>
        public event EventHandler<EventArgs> ParentStateChanged
        {
            add
            {
                lock (this.parentStateChangedEventTable)
                {
                    this.parentStateChangedEventTable.Add(value.Target, value);
                }
            }
            remove
            {
                lock (this.parentStateChangedEventTable)
                {
                    this.parentStateChangedEventTable.Remove(value.Target);
                }
            }
        }

        public event EventHandler<EventArgs> ChildStateChanged
        {
            add
            {
                lock (this.childStateChangedEventTable)
                {
                    this.childStateChangedEventTable.Add(value.Target, value);
                }
            }
            remove
            {
                lock (this.childStateChangedEventTable)
                {
                    this.childStateChangedEventTable.Remove(value.Target);
                }
            }
        }

        public event EventHandler<EventArgs> ReferenceStateChanged
        {
            add
            {
                lock (this.referenceStateChangedEventTable)
                {
                    this.referenceStateChangedEventTable.Add(value.Target, value);
                }
            }
            remove
            {
                lock (this.referenceStateChangedEventTable)
                {
                    this.referenceStateChangedEventTable.Remove(value.Target);
                }
            }
        }

        #endregion

        #region function

        protected TreeNodeExt()
        {
            this.DoNotNotifyObject = null;
            this.CachedSelectionState = null;
        }

        #endregion function

        #region properties

        /// <summary>
        /// Remembers the last selection the user made on this non-mandatory node, so the node can
        /// go back to it when its parent is selected again.
        /// </summary>
        private ESelectionState? CachedSelectionState { get; set; }

        #endregion

        #region public members

        /// <summary>
        /// Mandatory packages cannot be changed by the user, so they report as disabled.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return !(this.Tag as IPackage).InstallationImportanceMandatory;
            }
        }

        /// <summary>
        /// The value is the package's own selection, lowered to partly selected when any child node
        /// is not fully selected. For example, a selected node with one selected and one unselected
        /// child reports ePARTLY_SELECTED. Child nodes are evaluated recursively through this same
        /// getter.
        /// </summary>
        public virtual ESelectionState SelectionState
        {
            get
            {
                // determine selection state for COM package
                ESelectionState selectionState;
                if (this.Tag is IPackage)
                {
                    selectionState = (this.Tag as IPackage).UserSelection;
                }
                else
                {
                    throw new InvalidOperationException("Unknown package type");
                }

                if (selectionState != ESelectionState.eNOT_SELECTED)
                {
                    foreach (object node in this.Nodes)
                    {
                        TreeNodeExt nodeExt = node as TreeNodeExt;
                        if (nodeExt != null && nodeExt.SelectionState != ESelectionState.eSELECTED)
                        {
                            selectionState = ESelectionState.ePARTLY_SELECTED;
                            break;
                        }
                    }
                }

                return selectionState;
            }
            set
            {
                this.ChangeSelectionState(value);
            }
        }

        #endregion

        #region privat members

        /// <summary>
        /// The order matters: the value is stored, children are coloured, child and parent
        /// listeners run, the check box is redrawn from the recomputed state, and reference
        /// listeners run last so they see the final state.
        /// </summary>
        private void ChangeSelectionState(ESelectionState value)
        {
            // set package selection state
            IPackage package = this.Tag as IPackage;
            if (package != null)
            {
                // Partly selected is stored as selected; a package that cannot be installed always
                // stores eNOT_SELECTED. The colouring and caching below use the requested value,
                // not the stored one.
                value = NormalizeSelectionState(value);
                package.UserSelection = package.CanBeInstalled ? value : ESelectionState.eNOT_SELECTED;
                // change colors of childnodes
                this.ChangeSubNodesColor(value);

                IEnumerable<KeyValuePair<object, EventHandler<EventArgs>>> filteredChildStateChangedList =
                    childStateChangedEventTable.Where(valuePair => this.DoNotNotifyObject == null || !valuePair.Key.Equals(this.DoNotNotifyObject));
                foreach (KeyValuePair<object, EventHandler<EventArgs>> keyValuePair in filteredChildStateChangedList)
                {
                    keyValuePair.Value.Invoke(this, EventArgs.Empty);
                }

                IEnumerable<KeyValuePair<object, EventHandler<EventArgs>>> filteredParentStateChangedList =
                    this.parentStateChangedEventTable.Where(valuePair => this.DoNotNotifyObject == null || !valuePair.Key.Equals(this.DoNotNotifyObject));
                foreach (KeyValuePair<object, EventHandler<EventArgs>> keyValuePair in filteredParentStateChangedList)
                {
                    // For a non mandatory package, non mandatory linked packages cache a selection that is not "not selected".
                    if (!package.InstallationImportanceMandatory)
                    {
                        // The key is the parent node that listens to ParentStateChanged, so this
                        // caches the selection on the parent, not on this node.
                        TreeNodeExt treeNodeExt = keyValuePair.Key as TreeNodeExt;
                        IPackage package1 = treeNodeExt?.Tag as IPackage;
                        if (package1 != null)
                        {
                            if (!package1.InstallationImportanceMandatory && value != ESelectionState.eNOT_SELECTED)
                            {
                                treeNodeExt.CachedSelectionState = value;
                            }
                        }
                    }

                    keyValuePair.Value.Invoke(this, EventArgs.Empty);
                }

                // Only non-mandatory packages keep a cached selection, because mandatory ones
                // cannot be changed by the user.
                if (!package.InstallationImportanceMandatory)
                {
                    // Do not update the cached selection state if the check box is updated by a child or reference check-box change.
                    if (this.DoNotNotifyObject == null)
                    {
                        this.CachedSelectionState = value;
                    }

                    // Initialize cached selection state if it is not set, recorded, yet.
                    if (!this.CachedSelectionState.HasValue)
                    {
                        this.CachedSelectionState = (this.Tag as IPackage).DefaultSelection;
                    }
                }

                // The getter is read again so child states are included; this is what makes the
                // check box show partly checked.
                ESelectionState selectionState = this.SelectionState;
                switch (selectionState)
                {
                    case ESelectionState.eNOT_SELECTED:
                        TreeViewExt.UnCheckNode(this);
                        break;

                    case ESelectionState.eSELECTED:
                        TreeViewExt.CheckNode(this);
                        break;

                    default:
                        TreeViewExt.PartialCheckNode(this);
                        break;
                }

                // update reference nodes, reset the setter function parameters for references in anyway
                IEnumerable<KeyValuePair<object, EventHandler<EventArgs>>> filteredReferencedStateChangedList =
                    referenceStateChangedEventTable.Where(valuePair => this.DoNotNotifyObject == null || !valuePair.Key.Equals(this.DoNotNotifyObject));

                foreach (KeyValuePair<object, EventHandler<EventArgs>> keyValuePair in filteredReferencedStateChangedList)
                {
                    keyValuePair.Value.Invoke(this, EventArgs.Empty);
                }

            }
            else
            {
                throw new InvalidOperationException("Unknown package type");
            }
        }

        /// <summary>
        /// Only disabled nodes pass their state down as colour: enabled descendants turn grey when
        /// this node is unselected and black otherwise. Disabled descendants keep their colour but
        /// are still walked.
        /// </summary>
        private void ChangeSubNodesColor(ESelectionState selectionState)
        {
            if (this.Enabled)
            {
                return;
            }

            // An explicit stack visits every descendant, not only direct children, without
            // recursion.
            Stack<TreeNodeExt> list = new Stack<TreeNodeExt>(this.Nodes.Count);
            foreach (TreeNodeExt childNode in this.Nodes)
            {
                list.Push(childNode);
            }
            while (list.Count > 0)
            {
                TreeNodeExt node = list.Pop();
                if (node.Enabled)
                {
                    node.ForeColor = selectionState == ESelectionState.eNOT_SELECTED ? SystemColors.ControlDark : Color.Black;
                }

                foreach (TreeNodeExt childNode in node.Nodes)
                {
                    list.Push(childNode);
                }
            }
        }

        /// <summary>
        /// Maps every state other than eNOT_SELECTED, such as partly selected, to eSELECTED.
        /// </summary>
        private static ESelectionState NormalizeSelectionState(ESelectionState selectionState)
        {
            return selectionState != ESelectionState.eNOT_SELECTED ? ESelectionState.eSELECTED : ESelectionState.eNOT_SELECTED;
        }

        /// <summary>
        /// Holds the node whose event is being handled. While it is set, events skip that node, and
        /// a non-null value tells the code that the change did not come from the user.
        /// </summary>
        protected object DoNotNotifyObject { get; set; }

        #endregion member

        #region protected member

        /// <summary>
        /// Called when a child fires ParentStateChanged; the sender is that child.
        /// </summary>
        protected void ChildStateChangedHandler(object sender, EventArgs e)
        {
            this.DoNotNotifyObject = sender;
            // The loop stops at the first selected child, so the count is only ever 0 or 1 and
            // just means "any child selected".
            int selectedChildNodeCount = 0;
            foreach (object child in this.Nodes)
            {
                TreeNodeExt nodeChild = child as TreeNodeExt;
                if (nodeChild != null && nodeChild.SelectionState != ESelectionState.eNOT_SELECTED)
                {
                    selectedChildNodeCount++;
                    break;
                }
            }

            // Set AvoidBackCoupling flag before state of reference checkbox could change, ensures user cached state is not overwritten at callback
            ((this.DoNotNotifyObject as TreeNodeExt).Tag as IPackage).AvoidBackCoupling = true;

            // The parent stays or becomes selected if any child is selected or the parent was
            // selected itself. It drops to unselected only when both are unselected.
            if (selectedChildNodeCount == 0 && (this.Tag as IPackage).UserSelection == ESelectionState.eNOT_SELECTED)
            {
                this.SelectionState = ESelectionState.eNOT_SELECTED;
            }
            else
            {
                this.SelectionState = ESelectionState.eSELECTED;
            }

            // Reset AvoidBackCoupling flag before callback handler is called, in case other filed marked the reference checkbox
            ((this.DoNotNotifyObject as TreeNodeExt).Tag as IPackage).AvoidBackCoupling = false;

            this.DoNotNotifyObject = null;
        }

        /// <summary>
        /// Called when the parent fires ChildStateChanged; the sender is the parent node.
        /// </summary>
        protected void ParentStateChangedHandler(object sender, EventArgs e)
        {
            TreeNodeExt node = sender as TreeNodeExt;
            if (node != null)
            {
                this.DoNotNotifyObject = sender;
                if (node.Tag is IPackage)
                {
                    ((this.DoNotNotifyObject as TreeNodeExt).Tag as IPackage).AvoidBackCoupling = true;

                    // An unselected parent forces this node off. A selected parent restores this
                    // node's cached choice, or copies the parent's selection when nothing is
                    // cached.
                    if ((node.Tag as IPackage).UserSelection == ESelectionState.eNOT_SELECTED)
                    {
                        this.SelectionState = ESelectionState.eNOT_SELECTED;
                    }
                    else
                    {
                        this.SelectionState = this.CachedSelectionState == null
                            ? (node.Tag as IPackage).UserSelection
                            : this.CachedSelectionState.Value;
                    }

                    ((this.DoNotNotifyObject as TreeNodeExt).Tag as IPackage).AvoidBackCoupling = false;
                }

                // Cleared outside the IPackage check so the marker is reset whatever the parent's
                // Tag holds.
                this.DoNotNotifyObject = null;
            }
        }

        #endregion protected member
    }

    /// <summary>
    /// Extension of the TreeNode control for installer packages
    /// </summary>
    internal class TreeNodeInstallerPackage : TreeNodeExt
    {
        /// <summary>
        /// Maps each node that registered through RegisterReferenceNotify to the last selection it
        /// reported. A selected entry from another node keeps this package selected and disabled.
        /// </summary>
        private Dictionary<TreeNodeExt, ESelectionState> referenceCounter = new Dictionary<TreeNodeExt, ESelectionState>();

        public TreeNodeInstallerPackage(TreeNodeExt parentNode, IInstallerPackage package)
        {
            this.Name = package.DisplayNameWithVersionLabel;
            this.Text = package.DisplayNameWithVersionLabel;
            this.Tag = package;

            InternalComponentsTreeBase.AddNodeNameAddOns(package, this);

            // hook up to parent events
            if (parentNode != null)
            {
                // A child package follows its parent through the parent's ChildStateChanged event.
                parentNode.ChildStateChanged += this.ParentStateChangedHandler;
            }
            else
            {
                // A top-level package registers for its own reference event, so its own selection
                // is one entry in referenceCounter. Enabled ignores that self entry.
                this.RegisterReferenceNotify(this);
            }
        }

        internal IInstallerPackage Package
        {
            get
            {
                return this.Tag as IInstallerPackage;
            }
        }

        /// <summary>
        /// Every installer node must already be in allInstallerPackageNodes, because linked
        /// packages are looked up only in that list.
        /// </summary>
        public void InitializeReferences(List<TreeNodeExt> allInstallerPackageNodes)
        {
            // Add references as sub-nodes, hook up to parent node events and register events for reference handling also
            if (this.Package.Features.Count > 0)
            {
                // Register sub-features.
                foreach (IPackageFeature feature in this.Package.Features)
                {
                    TreeNodeExt featureTreeNode = new TreeNodePackageFeature(allInstallerPackageNodes, this, feature);
                    // Features that are disabled, or whose package is not marked installable, are
                    // greyed at creation.
                    if (!featureTreeNode.Enabled || this.Package.CanBeInstalled != true)
                    {
                        featureTreeNode.ForeColor = SystemColors.ControlDark;
                    }

                    // The package recomputes its own state whenever a feature node changes.
                    featureTreeNode.ParentStateChanged += this.ChildStateChangedHandler;

                    // Hidden features are still created and wired to events, but they are not in
                    // Nodes, so the SelectionState getter and colouring do not see them.
                    if (feature.Visible)
                    {
                        this.Nodes.Add(featureTreeNode);
                    }
                }
            }
            else
            {
                // handle to linked packages
                foreach (IPackage linkedPackage in this.Package.LinkedChildPackages)
                {
                    // search the linked package
                    foreach (TreeNodeExt childTreeNode in allInstallerPackageNodes)
                    {
                        TreeNodeInstallerPackage installerPackageChildTreeNode = childTreeNode as TreeNodeInstallerPackage;
                        if (installerPackageChildTreeNode != null)
                        {
                            IPackage childTreeNodePackage = childTreeNode.Tag as IPackage;
                            // Packages are matched by ID. Only the first matching node registers
                            // this package as a reference, because of the break.
                            if (childTreeNodePackage != null && childTreeNodePackage.ID.Equals(linkedPackage.ID))
                            {
                                installerPackageChildTreeNode.RegisterReferenceNotify(this);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes this node listen to childNode's reference changes and counts childNode as
        /// unselected until it reports otherwise.
        /// </summary>
        public void RegisterReferenceNotify(TreeNodeExt childNode)
        {
            childNode.ReferenceStateChanged += this.ReferenceStateChangedHandler;
            this.referenceCounter[childNode] = ESelectionState.eNOT_SELECTED;
        }

        /// <summary>
        /// Called when a node that depends on this package changes selection; the sender is that
        /// dependent node.
        /// </summary>
        protected void ReferenceStateChangedHandler(object sender, EventArgs e)
        {
            TreeNodeExt node = sender as TreeNodeExt;
            if (node != null)
            {
                bool resetDoNotNotifyObject = false;
                // This handler owns DoNotNotifyObject only if no change is already in progress,
                // and clears it at the end only in that case.
                if (this.DoNotNotifyObject == null)
                {
                    resetDoNotNotifyObject = true;
                    this.DoNotNotifyObject = sender;
                }

                if (node.Tag is IPackage)
                {
                    if ((node.Tag as IPackage).UserSelection == ESelectionState.eNOT_SELECTED)
                    {
                        // The counter and selection are updated only when this handler started the
                        // chain. Calls that arrive in the middle of another node's change leave
                        // them as they are.
                        if (sender.Equals(this.DoNotNotifyObject))
                        {
                            this.referenceCounter[node] = ESelectionState.eNOT_SELECTED;
                        }
                    }
                    else
                    {
                        if (sender.Equals(this.DoNotNotifyObject))
                        {
                            this.referenceCounter[node] = ESelectionState.eSELECTED;
                        }
                    }

                    // Any selected entry makes the package selected. For example, {self:
                    // eNOT_SELECTED, feature: eSELECTED} gives eSELECTED.
                    ESelectionState newSelectionState = ESelectionState.eNOT_SELECTED;
                    foreach (ESelectionState selectionState in this.referenceCounter.Values)
                    {
                        if (selectionState != ESelectionState.eNOT_SELECTED)
                        {
                            newSelectionState = ESelectionState.eSELECTED;
                            break;
                        }
                    }

                    if (sender.Equals(this.DoNotNotifyObject))
                    {
                        this.SelectionState = newSelectionState;
                    }

                    // The colour is refreshed on every call, because a change in references can
                    // change Enabled.
                    if (!this.Enabled)
                    {
                        this.ForeColor = SystemColors.ControlDark;
                    }
                    else
                    {
                        this.ForeColor = SystemColors.WindowText;
                    }
                }

                if (resetDoNotNotifyObject)
                {
                    this.DoNotNotifyObject = null;
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                bool parentEnabled = base.Enabled;

                // check if all references are valid, must be accomplished for enabling selection of a COM
                bool referneceEnabled = true;
                foreach (KeyValuePair<TreeNodeExt, ESelectionState> referenceItem in this.referenceCounter)
                {
                    // The node's own entry is skipped, so only other selected dependents lock the
                    // package.
                    if (referenceItem.Value != ESelectionState.eNOT_SELECTED && !this.Equals(referenceItem.Key))
                    {
                        referneceEnabled = false;
                        break;
                    }
                }

                // The node is enabled only if it is not mandatory, no other dependent is selected,
                // and CanBeInstalled is not false.
                return parentEnabled && referneceEnabled && (this.Tag as IInstallerPackage).CanBeInstalled != false;
            }
        }
    }

    /// <summary>
    /// Extension of the TreeNode control for ComponentPackageFeatures
    /// </summary>
    internal class TreeNodePackageFeature : TreeNodeExt
    {
        /// <summary>
        /// Builds this feature and its subfeatures recursively. Links that point to a package that
        /// cannot be installed block the feature; links to installable packages register this
        /// feature as a dependent of that package.
        /// </summary>
        public TreeNodePackageFeature(List<TreeNodeExt> allInstallerPackages, TreeNodeExt parentNode, IPackageFeature package)
        {
            this.Name = package.DisplayName;
            this.Text = package.DisplayName;
            this.Tag = package;

            // hook up to my parent
            parentNode.ChildStateChanged += this.ParentStateChangedHandler;
            PackageFeature packageFeature = this.Package as PackageFeature; // get package feature cast

            // check if link ids can be linked, if any is missing disable this package selection.
            foreach (string linkID in package.LinkIDs)
            {
                // look up ID
                foreach (TreeNodeExt childInstallerNode in allInstallerPackages)
                {
                    TreeNodeInstallerPackage childInstallerPackageNode = childInstallerNode as TreeNodeInstallerPackage;
                    IPackage childPackage = childInstallerPackageNode?.Tag as IPackage;
                    if (childPackage != null && childPackage.ID.Equals(linkID))
                    {
                        InstallerPackage linkedPackage = childInstallerPackageNode.Tag as InstallerPackage;

                        // The feature copies the package's blocker messages and is marked not
                        // installable, and the link search stops there.
                        if (!linkedPackage.CanBeInstalled)
                        {
                            // not all blocker messages are added to the package feature blocker message, so we need to add them manually.
                            packageFeature.BlockerMessages.AddRange(linkedPackage.BlockerCheckManager.BlockerMessages);

                            packageFeature.CanBeInstalled = false;
                            break;
                        }
                        else
                        {
                            // register reference handling
                            childInstallerPackageNode.RegisterReferenceNotify(this);
                            // Only the first node with a matching ID is used for each link ID.
                            break;
                        }
                    }
                }
            }

            // append subfeatures as child nodes
            foreach (IPackageFeature feature in package.SubFeatures)
            {
                TreeNodeExt featureTreeNode = new TreeNodePackageFeature(allInstallerPackages, this, feature);
                if (!featureTreeNode.Enabled)
                {
                    featureTreeNode.ForeColor = SystemColors.ControlDark;
                }

                PackageFeature subPackageFeature = featureTreeNode.Tag as PackageFeature;
                // A mandatory subfeature that cannot be installed blocks this feature and passes
                // up its messages. It is not wired to ChildStateChangedHandler, so its changes
                // never drive this node.
                if (!feature.CanBeInstalled && feature.InstallationImportanceMandatory)
                {
                    featureTreeNode.ForeColor = SystemColors.ControlDark;

                    // Improve visibility on why the parent feature is blocked and can't be selected. Add all sub feature blocker messages (way down to the last sub feature)
                    packageFeature.CanBeInstalled = false;
                    packageFeature.BlockerMessages.AddRange(subPackageFeature.BlockerMessages);
                }
                else
                {
                    featureTreeNode.ParentStateChanged += this.ChildStateChangedHandler;
                }

                if (feature.Visible)
                {
                    this.Nodes.Add(featureTreeNode);
                }
            }

            // Runs last, after this feature's blocking state and blocker messages have been
            // settled by the loops above.
            InternalComponentsTreeBase.AddNodeNameAddOns(package, this);
        }

        internal IPackageFeature Package
        {
            get
            {
                return this.Tag as IPackageFeature;
            }
        }

        public override bool Enabled
        {
            get
            {
                // A blocked feature is disabled even when it is not mandatory; otherwise the base
                // rule applies (enabled unless mandatory).
                if (this.Package.CanBeInstalled != true)
                {
                    return false;
                }

                return base.Enabled;
            }
        }
    }
}
