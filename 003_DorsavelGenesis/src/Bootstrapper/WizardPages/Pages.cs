/*
 * Wizard pages of the setup, built on Windows Forms. Each page lays out its controls in its
 * constructor, fills them from the shared global variables in Initialize, and writes the user's
 * choice back in Apply, so later pages and the run itself read what earlier pages stored. CanSkip
 * lets the container pass over a page that does not apply, judged mostly from OperationMode and
 * MaintenanceModeAction, which the maintenance page sets. ContainerPageSettings returns a new
 * object on every read, so a page that raises its change event makes the container pick up the
 * current button states.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.WizardPages;

    // Wizard pages that BootstrapperLogic.CreateWizardPages creates; each shows its texts from NLS/Main and
    // applies its choice to the global variables.

    /// <summary>Base of the pages in this file: a page with the standard buttons.</summary>
    public class SimpleWizardPage : InternalBasePage, IWizardPage
    {
        /// <summary>
        /// Each derived page passes its own type, so every page class gets its own locale manager.
        /// </summary>
        protected SimpleWizardPage(Type resourceType)
        {
            LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(resourceType);
        }

        public virtual event EventHandler ContainerPageChangeEvent;

        public virtual event EventHandler NextPageEvent;

        /// <summary>
        /// All defaults. Because a new instance is built on every read, changing the returned
        /// object has no lasting effect; pages override the property to disable buttons instead.
        /// </summary>
        public virtual ContainerPageSettings ContainerPageSettings => new ContainerPageSettings();

        /// <summary>
        /// The null-conditional call does nothing while no handler is attached, so raising before
        /// the container subscribes is harmless.
        /// </summary>
        protected void RaiseContainerPageChange()
        {
            ContainerPageChangeEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseNextPage()
        {
            NextPageEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Uses the fixed left margin of 24 and width of 700 shared by the other controls here. It
        /// returns the label so a caller can shift it (the maintenance page sets Left to 60) or
        /// keep it for text set later.
        /// </summary>
        protected Label AddLabel(string name, string text, int top, int height)
        {
            var label = new Label { Name = name, Text = text, Location = new Point(24, top), Size = new Size(700, height) };
            Controls.Add(label);
            return label;
        }
    }

    /// <summary>Maintenance mode: modify, repair or remove the installed product.</summary>
    public class MaintenanceModeSelectionPage : SimpleWizardPage
    {
        /// <summary>
        /// The three buttons share one parent, so auto-check keeps at most one of them checked.
        /// </summary>
        private readonly RadioButton radioModify = new RadioButton { Name = "radioModify" };
        private readonly RadioButton radioRepair = new RadioButton { Name = "radioRepair" };
        private readonly RadioButton radioUninstall = new RadioButton { Name = "radioUninstall" };

        public MaintenanceModeSelectionPage() : base(typeof(MaintenanceModeSelectionPage))
        {
            AddLabel("labelSelection", GetLocalisedString("LabelMaintenanceSelection.Text"), 16, 40);
            // A spacing of 64 leaves room for the description labels at tops 90 and 154 under
            // Modify and Repair; Uninstall has none.
            radioModify.SetBounds(40, 64, 300, 24);
            radioRepair.SetBounds(40, 128, 300, 24);
            radioUninstall.SetBounds(40, 192, 300, 24);
            radioModify.Text = GetLocalisedString("ModifyRadioButton.Text");
            radioRepair.Text = GetLocalisedString("RepairRadioButton.Text");
            radioUninstall.Text = GetLocalisedString("UninstallRadioButton.Text");
            Controls.AddRange(new Control[] { radioModify, radioRepair, radioUninstall });
            AddLabel("labelModify", GetLocalisedString("LabelModifyDescription.Text"), 90, 34).Left = 60;
            AddLabel("labelRepair", GetLocalisedString("LabelRepairDescription.Text"), 154, 34).Left = 60;
            // Default state until Initialize restores a stored choice.
            radioModify.Checked = true;
        }

        protected override string MainHeadlineText => GetLocalisedString("MainHeadlineMaintenanceMode.Text");

        protected override string SubHeadlineText => GetLocalisedString("SubHeadlineMaintenanceMode.Text");

        public override ContainerPageSettings ContainerPageSettings => new ContainerPageSettings { EnablePreviousPageButton = false };

        public override void Initialize()
        {
            // Restores the stored choice: a Repair action checks Repair, an Uninstall mode checks
            // Uninstall, and anything else checks Modify. If both conditions hold, the Uninstall
            // line runs last and auto-check leaves only it checked.
            radioModify.Checked = GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.Repair && GlobalVariables.OperationMode != EOperationMode.Uninstall;
            radioRepair.Checked = GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair;
            radioUninstall.Checked = GlobalVariables.OperationMode == EOperationMode.Uninstall;
        }

        public override void Apply()
        {
            // Sets both fields, because later pages test either one (the complete page tests
            // OperationMode first, the source page tests the action).
            if (radioUninstall.Checked)
            {
                GlobalVariables.OperationMode = EOperationMode.Uninstall;
                GlobalVariables.MaintenanceModeAction = EMaintenanceModeAction.Uninstall;
                return;
            }

            GlobalVariables.OperationMode = EOperationMode.Maintenance;
            // Modify is the fallback whenever Repair is not checked.
            GlobalVariables.MaintenanceModeAction = radioRepair.Checked ? EMaintenanceModeAction.Repair : EMaintenanceModeAction.Modify;
        }
    }

    /// <summary>Lists packages that must be removed before this setup can install (uninstall-needed checks).</summary>
    public class UninstallNeededPage : SimpleWizardPage
    {
        private readonly ListBox listPackages = new ListBox { Name = "listPackages" };

        public UninstallNeededPage() : base(typeof(UninstallNeededPage))
        {
            AddLabel("labelComponents", GetLocalisedString("UninstallNeededComponentsToUninstall.Text"), 16, 24);
            listPackages.SetBounds(24, 44, 700, 200);
            Controls.Add(listPackages);
        }

        protected override string MainHeadlineText => GetLocalisedString("UninstallNeededMainHeadline.Text");

        protected override string SubHeadlineText => GetLocalisedString("UninstallNeededSubHeadline.Text");

        /// <summary>
        /// Shown only during an install when at least one package needs uninstalling. Initialize
        /// fills the list with that same filter, so the page never appears with an empty list.
        /// </summary>
        public override bool CanSkip => GlobalVariables.OperationMode != EOperationMode.Install
            || !BootstrapperConfiguration.Packages.Any(package => package.UninstallationNeeded);

        public override void Initialize()
        {
            // Clearing first keeps a repeated Initialize from adding duplicate entries. The page
            // has no Apply, so it only informs the user.
            listPackages.Items.Clear();
            foreach (var package in BootstrapperConfiguration.Packages.Where(package => package.UninstallationNeeded))
            {
                listPackages.Items.Add(package.DisplayNameWithVersionLabel);
            }
        }
    }

    /// <summary>The packages and features to install (or keep when modifying).</summary>
    internal class ComponentSelectionPage : InternalComponentsTreeBase, IWizardPage
    {
        private readonly TreeViewExt treeViewComponents = new TreeViewExt { Name = "treeViewComponents", CheckBoxes = true };

        public ComponentSelectionPage()
        {
            LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(ComponentSelectionPage));
            treeViewComponents.SetBounds(24, 16, 700, 330);
            Controls.Add(treeViewComponents);
            TreeViewComponentsBase = treeViewComponents;
            // Code-driven check changes arrive with TreeViewAction.Unknown and are ignored, so
            // building the tree does not rewrite selection states. A user click sets Installed
            // when the node becomes checked and NotInstalled when it is cleared; nodes that are
            // not TreeNodeExt are left alone.
            treeViewComponents.AfterCheck += (sender, e) =>
            {
                if (e.Action != TreeViewAction.Unknown && e.Node is TreeNodeExt node)
                {
                    node.SelectionState = e.Node.Checked ? ESelectionState.Installed : ESelectionState.NotInstalled;
                }
            };
        }

        public event EventHandler ContainerPageChangeEvent;

        public event EventHandler NextPageEvent;

        /// <summary>
        /// Maintenance runs get the modify texts; every other mode gets the install texts.
        /// </summary>
        protected override string MainHeadlineText => GetLocalisedString(GlobalVariables.OperationMode == EOperationMode.Maintenance ? "MainHeadlineComponentsModify.Text" : "MainHeadlineComponentsInstall.Text");

        protected override string SubHeadlineText => GetLocalisedString(GlobalVariables.OperationMode == EOperationMode.Maintenance ? "SubHeadlineComponentsModify.Text" : "SubHeadlineComponentsInstall.Text");

        public ContainerPageSettings ContainerPageSettings => new ContainerPageSettings();

        protected override bool ShowProcessedPackagesOnly => false;

        /// <summary>
        /// Skipped when uninstalling, when repairing in maintenance, or when no package has a
        /// changeable selection. It is shown for a maintenance modify, or for an install with at
        /// least one changeable package.
        /// </summary>
        public override bool CanSkip => GlobalVariables.OperationMode == EOperationMode.Uninstall
            || (GlobalVariables.OperationMode == EOperationMode.Maintenance && GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair)
            || ((BootstrapperLogic)BootstrapperLogic.Instance).NumberOfPackagesSelectionChangeable() == 0;

        public override void Initialize()
        {
            // Set before BuildTree runs in this call.
            InactiveColor = SystemColors.GrayText;
            BuildTree(false);
        }
    }

    /// <summary>Asks for the installation source when a repair or modify runs without it.</summary>
    internal class SelectSourcePathPage : SimpleWizardPage, IValidateWizardPage
    {
        private readonly TextBox textSourcePath = new TextBox { Name = "textSourcePath" };
        private readonly Label labelError;

        public SelectSourcePathPage() : base(typeof(SelectSourcePathPage))
        {
            AddLabel("labelDescription", GetLocalisedString("SourcePathDescription.Text"), 16, 40);
            AddLabel("labelSourcePath", GetLocalisedString("SourcePath.Text"), 64, 20);
            textSourcePath.SetBounds(24, 88, 700, 24);
            Controls.Add(textSourcePath);
            // Stays empty until ValidateContent fails.
            labelError = AddLabel("labelError", string.Empty, 120, 40);
            labelError.ForeColor = Color.Red;
        }

        protected override string MainHeadlineText => GetLocalisedString("MainHeadlineSourcePath.Text");

        protected override string SubHeadlineText => GetLocalisedString("SubHeadlineSourcePath.Text");

        /// <summary>
        /// Shown only when no source path is known yet, the run is not an uninstall, and the action
        /// is Modify. Once Apply accepts a path, IsSourcePath stays true and the page is skipped
        /// afterwards.
        /// </summary>
        public override bool CanSkip => InternalGlobalVariables.IsSourcePath
            || GlobalVariables.OperationMode == EOperationMode.Uninstall
            || GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.Modify;

        /// <summary>
        /// Checks the typed path against the configured packages. On failure it shows the localised
        /// error in the red label and returns false.
        /// </summary>
        public bool ValidateContent()
        {
            if (SourcePathValidator.ValidateSourcePath(textSourcePath.Text, BootstrapperConfiguration.Packages))
            {
                return true;
            }

            labelError.Text = GetLocalisedString("WrongSourcePath.Text");
            return false;
        }

        public override void Apply()
        {
            // Validates again on its own, so an invalid path leaves IsSourcePath and
            // ApplicationStartupPath unchanged.
            if (SourcePathValidator.ValidateSourcePath(textSourcePath.Text, BootstrapperConfiguration.Packages))
            {
                InternalGlobalVariables.IsSourcePath = true;
                GlobalVariables.ApplicationStartupPath = textSourcePath.Text;
            }
        }
    }

    /// <summary>The safety hints the user must accept before installing.</summary>
    public class SafetyHintsPage : SimpleWizardPage
    {
        private readonly TextBox textHints = new TextBox { Name = "textHints", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly CheckBox cbAccept = new CheckBox { Name = "cbAccept" };

        public SafetyHintsPage() : base(typeof(SafetyHintsPage))
        {
            textHints.SetBounds(24, 16, 700, 290);
            cbAccept.SetBounds(24, 316, 700, 24);
            cbAccept.Text = GetLocalisedString("AcceptSafetyHints.Text");
            // Every toggle makes the container re-read ContainerPageSettings, whose Next button
            // follows the box.
            cbAccept.CheckedChanged += (sender, e) => RaiseContainerPageChange();
            Controls.Add(textHints);
            Controls.Add(cbAccept);
        }

        protected override string MainHeadlineText => GetLocalisedString("MainHeadlineSafetyHints.Text");

        protected override string SubHeadlineText => GetLocalisedString("SubHeadlineSafetyHints.Text");

        public override ContainerPageSettings ContainerPageSettings => new ContainerPageSettings { EnableNextPageButton = cbAccept.Checked };

        public override void Initialize()
        {
            // Takes the entry for the current locale, falling back to the first entry; an empty
            // list yields null. For example, a locale with no entry shows the first file.
            var file = GlobalVariables.SafetyHints.FirstOrDefault(hint => hint.LanguageID == LocaleManager.CurrentLocale)
                ?? GlobalVariables.SafetyHints.FirstOrDefault();
            // When there is no entry or its file does not exist, the page shows the localised
            // missing-file text instead. Files are read with the platform's default encoding.
            textHints.Text = file != null && File.Exists(file.Source)
                ? File.ReadAllText(file.Source, Encoding.Default)
                : GetLocalisedString("SafetyHintsFileMissing.Text");
            // Restores the stored acceptance. This fires CheckedChanged only when the value
            // actually changes.
            cbAccept.Checked = InternalGlobalVariables.SafetyHintsAccepted;
        }

        public override void Apply()
        {
            InternalGlobalVariables.SafetyHintsAccepted = cbAccept.Checked;
        }
    }

    /// <summary>The installation directory of a package (optional page of a package's WizardPage entry).</summary>
    public class InstallationPathPage : OptionalPage, IWizardPage
    {
        private readonly TextBox textPath = new TextBox { Name = "textPath" };

        public InstallationPathPage()
        {
            LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(InstallationPathPage));
            textPath.SetBounds(24, 40, 700, 24);
            Controls.Add(textPath);
        }

        public event EventHandler ContainerPageChangeEvent;

        public event EventHandler NextPageEvent;

        protected override string MainHeadlineText => GetLocalisedString("MainHeadlineInstallPath.Text");

        protected override string SubHeadlineText => GetLocalisedString("SubHeadlineInstallPath.Text");

        public ContainerPageSettings ContainerPageSettings => new ContainerPageSettings();

        public override bool IsMandatoryPage => true;

        public override void Initialize()
        {
            // A null path is shown as an empty box.
            textPath.Text = InternalGlobalVariables.InstallationPath ?? string.Empty;
        }

        public override void Apply()
        {
            // Stored without any validation, so an empty box stores an empty string. When the page
            // belongs to a package, the same text also goes into that package's INSTALLDIR
            // variable.
            InternalGlobalVariables.InstallationPath = textPath.Text;
            if (Package != null)
            {
                Package.PackageVariables["INSTALLDIR"] = textPath.Text;
            }
        }
    }

    /// <summary>The last page: result of the run.</summary>
    public class InstallationCompletePage : SimpleWizardPage
    {
        private readonly Label labelResult;

        public InstallationCompletePage() : base(typeof(InstallationCompletePage))
        {
            labelResult = AddLabel("labelResult", string.Empty, 16, 200);
        }

        /// <summary>
        /// Key fragment for the run: Uninstall gives "UnInstall" with a capital I, a maintenance
        /// Repair gives "Repair", any other maintenance action gives "Modify", and every other mode
        /// gives "Install".
        /// </summary>
        private string Mode
        {
            get
            {
                if (GlobalVariables.OperationMode == EOperationMode.Uninstall)
                {
                    return "UnInstall";
                }

                if (GlobalVariables.OperationMode == EOperationMode.Maintenance)
                {
                    return GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair ? "Repair" : "Modify";
                }

                return "Install";
            }
        }

        protected override string MainHeadlineText => GetLocalisedString("MainHeadlineComplete" + Mode + ".Text");

        /// <summary>
        /// On success the key is SubHeadlineComplete plus Mode. On failure "UnInstall" becomes
        /// "Uninstall" and "Interrupted" is appended, so a failed uninstall reads
        /// SubHeadlineCompleteUninstallInterrupted.Text. Argument {0} is the product name and {1}
        /// the installation folder. The appended separator ends the folder with one, for example
        /// C:\Apps\Tool becomes C:\Apps\Tool\.
        /// </summary>
        protected override string SubHeadlineText => string.Format(
            System.Globalization.CultureInfo.CurrentCulture,
            GetLocalisedString("SubHeadlineComplete" + (GlobalVariables.GlobalErrorCode == ErrorCode.OK ? Mode : Mode.Replace("UnInstall", "Uninstall") + "Interrupted") + ".Text"),
            GlobalVariables.ProductName,
            // The full path of the installation folder: Program Files by default, which Mono leaves empty (the root then).
            Path.GetFullPath(InternalGlobalVariables.InstallationPath + Path.DirectorySeparatorChar));

        /// <summary>
        /// The result page disables both Back and Cancel.
        /// </summary>
        public override ContainerPageSettings ContainerPageSettings => new ContainerPageSettings { EnablePreviousPageButton = false, EnableCancelButton = false };

        public override void Initialize()
        {
            // Keys here always use "Uninstall", for example UninstallFailed.Text. On failure the
            // text gets the translated error code and then each failure message on its own line.
            string mode = Mode == "UnInstall" ? "Uninstall" : Mode;
            labelResult.Text = GlobalVariables.GlobalErrorCode == ErrorCode.OK
                ? string.Format(System.Globalization.CultureInfo.CurrentCulture, GetLocalisedString(mode + "Successful.Text"), GlobalVariables.ProductName)
                : string.Format(System.Globalization.CultureInfo.CurrentCulture, GetLocalisedString(mode + "Failed.Text"), GlobalVariables.ProductName, ErrorCode.TranslateErrorCode(GlobalVariables.GlobalErrorCode))
                  + Environment.NewLine + string.Join(Environment.NewLine, BootstrapperConfiguration.FailureMessages);
        }
    }

    /// <summary>/help: the command line switches of the setup.</summary>
    public class HelpPage : SimpleWizardPage
    {
        /// <summary>
        /// Fixed text, not localised. It uses CRLF breaks, and the continuation lines are indented
        /// to start under the first switch.
        /// </summary>
        internal const string HelpText =
            "Setup.exe [/silent | /verysilent] [/uninstall] [/Repair] [/Package:<ID>[,...]] [/DefaultSettings:<file>]\r\n" +
            "          [/EULAAccepted] [/SafetyHintsAccepted] [/BETADisclaimerAccepted] [/SetupLanguage:<en-us|de|fr|ja|zh-Hans>]\r\n" +
            "          [/LogLevel:<Debug|Info|Warning|Error>] [/AllowRestart | /NoRestart | /NoAutoResume] [/RestartDelayTime:<s>]\r\n" +
            "          [/UninstallPreviousVersion] [/AllowSecondInstance] [/SkipChecksum] [/SkipOSCheck]\r\n" +
            "          [/WaitForPendingRestart] [/WaitForInstallationInProgress] [/DryRun] [/help | /?]";

        /// <summary>
        /// Turning word wrap off and showing both scroll bars keeps each line of switches whole.
        /// </summary>
        private readonly TextBox textHelp = new TextBox { Name = "textHelp", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public HelpPage() : base(typeof(HelpPage))
        {
            textHelp.SetBounds(24, 16, 700, 330);
            textHelp.Text = HelpText;
            Controls.Add(textHelp);
        }

        protected override string MainHeadlineText => GetLocalisedString("HelpHeadline.Text");

        protected override string SubHeadlineText => GetLocalisedString("HelpSubHeadline.Text");

        /// <summary>
        /// Back and Next are both disabled, so the help page leads nowhere.
        /// </summary>
        public override ContainerPageSettings ContainerPageSettings => new ContainerPageSettings { EnablePreviousPageButton = false, EnableNextPageButton = false };
    }
}
