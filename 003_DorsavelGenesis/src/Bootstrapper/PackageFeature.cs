/*
 * Models one installable feature of an installer package as a tree node built from the
 * bootstrapper XML configuration. Each feature holds sub-features, IDs of the packages it depends
 * on, and command lines to run before or after install and uninstall. A user selection is
 * defaulted from installed state, operation mode, mandatory importance and the default-settings
 * XML, and setting it pushes it down to sub-features and dependencies. Install, Repair,
 * PreUninstall, PostInstall and Uninstall walk the same tree recursively and run the matching
 * commands through ExecuteCommand, which resolves variables, starts a hidden process and records
 * the outcome in the shared global error code. The private IsInstallStateChanged flag, set during
 * Install or PreUninstall, decides whether after-install and after-uninstall commands run later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Logic;
using Logger = DORSAVEL.GENESIS.Logger;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public class PackageFeature : IPackageFeature
    {
        /// <summary>
        /// ExecuteCommand refuses to start a process when the global error code holds this value
        /// after variable resolution.
        /// </summary>
        private const int UnresolvedVariableErrorCode = 65541;
        private const int SuccessErrorCode = 0;
        /// <summary>
        /// ExecuteCommand writes this into the global error code whenever a command fails, and
        /// SuccessErrorCode (0) on success.
        /// </summary>
        private const int CommandExecutionFailedErrorCode = 65558;

        /// <summary>
        /// Set by an as-cast from the IInstallerPackage passed to either constructor, so it is null
        /// if a different implementation is passed; ProductInstallation and the log messages read
        /// through it.
        /// </summary>
        private InstallerPackage InstallerPackage { get; }

        /// <summary>
        /// Derived types use this constructor; it only creates empty collections and sets
        /// canBeInstalled, leaving ID, names, size and flags at their defaults for the subclass to
        /// fill in.
        /// </summary>
        protected PackageFeature(IInstallerPackage installerPackage)
        {
            this.InstallerPackage = installerPackage as InstallerPackage;
            this.LinkIDs = new List<string>();
            this.SubFeatures = new List<IPackageFeature>();
            this.ExecutableCommands = new List<IExecutableCommand>();
            this.BlockerMessages = new List<Dictionary<ELocale, String>>();
            this.canBeInstalled = true;
        }

        /// <summary>
        /// Builds this feature and, recursively, its whole sub-feature tree from the XML element;
        /// every child is given the same installer package as this feature.
        /// </summary>
        public PackageFeature(IInstallerPackage installerPackage, Dorsavel.Genesis.BootstrapperConfiguration.Feature xmlFeature)
        {
            this.ID = xmlFeature.ID;
            this.InstallerPackage = installerPackage as InstallerPackage;
            this.DisplayName = xmlFeature.displayName;
            // Only the XML value true makes the feature visible; any other value of the enum gives
            // false.
            this.Visible = xmlFeature.visible == Dorsavel.Genesis.BootstrapperConfiguration.BoolType.@true ? true : false;
            this.Size = xmlFeature.size;
            this.Description = xmlFeature.description;
            // Only the Mandatory value marks the feature mandatory; every other importance gives
            // false.
            this.InstallationImportanceMandatory = xmlFeature.InstallationImportance == Dorsavel.Genesis.BootstrapperConfiguration.InstallationImportance.Mandatory ? true : false;
            this.canBeInstalled = true;
            this.BlockerMessages = new List<Dictionary<ELocale, String>>();

            this.LinkIDs = new List<string>();
            // Dependent packages are kept only as IDs; Dependencies looks them up in the package
            // collection each time it is read.
            if (xmlFeature.DependentPackages != null)
            {
                this.LinkIDs.AddRange(xmlFeature.DependentPackages.PackageRef.Select(p => p.ID).ToList());
            }

            this.SubFeatures = new List<IPackageFeature>();
            if (xmlFeature.Features != null)
            {
                foreach (Dorsavel.Genesis.BootstrapperConfiguration.Feature subFeature in xmlFeature.Features.Items)
                {
                    SubFeatures.Add(new PackageFeature(this.InstallerPackage, subFeature));
                }
            }

            // Commands go into one list in a fixed order: before-install, after-install,
            // before-uninstall, after-uninstall. Later methods filter this list by command type,
            // so within each type the XML order is kept.
            List<IExecutableCommand> exceCommands = new List<IExecutableCommand>();
            if (xmlFeature.ExecuteBeforeInstall != null)
            {
                foreach (Dorsavel.Genesis.BootstrapperConfiguration.CommandLineWithResultCheckComplexType execBeforeInstall in xmlFeature.ExecuteBeforeInstall)
                {
                    exceCommands.Add(new ExecutableCommands.ExecutableCommandBeforeInstall(this.InstallerPackage, execBeforeInstall));
                }
            }

            if (xmlFeature.ExecuteAfterInstall != null)
            {
                foreach (Dorsavel.Genesis.BootstrapperConfiguration.CommandLineWithResultCheckComplexType execAfterInstall in xmlFeature.ExecuteAfterInstall)
                {
                    exceCommands.Add(new ExecutableCommands.ExecutableCommandAfterInstall(this.InstallerPackage, execAfterInstall));
                }
            }

            if (xmlFeature.ExecuteBeforeUninstall != null)
            {
                foreach (Dorsavel.Genesis.BootstrapperConfiguration.CommandLineComplexType execBeforeUninstall in xmlFeature.ExecuteBeforeUninstall)
                {
                    exceCommands.Add(new ExecutableCommands.ExecutableCommandBeforeUninstall(this.InstallerPackage, execBeforeUninstall));
                }
            }

            if (xmlFeature.ExecuteAfterUninstall != null)
            {
                foreach (Dorsavel.Genesis.BootstrapperConfiguration.CommandLineComplexType execAfterUninstall in xmlFeature.ExecuteAfterUninstall)
                {
                    exceCommands.Add(new ExecutableCommands.ExecutableCommandAfterUninstall(this.InstallerPackage, execAfterUninstall));
                }
            }

            this.ExecutableCommands = exceCommands;
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification = " assembly that raises this warning is not meant to be a reusable library")]
        public List<String> LinkIDs { get; }

        private Microsoft.Deployment.WindowsInstaller.ProductInstallation ProductInstallation
        {
            get
            {
                return this.InstallerPackage.ProductInstallation;
            }
        }

        public string ID { get; internal set; }

        public bool Visible { get; internal set; }

        public Int64 Size { get; internal set; }

        public Int64 GenesisCacheSize
        {
            get
            {
                return 0;
            }
        }

        public Int64 MsiCacheSize
        {
            get
            {
                return 0;
            }
        }

        public bool InstallationImportanceMandatory { get; internal set; }

        /// <summary>
        /// Null until first read or set. The getter then caches DefaultSelection, so later changes
        /// to the inputs of the default do not change a selection that has already been read.
        /// </summary>
        private ESelectionState? userSelection;
        public virtual ESelectionState UserSelection
        {
            get
            {
                if (this.userSelection == null)
                {
                    this.userSelection = this.DefaultSelection;
                }
                return (ESelectionState)this.userSelection;
            }
            set
            {
                // While AvoidBackCoupling is true the setter ignores the value completely, neither
                // storing nor propagating it.
                if (!this.AvoidBackCoupling)
                {
                    this.userSelection = value;
                    this.PropagateUserSelection(value);
                }
            }
        }

        /// <summary>
        /// Unselecting clears every sub-feature and dependency package. Selecting only forces
        /// Selected on children that are already installed or mandatory, and leaves the rest at
        /// their own choice. Each assignment goes through the child's own setter, so the change
        /// cascades down the whole tree.
        /// </summary>
        private void PropagateUserSelection(ESelectionState newUserSelection)
        {
            foreach (IPackageFeature subFeature in this.SubFeatures)
            {
                if (newUserSelection == ESelectionState.UnSelected)
                {
                    subFeature.UserSelection = ESelectionState.UnSelected;
                }
                else
                {
                    if (subFeature.IsInstalled || subFeature.InstallationImportanceMandatory)
                    {
                        subFeature.UserSelection = ESelectionState.Selected;
                    }
                }

            }

            foreach (IInstallerPackage dependenyPackage in this.Dependencies)
            {
                if (newUserSelection == ESelectionState.UnSelected)
                {
                    dependenyPackage.UserSelection = ESelectionState.UnSelected;
                }
                else
                {
                    if (dependenyPackage.IsInstalled || dependenyPackage.InstallationImportanceMandatory)
                    {
                        dependenyPackage.UserSelection = ESelectionState.Selected;
                    }
                }
            }
        }

        public bool AvoidBackCoupling { get; set; }

        /// <summary>
        /// Decided in this order: installed gives Selected; uninstalled in Maintenance mode with
        /// the Modify action gives UnSelected; mandatory gives Selected; otherwise the first
        /// default-settings package whose feature tree contains this ID decides through
        /// SelectForTypicalInstallation; with no match the result is UnSelected.
        /// </summary>
        public virtual ESelectionState DefaultSelection
        {
            get
            {
                if (this.IsInstalled)
                {
                    return ESelectionState.Selected;
                }
                else
                {
                    //if modify mode
                    if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance && BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify)
                    {
                        return ESelectionState.UnSelected;
                    }
                    ESelectionState selectionState = ESelectionState.UnSelected;

                    if (this.InstallationImportanceMandatory)
                    {
                        selectionState = ESelectionState.Selected;
                        return selectionState;
                    }

                    Dorsavel.Genesis.BootstrapperDefaultSettings.DefaultSettings defaultSettings = ((BootstrapperConfiguration)BootstrapperLogic.Instance.BootstrapperConfiguration).DefaultSettings;
                    //This is determined from the default setting of BootstrapperConfiugration.xml
                    if (defaultSettings != null)
                    {
                        // Packages without a Features element are skipped. The loop breaks at the
                        // first package whose tree holds this ID, so the same ID in a later
                        // package is ignored.
                        foreach (Dorsavel.Genesis.BootstrapperDefaultSettings.Package package in defaultSettings.Package.Where(p => p.Features != null))
                        {
                            Dorsavel.Genesis.BootstrapperDefaultSettings.Feature defaultinstallationSelection = this.GetFeatureById(package.Features.Items, this.ID);
                            if (defaultinstallationSelection != null)
                            {
                                if (defaultinstallationSelection.SelectForTypicalInstallation == Dorsavel.Genesis.BootstrapperDefaultSettings.BoolType.@true)
                                {
                                    selectionState = ESelectionState.Selected;
                                }
                                else
                                {
                                    selectionState = ESelectionState.UnSelected;
                                }
                                break;
                            }
                        }
                    }
                    return selectionState;
                }
            }
        }

        /// <summary>
        /// Depth-first search in which each item's ID is compared before its children are searched,
        /// so a match higher in a branch wins over a deeper one. Returns null when the list is null
        /// or nothing matches.
        /// </summary>
        private Dorsavel.Genesis.BootstrapperDefaultSettings.Feature GetFeatureById(IEnumerable<Dorsavel.Genesis.BootstrapperDefaultSettings.Feature> features, string id)
        {
            if (features != null)
            {
                foreach (object feature in features)
                {
                    if (id == ((Dorsavel.Genesis.BootstrapperDefaultSettings.Feature)feature).ID)
                    {
                        return (Dorsavel.Genesis.BootstrapperDefaultSettings.Feature)feature;
                    }
                    else
                    {
                        if (((Dorsavel.Genesis.BootstrapperDefaultSettings.Feature)feature).Features != null)
                        {
                            Dorsavel.Genesis.BootstrapperDefaultSettings.Feature matchingFeature = this.GetFeatureById(((Dorsavel.Genesis.BootstrapperDefaultSettings.Feature)feature).Features.Items, id);
                            if (matchingFeature != null)
                            {
                                return matchingFeature;
                            }
                        }
                    }
                }
            }
            return null;
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification = " assembly that raises this warning is not meant to be a reusable library")]
        public List<IPackageFeature> SubFeatures { get; }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification = " assembly that raises this warning is not meant to be a reusable library")]
        public List<IExecutableCommand> ExecutableCommands { get; }

        public bool SupportsNLS { get; internal set; }

        public LocaleManager LocaleManager { get; set; }

        private string descriptionKey;
        public string Description
        {

            get
            {
                // With NLS support the stored value is a resource key translated by LocaleManager,
                // which must be set by then; without it the key itself is returned as the text.
                if (this.SupportsNLS)
                {
                    return this.LocaleManager.GetBestTranslationOrID(this.descriptionKey);
                }
                return this.descriptionKey;
            }

            private set
            {
                this.descriptionKey = value;
            }
        }

        /// <summary>
        /// Uses the same key as Description but resolves it through the default translation instead
        /// of the current language.
        /// </summary>
        public string DescriptionInEnglish
        {

            get
            {
                if (this.SupportsNLS)
                {
                    return this.LocaleManager.GetDefaultTranslationOrID(this.descriptionKey);
                }
                return this.descriptionKey;
            }

        }

        private string displayNameKey;
        public string DisplayName
        {
            get
            {
                if (this.SupportsNLS)
                {
                    return this.LocaleManager.GetBestTranslationOrID(this.displayNameKey);
                }
                return this.displayNameKey;
            }

            internal set
            {
                this.displayNameKey = value;
            }
        }

        public string DisplayNameInEnglish
        {

            get
            {
                if (this.SupportsNLS)
                {
                    return this.LocaleManager.GetDefaultTranslationOrID(this.displayNameKey);
                }
                return this.displayNameKey;
            }
        }

        internal void ProcessNLSSupport(Dorsavel.Genesis.BootstrapperConfiguration.NLSResourceDLL nlsResourceDLL, InstallerPackage package)
        {
            PackageNLSHandler.ProcessNLSSupport(this, package, nlsResourceDLL);
        }

        /// <summary>
        /// Assigning through the setter means the default also propagates to sub-features and
        /// dependencies, and it is dropped while AvoidBackCoupling is set.
        /// </summary>
        public void CalculateFeatureDefaultSelection()
        {
            this.UserSelection = this.DefaultSelection;
        }

        internal void SwitchLanguage(ELocale locale)
        {
            if (this.SupportsNLS)
            {
                this.LocaleManager.SwitchLanguage(locale);
            }
        }

        /// <summary>
        /// Set true when Install starts a fresh install of this feature, or when PreUninstall finds
        /// it installed and unselected. PostInstall and Uninstall read it to decide whether
        /// after-install and after-uninstall commands run.
        /// </summary>
        private Boolean IsInstallStateChanged { get; set; }

        /// <summary>
        /// Ensures the before-install commands for an already installed feature run at most once
        /// per object, even if Install is called repeatedly.
        /// </summary>
        private bool isSharedPackageUpgradePreInstallActionExecuted = false;
        /// <summary>
        /// An unselected feature is uninstalled only if it is installed; otherwise nothing happens
        /// and the result is true. A selected feature runs its before-install commands, either as a
        /// fresh install or once as an upgrade of an installed feature, and then installs
        /// sub-features and dependencies. The first failure returns false.
        /// </summary>
        public bool Install(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            if (this.UserSelection == ESelectionState.UnSelected)
            {
                if (this.IsInstalled)
                {
                    Boolean cmdExecuted = this.Uninstall(page);
                    return cmdExecuted;

                }
            }
            else
            {
                this.IsInstallStateChanged = false;
                // Counts as a fresh install only when the feature is not installed and the type
                // fits the origin: Typical always; Modify only for a single MSI package; Repair
                // only for a bundle; MaintenanceAdd for any origin except a single MSI package.
                // For example, a bundle with Modify does not qualify.
                if (!this.IsInstalled && (selectiveInstallType == ESelectiveInstallType.Typical ||
                        (this.InstallerPackage.InstallationOrigin == EInstallationOriginType.SingleMSIPackage && selectiveInstallType == ESelectiveInstallType.Modify) ||
                        (this.InstallerPackage.InstallationOrigin == EInstallationOriginType.Bundle && selectiveInstallType == ESelectiveInstallType.Repair) ||
                        (this.InstallerPackage.InstallationOrigin != EInstallationOriginType.SingleMSIPackage && selectiveInstallType == ESelectiveInstallType.MaintenanceAdd)))
                {
                    Logger.LogWriter.WriteLogDebug(this.InstallerPackage.DisplayName + " is not installed. So 'IsInstallStateChanged' is set to true");
                    this.IsInstallStateChanged = true;

                    // Execute the pre-install action
                    var preInstallAction = this.ExecutableCommands.OfType<ExecutableCommands.ExecutableCommandBeforeInstall>().Any(execCmd =>
                    {
                        return !this.ExecuteCommand(execCmd);
                    });
                    if (preInstallAction)
                    {
                        return false;
                    }
                }
                else if (this.IsInstalled && !this.isSharedPackageUpgradePreInstallActionExecuted && !this.InstallerPackage.AvailabilityTest)
                {
                    Logger.LogWriter.WriteLogInfo(this.InstallerPackage.DisplayName + " is installed. Running execute before install during shared package upgrade");
                    this.isSharedPackageUpgradePreInstallActionExecuted = true;
                    // Execute the pre-Installation command during shared package upgrade
                    var preInstallAction = this.ExecutableCommands.OfType<ExecutableCommands.ExecutableCommandBeforeInstall>().Any(execCmd =>
                    {
                        return !this.ExecuteCommand(execCmd);
                    });

                    if (preInstallAction)
                    {
                        return false;
                    }
                }
                Logger.LogWriter.WriteLogDebug(this.InstallerPackage.DisplayName + " is installed already. So 'IsInstallStateChanged' is set to false");

                // Sub-features are handled before dependency packages, and a failure in either
                // returns false at once.
                if (!InstallSubFeatures(page, selectiveInstallType))
                {
                    return false;
                }

                if (!InstallDependencies(page, selectiveInstallType))
                {
                    return false;
                }

            }
            return true;

        }

        /// <summary>
        /// Selected dependencies are installed, stopping at the first failure; unselected ones are
        /// uninstalled and that result is ignored.
        /// </summary>
        private bool InstallDependencies(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            foreach (IInstallerPackage dependenyPackage in this.Dependencies)
            {
                if (dependenyPackage.UserSelection != ESelectionState.UnSelected)
                {
                    if (!dependenyPackage.Install(page, selectiveInstallType))
                    {
                        return false;
                    }
                }
                else
                {
                    dependenyPackage.Uninstall(page);
                }
            }
            return true;
        }

        /// <summary>
        /// Selected sub-features are installed, stopping at the first failure; unselected ones are
        /// uninstalled and that result is ignored.
        /// </summary>
        private bool InstallSubFeatures(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            foreach (IPackageFeature subFeature in this.SubFeatures)
            {
                if (subFeature.UserSelection != ESelectionState.UnSelected)
                {
                    if (!subFeature.Install(page, selectiveInstallType))
                    {
                        return false;
                    }

                }
                else
                {
                    subFeature.Uninstall(page);
                }
            }
            return true;
        }

        /// <summary>
        /// After-install commands run only when this feature's own flag or the caller's
        /// installStateChanged is true. Each sub-feature then receives the caller's value, not this
        /// feature's flag. The first failing command or sub-feature returns false.
        /// </summary>
        public virtual bool PostInstall(Boolean installStateChanged)
        {
            foreach (IExecutableCommand execCmd in this.ExecutableCommands)
            {
                if (execCmd is ExecutableCommands.ExecutableCommandAfterInstall && (this.IsInstallStateChanged || installStateChanged))
                {
                    if (!ExecuteCommand(execCmd))
                    {
                        return false;
                    }
                }
            }

            foreach (IPackageFeature subFeature in this.SubFeatures)
            {
                if (!subFeature.PostInstall(installStateChanged))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Repairs only selected sub-features and dependencies, sub-features first. This feature
        /// runs no commands of its own, and the first failure stops the walk.
        /// </summary>
        public bool Repair(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            foreach (IPackageFeature subFeature in this.SubFeatures)
            {
                if (subFeature.UserSelection != ESelectionState.UnSelected)
                {
                    if (!subFeature.Repair(page, selectiveInstallType))
                    {
                        return false;
                    }

                }
            }

            foreach (IInstallerPackage dependencyPackage in this.Dependencies)
            {
                if (dependencyPackage.UserSelection != ESelectionState.UnSelected)
                {
                    if (!dependencyPackage.Repair(page, selectiveInstallType))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Resets the flag first, so a selected feature always leaves here with
        /// IsInstallStateChanged false. Before-uninstall commands run only for an installed,
        /// unselected feature, and their results are ignored. Sub-features are visited only when
        /// this feature is unselected.
        /// </summary>
        public virtual void PreUninstall()
        {
            this.IsInstallStateChanged = false;
            if (this.UserSelection == ESelectionState.UnSelected)
            {
                if (this.IsInstalled)
                {
                    this.IsInstallStateChanged = true;
                    foreach (IExecutableCommand execCmd in this.ExecutableCommands)
                    {
                        if (execCmd is ExecutableCommands.ExecutableCommandBeforeUninstall)
                        {
                            this.ExecuteCommand(execCmd);
                        }
                    }
                }

                foreach (IPackageFeature subFeature in this.SubFeatures)
                {
                    subFeature.PreUninstall();
                }
            }
        }

        /// <summary>
        /// Resolves variables in the path and parameters and returns false if the
        /// unresolved-variable code is found in the global error code. Otherwise it starts the
        /// process hidden, without shell execution, and waits for it. The exit code counts only
        /// when CheckForReturn is set, and then any non-zero code is a failure. Failures are
        /// logged, added to the configuration's failure messages and written to the named pipe.
        /// </summary>
        protected virtual bool ExecuteCommand(IExecutableCommand execCmd)
        {
            Logger.LogWriter.WriteLogInfo(String.Format(CultureInfo.CurrentCulture, "Executing a command:" + Environment.NewLine + "\tType: {0}" + Environment.NewLine + "\tApplication full path: {1}" + Environment.NewLine + "\tParameters: {2}", execCmd.GetType(), execCmd.ApplicationFullPath, execCmd.Parameters));

            InstallerPackageReferenceManager.Instance.CustomVariablesRequiredInUninstall(execCmd.Context);

            Logger.LogWriter.WriteLogInfo("Resolved to:");
            String applicationFullPath = BootstrapperLogic.Instance.BootstrapperConfiguration.ResolveLine(execCmd.ApplicationFullPath, execCmd.Context);
            String parameters = BootstrapperLogic.Instance.BootstrapperConfiguration.ResolveLine(execCmd.Parameters, execCmd.Context);
            Logger.LogWriter.WriteLogInfo(String.Format(CultureInfo.CurrentCulture, "Executing a command:" + Environment.NewLine + "\tType: {0}" + Environment.NewLine + "\tApplication full path: {1}" + Environment.NewLine + "\tParameters: {2}", execCmd.GetType(), applicationFullPath, parameters));

            // The check reads the shared global code, so whatever value it holds at this point
            // decides. Returning here also skips the reset of that code at the end of the method.
            if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == UnresolvedVariableErrorCode)
            {
                Logger.LogWriter.WriteLogWarning(string.Format(CultureInfo.CurrentCulture, "Unresolvable variable error code detected, fail ExecuteCommand for package '{0}'.", this.InstallerPackage.DisplayNameInEnglish));
                return false;
            }

            string message = string.Empty;
            Boolean executionSucceeded = true;

            try
            {
                Process p = new Process();
                p.StartInfo.FileName = applicationFullPath;
                p.StartInfo.Arguments = parameters;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.CreateNoWindow = true;
                if (!String.IsNullOrEmpty(execCmd.WorkingDirectory))
                {
                    p.StartInfo.WorkingDirectory = execCmd.WorkingDirectory;
                }
                p.StartInfo.UseShellExecute = false;

                p.Start();
                // Blocks without a timeout until the process exits.
                p.WaitForExit();

                if (execCmd.CheckForReturn)
                {
                    executionSucceeded = p.ExitCode == 0 ? true : false;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                message = string.Format(CultureInfo.CurrentCulture, "Execution of command '{0}' failed:\n {1}.", execCmd.GetType().Name, ex.Message);
                executionSucceeded = false;
            }
            catch (Exception ex)
            {
                message = string.Format(CultureInfo.CurrentCulture, "Execution of command '{0}' failed:\n {1}.", execCmd.GetType().Name, ex.Message);
                executionSucceeded = false;
            }

            if (!executionSucceeded)
            {
                Logger.LogWriter.WriteLogError(message);
                BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages.Add(message);
                Utilities.IPC.NamedPipe.Write(message);
                BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages.Add("See log for more details.");
            }
            // Overwrites the shared code on every completed run, so a success clears an earlier
            // failure code.
            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = executionSucceeded ? SuccessErrorCode : CommandExecutionFailedErrorCode;
            return executionSucceeded;
        }

        /// <summary>
        /// Returns true at once while the feature is still selected. Otherwise after-uninstall
        /// commands run only if IsInstallStateChanged was set, and their results are ignored. The
        /// package's dependency registrations are then dropped, and every sub-feature and every
        /// unselected dependency is uninstalled. A failure does not stop the walk; it only makes
        /// the result false.
        /// </summary>
        public bool Uninstall(IWizardPage page)
        {
            Boolean success = true;
            if (this.UserSelection != ESelectionState.UnSelected)
            {
                return true;
            }

            foreach (IExecutableCommand execCmd in this.ExecutableCommands)
            {
                if (execCmd is ExecutableCommands.ExecutableCommandAfterUninstall && this.IsInstallStateChanged)
                {
                    this.ExecuteCommand(execCmd);
                }
            }
            InstallerPackageReferenceManager.Instance.UnregisterPackageDependencies(this.InstallerPackage);

            foreach (IPackageFeature subFeature in this.SubFeatures)
            {
                if (!subFeature.Uninstall(page))
                {
                    success = false;
                }
            }

            foreach (IInstallerPackage dependencyPackage in this.Dependencies)
            {
                if (dependencyPackage.UserSelection == ESelectionState.UnSelected && !dependencyPackage.Uninstall(page))
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Does nothing for a selected feature and returns true. Otherwise it recurses into
        /// sub-features and uninstalls unselected dependency packages, trying all of them and
        /// returning false if any failed. No commands of this feature run here.
        /// </summary>
        public bool UninstallDependencies(IWizardPage page)
        {
            bool success = true;
            if (this.UserSelection == ESelectionState.UnSelected)
            {
                foreach (IPackageFeature subFeature in this.SubFeatures)
                {
                    if (!subFeature.UninstallDependencies(page))
                    {
                        success = false;
                    }
                }

                foreach (IInstallerPackage dependencyPackage in this.Dependencies)
                {
                    if (dependencyPackage.UserSelection == ESelectionState.UnSelected && !dependencyPackage.Uninstall(page))
                    {
                        success = false;
                    }
                }
            }

            return success;
        }



        /// <summary>
        /// Rebuilt from LinkIDs on every read. IDs not in the package collection are skipped, and a
        /// repeated ID yields the same package twice.
        /// </summary>
        public IList<IInstallerPackage> Dependencies
        {
            get
            {
                List<IInstallerPackage> installerPackages = new List<IInstallerPackage>();
                foreach (String packageID in this.LinkIDs)
                {
                    if (InstallerPackage.PackageCollection.ContainsKey(packageID))
                    {
                        installerPackages.Add(InstallerPackage.PackageCollection[packageID]);
                    }
                }
                return installerPackages;
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Property should never ever throw any exception")]
        public virtual bool IsInstalled
        {
            get
            {
                try
                {
                    if (this.ProductInstallation.IsInstalled)
                    {
                        return this.ProductInstallation.GetFeatureState(this.ID) == Microsoft.Deployment.WindowsInstaller.InstallState.Local;
                    }
                }
                catch (ArgumentException ae)
                {
                    // Reads the backing field rather than UserSelection, because the UserSelection
                    // getter would call DefaultSelection, which reads IsInstalled again.
                    if (this.userSelection != null && ae.Message.Equals("Feature ID not registered.", StringComparison.OrdinalIgnoreCase))
                    {
                        return this.UserSelection != ESelectionState.UnSelected;
                    }
                }
                catch
                {
                    // Catches all other exceptions; left empty on purpose.
                }
                return false;
            }
        }

        private Boolean canBeInstalled;
        public virtual Boolean CanBeInstalled
        {
            get
            {
                return canBeInstalled;
            }
            set
            {
                this.canBeInstalled = value;
            }
        }



        /// <summary>
        /// Each entry maps locales to one message's text; both constructors start the list empty.
        /// </summary>
        public List<Dictionary<ELocale, String>> BlockerMessages { get; }
    }
}
