/*
 * Models one installer package (MSI, MSP or EXE) and drives its install, repair and uninstall. One
 * of the three Initialize overloads builds it from a configuration item: it sets the basic
 * attributes, registers the package by ID in the static PackageCollection, then resolves commands,
 * reboot settings, features and checks. Selection state comes from defaults, features and linked
 * parent packages, and is pushed down to features and linked child packages. Install and Repair
 * first recurse into the child packages named in LinkIDs, then into features, then call Installer.
 * Uninstall works the other way round, handling child packages last.
 * InstallerPackageReferenceManager keeps the reference counts throughout, and failures end up in
 * the global error code.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using BootstrapperDefaultSettings = Dorsavel.Genesis.BootstrapperDefaultSettings;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.Logic;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Microsoft.Deployment.WindowsInstaller;
    using System.Collections.Specialized;
    using System.Globalization;
    using DORSAVEL.GENESIS.Logger;
    using System.Linq;
    using global::Utilities.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// This class represents the Installer Package( MSI, EXE, MSP).
    /// </summary>
    internal class InstallerPackage : BasePackage, IInstallerPackage
    {
        /// <summary>
        /// Holds the value of associated Product Installation.
        /// </summary>
        private ProductInstallation productInstallation;

        /// <summary>
        /// Holds the value of UserSelection for this InstallerPackage.
        /// </summary>
        private ESelectionState? userSelection;

        /// <summary>
        /// Hold the flag condition that decides whether the package can be installed or not.
        /// </summary>
        private bool canBeInstalled;

        /// <summary>
        /// Defines if install state has changed
        /// </summary>
        private bool _isInstallStateChanged = false;

        /// <summary>
        /// Private member holding uninstallation checks manager's object.
        /// </summary>
        private UninstallationNeededCheckManager uninstallationNeededCheckManager;

        /// <summary>
        /// Private member holding availability checks manager's  object.
        /// </summary>
        private AvailabilityCheckManager availabilityCheckManager;

        /// <summary>
        /// Private member holding blocker checks manager's  object.
        /// </summary>
        private BlockerCheckManager blockerCheckManager;

        /// <summary>
        /// Description key which shall be used to get the corresponding from a resourcedll
        /// </summary>
        private string descriptionKey;

        /// <summary>
        /// Display name key which shall be used to get the corresponding value from a resource dll
        /// </summary>
        private string displayNameKey;

        /// <summary>
        /// Collection of package collection
        /// </summary>
        private static Dictionary<string, IInstallerPackage> packageCollection;

        /// <summary>
        /// Package ID attribute
        /// </summary>
        public string ID { get; internal set; }

        /// <summary>
        /// Attribute representing the combination id
        /// </summary>
        /// <value>The combination id</value>
        public string CombinationID { get; internal set; }

        /// <summary>
        /// Package processor architecture attribute
        /// </summary>
        public EProcessorArchitecture ProcessorArchitecture { get; internal set; }

        /// <summary>
        /// Package SubFolderName attribute
        /// </summary>
        /// <value>The name of the sub folder.</value>
        public string SubFolderName { get; internal set; }

        /// <summary>
        /// Package version attribute
        /// </summary>
        public string Version { get; internal set; }

        /// <summary>
        /// Gets or sets type of the package.
        /// </summary>
        /// <value>Type of the package.</value>
        public EPackageType PType { get; internal set; }

        /// <summary>
        /// Gets or sets the type of the installer.
        /// </summary>
        public EInstallerType InstallerType { get; internal set; }

        /// <summary>
        /// Gets the List of Wizard Pages.
        /// </summary>
        /// <value>List of Wizard Pages</value>
        public List<IPackageCustomWizardPage> CustomWizardPages { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the installation of that Package is mandatory.
        /// </summary>
        /// <value>
        /// true if installation of that package is mandatory; otherwise, false.
        /// </value>
        public bool InstallationImportanceMandatory { get; internal set; }

        /// <summary>
        /// Gets the product installation.
        /// </summary>
        /// <value>The product installation.</value>
        internal ProductInstallation ProductInstallation
        {
            // Creates the ProductInstallation for MSIProductCode in the machine context on the
            // first read and returns that same object afterwards, so changing MSIProductCode later
            // does not rebuild it. EXE packages carry an empty product code, and the EXE-specific
            // paths in this class do not read this property.
            get
            {
                if (this.productInstallation == null)
                {
                    this.productInstallation = new Microsoft.Deployment.WindowsInstaller.ProductInstallation(
                        this.MSIProductCode,
                        null,
                        UserContexts.Machine);
                }

                return this.productInstallation;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is installed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is installed; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsInstalled
        {
            // Installed state comes from one of two sources. EXE packages and the three global
            // (shared) component types return the AvailabilityTest flag that
            // ExecuteAvailabilityChecks, Install and Uninstall maintain. Every other package asks
            // Windows Installer through ProductInstallation.
            get
            {
                if (this.PType == EPackageType.EXE)
                {
                    return this.AvailabilityTest;
                }

                // Shared components take their installed state from the availability checks rather
                // than from the product code, and log that decision at debug level.
                if (this.ComponentType == EComponentType.GlobalSingleton
                    || this.ComponentType == EComponentType.GlobalMultipleMajorVersions
                    || this.ComponentType == EComponentType.GlobalMultipleMajorMinorVersions)
                {
                    LogWriter.WriteLogDebug(
                        $"For Shared component '{this.DisplayNameInEnglishWithVersionLabel}' availabilitytest is taken as IsInstalled result, returning: {this.AvailabilityTest.ToString()}");
                    return this.AvailabilityTest;
                }

                // Example: an MSI package with ComponentType Local reaches this line and reports
                // whether Windows Installer knows its product code for the machine.
                return this.ProductInstallation.IsInstalled;
            }
        }

        /// <summary>
        /// Gets or sets the installtion command.
        /// </summary>
        /// <value>The installtion command.</value>
        /// <remarks>Either <see langword="null"/> if it has not been installed, or <see langword="null"/>.</remarks>
        public string InstallationCommand { get; internal set; }

        /// <summary>
        /// Gets or sets the installation command parameters.
        /// </summary>
        /// <value>The installation command parameters.</value>
        /// <remarks>Either <see langword="null"/> if it has not been installed, or <see langword="null"/>.</remarks>
        public string InstallationCommandParameters { get; internal set; }

        /// <summary>
        /// Gets or sets the uninstall command.
        /// </summary>
        /// <value>The uninstall command.</value>
        /// <remarks>Either <see langword="null"/> if it has not been installed, or <see langword="null"/>.</remarks>
        public string UninstallationCommand { get; set; }

        /// <summary>
        /// Gets or sets the uninstallation command parameters.
        /// </summary>
        /// <value>The uninstallation command parameters.</value>
        /// <remarks>Either <see langword="null"/> if it has not been installed, or <see langword="null"/>.</remarks>
        public string UninstallationCommandParameters { get; internal set; }

        /// <summary>
        /// Gets or sets the repair command.
        /// </summary>
        /// <value>The repair command.</value>
        /// <remarks>Either <see langword="null"/> if it has not been installed, or <see langword="null"/>.</remarks>
        public string RepairCommand { get; internal set; }

        /// <summary>
        /// Gets or sets the repair command parameters.
        /// </summary>
        /// <value>The repair command parameters.</value>
        /// <remarks>Either <see langword="null"/> if it has not been installed, or <see langword="null"/>.</remarks>
        public string RepairCommandParameters { get; internal set; }

        /// <summary>
        /// Gets or sets the package variables validation method.
        /// </summary>
        /// <value>The package variables validation method.</value>
        public StringDictionary PackageVariablesValidationMethod { get; internal set; }

        /// <summary>
        /// Gets or sets the availability test.
        /// </summary>
        /// <value>The availabilitytest.</value>
        public virtual bool AvailabilityTest { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether [blob installed].
        /// </summary>
        /// <value><c>true</c> if [blob installed]; otherwise, <c>false</c>.</value>
        public bool SetupBlocker { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether [uninstallation needed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [uninstallation needed]; otherwise, <c>false</c>.
        /// </value>
        public bool UninstallationNeeded { get; internal set; }

        /// <summary>
        /// Gets or sets the features of the package.
        /// </summary>
        /// <value>The features of the package.</value>
        public List<IPackageFeature> Features { get; internal set; }

        /// <summary>
        /// Gets or sets the installation origin attribute.
        /// </summary>
        /// <value>The installation origin.</value>
        public EInstallationOriginType InstallationOrigin { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance should be displayed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance should be displayed; otherwise, <c>false</c>.
        /// </value>
        public bool Visible { get; internal set; }

        /// <summary>
        /// Gets or sets the package Size attribute
        /// </summary>
        public long Size { get; internal set; }

        /// <summary>
        /// Gets the size of the genesis cache.
        /// </summary>
        /// <value>The size of the genesis cache.</value>
        public long GenesisCacheSize { get; internal set; }

        /// <summary>
        /// Gets the size of the MSI cache.
        /// </summary>
        /// <value>The size of the MSI cache.</value>
        public long MsiCacheSize { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether [show in components list].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show in components list]; otherwise, <c>false</c>.
        /// </value>
        [Obsolete("This property is obsolete, use Visible instead")]
        public bool ShowInComponentsList
        {
            // Returns Visible unchanged, so both properties always agree.
            get
            {
                return this.Visible;
            }
        }

        /// <summary>
        /// Gets or sets the user selection.
        /// </summary>
        /// <value>The user selection.</value>
        public virtual ESelectionState UserSelection
        {
            // The first read without a stored selection stores DefaultSelection and keeps it.
            // Later changes to the inputs of DefaultSelection have no effect until the setter runs
            // again.
            get
            {
                if (!this.userSelection.HasValue)
                {
                    this.userSelection = this.DefaultSelection;
                }

                return this.userSelection.Value;
            }

            set
            {
                // With AvoidBackCoupling set, the setter does nothing: neither this package's
                // selection nor its features or linked children change.
                if (this.AvoidBackCoupling)
                {
                    return;
                }

                // The new value is stored before it is propagated, so features and child packages
                // that read this package's UserSelection during propagation already see the new
                // state.
                this.userSelection = value;

                // Walk all subfeatures...
                foreach (IPackageFeature pf in this.Features)
                {
                    // Deselecting the package deselects every feature. Selecting it forces
                    // Installed only on features that are installed or mandatory, and every other
                    // feature keeps its own choice. Example: selecting the package leaves an
                    // optional, not-installed feature that was NotInstalled as NotInstalled.
                    if (value == ESelectionState.NotInstalled)
                    {
                        pf.UserSelection = ESelectionState.NotInstalled;
                    }
                    else
                    {
                        if (pf.IsInstalled || pf.InstallationImportanceMandatory)
                        {
                            pf.UserSelection = ESelectionState.Installed;
                        }
                    }
                }

                // Walk Hotfixes for present packages...
                foreach (IInstallerPackage instPack in this.LinkedChildPackages.Where(instPack => this.LinkIDs.Contains(instPack.ID) || this.LinkIDs.Contains(instPack.CombinationID)))
                {
                    // The same rule applies to linked child packages, but only to those whose ID
                    // or CombinationID appears in LinkIDs. Children in LinkedChildPackages that
                    // are not named there are untouched.
                    if (value == ESelectionState.NotInstalled)
                    {
                        instPack.UserSelection = ESelectionState.NotInstalled;
                    }
                    else
                    {
                        if (instPack.IsInstalled || instPack.InstallationImportanceMandatory)
                        {
                            instPack.UserSelection = ESelectionState.Installed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [avoid back coupling].
        /// </summary>
        /// <value><c>true</c> if [avoid back coupling]; otherwise, <c>false</c>.</value>
        public bool AvoidBackCoupling { get; set; }

        /// <summary>
        /// Gets the default selection.
        /// </summary>
        public virtual ESelectionState DefaultSelection
        {
            // The checks run in a fixed order: mandatory or installed first, then maintenance
            // repair, then the configured default settings, and finally NotInstalled.
            get
            {
                // Example: an optional package that is not installed skips this line; a mandatory
                // package returns Installed here even during a maintenance repair.
                if (this.InstallationImportanceMandatory || this.IsInstalled)
                {
                    return ESelectionState.Installed;
                }

                // Maintenance repair
                if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance
                    && BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction
                        == EMaintenanceModeAction.Repair)
                {
                    // During a maintenance repair, packages that are neither mandatory nor
                    // installed default to unselected.
                    return ESelectionState.NotInstalled;
                }

                // The configuration is cast to the concrete BootstrapperConfiguration to reach
                // DefaultSettings. When DefaultSettings is null, the loop is skipped and the
                // result is NotInstalled.
                BootstrapperDefaultSettings.DefaultSettings ds = ((BootstrapperConfiguration)BootstrapperLogic.Instance.BootstrapperConfiguration).DefaultSettings;
                if (ds != null)
                {
                    foreach (BootstrapperDefaultSettings.Package package in ds.Package)
                    {
                        // The ID comparison is ordinal and case-sensitive. An entry with this ID
                        // whose SelectForTypicalInstallation is 0 selects the package; an entry
                        // with any other value does not stop the search.
                        if (this.ID.Equals(package.ID) && package.SelectForTypicalInstallation == 0)
                        {
                            return ESelectionState.Installed;
                        }
                    }
                }

                // This is also reached when default settings exist but none of them names this
                // package.
                return ESelectionState.NotInstalled;
            }
        }

        /// <summary>
        /// Gets or sets the MSI product code.
        /// </summary>
        /// <value>The MSI product code.</value>
        public string MSIProductCode { get; internal set; }

        /// <summary>
        /// Gets or sets the MSI upgrade code.
        /// </summary>
        /// <value>The MSI upgrade code.</value>
        public string MSIUpgradeCode { get; set; }

        /// <summary>
        /// Provides Execution|install and execution|uninstall information
        /// </summary>
        public Extension[] Extensions { get; internal set; }

        /// <summary>
        /// Gets or sets the linked packages.
        /// </summary>
        /// <value>The linked packages.</value>
        public IList<IInstallerPackage> LinkedChildPackages { get; internal set; }

        /// <summary>
        /// Gets or sets the linked packages.
        /// </summary>
        /// <value>The linked packages.</value>
        public IList<IInstallerPackage> LinkedParentPackages { get; internal set; }

        /// <summary>Gets a value indicating whether this instance can be installed.</summary>
        /// <value><c>true</c> if this instance can be installed; otherwise, <c>false</c>.</value>
        public virtual bool CanBeInstalled
        {
            // The backing field starts as true in the constructor, and only internal code can
            // change it.
            get
            {
                return this.canBeInstalled;
            }

            internal set
            {
                this.canBeInstalled = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has optional features.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has optional features; otherwise, <c>false</c>.
        /// </value>
        public bool HasOptionalFeatures { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance has install extension.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has install extension; otherwise, <c>false</c>.
        /// </value>
        public bool HasInstallExtension { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance has uninstall extension.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has uninstall extension; otherwise, <c>false</c>.
        /// </value>
        public bool HasUninstallExtension { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance has repair extension.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has repair extension; otherwise, <c>false</c>.
        /// </value>
        public bool HasRepairExtension { get; internal set; }

        /// <summary>
        /// Walks every descendant through the LinkedChildPackages chain, not only those named in
        /// LinkIDs, depth first with an explicit stack. It returns true for the first descendant
        /// that needs a reboot after install, has RebootTime Immediate and has RebootRequested set.
        /// There is no visited set, so a package reachable by two paths is checked twice.
        /// </summary>
        private bool IsImmediateRebootNeededByLinkedChildPackages
        {
            get
            {
                // In Maintenance and Modify modes, a child's restart request never stops a
                // parent's installation.
                if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance ||
                    BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Modify)
                {
                    return false;
                }

                // With no children the walk is skipped and no restart is needed.
                if (this.LinkedChildPackages == null || !this.LinkedChildPackages.Any())
                {
                    return false;
                }

                // The stack starts with the direct children; their children are pushed as each one
                // is popped.
                Stack<IInstallerPackage> childPackages = new Stack<IInstallerPackage>(this.LinkedChildPackages);

                while (childPackages.Count > 0)
                {
                    IInstallerPackage child = childPackages.Pop();

                    // All three flags must hold. Example: a child with RebootTime Immediate but
                    // RebootRequested false does not count.
                    if (child.RebootNeededAfterInstall && child.RebootTime == ERebootTime.Immediate
                                                       && child.RebootRequested)
                    {
                        return true;
                    }

                    // Grandchildren are pushed only after the child itself failed the test, so a
                    // matching child ends the walk without visiting the rest.
                    if (child.LinkedChildPackages != null && child.LinkedChildPackages.Any())
                    {
                        foreach (IInstallerPackage grandChild in child.LinkedChildPackages)
                        {
                            childPackages.Push(grandChild);
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Installs the specified package.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="selectiveInstallType">Type of the selective install.</param>
        /// <returns>
        /// <see langword="true"/> if no error occur while installing this instance.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public virtual bool Install(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            // ipp is null when the page is not an InstallationProgressPage. Failure reporting then
            // either skips the page through the null-conditional calls or falls back to the error
            // log.
            InstallationProgressPage ipp = page as InstallationProgressPage;

            // Install all direct dependencies first
            if (!this.IterateDirectDependencies(page, selectiveInstallType))
            {
                // The first failing linked child stops everything: no feature of this package and
                // no Installer call runs.
                return false;
            }

            // Any stops at the first feature whose Install returns false, so later features are
            // not installed. The failure is reported with the current global error code, not a
            // code of its own.
            if (this.Features.Any(feature => !feature.Install(page, selectiveInstallType)))
            {
                ipp?.NotifyFailedPackageExecution(
                    BootstrapperLogic.Instance.BootstrapperConfiguration,
                    this,
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode);

                return false;
            }

            // A true result means this package is not part of the current selective install type.
            // Its children and features have already been processed, and it returns success
            // without calling Installer or registering references.
            if (this.DoesSatisfyInstallMode(selectiveInstallType))
            {
                return true;
            }

            // retVal changes only through post-install, an exception, or nothing at all; the final
            // result compares it with ErrorCode.OK.
            int retVal = 0;
            try
            {
                InstallerPackageReferenceManager iprm = InstallerPackageReferenceManager.Instance;

                // The package is processed only when Installer decides it should be installed, or
                // when the user's selection differs from its installed state.
                if (Installer.ShallPackageBeInstalled(this) || this.IsSelectionStateChanged)
                {
                    // Scheduling happens before the mandatory check, so the progress monitor also
                    // sees packages for which no installer call follows.
                    InstallationProgressMonitor.ScheduleNextPackage(this);

                    // When this is false, no installer call happens, but references are still
                    // registered and the progress info is still updated below.
                    if (this.IsMandatoryToInstall(iprm))
                    {
                        // IsDependentPackageRequestedRestart has already set
                        // RestartNeededImmediately and the global error code when it returns
                        // false. Install then stops before this package is installed.
                        if (!this.IsDependentPackageRequestedRestart(ipp))
                        {
                            return false;
                        }

                        // For shared MSI packages this may remove an older version first. It also
                        // sets _isInstallStateChanged, which GetResultOfPostInstall passes to each
                        // feature.
                        EUninstallPreviousVersionResult uninstallPreviousSharedResult = this.UninstallPreviousSharedVersion();

                        // Failed stops the install. Success runs the real install inside the
                        // helper. ExecutedButHigherVersionInstalled continues without an install
                        // call, but still registers the package and runs the post-install actions.
                        if (!this.HandleUninstallPreviousSharedResult(uninstallPreviousSharedResult, ipp))
                        {
                            return false;
                        }

                        // The reference is registered only after the install succeeded or was
                        // skipped because a higher version is present.
                        iprm.RegisterPackage(this);

                        // Setting AvailabilityTest makes IsInstalled report true for EXE and
                        // shared packages without running the checks again. The uninstall command
                        // is then rebuilt from the stored Uninstall data.
                        this.AvailabilityTest = true;
                        this.ReInitialiseUninstallCommand();

                        // Post-install failures yield -1. That -1 is kept through the reference
                        // steps below and makes Install return false.
                        retVal = this.GetResultOfPostInstall(ipp);
                    }

                    // Both registrations run whether or not an installer call was made. A
                    // top-level package takes a reference from the setup package, then the manager
                    // records this package's own dependencies.
                    this.RegisterPackageDependencies(iprm);
                    iprm.RegisterPackageDependencies(this);
                }

                // Progress info is updated for every package that passed the selective-type check,
                // including those that needed no installer call.
                InstallationProgressMonitor.UpdatePackageInfo(this);

                // Caches data only when this package is the setup package itself; see
                // AssureExePackagesCached.
                this.AssureExePackagesCached();

                // A successfully installed package that requests an immediate restart still makes
                // Install return false, which stops installing the remaining packages.
                if (!this.CanInitiateRestart(ipp))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Keeps any existing non-OK global error code and returns it, so Install reports
                // failure.
                retVal = HandleInstallException(e);
            }

            // Example: no exception and no post-install failure leaves retVal at 0, which is
            // compared with ErrorCode.OK.
            return retVal == ErrorCode.OK;
        }

        /// <summary>
        /// Turns the previous-version result into continue or stop. Only Success triggers the
        /// actual install call, and a failing install is reported and undone in the progress
        /// monitor.
        /// </summary>
        private bool HandleUninstallPreviousSharedResult(EUninstallPreviousVersionResult uninstallPreviousSharedResult, InstallationProgressPage ipp)
        {
            if (uninstallPreviousSharedResult.Equals(EUninstallPreviousVersionResult.Failed))
            {
                return false;
            }

            // MSI packages without ForceSharedComponentUpgrade, and all EXE packages, also get
            // Success from UninstallPreviousSharedVersion, so this is the normal install path.
            if (uninstallPreviousSharedResult.Equals(EUninstallPreviousVersionResult.Success))
            {
                // The real MSI or EXE execution happens here and nowhere else in Install.
                int returnCode = Installer.Instance.InstallPackage(this);

                if (returnCode != ErrorCode.OK)
                {
                    this.NotifyFailedPackageExecution(ipp, returnCode);

                    // Runs before the progress reset and only affects EXE packages; see
                    // HandleRollbackForExe.
                    this.HandleRollbackForExe();
                    // Removes this package from the progress monitor's processed state, because
                    // the install did not complete.
                    InstallationProgressMonitor.ResetProcessedPackage(this);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// After a failed EXE install, marks the package as available, which makes IsInstalled
        /// report true. The log message states the aim is to allow an uninstall attempt.
        /// </summary>
        private void HandleRollbackForExe()
        {
            if (this.PType == EPackageType.EXE)
            {
                this.AvailabilityTest = true;
                LogWriter.WriteLogDebug("Failed Package is ExePackage, so setting available to true to try uninstall.");
            }
        }

        /// <summary>
        /// Reports an installer return code either to the progress page or, without a page, to the
        /// error log together with MSIErrorCodeHandler's translation of the code.
        /// </summary>
        private void NotifyFailedPackageExecution(InstallationProgressPage ipp, int ret)
        {
            if (ipp != null)
            {
                ipp.NotifyFailedPackageExecution(
                    BootstrapperLogic.Instance.BootstrapperConfiguration,
                    this,
                    ret);
            }
            else
            {
                LogWriter.WriteLogError("ErrorCode: '" + ret.ToString() + "' " + MSIErrorCodeHandler.TranslateErrorCode(ret));
            }
        }

        /// <summary>
        /// The Where filter calls PostInstall on every feature in order, so every feature runs even
        /// after an earlier one failed. Each failing feature is logged and reported separately, and
        /// the result is -1 when at least one failed.
        /// </summary>
        private int GetResultOfPostInstall(InstallationProgressPage ipp)
        {
            int retVal = ErrorCode.OK;

            // _isInstallStateChanged is true only when UninstallPreviousSharedVersion actually
            // removed an older version during this install.
            foreach (IPackageFeature packageFeature in this.Features.Where(feature => !feature.PostInstall(this._isInstallStateChanged)))
            {
                retVal = -1;
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Execution of a post install action failed for package '{0}'.", this.DisplayNameInEnglishWithVersionLabel));

                ipp?.NotifyFailedPackageExecution(BootstrapperLogic.Instance.BootstrapperConfiguration, this, retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Any of three reasons forces the install: the reference manager requires it, the
        /// availability test failed, or the selection changed for a package other than the setup
        /// package. Example: an available, not-required package with an unchanged selection returns
        /// false and gets no installer call.
        /// </summary>
        private bool IsMandatoryToInstall(InstallerPackageReferenceManager iprm)
        {
            return iprm.IsRequiredToInstall(this) || !this.AvailabilityTest || (this.IsSelectionStateChanged && this != BootstrapperLogic.Instance.GetSetupPackage());
        }

        /// <summary>
        /// A package without linked parents is installed directly by the setup, so the setup
        /// package takes a reference on it. Packages with parents get their reference through the
        /// parent's dependency registration.
        /// </summary>
        private void RegisterPackageDependencies(InstallerPackageReferenceManager iprm)
        {
            if (this.LinkedParentPackages == null || this.LinkedParentPackages.Count == 0)
            {
                // If this packages is installed directly by the setup, we acquire a reference count for the setup itself
                iprm.RegisterPackageDependencies(
                    BootstrapperLogic.Instance.GetSetupPackage(),
                    this);
            }
        }

        /// <summary>
        /// Sets UnknownError only when the global error code is still OK, so an earlier, more
        /// specific code is kept. That code is logged with the exception and returned.
        /// </summary>
        private static int HandleInstallException(Exception e)
        {
            // Example: a global error code already set by a failed child package survives the
            // exception unchanged.
            if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
            }

            int retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
            LogWriter.WriteLogError(
                "Installation caused an exception. Error Code:" + retVal.ToString(),
                e);

            return retVal;
        }

        /// <summary>
        /// Returns true to continue unless the package asks for an immediate restart. Packages from
        /// the shared web installer never trigger one here. Otherwise it sets the restart flags and
        /// adds a localized failure message, then returns false.
        /// </summary>
        private bool CanInitiateRestart(InstallationProgressPage ipp)
        {
            // IsImmediateRestartRequested needs AllowRestart or NoAutoResume, Install mode, and
            // this package's own immediate-reboot flags.
            if (this.InstallationOrigin == EInstallationOriginType.SharedWebInstaller || !this.IsImmediateRestartRequested)
            {
                return true;
            }

            LogWriter.WriteLogInfo(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Package '{0}' installed successfully, but requires immediate restart. So triggering restart.",
                    this.DisplayNameInEnglishWithVersionLabel));

            // RestartNeededImmediately and the error code 65565 are the same values
            // IsDependentPackageRequestedRestart sets before a dependency restart.
            BootstrapperLogic.Instance.GlobalVariables.RestartNeededImmediately = true;
            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65565;
            // Without a progress page no failure message is added; the restart flags are still
            // set.
            if (ipp != null)
            {
                BootstrapperLogic.Instance.BootstrapperConfiguration?.FailureMessages?.Add(
                string.Format(
                    CultureInfo.InvariantCulture,
                    ipp.LocaleManager.GetBestTranslation("ComponentInstallInterrupted.Text"),
                    this.DisplayNameInEnglish,
                    65565));
            }

            return false;
        }

        /// <summary>
        /// Caches data only for the setup package itself, in Install mode, and only when the setup
        /// has resumed. Every other package is left alone.
        /// </summary>
        private void AssureExePackagesCached()
        {
            if (BootstrapperLogic.Instance.GetSetupPackage() == this
                        && BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install
                        && BootstrapperLogic.Instance.GlobalVariables.HasSetupResumed)
            {
                Installer.CacheData(this);
            }
        }

        /// <summary>
        /// Returns true to continue. It stops, returning false, only when AllowRestart or
        /// NoAutoResume is set, the package is not from the shared web installer, and a linked
        /// descendant asks for an immediate restart.
        /// </summary>
        private bool IsDependentPackageRequestedRestart(InstallationProgressPage ipp)
        {
            if (BootstrapperLogic.Instance.GlobalVariables.AllowRestart || BootstrapperLogic.Instance.GlobalVariables.NoAutoResume)
            {
                // IsImmediateRebootNeededByLinkedChildPackages always returns false in Maintenance
                // and Modify modes, so this can only stop installs in the other modes.
                if (this.InstallationOrigin != EInstallationOriginType.SharedWebInstaller && this.IsImmediateRebootNeededByLinkedChildPackages)
                {
                    // Imidiate restart is requested by a dependentpackage-> abort install, store state (resulting from the fact that 'ret' is not 'OK')
                    // Afterwards restart the computer
                    BootstrapperLogic.Instance.GlobalVariables.RestartNeededImmediately = true;
                    // The same code 65565 is set by CanInitiateRestart after a package's own
                    // successful install.
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65565;

                    LogWriter.WriteLogInfo(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Triggering restart before installation of package '{0}' as its dependencies has requested for immediate restart.",
                        this.DisplayNameInEnglishWithVersionLabel));

                    // The failure message takes only the display name as its format argument.
                    if (ipp != null)
                    {
                        BootstrapperLogic.Instance.BootstrapperConfiguration?.FailureMessages?.Add(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            ipp.LocaleManager.GetBestTranslation("DependentComponentInstallRebootRequested.Text"),
                            this.DisplayNameInEnglish));
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A true result means the package is not part of this selective install type and is
        /// skipped. Components skips packages from the shared web installer or shared setup media.
        /// ExeAndService skips everything not from the shared web installer. Internals skips
        /// everything not from the shared setup media. Example: a SharedSetupMedia package under
        /// Internals returns false and is installed.
        /// </summary>
        private bool DoesSatisfyInstallMode(ESelectiveInstallType selectiveInstallType)
        {
             ////Case 1:
            if (selectiveInstallType == ESelectiveInstallType.Components
                && (this.InstallationOrigin == EInstallationOriginType.SharedWebInstaller || this.InstallationOrigin == EInstallationOriginType.SharedSetupMedia))
            {
                // Any other selective type falls through to the checks below and, if none matches,
                // returns false, so the package is installed.
                return true;
            }

            ////Case 2:
            if (selectiveInstallType == ESelectiveInstallType.ExeAndService && this.InstallationOrigin != EInstallationOriginType.SharedWebInstaller)
            {
                // Under ExeAndService, only packages from the shared web installer are processed.
                return true;
            }

            ////Case 3:
            return selectiveInstallType == ESelectiveInstallType.Internals && this.InstallationOrigin != EInstallationOriginType.SharedSetupMedia;
        }

        /// <summary>
        /// Installs linked children in LinkedChildPackages order, but only those whose ID or
        /// CombinationID is listed in LinkIDs. It stops at the first failure and returns false.
        /// </summary>
        private bool IterateDirectDependencies(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            foreach (IInstallerPackage instPack in this.LinkedChildPackages)
            {
                // A child found in LinkedChildPackages but not named in LinkIDs is not installed
                // from here.
                if (this.LinkIDs.Contains(instPack.ID) || this.LinkIDs.Contains(instPack.CombinationID))
                {
                    // When the helper returns true, the child is not installed and the loop moves
                    // on to the next child.
                    if (this.IsSingletonHotfixNeedsToBeInstalled(instPack))
                    {
                        continue;
                    }

                    if (!instPack.Install(page, selectiveInstallType))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies only to a non-MSI child of type GlobalSingleton that has linked parents. It
        /// returns true when any product related through the child's upgrade code has a higher
        /// version than the child's Version. Example: child 2.1 with 2.3 installed returns true, so
        /// IterateDirectDependencies skips it; with only 2.0 installed it returns false and the
        /// child is installed.
        /// </summary>
        private bool IsSingletonHotfixNeedsToBeInstalled(IInstallerPackage instPack)
        {
            // LinkedParentPackages is created in the constructor, so Count is safe for packages
            // built through Initialize.
            bool hasParent = instPack.LinkedParentPackages.Count > 0;
            bool needsInstallation = false;

            if (instPack.InstallerType != EInstallerType.MSI
                    && instPack.ComponentType == EComponentType.GlobalSingleton
                    && hasParent)
            {
                // new Version throws for a Version string it cannot parse. This runs outside
                // Install's try block, so such an exception leaves Install.
                var hotfixVersion = new Version(instPack.Version);
                // Windows Installer lists the related products by upgrade code; only their
                // versions are kept for the comparison.
                var installedVersions = new List<Version>(ProductInstallation.GetRelatedProducts(instPack.MSIUpgradeCode)
                    .Select(installedProduct => installedProduct.ProductVersion).ToList());
                LogWriter.WriteLogWarning("Found " + installedVersions.Count.ToString() + " installed version for " + instPack.DisplayName);

                foreach (var installedVersion in installedVersions)
                {
                    // The loop does not stop early. One installed version higher than the child's
                    // is enough, and lower or equal versions change nothing.
                    if (hotfixVersion.CompareTo(installedVersion) < 0)
                    {
                        needsInstallation = true;
                    }
                }
            }

            // Example: no related products are installed, so the loop does not run and the result
            // is false.
            return needsInstallation;
        }

        /// <summary>
        /// Repairs the specified package.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="selectiveInstallType">Type of the selective install.</param>
        /// <returns>
        /// <see langword="true"/> if no error occur while repairing this instance.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public virtual bool Repair(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            // Follows the Install order: linked children first, then features, then the
            // selective-type filter, then the package itself. There is no previous-version
            // handling and no restart handling here.
            InstallationProgressPage ipp = page as InstallationProgressPage;

            // Only children named in LinkIDs are repaired, in list order, and the first failure
            // ends Repair with false.
            foreach (IInstallerPackage instPack in this.LinkedChildPackages)
            {
                if (this.LinkIDs.Contains(instPack.ID) || this.LinkIDs.Contains(instPack.CombinationID))
                {
                    if (!instPack.Repair(page, selectiveInstallType))
                    {
                        return false;
                    }
                }
            }

            // The first failing feature stops the loop and is reported with the current global
            // error code.
            foreach (IPackageFeature pf in this.Features)
            {
                if (!pf.Repair(page, selectiveInstallType))
                {
                    ipp?.NotifyFailedPackageExecution(
                        BootstrapperLogic.Instance.BootstrapperConfiguration,
                        this,
                        BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode);
                    return false;
                }
            }

            // The rules are the same as DoesSatisfyInstallMode: true skips this package for the
            // current selective type and reports success.
            if (this.DoesItSatisfySelectiveRepair(selectiveInstallType))
            {
                return true;
            }

            int retVal = 0;

            try
            {
                InstallerPackageReferenceManager iprm = InstallerPackageReferenceManager.Instance;

                // This check only decides whether progress info is updated early. Scheduling and
                // the repair call below still run, gated by AvailabilityTest alone.
                if (!Installer.ShallPackageBeRepaired(this))
                {
                    // Typical Select/Unselect z.B. bei Tools. Kein MSI/EXE Aufruf notwendig.
                    InstallationProgressMonitor.UpdatePackageInfo(this);
                }

                // The package is scheduled even when it is not available and no repair call
                // follows.
                InstallationProgressMonitor.ScheduleNextPackage(this);

                // Only packages whose availability test passed are cached and repaired. Others
                // receive only the reference registration below.
                if (this.AvailabilityTest)
                {
                    // The data is cached before RepairPackage runs.
                    Installer.CacheData(this);
                    int ret = Installer.RepairPackage(this);
                    if (ret != ErrorCode.OK)
                    {
                        if (ipp != null)
                        {
                            ipp.NotifyFailedPackageExecution(
                                BootstrapperLogic.Instance.BootstrapperConfiguration,
                                this,
                                ret);
                        }
                        else
                        {
                            LogWriter.WriteLogError("ErrorCode: '" + ret.ToString() + "' " + MSIErrorCodeHandler.TranslateErrorCode(ret));
                        }

                        // For EXE packages this only logs; AvailabilityTest is not changed here,
                        // unlike in the install path.
                        if (this.PType == EPackageType.EXE)
                        {
                            LogWriter.WriteLogDebug("Failed Package is ExePackage, so setting available to true to try uninstall.");
                        }

                        // The package leaves the progress monitor's processed state, because the
                        // repair did not complete.
                        InstallationProgressMonitor.ResetProcessedPackage(this);

                        // ret is non-OK on this path, so Repair returns false, and the reference
                        // steps below are skipped.
                        return ret == ErrorCode.OK;
                    }

                    // Re-registers the package only after a successful repair.
                    iprm.RegisterPackage(this);
                }

                // Same rule as in Install: a package without linked parents takes its reference
                // from the setup package.
                if (this.LinkedParentPackages == null || this.LinkedParentPackages.Count == 0)
                {
                    // If this packages is installed directly by the setup, we acquire a reference count for the setup itself
                    iprm.RegisterPackageDependencies(
                        BootstrapperLogic.Instance.GetSetupPackage(),
                        this);
                }

                // Dependencies are registered whether or not a repair call happened.
                iprm.RegisterPackageDependencies(this);

                InstallationProgressMonitor.UpdatePackageInfo(this);
            }
            catch (Exception e)
            {
                if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                }

                retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                LogWriter.WriteLogError(
                    "Repair caused an exception. Error Code:" + retVal.ToString(),
                    e);
            }

            // Example: a successful repair without exceptions leaves retVal at 0.
            return retVal == ErrorCode.OK;
        }

        /// <summary>
        /// The logic is identical to DoesSatisfyInstallMode, so install and repair skip the same
        /// packages for each selective type.
        /// </summary>
        private bool DoesItSatisfySelectiveRepair(ESelectiveInstallType selectiveInstallType)
        {
            ////Case 1:
            if (selectiveInstallType == ESelectiveInstallType.Components
                && (this.InstallationOrigin == EInstallationOriginType.SharedWebInstaller || this.InstallationOrigin == EInstallationOriginType.SharedSetupMedia))
            {
                return true;
            }

            ////Case 2:
            if (selectiveInstallType == ESelectiveInstallType.ExeAndService && this.InstallationOrigin != EInstallationOriginType.SharedWebInstaller)
            {
                return true;
            }

            ////Case 3:
            return selectiveInstallType == ESelectiveInstallType.Internals && this.InstallationOrigin != EInstallationOriginType.SharedSetupMedia;
        }

        /// <summary>
        /// Uninstall previous version of package, if new version of package to be installed is a shared component.
        /// Presence check done to ensure only upgrading scenario.
        /// </summary>
        /// <returns>Result of the uninstall</returns>
        private EUninstallPreviousVersionResult UninstallPreviousSharedVersion()
        {
            // The flag is reset on every call, so it reflects only the current install attempt.
            _isInstallStateChanged = false;

            // Only MSI packages take part, and only when ForceSharedComponentUpgrade is set
            // globally; everything else returns Success at the end.
            if (this.PType == EPackageType.MSI && BootstrapperLogic.Instance.GlobalVariables.ForceSharedComponentUpgrade)
            {
                // Requires that Windows Installer reports the product as installed and that the
                // user has not deselected it.
                if (this.IsPreviousVersionUninstallToBeExecuted)
                {
                    if (this.ComponentType == EComponentType.GlobalSingleton
                         || this.ComponentType == EComponentType.GlobalMultipleMajorVersions
                         || this.ComponentType == EComponentType.GlobalMultipleMajorMinorVersions)
                    {
                        LogWriter.WriteLogInfo("Initiating Uninstallation of previous  version of shared component '" + this.DisplayName + "'.");

                        // Installer removes the older version using this package and the
                        // configuration.
                        int returnCode = Installer.Instance.UninstallPreviousVersion(this, BootstrapperLogic.Instance.BootstrapperConfiguration);
                        // The log names -1 as the case where a higher version is already present.
                        // The install state is then unchanged, and Install continues without
                        // installing.
                        if (returnCode == -1)
                        {
                            LogWriter.WriteLogDebug("Higher version of '" + this.DisplayName + "' is available. So IsInstallStateChanged is set to false");
                            _isInstallStateChanged = false;
                            return EUninstallPreviousVersionResult.ExecutedButHigherVersionInstalled;
                        }

                        // Any other non-OK code becomes the global error code, and Install stops.
                        if (returnCode != ErrorCode.OK)
                        {
                            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = returnCode;

                            return EUninstallPreviousVersionResult.Failed;
                        }

                        LogWriter.WriteLogDebug("Uninstall of previous version is successfull. So IsInstallStateChanged is set to true");
                        _isInstallStateChanged = true;
                        return EUninstallPreviousVersionResult.Success;
                    }
                }
            }

            // Each skipped condition ends here, so Install goes on to the actual install call.
            return EUninstallPreviousVersionResult.Success;
        }

        /// <summary>
        /// Uninstalls the specified package.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// <see langword="true"/> if no error occur while uninstalling this instance.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public virtual bool Uninstall(IWizardPage page)
        {
            // retVal collects the last error seen; Uninstall returns true only if it is still OK
            // at the end.
            int retVal = 0;
            InstallationProgressPage ipp = page as InstallationProgressPage;
            try
            {
                InstallerPackageReferenceManager iprm = InstallerPackageReferenceManager.Instance;

                // PreUninstall runs on every feature before deciding whether an installer call is
                // needed.
                foreach (IPackageFeature feature in this.Features)
                {
                    feature.PreUninstall();
                }

                // This branch only adjusts reference counts, with no installer call. It is taken
                // when Installer says no uninstall is needed, or when the reference manager
                // reports this patch as already removed.
                if (!Installer.ShallPackageBeUninstalled(this) || iprm.IsPatchAlreadyUninstalled(this))
                {
                    // A top-level package first releases the reference that the setup package
                    // holds on it.
                    if (this.LinkedParentPackages == null || this.LinkedParentPackages.Count == 0)
                    {
                        iprm.UnregisterPackageDependencies(
                            BootstrapperLogic.Instance.GetSetupPackage(),
                            this);
                    }

                    // No Msi/Exe call, just handling reference counting
                    if (iprm.IsAllowedToRemove(this) == InstallerPackageReferenceManager.EUninstallAllowed.Yes)
                    {
                        // The package and its dependencies are unregistered only when the manager
                        // answers Yes; No and Yes1619 leave both registered here.
                        iprm.UnregisterPackageDependencies(this);
                        iprm.UnregisterPackage(this);
                    }

                    InstallationProgressMonitor.UpdatePackageInfo(this);

                    // A feature that fails to uninstall its dependencies records the global error
                    // code, and the loop continues with the remaining features.
                    foreach (IPackageFeature feature in this.Features)
                    {
                        if (!feature.UninstallDependencies(page))
                        {
                            if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK)
                            {
                                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                            }

                            retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                        }
                    }

                    // Without an uninstall command, linked children are not touched, and only the
                    // feature result decides.
                    if (string.IsNullOrEmpty(this.UninstallationCommand))
                    {
                        return retVal == ErrorCode.OK;
                    }

                    // handle dependent packages
                    if (!this.UninstallLinkedChildPackages(page))
                    {
                        // The child failure overrides any earlier feature error in retVal.
                        retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                    }

                    return retVal == ErrorCode.OK;
                }

                // From here on, an actual installer uninstall may run.
                InstallationProgressMonitor.ScheduleNextPackage(this);

                // The setup package's reference is dropped before IsAllowedToRemove is asked; it
                // is registered again if the uninstall fails.
                if (this.LinkedParentPackages == null || this.LinkedParentPackages.Count == 0)
                {
                    iprm.UnregisterPackageDependencies(
                        BootstrapperLogic.Instance.GetSetupPackage(),
                        this);
                }

                // The answer is kept, because the Yes1619 case is needed again after the installer
                // call.
                InstallerPackageReferenceManager.EUninstallAllowed uninstallAllowed = iprm.IsAllowedToRemove(this);
                // When removal is not allowed, Uninstall returns true without removing anything,
                // and features and children are left alone.
                if (uninstallAllowed == InstallerPackageReferenceManager.EUninstallAllowed.No)
                {
                    return true;
                }

                // Actual Msi/Exe call and reference counting
                int returnCode = Installer.Instance.UninstallPackage(this);

                // On failure, features and children are not uninstalled, and the package stays
                // registered.
                if (returnCode != ErrorCode.OK)
                {
                    if (ipp != null)
                    {
                        ipp.NotifyFailedPackageExecution(
                            BootstrapperLogic.Instance.BootstrapperConfiguration,
                            this,
                            returnCode);
                    }
                    else
                    {
                        LogWriter.WriteLogError("ErrorCode: '" + returnCode.ToString() + "' " + MSIErrorCodeHandler.TranslateErrorCode(returnCode));
                    }

                    // Code 1619 is ignored only when the manager answered Yes1619. Uninstall then
                    // returns true, but the package is not unregistered and its features and
                    // children are not uninstalled.
                    if (uninstallAllowed == InstallerPackageReferenceManager.EUninstallAllowed.Yes1619 && returnCode == 1619)
                    {
                        LogWriter.WriteLogInfo("ErrorCode 1619 is ignored, as our Database does not list this component anymore. We assume this component has already been uninstalled.");
                    }
                    else
                    {
                        // Any other failure keeps the code and restores the setup package's
                        // reference that was dropped above.
                        retVal = returnCode;

                        if (this.LinkedParentPackages == null || this.LinkedParentPackages.Count == 0)
                        {
                            iprm.RegisterPackageDependencies(
                                BootstrapperLogic.Instance.GetSetupPackage(),
                                this);
                        }
                    }

                    return retVal == ErrorCode.OK;
                }

                // After a successful installer call the package is unregistered, and
                // AvailabilityTest is cleared, so IsInstalled reports false for EXE and shared
                // packages.
                InstallationProgressMonitor.UpdatePackageInfo(this);

                iprm.UnregisterPackageDependencies(this);
                iprm.UnregisterPackage(this);

                // The flag is cleared before the features run, so features that read the package
                // state see it as uninstalled.
                this.AvailabilityTest = false;

                // Features are uninstalled after the package itself; each failure is logged, and
                // the loop continues.
                foreach (IPackageFeature feature in this.Features)
                {
                    if (!feature.Uninstall(page))
                    {
                        if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK)
                        {
                            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                        }

                        retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                        LogWriter.WriteLogError("Uninstallation of the features caused an error. Error Code:" + retVal.ToString());
                    }
                }

                // Linked children are removed last, so a child is uninstalled only after the
                // package that links it is gone.
                if (!this.UninstallLinkedChildPackages(page))
                {
                    retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                    LogWriter.WriteLogError("Uninstallation of direct dependency caused an error. Error Code:" + retVal.ToString());
                }
            }
            catch (Exception e)
            {
                if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                }

                retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                LogWriter.WriteLogError(
                    "Uninstallation caused an exception. Error Code:" + retVal.ToString(),
                    e);
            }

            // Example: one failing feature sets retVal to the global error code, and Uninstall
            // returns false even though the package itself was removed.
            return retVal == ErrorCode.OK;
        }

        /// <summary>
        /// Gets a value indicating whether previous version uninstall to be executed.
        /// </summary>
        public virtual bool IsPreviousVersionUninstallToBeExecuted
        {
            // Reads UserSelection, which may store DefaultSelection as a side effect. It also asks
            // Windows Installer by product code even for shared components.
            get
            {
                return this.ProductInstallation.IsInstalled && this.UserSelection != ESelectionState.NotInstalled;
            }
        }

        /// <summary>
        /// Result of the uninstallation of a previous version.
        /// </summary>
        private enum EUninstallPreviousVersionResult
        {
            /// <summary>
            /// The installer call may follow.
            /// </summary>
            Success,
            /// <summary>
            /// The global error code has already been set from the uninstall return code.
            /// </summary>
            Failed,
            /// <summary>
            /// The older version was kept because a higher one is installed; Install registers the
            /// package without calling the installer.
            /// </summary>
            ExecutedButHigherVersionInstalled
        }

        /// <summary>
        /// Gets a value indicating whether [is selection state is changed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is selection state is changed]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsSelectionStateChanged
        {
            // True when the selection disagrees with the installed state. Example: installed but
            // set to NotInstalled, or not installed but set to Installed or
            // InstalledWithCustomFeatures.
            get
            {
                if (this.IsInstalled && this.UserSelection == ESelectionState.NotInstalled
                    || !this.IsInstalled && this.UserSelection != ESelectionState.NotInstalled)
                {
                    return true;
                }

                // When the package-level state agrees, feature-level differences can still mark
                // the selection as changed.
                return this.IsFeatureSelectionStateChanged(this.Features);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is feature selection state is changed].
        /// </summary>
        /// <param name="features">The features.</param>
        /// <returns><c>true</c> if [is feature selection state is changed]; otherwise, <c>false</c>.</returns>
        private bool IsFeatureSelectionStateChanged(IEnumerable<IPackageFeature> features)
        {
            // Patches never report feature changes. The check is inside the method, so it also
            // ends each recursive call for an MSP package.
            bool retVal = false;

            // Not for patches
            if (this.PType == EPackageType.MSP)
            {
                // Example: an MSP package whose features differ from their installed state still
                // returns false here.
                return false;
            }

            foreach (IPackageFeature feature in features)
            {
                if ((feature.IsInstalled && feature.UserSelection == ESelectionState.NotInstalled) ||
                    (!feature.IsInstalled && feature.UserSelection != ESelectionState.NotInstalled))
                {
                    return true;
                }

                // A mismatch among direct features returns at once. A mismatch found among
                // subfeatures is collected through the or-assignment, and the loop goes on through
                // the remaining features.
                retVal |= this.IsFeatureSelectionStateChanged(feature.SubFeatures);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the link ids.
        /// </summary>
        /// <value>The link IDs.</value>
        internal List<string> LinkIDs { get; set; }

        /// <summary>
        /// Gets the Uninstallation checks manager.
        /// </summary>
        /// <value>The Uninstallation checks manager.</value>
        internal UninstallationNeededCheckManager UninstallationNeededCheckManager
        {
            // Each checks manager is created on first access and bound to this package.
            // InitializeChecks feeds the availability and blocker managers, and the Execute
            // methods run them later.
            get
            {
                if (uninstallationNeededCheckManager == null)
                {
                    uninstallationNeededCheckManager = new UninstallationNeededCheckManager(this);
                }

                return uninstallationNeededCheckManager;
            }
        }

        /// <summary>
        /// Gets the Installation checks manager.
        /// </summary>
        /// <value>The availability checks manager.</value>
        internal AvailabilityCheckManager AvailabilityCheckManager
        {
            // Created on first access and bound to this package; InitializeChecks deserializes its
            // checks and ExecuteAvailabilityChecks runs them.
            get
            {
                if (availabilityCheckManager == null)
                {
                    availabilityCheckManager = new AvailabilityCheckManager(this);
                }

                return availabilityCheckManager;
            }
        }

        /// <summary>
        /// Gets the blocker checks manager.
        /// </summary>
        /// <value>The blocker checks manager.</value>
        internal BlockerCheckManager BlockerCheckManager
        {
            // Created on first access and bound to this package; InitializeChecks deserializes its
            // checks and ExecuteBlockerChecks runs them.
            get
            {
                if (blockerCheckManager == null)
                {
                    blockerCheckManager = new BlockerCheckManager(this);
                }

                return blockerCheckManager;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if Reboot is needed or not.
        /// </summary>
        /// <value>True if Reboot is needed.False if Reboot is not needed .</value>
        public bool RebootNeededAfterInstall { get; internal set; }

        /// <summary>
        /// Gets or sets the reboot time.
        /// </summary>
        /// <value>The reboot time.</value>
        public ERebootTime RebootTime { get; internal set; }

        /// <summary>
        /// Gets or sets the reboot error codes.
        /// </summary>
        /// <value>The reboot error codes.</value>
        public List<IErrorCode> RebootErrorCodes { get; internal set; }

        /// <summary>
        /// Gets or sets the ignorable error codes.
        /// </summary>
        /// <value>The ignorable error codes.</value>
        public List<IErrorCode> IgnorableErrorCodes { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether [reboot requested].
        /// </summary>
        /// <value><c>true</c> if [reboot requested]; otherwise, <c>false</c>.</value>
        public bool RebootRequested { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether [supports NLS].
        /// </summary>
        /// <value><c>true</c> if [supports NLS]; otherwise, <c>false</c>.</value>
        public bool SupportsNLS { get; internal set; }

        /// <summary>
        /// Gets or sets the locale manager.
        /// </summary>
        /// <value>The locale manager.</value>
        public LocaleManager LocaleManager { get; set; }

        /// <summary>
        /// Gets or sets the name of the resource DLL.
        /// </summary>
        /// <value>The name of the resource DLL.</value>
        public string ResourceDllName { get; set; }

        /// <summary>
        /// Kept from initialization so ReInitialiseUninstallCommand can rebuild the uninstall
        /// command after an install.
        /// </summary>
        private Uninstall UninstallData { get; set; }

        private Repair RepairData { get; set; }

        /// <summary>
        /// Gets the package description attribute
        /// </summary>
        public string Description
        {
            // With NLS support the stored value is a key, translated through the locale manager's
            // best translation. Without NLS it is the text itself and is returned as stored.
            get
            {
                if (this.SupportsNLS)
                {
                    return this.LocaleManager.GetBestTranslationOrID(this.descriptionKey);
                }

                return this.descriptionKey;
            }

            internal set
            {
                this.descriptionKey = value;
            }
        }

        /// <summary>
        /// Gets the package description in english.
        /// </summary>
        public string DescriptionInEnglish
        {
            // Uses the locale manager's default translation instead of the best one; other than
            // that it behaves like Description.
            get
            {
                if (this.SupportsNLS)
                {
                    return this.LocaleManager.GetDefaultTranslationOrID(this.descriptionKey);
                }

                return this.descriptionKey;
            }
        }

        /// <summary>
        /// Gets the displayname
        /// </summary>
        public string DisplayName
        {
            // Follows the same key-or-text rule as Description for the display name.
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

        /// <summary>
        /// Gets the display name with version.
        /// </summary>
        /// <value>The display name with version.</value>
        public string DisplayNameWithVersionLabel
        {
            // Appends the version label extension from the base class to the localized display
            // name.
            get
            {
                return this.DisplayName + this.VersionLabelExtension;
            }
        }

        /// <summary>
        /// Gets the displayname in english
        /// </summary>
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

        public string DisplayNameInEnglishWithVersionLabel
        {
            get
            {
                return this.DisplayNameInEnglish + this.VersionLabelExtension;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is restart requested.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is restart requested; otherwise, <c>false</c>.
        /// </value>
        internal bool IsImmediateRestartRequested
        {
            // All conditions must hold. AllowRestart or NoAutoResume must be set, the mode must be
            // Install, and the package must need a reboot after install with RebootTime Immediate.
            // The result then equals RebootRequested. Example: all of these set but
            // RebootRequested false returns false.
            get
            {
                if (BootstrapperLogic.Instance.GlobalVariables.AllowRestart || BootstrapperLogic.Instance.GlobalVariables.NoAutoResume)
                {
                    if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install)
                    {
                        // For immediate restart only
                        if (this.RebootNeededAfterInstall && this.RebootTime == ERebootTime.Immediate)
                        {
                            return this.RebootRequested;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Both values are cleared first because the non-extension path appends parameters with +=.
        /// Without clearing, " /x" would become " /x /x". The return code of the rebuild is not
        /// used.
        /// </summary>
        public void ReInitialiseUninstallCommand()
        {
            if (this.UninstallData != null)
            {
                this.UninstallationCommand = null;
                this.UninstallationCommandParameters = null;
                this.GetUninstallCommandData(BootstrapperLogic.Instance.GlobalVariables, this.UninstallData);
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="InstallerPackage"/> class from being created.
        /// </summary>
        internal InstallerPackage()
        {
            // The lists start empty so loops over LinkIDs, linked packages and Features never meet
            // null. AddFeatures replaces Features only when the configuration defines features.
            this.LinkIDs = new List<string>();
            this.LinkedChildPackages = new List<IInstallerPackage>();
            this.LinkedParentPackages = new List<IInstallerPackage>();
            this.Features = new List<IPackageFeature>();

            // Default values
            this.canBeInstalled = true;
            // These flags are set to false explicitly; ProcessNLSSupport, the command resolution
            // and CalulateHasOptionalFeaturesAttribute may set them to true later.
            this.HasOptionalFeatures = false;
            this.SupportsNLS = false;
            this.HasInstallExtension = false;
            this.HasUninstallExtension = false;
            this.HasRepairExtension = false;
        }

        /// <summary>
        /// Gets or sets msp msi version.
        /// This version is used to verify whether msp version is not older than msp msi version. Package version attribute
        /// </summary>
        internal string MspVersion { get; set; }

        /// <summary>
        /// Initialize msp package.
        /// </summary>
        /// <param name="item">The MSP package.</param>
        /// <param name="globalVariables">The global variables.</param>
        /// <param name="packageType">Type of the package.</param>
        /// <returns>error type as integer</returns>
        internal int Initialize(MSPPackage item, IGlobalVariables globalVariables, EPackageType packageType, BootstrapperConfiguration configuration)
        {
            // The order matters: ID is set by the basic attributes before PackageCollection.Add. A
            // duplicate ID makes Dictionary.Add throw ArgumentException before any further
            // attribute is read.
            this.InitializeBasicAttributes(item, packageType);

            this.ProcessNLSSupport(item.NLSResourceDLL);
            // Registration happens before the links, UI and commands are read, so a later failure
            // still leaves this package in the shared collection.
            PackageCollection.Add(this.ID, this);

            // The MSP item's MSIVersion is stored as MspVersion, next to Version, which the basic
            // attributes set from the same field.
            this.MspVersion = item.MSIVersion;

            // The result is the sum of the uninstall and repair command resolution codes.
            int retVal = this.InitializeFurtherAttributes(item, configuration, globalVariables);

            this.AddFeatures(globalVariables, item.Features);

            this.InitializeChecks(item.AvailabilityChecks, item.InstallationBlockerChecks, item.UninstallationNeededChecks);

            return retVal;
        }

        /// <summary>
        /// Gets the package collection.
        /// </summary>
        /// <value>The package collection.</value>
        internal static Dictionary<string, IInstallerPackage> PackageCollection
        {
            // Created on first access and shared by every package in the process, keyed by package
            // ID. Nothing in this class removes entries.
            get
            {
                if (packageCollection == null)
                {
                    packageCollection = new Dictionary<string, IInstallerPackage>();
                }

                return packageCollection;
            }
        }

        /// <summary>
        /// Initialize msi package
        /// </summary>
        /// <param name="item">The MSI package to be initialized</param>
        /// <param name="globalVariables">The global variables of the bootstrapper.</param>
        /// <param name="packageType">Type of the package.</param>
        /// <returns>error type as integer</returns>
        internal int Initialize(MSIPackage item, IGlobalVariables globalVariables, EPackageType packageType, BootstrapperConfiguration configuration)
        {
            // Same sequence as the MSP overload, without MspVersion.
            this.InitializeBasicAttributes(item, packageType);

            this.ProcessNLSSupport(item.NLSResourceDLL);
            PackageCollection.Add(this.ID, this);

            int retVal = this.InitializeFurtherAttributes(item, configuration, globalVariables);

            this.AddFeatures(globalVariables, item.Features);

            this.InitializeChecks(item.AvailabilityChecks, item.InstallationBlockerChecks, item.UninstallationNeededChecks);

            return retVal;
        }

        /// <summary>
        /// Initialize exe package
        /// </summary>
        /// <param name="item">The EXE package to be initialized</param>
        /// <param name="globalVariables">The global variables of the bootstrapper.</param>
        /// <returns>error type as integer</returns>
        internal int Initialize(EXEPackage item, IGlobalVariables globalVariables, EPackageType packageType, BootstrapperConfiguration bc)
        {
            // EXE packages get no features, and no uninstallation-needed checks are deserialized,
            // because the third argument of InitializeChecks defaults to null.
            this.InitializeBasicAttributes(item, packageType);

            this.ProcessNLSSupport(item.NLSResourceDLL);
            PackageCollection.Add(this.ID, this);

            int retVal = this.InitializeFurtherAttributes(item, bc, globalVariables);

            this.InitializeChecks(item.AvailabilityChecks, item.InstallationBlockerChecks);

            return retVal;
        }

        /// <summary>
        /// Deserializes the check definitions into the lazily created managers. A null third
        /// argument skips the uninstallation-needed manager entirely.
        /// </summary>
        private void InitializeChecks(object[] availabilityChecks, object[] blockerChecks, object[] uninstallationNeededChecks = null)
        {
            this.AvailabilityCheckManager.DeserializeChecks(availabilityChecks);
            this.BlockerCheckManager.DeserializeChecks(blockerChecks);

            // Example: an EXE package passes no third argument, so this returns before the
            // uninstallation-needed manager is created.
            if (uninstallationNeededChecks == null)
            {
                return;
            }

            this.UninstallationNeededCheckManager.DeserializeChecks(uninstallationNeededChecks);
        }

        /// <summary>
        /// Reads links, variables, UI, default settings, product code, importance, commands, reboot
        /// settings, component type, origin, extensions and ignorable error codes.
        /// AddPackageVariables needs SubFolderName, PackageBuildType and InstallerType, which
        /// InitializeBasicAttributes has already set.
        /// </summary>
        private int InitializeFurtherAttributes(MSPPackage item, BootstrapperConfiguration bc, IGlobalVariables globalVariables)
        {
            this.AddLinks(item.DependentPackages);
            this.AddPackageVariables(item.Variables);

            this.InitialiseUserInterfaceAttributes(item.UI);

            // Package default settings are applied after the UI attributes for MSI and MSP, and
            // before them for EXE.
            bc.GetPackageDefaultSettings(globalVariables, this, item.ID);

            this.MSIProductCode = item.MSIProductCode;

            this.InstallationImportanceMandatory = item.InstallationImportance == InstallationImportance.Mandatory;

            // Sets both the command and its parameters from the Install element.
            this.SetInstallationCommandData(item.Execution.Install);
            // Assigns the parameters again from the same Install element, so they match what
            // SetInstallationCommandData wrote.
            this.InstallationCommandParameters = item.Execution.Install.installationCommandParameters;
            this.InitialiseSettings(item.Reboot);

            this.UninstallData = item.Execution.Uninstall;
            // GetUninstallCommandData reads InstallerType, which is already set here.
            int retVal = this.GetUninstallCommandData(globalVariables, item.Execution.Uninstall);

            this.RepairData = item.Execution.Repair;
            // The repair result is added to the uninstall result, so a -1 from either one changes
            // the sum.
            retVal += this.GetRepairCommandData(globalVariables, item.Execution.Repair);

            this.ComponentType = GetComponentType(item.componentType);
            this.InstallationOrigin = GetInstallationOrigin(item.installationOrigin);

            this.InitialiseInstallUninstallExtensions(item.Execution);

            this.IgnorableErrorCodes = this.GetErrorCodes(item.IgnorableErrorCodes);

            return retVal;
        }

        /// <summary>
        /// Matches the MSP overload except that the install parameters are not assigned a second
        /// time; component type and origin are set before the repair data here.
        /// </summary>
        private int InitializeFurtherAttributes(MSIPackage item, BootstrapperConfiguration bc, IGlobalVariables globalVariables)
        {
            this.AddLinks(item.DependentPackages);
            this.AddPackageVariables(item.Variables);

            this.InitialiseUserInterfaceAttributes(item.UI);

            bc.GetPackageDefaultSettings(globalVariables, this, item.ID);

            this.MSIProductCode = item.MSIProductCode;

            this.InstallationImportanceMandatory = item.InstallationImportance == InstallationImportance.Mandatory;

            this.SetInstallationCommandData(item.Execution.Install);
            this.InitialiseSettings(item.Reboot);

            this.UninstallData = item.Execution.Uninstall;
            int retVal = this.GetUninstallCommandData(globalVariables, item.Execution.Uninstall);

            this.ComponentType = GetComponentType(item.componentType);
            this.InstallationOrigin = GetInstallationOrigin(item.installationOrigin);
            this.RepairData = item.Execution.Repair;
            retVal += this.GetRepairCommandData(globalVariables, item.Execution.Repair);

            this.InitialiseInstallUninstallExtensions(item.Execution);

            this.IgnorableErrorCodes = this.GetErrorCodes(item.IgnorableErrorCodes);

            return retVal;
        }

        /// <summary>
        /// Matches the MSI overload, except that an EXE has no product code, and the repair values
        /// start as empty strings before GetRepairCommandData runs.
        /// </summary>
        private int InitializeFurtherAttributes(EXEPackage item, BootstrapperConfiguration bc, IGlobalVariables globalVariables)
        {
            this.AddLinks(item.DependentPackages);
            this.AddPackageVariables(item.Variables);

            bc.GetPackageDefaultSettings(globalVariables, this, item.ID);

            this.InitialiseUserInterfaceAttributes(item.UI);

            // An empty product code; the EXE paths in this class use AvailabilityTest instead of
            // ProductInstallation.
            this.MSIProductCode = string.Empty;

            this.InstallationImportanceMandatory = item.InstallationImportance == InstallationImportance.Mandatory;

            this.SetInstallationCommandData(item.Execution.Install);
            // Starting from an empty string, the no-extension repair path yields "" + " " +
            // parameters. Example: "/repair" becomes " /repair".
            this.RepairCommand = string.Empty;
            this.RepairCommandParameters = string.Empty;
            this.InitialiseSettings(item.Reboot);

            this.UninstallData = item.Execution.Uninstall;
            int retVal = this.GetUninstallCommandData(globalVariables, item.Execution.Uninstall);

            this.RepairData = item.Execution.Repair;
            retVal += this.GetRepairCommandData(globalVariables, item.Execution.Repair);

            this.ComponentType = GetComponentType(item.componentType);
            this.InstallationOrigin = GetInstallationOrigin(item.installationOrigin);

            this.InitialiseInstallUninstallExtensions(item.Execution);

            this.IgnorableErrorCodes = this.GetErrorCodes(item.IgnorableErrorCodes);

            return retVal;
        }

        /// <summary>
        /// Takes the wizard pages, display name, description and visibility from the UI element.
        /// Description cannot be null here, because Replace is called on it.
        /// </summary>
        private void InitialiseUserInterfaceAttributes(UI uiSettings)
        {
            this.GetWizardPages(uiSettings.CustomWizardPages);
            this.DisplayName = uiSettings.Displayname;
            // First every CRLF becomes LF, then every LF becomes CRLF, so mixed line endings come
            // out uniform. Example: "a\r\nb\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc".
            this.Description = uiSettings.DisplayDescription.Replace("\r\n", "\n").Replace("\n", "\r\n");
            // Anything other than BoolType true hides the package.
            this.Visible = uiSettings.ShowInComponentsList == BoolType.@true;
        }

        /// <summary>
        /// Copies identity, architecture, folder, version, sizes and build type from the MSI item
        /// and marks the installer type as MSI.
        /// </summary>
        private void InitializeBasicAttributes(MSIPackage item, EPackageType packageType)
        {
            this.ID = item.ID;
            this.CombinationID = item.combinationID;
            this.ProcessorArchitecture = GetProcessorArchitecture(item.packageArchitecture);

            this.SubFolderName = item.subFolder;
            this.Version = item.MSIVersion;

            this.PType = packageType;
            this.InstallerType = EInstallerType.MSI;

            this.Size = item.size;
            this.MsiCacheSize = item.msiCacheSize;
            this.GenesisCacheSize = item.genesisCacheSize;
            this.PackageBuildType = BootstrapperLogic.MapBuildType(item.PackageBuildType);
        }

        /// <summary>
        /// An MSP package gets Size 0. Its installer type is derived from its variables last, and
        /// AddPackageVariables relies on that type later.
        /// </summary>
        private void InitializeBasicAttributes(MSPPackage item, EPackageType packageType)
        {
            this.ID = item.ID;
            this.CombinationID = item.combinationID;
            this.ProcessorArchitecture = GetProcessorArchitecture(item.packageArchitecture);

            this.SubFolderName = item.subFolder;
            this.Version = item.MSIVersion;

            this.PType = packageType;

            // Only MsiCacheSize and GenesisCacheSize come from the MSP item.
            this.Size = 0;
            this.MsiCacheSize = item.msiCacheSize;
            this.GenesisCacheSize = item.genesisCacheSize;
            this.PackageBuildType = BootstrapperLogic.MapBuildType(item.PackageBuildType);

            // ServicepackAndPatch, chosen here, is the only type that makes AddPackageVariables
            // add the three service-pack variables.
            this.InstallerType = MapMspPackageInstallerType(item);
        }

        /// <summary>
        /// An EXE package has an empty Version and no MSI cache size, and its installer type is
        /// recorded as MSI.
        /// </summary>
        private void InitializeBasicAttributes(EXEPackage item, EPackageType packageType)
        {
            this.ID = item.ID;
            this.CombinationID = item.combinationID;
            this.ProcessorArchitecture = GetProcessorArchitecture(item.packageArchitecture);

            this.SubFolderName = item.subFolder;
            // An empty Version would make new Version throw if this package reached
            // IsSingletonHotfixNeedsToBeInstalled; that method only handles non-MSI installer
            // types.
            this.Version = string.Empty;

            this.PType = packageType;
            // With InstallerType MSI, GetUninstallCommandData does not take its GUID-pair branch
            // for EXE packages.
            this.InstallerType = EInstallerType.MSI;

            this.Size = item.size;
            this.MsiCacheSize = 0;
            this.GenesisCacheSize = item.genesisCacheSize;

            this.PackageBuildType = BootstrapperLogic.MapBuildType(item.PackageBuildType);
        }

        /// <summary>
        /// Reads the default values of the variables PatchNumber and ServicePackNumber; the names
        /// are compared case-sensitively. A missing variable counts as 0, and Convert.ToInt32
        /// throws on non-numeric text.
        /// </summary>
        private static EInstallerType MapMspPackageInstallerType(MSPPackage mspPackage)
        {
            Variable p = mspPackage.Variables.FirstOrDefault(variable => variable.name.Equals("PatchNumber"));
            // Convert.ToInt32 returns 0 for a null string, so a present variable with no default
            // also counts as 0.
            var patchNumber = p == null ? 0 : Convert.ToInt32(p.defaultvalue);

            Variable sp = mspPackage.Variables.FirstOrDefault(variable => variable.name.Equals("ServicePackNumber"));
            var servicePackNumer = sp == null ? 0 : Convert.ToInt32(sp.defaultvalue);

            // Example: ServicePackNumber 0 gives HotfixWithoutServicePack regardless of
            // PatchNumber. ServicePackNumber 2 with PatchNumber 0 gives ServicepackWithoutPatch,
            // and 2 with 3 gives ServicepackAndPatch.
            if (servicePackNumer == 0)
            {
                return EInstallerType.HotfixWithoutServicePack;
            }

            if (patchNumber == 0)
            {
                return EInstallerType.ServicepackWithoutPatch;
            }

            return EInstallerType.ServicepackAndPatch;
        }

        /// <summary>
        /// Hands the package and its NLS resource DLL to PackageNLSHandler, which may enable NLS
        /// support and the locale manager.
        /// </summary>
        private void ProcessNLSSupport(NLSResourceDLL nlsResourceDLL)
        {
            PackageNLSHandler.ProcessNLSSupport(this, nlsResourceDLL);
        }

        /// <summary>
        /// Install mode takes the install extensions; every other mode takes the uninstall
        /// extensions. When the chosen list is null, Extensions keeps its current value.
        /// </summary>
        private void InitialiseInstallUninstallExtensions(Execution executionSetting)
        {
            if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install)
            {
                if (executionSetting.Install.Extension != null)
                {
                    this.Extensions = executionSetting.Install.Extension;
                }
            }
            else
            {
                // The Uninstall element may be absent, so it is null-checked, unlike the Install
                // element.
                if (executionSetting.Uninstall?.Extension != null)
                {
                    this.Extensions = executionSetting.Uninstall.Extension;
                }
            }
        }

        /// <summary>Overrides the availability test.</summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031",
            Justification = "SFX without third party packages will throw exception. So handled the same.")]
        public void ExecuteAvailabilityChecks()
        {
            // Runs the availability checks for the current operation mode. AvailabilityTest is
            // true only when the overall result is Available.
            LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Start Availability Test for package ID: {0}", this.ID));
            this.AvailabilityCheckManager.ExecuteChecks(BootstrapperLogic.Instance.GlobalVariables.OperationMode);

            this.AvailabilityTest = this.AvailabilityCheckManager.OverallCheckResult
                                    == AvailabilityCheckManager.EAvailabilityCheckResult.Available;

            // In Install mode, a missing package from the shared web installer gets one attempt at
            // extraction. The package is then blocked if extraction threw or its folder is still
            // missing.
            if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install
                && this.InstallationOrigin == EInstallationOriginType.SharedWebInstaller
                && !this.AvailabilityTest)
            {
                bool failed = false;
                // Extraction is attempted only when running as a web installer. Any exception is
                // caught and counted as failure.
                if (WebInstaller.Common.WebExtractor.Instance.IsWebInstaller)
                {
                    try
                    {
                        WebInstaller.Common.WebExtractor.Instance.ExtractInstallerFromWebInstaller(this.ID);
                    }
                    catch
                    {
                        failed = true;
                    }
                }

                // Example: PackagesFolder "C:\Pkg" and SubFolderName "Tools" give "C:\Pkg\Tools".
                string tempFolderName = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, this.SubFolderName);
                // Only sets SetupBlocker and never clears it. ExecuteBlockerChecks later reacts to
                // the flag.
                if (failed || !Directory.Exists(tempFolderName))
                {
                    this.SetupBlocker = true;
                }
            }

            LogWriter.WriteLogInfo(
                string.Format(
                    CultureInfo.CurrentCulture,
                    "End Availability for package ID: {0}, result: {1}",
                    this.ID,
                    this.AvailabilityTest));
        }

        /// <summary>
        /// Resets the blob installed value.
        /// </summary>
        public void ResetSetupBlocker()
        {
            // The only place here that clears SetupBlocker without running the blocker checks.
            this.SetupBlocker = false;
        }

        /// <summary>
        /// Checks if a blocker is needed.
        /// </summary>
        public void ExecuteBlockerChecks()
        {
            // In Install mode, a blocker already set by ExecuteAvailabilityChecks is kept. The
            // checks are skipped, and the global error code 65560 is set with a third-party block
            // message. In every other case the checks run and overwrite SetupBlocker.
            LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Start SetupBlockerChecks for package ID: {0}", this.ID));

            // ExecuteAvailabilityChecks must run first in Install mode; otherwise the web
            // installer result is not seen here.
            if (!(BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install && this.SetupBlocker))
            {
                this.BlockerCheckManager.ExecuteChecks(BootstrapperLogic.Instance.GlobalVariables.OperationMode);

                this.SetupBlocker = this.BlockerCheckManager.OverallCheckResult == BlockerCheckManager.EBlockerCheckResult.Block;
            }
            else
            {
                // The message uses the English display name with version label.
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65560;
                this.BlockerCheckManager.AddBlockMessgage(CultureInfo.CurrentCulture, "BlockerMessageForThirdPartyPackage.Text", this.DisplayNameInEnglishWithVersionLabel);
            }

            // The report is sent only in silent Modify mode when a second instance is allowed.
            if (BootstrapperLogic.Instance.GlobalVariables.SilentMode
                && BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Modify
                && BootstrapperLogic.Instance.GlobalVariables.AllowSecondInstance)
            {
                this.BlockerCheckManager.SendReport();
            }

            LogWriter.WriteLogInfo(
                string.Format(
                    CultureInfo.CurrentCulture,
                    "End SetupBlockerChecks for package ID: {0}, result: {1}",
                    this.ID,
                    this.SetupBlocker));
        }

        /// <summary>
        /// Overrides the uninstallation needed test.
        /// </summary>
        public void ExecuteUninstallationNeededChecks()
        {
            // Runs the uninstallation-needed checks for the current mode. The manager is created
            // here even for EXE packages, which had no such checks deserialized.
            LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Start Uninstallation Needed Checks for package ID: {0}", this.ID));

            this.UninstallationNeededCheckManager.ExecuteChecks(BootstrapperLogic.Instance.GlobalVariables.OperationMode);

            // True only when the overall check result is UninstallaltionNeeded.
            this.UninstallationNeeded = this.UninstallationNeededCheckManager.OverallCheckResult
                                        == UninstallationNeededCheckManager.EUninstallNeededCheckResult.UninstallaltionNeeded;

            LogWriter.WriteLogInfo(
                string.Format(
                    CultureInfo.CurrentCulture,
                    "End Uninstallation Needed Checks  for package ID: {0}, result: {1}",
                    this.ID,
                    this.UninstallationNeeded));
        }

        /// <summary>
        /// A null features element keeps the constructor's empty list. Otherwise a new list
        /// replaces it, with features in configuration order, each given NLS support.
        /// </summary>
        private void AddFeatures(IGlobalVariables globalVariables, Features packageFeatures)
        {
            if (packageFeatures != null)
            {
                this.Features = new List<IPackageFeature>();

                foreach (Feature feature in packageFeatures.Items)
                {
                    PackageFeature pf = this.CreatePackageFeatureInstance<PackageFeature>(this, feature);
                    pf.ProcessNLSSupport(feature.NLSResourceDLL, this);
                    // Feature default selections are calculated only in Install mode; in other
                    // modes features keep the selection they were created with.
                    if (globalVariables.OperationMode == EOperationMode.Install)
                    {
                        pf.CalculateFeatureDefaultSelection();
                    }

                    this.Features.Add(pf);
                }
            }
        }

        /// <summary>
        /// Creates the package feature instance for EXE package types to support extended properties
        /// </summary>
        /// <typeparam name="T">The feature type to create.</typeparam>
        /// <param name="installerPackage">The package owning the feature.</param>
        /// <param name="xmlFeature">The feature configuration.</param>
        /// <returns>The created package feature.</returns>
        internal virtual PackageFeature CreatePackageFeatureInstance<T>(IInstallerPackage installerPackage, Feature xmlFeature)
            where T : IPackageFeature
        {
            // Creates T through its constructor taking the package and the XML feature. The
            // as-cast yields null when T is not a PackageFeature, and Activator throws when no
            // matching constructor exists.
            return Activator.CreateInstance(typeof(T), new object[] { installerPackage, xmlFeature }) as PackageFeature;
        }

        private void InitialiseSettings(Reboot rebootConfig)
        {
            // The reboot flag is true only for BoolType true.
            this.RebootNeededAfterInstall = rebootConfig.rebootNeededAfterInstall == BoolType.@true;
            // Parses the name of the configured reboot time case-insensitively. A name with no
            // ERebootTime member throws.
            this.RebootTime = (ERebootTime)Enum.Parse(typeof(ERebootTime), rebootConfig.rebootTime.ToString(), true);
            this.RebootErrorCodes = this.GetErrorCodes(rebootConfig.RebootErrorCodes);
        }

        /// <summary>
        /// Maps both to NotDepended and x86 to Only32Bit. Any other value is logged and throws
        /// ArgumentException, using the ID already set.
        /// </summary>
        private EProcessorArchitecture GetProcessorArchitecture(EXEPackagePackageArchitecture architecture)
        {
            switch (architecture)
            {
                case EXEPackagePackageArchitecture.both:
                    {
                        return EProcessorArchitecture.NotDepended;
                    }

                case EXEPackagePackageArchitecture.x86:
                    {
                        return EProcessorArchitecture.Only32Bit;
                    }
            }

            // Example: an architecture value other than both or x86 makes initialization stop here
            // with an exception.
            LogWriter.WriteLogError("Package with ID='" + this.ID + "' has no Processor architecture set");
            throw new ArgumentException("Package with ID='" + this.ID + "' has no Processor architecture set");
        }

        /// <summary>
        /// Maps each configured component type to the member of the same name.
        /// </summary>
        private static EComponentType GetComponentType(ComponentTypeValues componentType)
        {
            switch (componentType)
            {
                case ComponentTypeValues.Local:
                    {
                        return EComponentType.Local;
                    }

                case ComponentTypeValues.LocalMultipleMajorMinorRefreshVersions:
                    {
                        return EComponentType.LocalMultipleMajorMinorRefreshVersions;
                    }

                case ComponentTypeValues.GlobalSingleton:
                    {
                        return EComponentType.GlobalSingleton;
                    }

                case ComponentTypeValues.GlobalMultipleMajorVersions:
                    {
                        return EComponentType.GlobalMultipleMajorVersions;
                    }

                case ComponentTypeValues.GlobalMultipleMajorMinorVersions:
                    {
                        return EComponentType.GlobalMultipleMajorMinorVersions;
                    }

                case ComponentTypeValues.Item3rdParty:
                    {
                        return EComponentType.Item3rdParty;
                    }

                // Any value without a case above becomes Undefined rather than throwing.
                default:
                    {
                        return EComponentType.Undefined;
                    }
            }
        }

        private static EInstallationOriginType GetInstallationOrigin(InstallationOriginValues orgOrigin)
        {
            // Converts by member name, case-sensitively; a name missing from
            // EInstallationOriginType makes Enum.Parse throw.
            return (EInstallationOriginType)Enum.Parse(typeof(EInstallationOriginType), orgOrigin.ToString());
        }

        private void SetInstallationCommandData(Install installSource)
        {
            this.InstallationCommand = installSource.installationCommand;
            this.InstallationCommandParameters = installSource.installationCommandParameters;
        }

        /// <summary>
        /// A null Uninstall element returns NoError and leaves the command and parameters
        /// unchanged. With extensions, the extension is resolved either into the parameters or into
        /// the command. Without extensions, both are copied and the parameters are appended after a
        /// space.
        /// </summary>
        private int GetUninstallCommandData(IGlobalVariables globalVariables, Uninstall uninstall)
        {
            if (uninstall == null)
            {
                return (int)EErrorType.NoError;
            }

            // Extensions mark the package as having an uninstall extension, whichever branch
            // resolves them.
            if (uninstall.Extension != null)
            {
                this.HasUninstallExtension = true;
                // ".EXE" is matched case-insensitively anywhere in the command. Example:
                // "tool.exe" resolves the parameters and keeps the command as written.
                if (uninstall.uninstallationCommand.ToUpperInvariant().Contains(".EXE"))
                {
                    return this.ResolveUninstallExtensionToUninstallCommandParameters(globalVariables, uninstall);
                }

                // The pattern accepts two GUID-shaped values joined by a colon, each optionally in
                // braces or parentheses. Hex digits must be uppercase, since no ignore-case option
                // is given. Such a command resolves the parameters only when InstallerType is not
                // MSI.
                bool isGUIDFormat = Regex.IsMatch(uninstall.uninstallationCommand, "^[{|\\(]?[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[\\)|}]?:[{|\\(]?[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[\\)|}]?$");
                if (this.InstallerType != EInstallerType.MSI && isGUIDFormat)
                {
                    return this.ResolveUninstallExtensionToUninstallCommandParameters(globalVariables, uninstall);
                }

                return this.ResolveUninstallExtensionToUninstallCommand(globalVariables, uninstall);
            }
            else
            {
                // Commands without extensions are copied verbatim.
                this.UninstallationCommand = uninstall.uninstallationCommand;
                // Appends to the current value. Example: null + " " + "/qn" gives " /qn", and a
                // second call without clearing gives " /qn /qn".
                this.UninstallationCommandParameters += " " + uninstall.uninstallationCommandParameters;
                return (int)EErrorType.NoError;
            }
        }

        /// <summary>
        /// Resolves the extension into the uninstall command and then appends the configured
        /// parameters after a space.
        /// </summary>
        private int ResolveUninstallExtensionToUninstallCommand(IGlobalVariables globalVariables, Uninstall uninstall)
        {
            this.UninstallationCommand = ((BootstrapperConfiguration)(object)BootstrapperLogic.Instance.BootstrapperConfiguration).ResolveCommandParameterExtensions(
                        uninstall.uninstallationCommand,
                        uninstall.Extension,
                        this.ProcessorArchitecture);

            // A null result fails with -1 only in Modify mode. In other modes the null command is
            // kept, and parameters are still appended.
            if (this.UninstallationCommand == null && globalVariables.OperationMode == EOperationMode.Modify)
            {
                LogWriter.WriteLogError(
                    string.Format(
                    CultureInfo.CurrentCulture,
                    "Uninstall error, package {0} can't be uninstalled Uninstall Parameters cannot be resolved!",
                    this.ID));
                return -1;
            }

            this.UninstallationCommandParameters += " " + uninstall.uninstallationCommandParameters;

            return (int)EErrorType.NoError;
        }

        /// <summary>
        /// Resolves the extension into the parameters, replacing them rather than appending, and
        /// copies the command verbatim. A null result fails with -1 only in Modify mode.
        /// </summary>
        private int ResolveUninstallExtensionToUninstallCommandParameters(IGlobalVariables globalVariables, Uninstall uninstall)
        {
            this.UninstallationCommandParameters = ((BootstrapperConfiguration)(object)BootstrapperLogic.Instance.BootstrapperConfiguration).ResolveCommandParameterExtensions(
                        uninstall.uninstallationCommandParameters,
                        uninstall.Extension,
                        this.ProcessorArchitecture);

            // Outside Modify mode, a null result leaves the parameters null and still copies the
            // command.
            if (this.UninstallationCommandParameters == null && globalVariables.OperationMode == EOperationMode.Modify)
            {
                LogWriter.WriteLogError(
                    string.Format(
                    CultureInfo.CurrentCulture,
                    "Uninstall error, package {0} can't be uninstalled Uninstall Parameters cannot be resolved!",
                    this.ID));
                return -1;
            }

            // The command is copied only after the parameter resolution succeeded or was
            // tolerated.
            this.UninstallationCommand = uninstall.uninstallationCommand;

            return (int)EErrorType.NoError;
        }

        /// <summary>
        /// Follows the uninstall logic for repair, with two differences: a null resolution fails in
        /// every mode except Install, and non-MSI GUID pairs get no special case.
        /// </summary>
        private int GetRepairCommandData(IGlobalVariables globalVariables, Repair repairData)
        {
            if (repairData?.Extension == null)
            {
                // This also covers a null Repair element. Example: for an EXE package this gives
                // RepairCommand null and parameters "" + " " + null, which is " ".
                this.RepairCommand = repairData?.repairCommand;
                this.RepairCommandParameters += " " + repairData?.repairCommandParameters;
                return (int)EErrorType.NoError;
            }
            else
            {
                this.HasRepairExtension = true;
                // Example: a command containing ".exe" in any case resolves the parameters; any
                // other command is resolved itself.
                if (!repairData.repairCommand.ToUpperInvariant().Contains(".EXE"))
                {
                    this.RepairCommand = ((BootstrapperConfiguration)(object)BootstrapperLogic.Instance.BootstrapperConfiguration).ResolveCommandParameterExtensions(
                        repairData.repairCommand,
                        repairData.Extension,
                        this.ProcessorArchitecture);

                    // Modify, Maintenance and any other non-Install mode treat an unresolved
                    // repair command as an error.
                    if (this.RepairCommand == null && globalVariables.OperationMode != EOperationMode.Install)
                    {
                        LogWriter.WriteLogError(
                            string.Format(
                            CultureInfo.CurrentCulture,
                            "Repair error, package {0} can't be repaired Repair Parameters cannot be resolved!",
                            this.ID));
                        return -1;
                    }

                    this.RepairCommandParameters += " " + repairData.repairCommandParameters;
                }
                else
                {
                    this.RepairCommandParameters = ((BootstrapperConfiguration)(object)BootstrapperLogic.Instance.BootstrapperConfiguration).ResolveCommandParameterExtensions(
                        repairData.repairCommandParameters,
                        repairData.Extension,
                        this.ProcessorArchitecture);

                    // Outside Install mode, unresolved repair parameters return -1 before the
                    // command is copied.
                    if (this.RepairCommandParameters == null && globalVariables.OperationMode != EOperationMode.Install)
                    {
                        LogWriter.WriteLogError(
                            string.Format(
                            CultureInfo.CurrentCulture,
                            "Repair error, package {0} can't be repaired Repair Parameters cannot be resolved!",
                            this.ID));
                        return -1;
                    }

                    this.RepairCommand = repairData.repairCommand;
                }
            }

            return (int)EErrorType.NoError;
        }

        /// <summary>
        /// A null or empty array yields null, not an empty list. Each XML entry becomes an
        /// ErrorCode carrying its code, message and the four per-operation flags.
        /// </summary>
        private List<IErrorCode> GetErrorCodes(Dorsavel.Genesis.BootstrapperConfiguration.ErrorCode[] errorCodes)
        {
            // Callers such as IgnorableErrorCodes and RebootErrorCodes therefore hold null when
            // nothing is configured.
            if (errorCodes == null || errorCodes.Count() == 0)
            {
                return null;
            }

            List<IErrorCode> translatedErrorCodes = new List<IErrorCode>();
            foreach (Dorsavel.Genesis.BootstrapperConfiguration.ErrorCode errorCodeXml in errorCodes)
            {
                // Each flag is true only for BoolType true.
                global::Utilities.Common.ErrorCode errorCode = new global::Utilities.Common.ErrorCode();
                errorCode.Code = errorCodeXml.code;
                errorCode.ErrorMessage = errorCodeXml.errorMessage;
                errorCode.OnInstall = GetBoolforBoolTypeConfiguration(errorCodeXml.onInstall);
                errorCode.OnUninstall = GetBoolforBoolTypeConfiguration(errorCodeXml.onUninstall);
                errorCode.OnRepair = GetBoolforBoolTypeConfiguration(errorCodeXml.onRepair);
                errorCode.OnModify = GetBoolforBoolTypeConfiguration(errorCodeXml.onModify);
                translatedErrorCodes.Add(errorCode);
            }

            return translatedErrorCodes;
        }

        /// <summary>
        /// Example: any BoolType value other than true, such as false, gives false.
        /// </summary>
        private static bool GetBoolforBoolTypeConfiguration(BoolType value)
        {
            return value == BoolType.@true;
        }

        /// <summary>
        /// A null list leaves CustomWizardPages unset. Otherwise every configured page becomes one
        /// entry, in order.
        /// </summary>
        private void GetWizardPages(IEnumerable<WizardPage> wizardPages)
        {
            if (wizardPages != null)
            {
                this.CustomWizardPages = new List<IPackageCustomWizardPage>();

                foreach (WizardPage wp in wizardPages)
                {
                    PackageCustomWizardPageConfiguration packageCustomWizardPageConfiguration = new PackageCustomWizardPageConfiguration();
                    packageCustomWizardPageConfiguration.OrderId = wp.orderId;

                    // A specified GENESIS page sets GenesisPage only for InstallationPath; any
                    // other value leaves it at its default.
                    if (wp.GENESISPageSpecified)
                    {
                        if (wp.GENESISPage == WizardPageGENESISPage.InstallationPath)
                        {
                            packageCustomWizardPageConfiguration.GenesisPage =
                                EWizardPageGENESISPage.InstallationPath;
                        }
                    }
                    else
                    {
                        // Without a GENESIS page, an entry becomes an OEM page only when a class
                        // type is given; otherwise only the order, origin and context are filled
                        // in.
                        if (!string.IsNullOrEmpty(wp.fullyQualifiedClassType))
                        {
                            // Example: DLLName "MyPages" gives "MyPages.dll".
                            packageCustomWizardPageConfiguration.DllName = wp.DLLName + ".dll";
                            packageCustomWizardPageConfiguration.GenesisPage = EWizardPageGENESISPage.OEMPage;
                            packageCustomWizardPageConfiguration.FullyQualifiedClassType = wp.fullyQualifiedClassType;
                        }
                    }

                    packageCustomWizardPageConfiguration.FromFeature = wp.fromFeature;
                    // The execution context is converted by its numeric value.
                    packageCustomWizardPageConfiguration.pageExecutionContext = (ExecutionMode)wp.pageExecutionContext;

                    this.CustomWizardPages.Add(packageCustomWizardPageConfiguration);
                }
            }
        }

        /// <summary>
        /// Appends the referenced package IDs to LinkIDs; duplicates are kept. Install, Repair,
        /// Uninstall and the selection setter use these IDs to decide which linked children they
        /// touch.
        /// </summary>
        private void AddLinks(DependentPackages dependentPackages)
        {
            if (dependentPackages == null)
            {
                return;
            }

            // A DependentPackages element without PackageRef entries would make this loop throw.
            foreach (PackageRef packageRef in dependentPackages.PackageRef)
            {
                this.LinkIDs.Add(packageRef.ID);
            }
        }

        /// <summary>
        /// Builds fresh variable and validation dictionaries from the configuration, then adds
        /// SubFolder, STATE and, for ServicepackAndPatch packages, three service-pack variables.
        /// StringDictionary keys are case-insensitive, so a configured variable named "subfolder"
        /// or "state" makes the later Add throw.
        /// </summary>
        private void AddPackageVariables(IEnumerable<Variable> packageVariables)
        {
            // New dictionaries are created on each call, so a second call drops the earlier
            // variables.
            this.PackageVariables = new StringDictionary();
            this.PackageVariablesValidationMethod = new StringDictionary();

            if (packageVariables != null)
            {
                foreach (Variable packageVariable in packageVariables)
                {
                    // The name match ignores case.
                    if (packageVariable.name.Equals("PRODSTARTMENU", StringComparison.OrdinalIgnoreCase))
                    {
                        // From Windows 7 on, the path segment "\DORSAVEL\" becomes "\DORSAVEL ",
                        // which merges it with the following folder name. Example:
                        // "Programs\DORSAVEL\Tools" becomes "Programs\DORSAVEL Tools".
                        if (OsInfo.WindowsVersion >= EWindowsVersion.Windows7)
                        {
                            // Example: "Programs\DORSAVEL\Tools" becomes "Programs\DORSAVEL
                            // Tools". Each occurrence of the separator-wrapped segment is
                            // replaced.
                            packageVariable.defaultvalue = packageVariable.defaultvalue.Replace(Path.DirectorySeparatorChar + "DORSAVEL" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + "DORSAVEL" + " ");
                        }
                    }

                    // A configured variable repeated under the same name, in any case, makes Add
                    // throw.
                    this.PackageVariables.Add(packageVariable.name, packageVariable.defaultvalue);
                    this.PackageVariablesValidationMethod.Add(packageVariable.name, packageVariable.validation.ToString());
                }
            }

            // SubFolderName comes from InitializeBasicAttributes, which runs before this method.
            this.PackageVariables.Add("SubFolder", this.SubFolderName);
            this.PackageVariablesValidationMethod.Add("SubFolder", BootstrapperDefaultSettings.VariableValidation.none.ToString());

            // The build type is stored as the enum member name.
            this.PackageVariables.Add("STATE", this.PackageBuildType.ToString());
            this.PackageVariablesValidationMethod.Add("STATE", BootstrapperDefaultSettings.VariableValidation.none.ToString());

            // Only MSP packages can reach this, because MSI and EXE packages always get
            // InstallerType MSI.
            if (this.InstallerType == EInstallerType.ServicepackAndPatch)
            {
                // Servicepack specific Variables:
                this.PackageVariables.Add("SERVICEPACKSETUPINSTALLATIONPATH", Installer.GetBootstrapperPathForPackage(this));
                this.PackageVariablesValidationMethod.Add("SERVICEPACKSETUPINSTALLATIONPATH", BootstrapperDefaultSettings.VariableValidation.none.ToString());

                this.PackageVariables.Add("SERVICEPACKSETUPTYPE", Installer.GetBootstrapperTypeForPackage(this));
                this.PackageVariablesValidationMethod.Add("SERVICEPACKSETUPTYPE", BootstrapperDefaultSettings.VariableValidation.none.ToString());

                this.PackageVariables.Add("SERVICEPACKSTATE", Installer.GetBootstrapperStateForPackage(this));
                this.PackageVariablesValidationMethod.Add("SERVICEPACKSTATE", BootstrapperDefaultSettings.VariableValidation.none.ToString());
            }
        }

        /// <summary>
        /// Assigns DefaultSelection through the setter, which also updates features and LinkIDs
        /// children unless AvoidBackCoupling is set. It then recalculates every linked child
        /// through CalculateUserSelection.
        /// </summary>
        internal void CalculateDefaultSelection()
        {
            this.UserSelection = this.DefaultSelection;
            this.UpdateLinkedChildren();
        }

        /// <summary>
        /// Searches all features and subfeatures depth first and sets HasOptionalFeatures at the
        /// first non-mandatory one. It never sets the flag back to false.
        /// </summary>
        internal void CalulateHasOptionalFeaturesAttribute()
        {
            Stack<IPackageFeature> features = new Stack<IPackageFeature>(this.Features);

            while (features.Count > 0)
            {
                IPackageFeature feature = features.Pop();

                // Example: a mandatory feature with one optional subfeature sets the flag once the
                // subfeature is popped.
                if (!feature.InstallationImportanceMandatory)
                {
                    this.HasOptionalFeatures = true;
                    return;
                }

                foreach (IPackageFeature subFeature in feature.SubFeatures)
                {
                    features.Push(subFeature);
                }
            }
        }

        /// <summary>
        /// Recomputes this package's selection from its features and parents, then recurses into
        /// every child in LinkedChildPackages. Children are handled whether or not they are named
        /// in LinkIDs.
        /// </summary>
        public void CalculateUserSelection()
        {
            this.UserSelection = this.UpdatePackageSelectionState();

            this.UpdateLinkedChildren();
        }

        /// <summary>
        /// Each child recurses into its own children, so one call updates the whole descendant
        /// tree.
        /// </summary>
        private void UpdateLinkedChildren()
        {
            foreach (IInstallerPackage child in this.LinkedChildPackages)
            {
                child.CalculateUserSelection();
            }
        }

        /// <summary>
        /// The steps run in order: the current selection, then a mandatory override, then the
        /// feature check, then the parent check. Each later step can overwrite the earlier ones.
        /// </summary>
        private ESelectionState UpdatePackageSelectionState()
        {
            ESelectionState packageSelectionState = this.UserSelection;

            // A mandatory package starts as Installed, but CheckFeatures or CheckParents can still
            // change that. Example: a mandatory package whose only visible feature is NotInstalled
            // ends as NotInstalled.
            if (this.InstallationImportanceMandatory)
            {
                packageSelectionState = ESelectionState.Installed;
            }

            // Feature states can turn the result into Installed, InstalledWithCustomFeatures or
            // NotInstalled.
            packageSelectionState = this.CheckFeatures(packageSelectionState);
            // Parents decide last, so a package whose parents are all unselected ends as
            // NotInstalled.
            packageSelectionState = this.CheckParents(packageSelectionState);

            return packageSelectionState;
        }

        /// <summary>
        /// Packages without parents, and any package in Maintenance mode, keep the given state.
        /// Otherwise the package is selected when any parent selects it, and all its
        /// PackageFeatures are then set to Installed. When no parent selects it, it becomes
        /// NotInstalled.
        /// </summary>
        private ESelectionState CheckParents(ESelectionState packageSelectionState)
        {
            // Top-level packages depend only on their own features and importance.
            if (this.LinkedParentPackages.Count == 0)
            {
                return packageSelectionState;
            }

            // In Maintenance mode, parents do not override a child's selection.
            if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance)
            {
                return packageSelectionState;
            }

            // The combined state starts unselected and can only switch to Installed.
            ESelectionState parentsCombinedState = ESelectionState.NotInstalled;

            // A parent without features selects the package through its own selection. A parent
            // with features selects it only through a feature at any depth whose LinkIDs name this
            // package.
            foreach (IInstallerPackage parent in this.LinkedParentPackages)
            {
                if (parent.Features.Count == 0)
                {
                    parentsCombinedState = CalculateParentsCombinedState(parentsCombinedState, parent.UserSelection);
                }
                else
                {
                    Stack<IPackageFeature> features = new Stack<IPackageFeature>(parent.Features);

                    while (features.Count > 0)
                    {
                        IPackageFeature feature = features.Pop();

                        foreach (IPackageFeature subFeature in feature.SubFeatures)
                        {
                            features.Push(subFeature);
                        }

                        // A matching feature counts only while the parent itself is selected; the
                        // feature's own selection then decides.
                        if (feature.LinkIDs.Contains(this.ID) || feature.LinkIDs.Contains(this.CombinationID))
                        {
                            if (parent.UserSelection != ESelectionState.NotInstalled)
                            {
                                parentsCombinedState = CalculateParentsCombinedState(parentsCombinedState, feature.UserSelection);
                            }
                            else
                            {
                                // The parent's selection is NotInstalled on this path, so the
                                // combined state does not change.
                                parentsCombinedState = CalculateParentsCombinedState(parentsCombinedState, parent.UserSelection);
                            }
                        }
                    }
                }
            }

            // Example: one parent with a selected linking feature makes the combined state
            // Installed; a NotInstalled or custom selection then becomes Installed.
            if (parentsCombinedState == ESelectionState.Installed)
            {
                if (packageSelectionState == ESelectionState.NotInstalled
                    || packageSelectionState == ESelectionState.InstalledWithCustomFeatures)
                {
                    packageSelectionState = ESelectionState.Installed;
                }

                foreach (PackageFeature pf in this.Features.OfType<PackageFeature>())
                {
                    pf.UserSelection = ESelectionState.Installed;
                }
            }
            else
            {
                // The package is deselected even when it is mandatory.
                packageSelectionState = ESelectionState.NotInstalled;
            }

           return packageSelectionState;
        }

        /// <summary>
        /// Works as a one-way latch: any selection other than NotInstalled switches the combined
        /// state to Installed, and nothing switches it back.
        /// </summary>
        private static ESelectionState CalculateParentsCombinedState(ESelectionState parentsCombinedState, ESelectionState parentUserSelection)
        {
            if (parentUserSelection != ESelectionState.NotInstalled
                && parentsCombinedState == ESelectionState.NotInstalled)
            {
                parentsCombinedState = ESelectionState.Installed;
            }

            return parentsCombinedState;
        }

        /// <summary>
        /// Counts only PackageFeature instances. Hidden features count as not selected, while only
        /// visible ones count as selected. With no visible feature, the state is unchanged.
        /// </summary>
        private ESelectionState CheckFeatures(ESelectionState packageSelectionState)
        {
            int numberOfNotSelected = 0;
            int numberOfSelected = 0;
            int numberOfVisible = 0;

            // Other IPackageFeature implementations are ignored by the counts.
            foreach (PackageFeature pf in this.Features.OfType<PackageFeature>())
            {
                if (pf.Visible)
                {
                    numberOfVisible++;
                }

                if (pf.UserSelection == ESelectionState.NotInstalled)
                {
                    numberOfNotSelected++;
                }

                if (pf.UserSelection == ESelectionState.Installed && pf.Visible)
                {
                    numberOfSelected++;
                }
            }

            // Skip update if no feature is visible
            if (numberOfVisible == 0)
            {
                // Example: a package with only hidden features keeps the state it had before the
                // feature check.
                return packageSelectionState;
            }

            // If all features are selected
            if (numberOfNotSelected == 0)
            {
                // Example: visible A Installed and hidden C Installed give zero not-selected
                // features, so the package becomes Installed.
                packageSelectionState = ESelectionState.Installed;
            }
            else
            {
                // If no features are selected
                if (numberOfSelected == 0)
                {
                    // Example: visible A InstalledWithCustomFeatures and hidden B NotInstalled
                    // give one not-selected and zero selected, so the package becomes
                    // NotInstalled.
                    packageSelectionState = ESelectionState.NotInstalled;
                }
                else
                {
                    // If some features selected
                    packageSelectionState = ESelectionState.InstalledWithCustomFeatures;
                }
            }

            return packageSelectionState;
        }

        /// <summary>
        /// The package switches its own locale only with NLS support, and then every feature
        /// switches too.
        /// </summary>
        internal void SwitchLanguage(ELocale locale)
        {
            if (this.SupportsNLS)
            {
                this.LocaleManager.SwitchLanguage(locale);
            }

            foreach (PackageFeature pf in this.Features)
            {
                pf.SwitchLanguage(locale);
            }
        }

        /// <summary>
        /// Uninstalls the children named in LinkIDs in list order. Unlike Install and Repair, a
        /// failure does not stop the loop, and any failure makes the result false.
        /// </summary>
        private bool UninstallLinkedChildPackages(IWizardPage page)
        {
            int retVal = 0;

            // Do the same for all dependent packages while iterating all parents
            foreach (IInstallerPackage instPack in this.LinkedChildPackages)
            {
                // Children not named in LinkIDs stay installed.
                if (this.LinkIDs.Contains(instPack.ID) || this.LinkIDs.Contains(instPack.CombinationID))
                {
                    // A failing child sets UnknownError only when the global error code is still
                    // OK; the loop then goes on.
                    if (!instPack.Uninstall(page))
                    {
                        if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == ErrorCode.OK)
                        {
                            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                        }

                        retVal = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                    }
                }
            }

            return retVal == ErrorCode.OK;
        }
    }
}
