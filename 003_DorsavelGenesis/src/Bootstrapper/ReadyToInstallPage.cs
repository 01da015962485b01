namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using DORSAVEL.GENESIS.Bootstrapper.Checks;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// This class handles the "Ready to Install" <see cref="Interfaces.IWizardPage"/>, which displays software components (so called
    /// Packages) to be installed or uninstalled (a.k.a. "Ready to Install" or "Ready to Uninstall" page). It also
    /// accounts for the <see cref="GlobalVariables"/>.OperationMode, which can be
    /// either Install or Uninstall. In the latter case, the page displays software components to be uninstall, in the other
    /// case it displays software components to be installed.
    /// </summary>
    internal class ReadyToInstallPage : InternalComponentsTreeBase, IWizardPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.Label lblComponents;
        private WizardPages.RequiredDiskSpace requiredDiskSpace;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox mTextBoxBlockerMessage;
        private System.Windows.Forms.TextBox mTextBoxDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private WizardPages.TreeViewExt treeViewComponents;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadyToInstallPage"/> class.
        /// </summary>
        public ReadyToInstallPage()
        {
            this.InitializeComponent();

            // The base class builds and styles the tree through TreeViewComponentsBase, so it is
            // pointed at the designer tree here, after InitializeComponent has created it and
            // before Initialize calls BuildTree.
            this.TreeViewComponentsBase = this.treeViewComponents;

            this.LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(ReadyToInstallPage));
        }

        /// <summary>
        /// Gets the translated main headline, depending on the <see cref="GlobalVariables"/>.OperationMode, which
        /// should be displayed by the application's title bar and the GUI depending on the current operation.
        /// </summary>
        protected override string MainHeadlineText
        {
            get
            {
                string textId;
                // Install and Uninstall each have their own text ID. Maintenance is split by
                // MaintenanceModeAction, and any action other than Repair or Modify gets the
                // generic maintenance text. Any other mode falls back to the base headline.
                if (this.GlobalVariables.OperationMode == EOperationMode.Install)
                {
                    textId = "MainHeadlineReadyToInstall.Text";
                }
                else if (this.GlobalVariables.OperationMode == EOperationMode.Uninstall)
                {
                    textId = "MainHeadlineReadyToUnInstall.Text";
                }
                else if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance)
                {
                    if (this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair)
                    {
                        textId = "MainHeadlineReadyToRepair.Text";
                    }
                    else if (this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify)
                    {
                        textId = "MainHeadlineReadyToModify.Text";
                    }
                    else
                    {
                        textId = "MainHeadlineReadyToMaintenance.Text";
                    }
                }
                else
                {
                    // The base value goes through GetLocalisedString just like the IDs above.
                    textId = base.MainHeadlineText;
                }

                return this.GetLocalisedString(textId);
            }
        }

        /// <summary>
        /// Gets the translated sub headline, depending on the <see cref="GlobalVariables"/>.OperationMode, which
        /// should be displayed by the application's title bar and the GUI depending on the current operation.
        /// </summary>
        protected override string SubHeadlineText
        {
            get
            {
                string textId;
                if (this.GlobalVariables.OperationMode == EOperationMode.Install)
                {
                    textId = "SubHeadlineReadyToInstall.Text";
                }
                else if (this.GlobalVariables.OperationMode == EOperationMode.Uninstall)
                {
                    textId = "SubHeadlineReadyToUnInstall.Text";
                }
                else if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance)
                {
                    if (this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair)
                    {
                        textId = "SubHeadlineReadyToRepair.Text";
                    }
                    else if (this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify)
                    {
                        textId = "SubHeadlineReadyToModify.Text";
                    }
                    else
                    {
                        textId = "SubHeadlineReadyToMaintenance.Text";
                    }
                }
                else
                {
                    textId = base.MainHeadlineText;
                }

                return this.GetLocalisedString(textId);
            }
        }

        /// <summary>
        /// Gets the <see cref="GlobalVariables"/>.OperationMode specific defaultLanguageText for the components label, to be shown
        /// right above the <see cref="TreeViewComponentsBase"/>.
        /// </summary>
        private string ComponentProcessingTextId
        {
            get
            {
                // The enum member name becomes part of the ID. Install gives
                // "ComponentsInstall.Text". Maintenance with Repair gives "ComponentsRepair.Text".
                // Maintenance with action None keeps "ComponentsMaintenance.Text".
                string operationMode = this.GlobalVariables.OperationMode.ToString();

                if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance
                    && this.GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
                {
                    operationMode = this.GlobalVariables.MaintenanceModeAction.ToString();
                }

                return string.Format(CultureInfo.CurrentCulture, "Components{0}.Text", operationMode);
            }
        }

        /// <summary>
        /// Gets ContainerPageSettings
        /// </summary>
        public ContainerPageSettings ContainerPageSettings
        {
            get
            {
                // The disk space check runs on every read of this property, but only in Install or
                // Maintenance Modify. These are the same modes in which Initialize shows the
                // required disk space panel.
                if (this.GlobalVariables.OperationMode == EOperationMode.Install
                    || (this.GlobalVariables.OperationMode == EOperationMode.Maintenance
                        && this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify))
                {
                    new DiskSpaceCheck().Execute();
                }

                // Each read returns a new instance. Next proceeds straight to installation instead
                // of moving to a further page.
                return new ContainerPageSettings
                {
                    ButtonNextFunction = EButtonFunction.ProceedToInstallation,
                    EnableNextPageButton = true,
                    EnablePreviousPageButton = true,
                    EnableProceedToInstallationPageButton = false,
                };
            }
        }

        /// <summary>
        /// Initializes the <see cref="TreeView"/> with the packages retrieved from the
        /// <see cref="BootstrapperLogic.CollectPackages"/> method.
        /// </summary>
        public override void Initialize()
        {
            this.lblComponents.Text = this.LocaleManager.GetBestTranslation(this.ComponentProcessingTextId);
            this.InactiveColor = SystemColors.ControlText;

            // The tree is display-only on this page. Check boxes are switched off here although
            // the designer turns them on, and this happens before BuildTree fills the tree.
            this.TreeViewComponentsBase.BackColor = SystemColors.Control;
            this.TreeViewComponentsBase.CheckBoxes = false;
            this.BuildTree(true);

            // Initialize attaches this handler again on every call. Because the handler only
            // cancels, extra subscriptions do not change the outcome.
            this.treeViewComponents.BeforeCheck += this.TreeViewComponents_BeforeCheck;

            if (this.GlobalVariables.OperationMode == EOperationMode.Install
                || (this.GlobalVariables.OperationMode == EOperationMode.Maintenance
                    && this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify))
            {
                // Disk space is shown only when something is being added to the disk.
                this.requiredDiskSpace.Initialize();
                this.requiredDiskSpace.UpdateRequiredDiskspace();
            }
            else
            {
                // Uninstall, Repair and other maintenance actions need no space figure, so the
                // panel is hidden and the components are drawn greyed out.
                this.requiredDiskSpace.Visible = false;

                // in unInstall-Mode all controls are inactive
                this.InactiveColor = SystemColors.ControlDark;
                // Only the top-level nodes and the direct children of ThirdPartyNode are greyed.
                // Deeper nodes and the children of other groups keep their colour.
                foreach (TreeNode node in this.treeViewComponents.Nodes)
                {
                    node.ForeColor = this.InactiveColor;
                }

                foreach (TreeNode sub in this.ThirdPartyNode.Nodes)
                {
                    sub.ForeColor = this.InactiveColor;
                }

                // In these modes an empty third-party group is removed so no empty heading is
                // shown. Install mode keeps the group even when it is empty.
                if (this.ThirdPartyNode.Nodes.Count == 0)
                {
                    this.treeViewComponents.Nodes.Remove(this.ThirdPartyNode);
                }
            }
        }

        /// <summary>
        /// Checks the <see cref="ReadyToInstallPage"/> <see cref="TreeView"/> prior to checking the <see cref="TreeNode"/>.
        /// Checking is always cancelled, the displayed components cannot be checked or unchecked here.
        /// </summary>
        /// <param name="sender">[Own(Ownership.Lent)] Commonly used argument, which is not being used here.</param>
        /// <param name="e">[Placed(Placement.In,State.Default,Ownership.Lent)] The event argument.</param>
        private void TreeViewComponents_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Any change to a check state, by the user or by code, is cancelled, so the selection
            // made on earlier pages cannot be altered here.
            e.Cancel = true;
        }

        /// <summary>
        /// Gets the translated text for the main headline, depending on the <see cref="GlobalVariables"/>.OperationMode.
        /// </summary>
        /// <returns>Translated main headline text.</returns>
        [SuppressMessage("Gendarme.Rules.Design", "ConsiderConvertingMethodToPropertyRule", Justification = "implements external API, which is not supposed to change")]
        public string GetMainHeadline()
        {
            return this.MainHeadlineText;
        }

        /// <summary>
        /// Gets the translated text for the sub headline, depending on the <see cref="GlobalVariables"/>.OperationMode.
        /// </summary>
        /// <returns>Translated sub headline text</returns>
        [SuppressMessage("Gendarme.Rules.Design", "ConsiderConvertingMethodToPropertyRule", Justification = "implements external API, which is not supposed to change")]
        public string GetSubHeadline()
        {
            return this.SubHeadlineText;
        }

        /// <summary>
        /// This could be used to pass values from the page to the <see cref="BootstrapperLogic"/> logic.
        /// </summary>
        public override void Apply()
        {
            // Leaving the page empties the tree. It stays empty until Initialize rebuilds it with
            // BuildTree.
            this.treeViewComponents.Nodes.Clear();
        }

        /// <summary>
        /// Checks if this page can be skipped in case the setup has resumed
        /// </summary>
        /// <returns>True if setup has resumed, false otherwise</returns>
        public override bool CanSkip
        {
            get
            {
                // A resumed setup skips this page and logs that it did so. Otherwise the base
                // class decides.
                if (this.GlobalVariables.HasSetupResumed)
                {
                    LogWriter.WriteLogInfo("Skipping Ready To Install page in Resume");
                    return true;
                }

                return base.CanSkip;
            }
        }

        private void TreeViewComponents_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes whose Tag is not an IPackage, such as group nodes, leave the previous
            // description in the box.
            if (e.Node.Tag is IPackage package)
            {
                this.mTextBoxDescription.Text = package.Description;
            }
        }

        private void ReadyToInstallPage_Load(object sender, EventArgs e)
        {
            this.label3.Text = this.LocaleManager.GetBestTranslation("Details.Text");
            // Row 0 holds the 16-pixel "Details" caption and row 1 gives the description all
            // remaining height. Row 2, which holds the blocker message, is set to zero height so
            // that message is not visible.
            this.tableLayoutPanel1.RowStyles[0] = new RowStyle(SizeType.Absolute, 16f);
            this.tableLayoutPanel1.RowStyles[1] = new RowStyle(SizeType.Percent, 100f);
            this.tableLayoutPanel1.RowStyles[2] = new RowStyle(SizeType.Absolute, 0f);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadyToInstallPage));
            this.lblComponents = new System.Windows.Forms.Label();
            this.requiredDiskSpace = new DORSAVEL.GENESIS.Bootstrapper.WizardPages.RequiredDiskSpace();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mTextBoxBlockerMessage = new System.Windows.Forms.TextBox();
            this.mTextBoxDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.treeViewComponents = new DORSAVEL.GENESIS.Bootstrapper.WizardPages.TreeViewExt();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblComponents
            // 
            resources.ApplyResources(this.lblComponents, "lblComponents");
            this.lblComponents.Name = "lblComponents";
            // 
            // requiredDiskSpace
            // 
            resources.ApplyResources(this.requiredDiskSpace, "requiredDiskSpace");
            this.requiredDiskSpace.Name = "requiredDiskSpace";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.mTextBoxBlockerMessage, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.mTextBoxDescription, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // mTextBoxBlockerMessage
            // 
            resources.ApplyResources(this.mTextBoxBlockerMessage, "mTextBoxBlockerMessage");
            this.mTextBoxBlockerMessage.Name = "mTextBoxBlockerMessage";
            this.mTextBoxBlockerMessage.ReadOnly = true;
            // 
            // mTextBoxDescription
            // 
            resources.ApplyResources(this.mTextBoxDescription, "mTextBoxDescription");
            this.mTextBoxDescription.Name = "mTextBoxDescription";
            this.mTextBoxDescription.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.treeViewComponents);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // treeViewComponents
            // 
            this.treeViewComponents.CheckBoxes = true;
            resources.ApplyResources(this.treeViewComponents, "treeViewComponents");
            this.treeViewComponents.Name = "treeViewComponents";
            this.treeViewComponents.ShowLines = false;
            this.treeViewComponents.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewComponents_AfterSelect);
            // 
            // ReadyToInstallPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.requiredDiskSpace);
            this.Controls.Add(this.lblComponents);
            this.Name = "ReadyToInstallPage";
            this.Load += new System.EventHandler(this.ReadyToInstallPage_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
