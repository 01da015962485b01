/*
 * Runs the install, uninstall, repair or modify work on a background worker while showing
 * progress: a bar, a rotating status label and a tree of packages. Initialize builds the tree,
 * loads the localized texts, locks the cursor and window control box, subscribes to the static
 * InstallationProgressMonitor events and starts the worker. The worker hands this page to the
 * Installer, and monitor events update the bar, the label, the selected node and the checked
 * nodes. Any call from another thread is marshalled to the UI thread first. On completion the page
 * records any error, sets the bar, waits about two seconds, restores the cursor and control box,
 * and raises NextPageEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.WizardPages;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Installation progress page class.
    /// </summary>
    internal class InstallationProgressPage : InternalComponentsTreeBase, IWizardPage
    {
        /// <summary>
        /// Raised only from ThreadWorker_RunWorkerCompleted, after the cursor and control box are
        /// restored, so the wizard moves on once the work has ended.
        /// </summary>
        public override event EventHandler NextPageEvent;

        /// <summary>
        /// The locale active at construction; NotifyFailedPackageExecution switches back to it so
        /// failure messages use the page's language.
        /// </summary>
        private readonly ELocale pageLocale;

        /// <summary>
        /// Five rotating label texts for normal progress, filled in Initialize; the fourth text
        /// appears twice, so it fills two of every five turns.
        /// </summary>
        private List<string> localTimerMessages;

        /// <summary>
        /// The same five-slot rotation as localTimerMessages, used instead while
        /// GlobalVariables.RollBack is set.
        /// </summary>
        private List<string> localTimerMessagesForRollback;

        /// <summary>
        /// One-shot permit for the tree's BeforeCheck handler: it must be set to true just before
        /// each programmatic check, or the check is cancelled.
        /// </summary>
        private bool allowCheck;

        /// <summary>
        /// Label text for normal progress, restored by UpdateStatus when not rolling back.
        /// </summary>
        private string statusText = string.Empty;

        /// <summary>
        /// Label text shown by UpdateStatus while rolling back.
        /// </summary>
        private string rollbackStatusText = string.Empty;

        /// <summary>
        /// The delegate types below let each public update method re-invoke itself on the UI thread
        /// through BeginInvoke.
        /// </summary>
        public delegate void SafeUpdateStatusDelegate(string text);

        public delegate void SafeUpdateProgessDelegate(int value);

        public delegate void SafeUpdateTreeDelegate(IInstallerPackage package);

        public delegate void SafeSelectNode(IInstallerPackage package);

        public delegate void RestoreCursorAndSystemMenuDelegate();

        /// <summary>
        /// Initializes the new instance of the <see cref="InstallationProgressPage"/> class.
        /// </summary>
        public InstallationProgressPage()
        {
            this.InitializeComponent();

            this.TreeViewComponentsBase = this.treeViewComponents;
            this.LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(InstallationProgressPage));
            this.pageLocale = this.LocaleManager.CurrentLocale;
        }

        /// <summary>
        /// Gets the headline text base.
        /// </summary>
        /// <value>
        /// The headline text base.
        /// </value>
        protected override string MainHeadlineText
        {
            get
            {
                string idString;

                // A resumed setup takes priority over the operation mode, e.g. a resumed Repair
                // reads "MainHeadlineResumeRepair.Text".
                if (this.GlobalVariables.HasSetupResumed)
                {
                    idString = string.Format(CultureInfo.CurrentCulture, "MainHeadlineResume{0}.Text", InstallationProgressPage.GetModeText());
                    return this.GetLocalisedString(idString);
                }

                switch (this.GlobalVariables.OperationMode)
                {
                    case EOperationMode.Install:
                        idString = "MainHeadlineProgressInstall.Text";
                        break;

                    case EOperationMode.Uninstall:
                        idString = "MainHeadlineProgressUnInstall.Text";
                        break;

                    case EOperationMode.Maintenance:
                        // In maintenance the headline follows the chosen action, and any action
                        // other than Repair or Modify falls back to the generic maintenance text.
                        switch (this.GlobalVariables.MaintenanceModeAction)
                        {
                            case EMaintenanceModeAction.Repair:
                                idString = "MainHeadlineProgressRepair.Text";
                                break;

                            case EMaintenanceModeAction.Modify:
                                idString = "MainHeadlineProgressModify.Text";
                                break;

                            default:
                                idString = "MainHeadlineProgressMaintenance.Text";
                                break;
                        }

                        break;

                    default:
                        // The base text is passed through GetLocalisedString as an id; if the
                        // lookup throws, the trimmed text itself is returned.
                        idString = base.MainHeadlineText;
                        break;
                }

                return this.GetLocalisedString(idString);
            }
        }

        /// <summary>
        /// Gets the sub headline text.
        /// </summary>
        /// <value>
        /// The sub headline text.
        /// </value>
        protected override string SubHeadlineText
        {
            get
            {
                string idString;
                // Same mode and action choice as MainHeadlineText, but without the resume case.
                switch (this.GlobalVariables.OperationMode)
                {
                    case EOperationMode.Install:
                        idString = "SubHeadlineProgressInstall.Text";
                        break;

                    case EOperationMode.Uninstall:
                        idString = "SubHeadlineProgressUnInstall.Text";
                        break;

                    case EOperationMode.Maintenance:
                        switch (this.GlobalVariables.MaintenanceModeAction)
                        {
                            case EMaintenanceModeAction.Repair:
                                idString = "SubHeadlineProgressRepair.Text";
                                break;

                            case EMaintenanceModeAction.Modify:
                                idString = "SubHeadlineProgressModify.Text";
                                break;

                            default:
                                idString = "SubHeadlineProgressMaintenance.Text";
                                break;
                        }

                        break;
                    default:
                        idString = base.MainHeadlineText;
                        break;
                }

                return this.GetLocalisedString(idString);
            }
        }

        /// <summary>
        /// Builds a resource id from plural, mode and result parts. Success in Install gives
        /// "ComponentsInstall.Text". A failed Uninstall gives "ComponentUninstallFailed.Text". A
        /// failed Repair while GlobalErrorCode is 65565 gives "ComponentRepairInterrupted.Text".
        /// </summary>
        internal static string GetComponentTextId(bool isSuccessful)
        {
            string resultFragment = string.Empty;
            string pluralFragment = string.Empty;
            // Only the success form gets the plural "s"; failure forms name a single component and
            // take a result suffix.
            if (!isSuccessful)
            {
                if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 65565)
                {
                    resultFragment = "Interrupted";
                }
                else
                {
                    resultFragment = "Failed";
                }
            }
            else
            {
                pluralFragment = "s";
            }

            string modeFragment = GetModeText();
            return string.Format(CultureInfo.CurrentCulture, "Component{0}{1}{2}.Text", pluralFragment, modeFragment, resultFragment);
        }

        /// <summary>
        /// Gets the the mode text. For Maintenance: Repair, Maintenance or Modify
        /// </summary>
        /// <returns>The mode text.</returns>
        private static string GetModeText()
        {
            string modeFragment = BootstrapperLogic.Instance.GlobalVariables.OperationMode.ToString();
            // Maintenance with action None keeps "Maintenance"; any other action replaces the mode
            // name, e.g. "Modify".
            if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance && BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
            {
                modeFragment = BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction.ToString();
            }

            return modeFragment;
        }

        /// <summary>
        /// Gets the locale manager ID of the update string.
        /// </summary>
        /// <value>
        /// The locale manager ID of the update string.
        /// </value>
        private string StatusTextId
        {
            get
            {
                string modeFragment = this.GlobalVariables.OperationMode.ToString();
                if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance && this.GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
                {
                    modeFragment = this.GlobalVariables.MaintenanceModeAction.ToString();
                }

                // Yields ids such as "StatusInstall.Text" or "StatusRepair.Text", using the same
                // mode rule as GetModeText.
                return string.Format(CultureInfo.CurrentCulture, "Status{0}.Text", modeFragment);
            }
        }

        /// <summary>
        /// Gets the container page settings.
        /// </summary>
        /// <value>
        /// The container page settings.
        /// </value>
        public ContainerPageSettings ContainerPageSettings
        {
            get
            {
                // A new settings object on each read; every navigation button is disabled so the
                // user can't leave the page while work runs.
                return new ContainerPageSettings
                {
                    ButtonNextFunction = EButtonFunction.Install,
                    EnableNextPageButton = false,
                    EnablePreviousPageButton = false,
                    EnableCancelButton = false
                };
            }
        }

        /// <summary>
        /// Initializes the content of this instance.
        /// </summary>
        public override void Initialize()
        {
            // The component label starts with the success wording; failure wording is only built
            // later by NotifyFailedPackageExecution.
            this.lblComponents.Text = this.LocaleManager.GetBestTranslation(InstallationProgressPage.GetComponentTextId(true));

            this.InactiveColor = SystemColors.ControlText;
            this.treeViewComponents.BackColor = SystemColors.Control;

            // Checkboxes are turned off before the tree is built; checked states are still set
            // later, as completion marks, through CheckNode and allowCheck.
            this.TreeViewComponentsBase.CheckBoxes = false;
            this.BuildTree(false);

            // Only for install mode check the already installed components,
            // all other components are done automatically by the configuration dependency settings.
            EOperationMode operationMode = this.GlobalVariables.OperationMode;
            if (operationMode == EOperationMode.Install)
            {
                this.CheckAlreadyInstalledNodes();
            }

            string modeFragment = operationMode.ToString();
            // Unlike GetModeText, the maintenance action name is used even when it is None, so
            // Repair gives ids like "RepairProgressMessage1.Text".
            if (operationMode == EOperationMode.Maintenance)
            {
                modeFragment = this.InternalGlobalVariables.MaintenanceModeAction.ToString();
            }

            this.statusText = this.LocaleManager.GetBestTranslation(modeFragment + "ProgressMessage4.Text");
            this.lblUninstallProgressMessage.Text = this.statusText;

            this.rollbackStatusText = this.LocaleManager.GetBestTranslation("RollbackProgressMessage4.Text");

            // UpdateProgressMessage in the base page formats entries 0 to 2 with the package name
            // and shows entries 3 and 4 as they are. It cycles at most once per 900 ms.
            this.localTimerMessages = new List<string>
                                          {
                                              this.LocaleManager.GetBestTranslation(modeFragment + "ProgressMessage1.Text"),
                                              this.LocaleManager.GetBestTranslation(modeFragment + "ProgressMessage2.Text"),
                                              this.LocaleManager.GetBestTranslation(modeFragment + "ProgressMessage3.Text"),
                                              this.LocaleManager.GetBestTranslation(modeFragment + "ProgressMessage4.Text"),
                                              this.LocaleManager.GetBestTranslation(modeFragment + "ProgressMessage4.Text")
                                          };

            this.localTimerMessagesForRollback = new List<string>
                                                     {
                                                         this.LocaleManager.GetBestTranslation("RollbackProgressMessage1.Text"),
                                                         this.LocaleManager.GetBestTranslation("RollbackProgressMessage2.Text"),
                                                         this.LocaleManager.GetBestTranslation("RollbackProgressMessage3.Text"),
                                                         this.LocaleManager.GetBestTranslation("RollbackProgressMessage4.Text"),
                                                         this.LocaleManager.GetBestTranslation("RollbackProgressMessage4.Text")
                                                     };

            // The wait cursor and disabled control box stay until RestoreCursorAndSystemMenu runs
            // from the completion handler.
            this.Cursor = Cursors.WaitCursor;
            SetupForm.Instance.EnableControlBox(false);

            // Each handler is removed before it is added, so calling Initialize again doesn't make
            // these static events call this page twice.
            InstallationProgressMonitor.NextPackageScheduledEvent -= this.InstallationProgressMonitor_NextPackageScheduledEvent;
            InstallationProgressMonitor.NextPackageScheduledEvent += this.InstallationProgressMonitor_NextPackageScheduledEvent;
            InstallationProgressMonitor.UpdatePackageInfoEvent -= this.InstallationProgressMonitor_UpdatePackageInfoEvent;
            InstallationProgressMonitor.UpdatePackageInfoEvent += this.InstallationProgressMonitor_UpdatePackageInfoEvent;

            // Must come last, because the worker depends on the handlers and texts prepared above;
            // RunWorkerAsync throws if the worker is still busy.
            this.threadWorker.RunWorkerAsync();
        }

        private void CheckAlreadyInstalledNodes()
        {
            foreach (TreeNode treeNode in this.treeViewComponents.Nodes)
            {
                // Each top-level tag is cast to InstallerPackage, so a tag of another type throws
                // here; only top-level nodes are checked.
                if (((InstallerPackage)treeNode.Tag).AvailabilityTest)
                {
                    // Set right before each check so TreeViewComponents_BeforeCheck lets it
                    // through and then clears the permit.
                    this.allowCheck = true;
                    treeNode.Checked = true;
                }
            }
        }

        /// <summary>
        /// Saves the current content of this instance.
        /// </summary>
        public override void Apply()
        {
            // Dummy implementation. To be overwritten by derivates.
        }

        /// <summary>
        /// Updates the status text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void UpdateStatus(string text)
        {
            if (this.InvokeRequired)
            {
                SafeUpdateStatusDelegate d = this.UpdateStatus;
                this.BeginInvoke(d, new object[] { text });
            }
            else
            {
                // The label shows the prepared status or rollback text, chosen by the RollBack
                // flag when the call reaches the UI thread.
                this.lblUninstallProgressMessage.Text = this.GlobalVariables.RollBack ? this.rollbackStatusText : this.statusText;
            }
        }

        /// <summary>
        /// Updates the status text.
        /// </summary>
        /// <param name="package">The the component package.</param>
        public void UpdateStatus(IInstallerPackage package)
        {
            this.UpdateStatus(package.DisplayNameWithVersionLabel);
        }

        /// <summary>
        /// Runs on the worker thread. Each branch stores the installer's result in GlobalErrorCode.
        /// Maintenance with an action other than Repair or Modify calls no installer method and
        /// leaves the code unchanged.
        /// </summary>
        private void ThreadWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
#pragma warning disable S4492 // Executed by a separate worker thread only.
            // Cleared first so the completion handler and NotifyFailedPackageExecution only add
            // messages from this run.
            this.BootstrapperConfiguration.FailureMessages.Clear();

            InstallationProgressMonitor.ProgressEvent += new EventHandler<ProgressEventArgs>(InstallationProgressMonitor_ProgressEvent);

            Installer installer = Installer.Instance;
            // Gives the installer this page so it can call the public update and notify methods
            // during processing.
            installer.ProgressPage = this;

            if (this.GlobalVariables.OperationMode == EOperationMode.Install)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = installer.ProcessPackageTree(this.BootstrapperConfiguration);
            }
            else if (EOperationMode.Uninstall == this.GlobalVariables.OperationMode)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = installer.UninstallPackages(this.BootstrapperConfiguration);
            }
            else if (EOperationMode.Maintenance == this.GlobalVariables.OperationMode && EMaintenanceModeAction.Repair == this.GlobalVariables.MaintenanceModeAction)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = installer.ProcessPackageTree(this.BootstrapperConfiguration);
            }
            else if (EOperationMode.Maintenance == this.GlobalVariables.OperationMode && EMaintenanceModeAction.Modify == this.GlobalVariables.MaintenanceModeAction)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = installer.ProcessPackageTree(this.BootstrapperConfiguration);
            }
#pragma warning restore S4492
        }

        /// <summary>
        /// Notifies the failed package execution.
        /// </summary>
        /// <param name="bootstrapperConfiguration">The bootstraper configuration. Error information will be added to the instance.</param>
        /// <param name="package">The package that failed.</param>
        /// <param name="ret">The msi process result code.</param>
        public void NotifyFailedPackageExecution(IBootstrapperConfiguration bootstrapperConfiguration, IInstallerPackage package, int ret)
        {
            // Failure texts are looked up in the language the page was built with, whatever locale
            // is current at this point.
            this.LocaleManager.SwitchLanguage(this.pageLocale);

            if (ret == 65565)
            {
                // A reboot is needed
                string failureMessage = this.LocaleManager.GetBestTranslation(string.Format(CultureInfo.InvariantCulture, "RestartNeededFor{0}.Text", InstallationProgressPage.GetModeText()));
                bootstrapperConfiguration.FailureMessages.Add(failureMessage);
            }
            else
            {
                // The failure format string gets the package label as {0} and the result code as
                // {1}.
                bootstrapperConfiguration.FailureMessages.Add(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        this.LocaleManager.GetBestTranslation(InstallationProgressPage.GetComponentTextId(false)),
                        package.DisplayNameWithVersionLabel,
                        ret));
            }

            // The translated error-code text is added as a second message only when the
            // translation isn't null or empty.
            string errorCodeText = MSIErrorCodeHandler.TranslateErrorCode(ret);
            if (!string.IsNullOrEmpty(errorCodeText))
            {
                bootstrapperConfiguration.FailureMessages.Add(errorCodeText);
            }
        }

        /// <summary>
        /// Updates the tree with the installation state information.
        /// </summary>
        /// <param name="package">The the component package.</param>
        public void UpdateTree(IInstallerPackage package)
        {
            if (this.InvokeRequired)
            {
#pragma warning disable SA1009 // Work-Around to avoid ambiguity between System.Delegate on MethodInvoker.
                SafeUpdateTreeDelegate method = new SafeUpdateTreeDelegate(this.UpdateTree);
                this.BeginInvoke(method, new object[] { package });
#pragma warning restore SA1009
            }
            else
            {
                // Starts at the tree roots; UpdateNodes recurses from there.
                this.UpdateNodes(package, this.treeViewComponents.Nodes);
            }
        }

        /// <summary>
        /// Updates the nodes.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="nodes">The nodes.</param>
        private void UpdateNodes(IInstallerPackage package, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Structural nodes are grouping nodes: their children are updated first, and then
                // the node itself is checked only if every child is checked. A group with no
                // children counts as all checked.
                if (node.Tag is StructuralPackage)
                {
                    this.UpdateNodes(package, node.Nodes);
                    bool allChecked = true;
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        if (!childNode.Checked)
                        {
                            allChecked = false;
                            break;
                        }
                    }

                    if (allChecked)
                    {
                        this.CheckNode(node);
                    }
                }
                else if (node.Tag == package)
                {
                    this.CheckNode(node);
                    // When a package node is marked, its whole subtree is checked too, walked
                    // depth-first with an explicit stack rather than recursion.
                    Stack<TreeNode> stackCheck = new Stack<TreeNode>(node.Nodes.Count);
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        stackCheck.Push(childNode);
                    }

                    while (stackCheck.Count > 0)
                    {
                        TreeNode childNode = stackCheck.Pop();
                        this.CheckNode(childNode);
                        foreach (TreeNode grandChildNode in childNode.Nodes)
                        {
                            stackCheck.Push(grandChildNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the specified node and all of its sub nodes.
        /// </summary>
        /// <param name="node">The node.</param>
        private void CheckNode(TreeNode node)
        {
            // Grants the single check permit that TreeViewComponents_BeforeCheck needs, then
            // passes the node to TreeViewExt.CheckNode.
            this.allowCheck = true;
            TreeViewExt.CheckNode(node);
        }

        private void InstallationProgressMonitor_ProgressEvent(object sender, ProgressEventArgs e)
        {
            if (e == null)
            {
                // No progress event.
                return;
            }

            // The percent is passed unchanged to UpdateProgess, which clamps it to the bar's
            // range, whose Maximum is 1000.
            this.UpdateProgess(e.Percent);

            // The label only rotates while the monitor has a package in process; the rollback or
            // normal message list is picked per event.
            if (InstallationProgressMonitor.PackageBeingProcessed != null)
            {
                this.UpdateProgressMessage(InstallationProgressMonitor.PackageBeingProcessed.DisplayNameWithVersionLabel, this.lblUninstallProgressMessage, this.GlobalVariables.OperationMode, this.GlobalVariables.RollBack ? this.localTimerMessagesForRollback : this.localTimerMessages);
            }

            this.Invalidate();
        }

        private void InstallationProgressMonitor_UpdatePackageInfoEvent(object sender, PackageEventArgs e)
        {
            if (e?.Package == null)
            {
                // No package in event.
                return;
            }

            // May run on any thread; UpdateTree marshals to the UI thread.
            this.UpdateTree(e.Package);
        }

        private void InstallationProgressMonitor_NextPackageScheduledEvent(object sender, PackageEventArgs e)
        {
            if (e?.Package == null)
            {
                // No package in event.
                return;
            }

            // Updates the label and then selects the package's node in the tree; both calls
            // marshal to the UI thread themselves.
            this.UpdateStatus(e.Package);
            this.ScheduleNextPackage(e.Package);
        }

        /// <summary>
        /// Selects the node.
        /// </summary>
        /// <param name="package">The package.</param>
        public void SelectNode(IInstallerPackage package)
        {
            if (this.InvokeRequired)
            {
#pragma warning disable SA1009 // Work-Around to avoid ambiguity between System.Delegate on MethodInvoker.
                SafeSelectNode method = new SafeSelectNode(this.SelectNode);
                this.BeginInvoke(method, new object[] { package });
#pragma warning restore SA1009
            }
            else
            {
                this.SelectCurrentNode(package, this.treeViewComponents.Nodes);
            }
        }

        /// <summary>
        /// Selects the current node.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="nodes">The nodes.</param>
        private void SelectCurrentNode(IInstallerPackage package, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is StructuralPackage)
                {
                    // Structural nodes are searched but never selected; if several nodes hold the
                    // same package, the last one found stays selected.
                    this.SelectCurrentNode(package, node.Nodes);
                }
                else if (node.Tag == package)
                {
                    this.treeViewComponents.SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// Schedules the next package.
        /// </summary>
        /// <param name="package">The the component package.</param>
        public void ScheduleNextPackage(IInstallerPackage package)
        {
            this.SelectNode(package);
        }

        public void UpdateProgess(int value)
        {
            if (this.InvokeRequired)
            {
                // Unlike the other update methods, this one uses Invoke, so the calling thread
                // waits until the bar has been set.
                this.Invoke(new Action<int>(this.UpdateProgess), new object[] { value });
            }
            else
            {
                // Clamps to the range. With Minimum 0 and Maximum 1000: 1200 gives 1000, 450 gives
                // 450, and 0 or -5 give 0.
                if (value >= this.barProgress.Maximum)
                {
                    this.barProgress.Value = this.barProgress.Maximum;
                }
                else if (value > this.barProgress.Minimum && value < this.barProgress.Maximum)
                {
                    this.barProgress.Value = value;
                }
                else
                {
                    this.barProgress.Value = this.barProgress.Minimum;
                }

                // Refresh and Update repaint the bar at once, so it moves visibly even while
                // messages are pumped slowly.
                this.barProgress.Refresh();
                this.barProgress.Update();
            }
        }

        /// <summary>
        /// Runs once the background work has ended. During rollback or when the work threw, the
        /// bar is reset to its minimum; otherwise it is filled.
        /// </summary>
        private void ThreadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error; it overrides the installer's
            // code with UnknownError and adds its message to the failures.
            if (e.Error != null)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                this.BootstrapperConfiguration.FailureMessages.Add(e.Error.Message);
            }

            // A rollback or an error resets the bar to empty; a normal end fills it.
            this.UpdateProgess(this.GlobalVariables.RollBack || e.Error != null ? this.barProgress.Minimum : this.barProgress.Maximum);

            // 20 rounds of DoEvents plus a 99 ms sleep, about two seconds, keep the window
            // responsive while the final state stays visible before the page changes.
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(99);
            }

            this.RestoreCursorAndSystemMenu();

            // Raised last, after the error code, the failure messages and the UI state are final
            // for the next page to read.
            this.NextPageEvent?.Invoke(this, EventArgs.Empty);
        }

        private void TreeViewComponents_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Any check without a permit is cancelled, which includes user clicks; an allowed
            // check uses up the permit.
            if (!this.allowCheck)
            {
                e.Cancel = true;
            }
            else
            {
                this.allowCheck = false;
            }
        }

        public void RestoreCursorAndSystemMenu()
        {
            if (this.InvokeRequired)
            {
                RestoreCursorAndSystemMenuDelegate method = this.RestoreCursorAndSystemMenu;
                // Uses BeginInvoke, so a call from another thread returns before the cursor is
                // reset.
                this.BeginInvoke(method);
            }
            else
            {
                // Undoes the wait cursor and disabled control box set in Initialize.
                this.Cursor = Cursors.Default;
                SetupForm.Instance.EnableControlBox(true);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components is the designer container created in InitializeComponent; it is disposed
            // before the base control.
            if (disposing && this.components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallationProgressPage));
            this.threadWorker = new BackgroundWorker();
            this.barProgress = new ProgressBar();
            this.lblComponents = new Label();
            this.lblUninstallProgressMessage = new Label();
            this.panel1 = new Panel();
            this.treeViewComponents = new TreeViewExt();
            this.panel2 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();

            // this.threadWorker
            this.threadWorker.WorkerReportsProgress = true;
            this.threadWorker.DoWork += new DoWorkEventHandler(this.ThreadWorker_DoWork);
            this.threadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ThreadWorker_RunWorkerCompleted);

            // this.barProgress
            resources.ApplyResources(this.barProgress, "barProgress");
            this.barProgress.Maximum = 1000;
            this.barProgress.Name = "barProgress";

            // this.lblComponents
            resources.ApplyResources(this.lblComponents, "lblComponents");
            this.lblComponents.Name = "lblComponents";

            // this.lblUninstallProgressMessage
            resources.ApplyResources(this.lblUninstallProgressMessage, "lblUninstallProgressMessage");
            this.lblUninstallProgressMessage.Name = "lblUninstallProgressMessage";

            // panel1
            this.panel1.Controls.Add(this.treeViewComponents);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";

            // treeViewComponents
            this.treeViewComponents.CheckBoxes = true;
            resources.ApplyResources(this.treeViewComponents, "treeViewComponents");
            this.treeViewComponents.Name = "treeViewComponents";
            this.treeViewComponents.ShowLines = false;
            this.treeViewComponents.BeforeCheck += new TreeViewCancelEventHandler(this.TreeViewComponents_BeforeCheck);

            // panel2
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.lblUninstallProgressMessage);
            this.panel2.Controls.Add(this.lblComponents);
            this.panel2.Controls.Add(this.barProgress);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";

            // InstallationProgressPage
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel2);
            this.Name = "InstallationProgressPage";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Designer-created controls; barProgress gets Maximum 1000, and threadWorker is wired to
        /// the DoWork and completion handlers in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label lblComponents;
        private ProgressBar barProgress;
        private BackgroundWorker threadWorker;
        private Label lblUninstallProgressMessage;
        private Panel panel1;
        private TreeViewExt treeViewComponents;
        private Panel panel2;
    }
}
