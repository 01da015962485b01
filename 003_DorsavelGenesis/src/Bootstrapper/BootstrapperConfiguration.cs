/*
 * Turns the bootstrapper's package configuration into installer package objects and expands
 * placeholders in configuration strings. ReadXmlData asks PackageSetHandler for a compatible
 * package set, then builds InstallerPackage objects for the EXE, MSI and MSP entries of that set.
 * It stores them in set order, reversed for uninstall, links them through link IDs and, in silent
 * mode, computes default selections. ResolveLine expands [packagevar:], [globalvar:], [envVar:]
 * and [msiVar:] placeholders in that fixed order. Each pass repeats until it finds no placeholder
 * of its kind. Failures go to FailureMessages, the log and the shared GlobalErrorCode on
 * BootstrapperLogic.Instance.GlobalVariables, which callers such as ReadXmlData and the
 * DefaultSettings setter read back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dorsavel.Genesis.BootstrapperConfiguration;
using Dorsavel.Genesis.BootstrapperDefaultSettings;
using DORSAVEL.GENESIS.Bootstrapper.Checks;
using DORSAVEL.GENESIS.Bootstrapper.ExecutableCommands;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Utilities;
using DORSAVEL.GENESIS.Logger;
using Microsoft.Win32;


namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Holds the parsed configuration, the packages of the chosen package set and the failure
    /// messages gathered while resolving placeholders, and acts as the line resolver that each
    /// InstallerPackage receives in Initialize.
    /// </summary>
    public class BootstrapperConfiguration : IBootstrapperConfiguration
    {
        /// <summary>
        /// Global variable name that is matched case-insensitively before the special-folder
        /// lookup; it maps to CommonProgramFiles, and on a 64-bit OS it always ends up as the
        /// 32-bit common files path.
        /// </summary>
        private const string CommonProgramFilesX86 = "CommonProgramFilesX86";

        /// <summary>
        /// Backing field for DefaultSettings, read by ResolveAndValidateCustomVariables,
        /// GetPackageDefaultSettings and CollectGlobalVariables; the public constructor writes it
        /// directly, so that first value never passes the setter's validation.
        /// </summary>
        private DefaultSettings internalDefaultSettings;

        /// <summary>
        /// Filled by ReadXmlData with the packages of the chosen set whose Initialize returned 0,
        /// ordered by the set and not by the XML; GetPackageByID and the link resolution search
        /// only this list.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification =
                " assembly that raises this warning is not meant to be a reusable library")]
        public List<IInstallerPackage> Packages { get; internal set; }

        /// <summary>
        /// Filled once by the public constructor; it never contains the default locale or
        /// duplicates and stays null when the protected constructor is used.
        /// </summary>
        public IList<ELocale> FurtherSupportedLanguages { get; private set; }

        /// <summary>
        /// Exposes the same Configuration object that was passed to the constructor.
        /// </summary>
        public Configuration Config => InternalConfig;

        /// <summary>
        /// Assigning a non-null value validates the custom parameter defaults of the packages
        /// currently in Packages and discards the settings again if GlobalErrorCode is non-zero
        /// afterwards.
        /// </summary>
        public DefaultSettings DefaultSettings
        {
            get
            {
                return internalDefaultSettings;
            }

            set
            {
                internalDefaultSettings = value;
                // A null value skips validation entirely; the null is kept and later lookups treat
                // it as no default settings.
                if (internalDefaultSettings != null)
                {
                    // Only packages already in Packages are checked, so an assignment before
                    // ReadXmlData has filled the list validates nothing.
                    ResolveAndValidateCustomVariables(Packages);
                    // Any non-zero code counts here, including one set before this assignment, so
                    // a previous failure also causes the new settings to be dropped.
                    if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode != 0)
                    {
                        // The error code stays set; only the settings reference is cleared.
                        internalDefaultSettings = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same reference as configDetails; the members of this class read the configuration
        /// through this property.
        /// </summary>
        protected Configuration InternalConfig { get; }

        /// <summary>
        /// Holds the same object as InternalConfig and Config.
        /// </summary>
        public Configuration configDetails { get; }

        /// <summary>
        /// Cleared at the start of every ReadXmlData call; nothing in this class adds to it.
        /// </summary>
        internal List<string> BlockerCheckMessages { get; }

        /// <summary>
        /// Collects translated messages for every placeholder that could not be resolved; the list
        /// is never cleared in this class, so messages from all ResolveLine calls accumulate.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1002:DoNotExposeGenericLists",
            Justification =
                " assembly that raises this warning is not meant to be a reusable library")]
        public List<string> FailureMessages { get; }

        /// <summary>
        /// Replaced with a new handler on every ReadXmlData call.
        /// </summary>
        private PackageSetHandler PackageSetHandler { get; set; }

        /// <summary>
        /// Sets only the configuration; Packages, FailureMessages, BlockerCheckMessages and
        /// FurtherSupportedLanguages stay null with this constructor.
        /// </summary>
        protected BootstrapperConfiguration(Configuration config)
        {
            configDetails = config;
            InternalConfig = config;
        }

        /// <summary>
        /// Creates every list before it can be used and reads the extra UI languages right away, so
        /// FurtherSupportedLanguages is complete once construction ends.
        /// </summary>
        public BootstrapperConfiguration(Configuration config, DefaultSettings defaultSettings)
        {
            configDetails = config;
            InternalConfig = config;
            // Assigned through the field, so the setter's validation does not run; Packages has
            // not been created at this point.
            internalDefaultSettings = defaultSettings;
            FurtherSupportedLanguages = new List<ELocale>();

            // Must follow the creation of FurtherSupportedLanguages, because the extraction adds
            // to that list.
            ExtractFurtherSupportedLanguages(InternalConfig);
            BlockerCheckMessages = new List<string>();
            FailureMessages = new List<string>();

            Packages = new List<IInstallerPackage>();
        }

        #region ReadXmlData

        /// <summary>
        /// Returns false when no compatible package set is found or when GlobalErrorCode is
        /// non-zero at the end. On success Packages holds the set's packages in installation order,
        /// or reversed order for uninstall, with their link relations resolved.
        /// </summary>
        public bool ReadXmlData()
        {
            // The shared global variables supply the OS-check switch, product name and version,
            // operation mode and silent flag used below.
            IGlobalVariables globalVariables = BootstrapperLogic.Instance.GlobalVariables;
            BlockerCheckMessages.Clear();

            // FindCompatiblePackageSet fills this list with the IDs of the chosen set; its order
            // becomes the order of Packages.
            List<string> packagesOfPackageSet = new List<string>();

            PackageSetHandler = new PackageSetHandler();

            // On failure the method returns before Packages is cleared, so any list from an
            // earlier successful read is left as it was.
            if (!PackageSetHandler.FindCompatiblePackageSet(
                    InternalConfig,
                    packagesOfPackageSet,
                    ((GlobalVariables)globalVariables).SkipOSCheck,
                    globalVariables.ProductName,
                    globalVariables.ProductVersion))
            {
                return false;
            }

            // Both the instance list and the static InstallerPackage.PackageCollection are
            // emptied, so they start from nothing for this read.
            Packages.Clear();

            InstallerPackage.PackageCollection.Clear();

            // Collects every successfully initialized package of the set, in the order EXE, MSI,
            // MSP; CreatePackageList reorders them afterwards.
            List<InstallerPackage> allPackages = new List<InstallerPackage>();

            // process all packages:
            if (InternalConfig.Packages.EXEPackage != null)
            {
                // EXE packages are built first, so they are already in allPackages when the MSI
                // step searches for coupling dependencies, though that search skips EXE packages.
                ProcessEXEPackages(packagesOfPackageSet, globalVariables, allPackages);
            }

            if (InternalConfig.Packages.MSIPackage != null)
            {
                // MSP packages are only added after this call, so their features are never
                // searched for coupling dependencies.
                ProcessMSIPackages(packagesOfPackageSet, globalVariables, allPackages);
            }

            if (InternalConfig.Packages.MSPPackage != null)
            {
                ProcessMSPPackages(packagesOfPackageSet, globalVariables, allPackages);
            }

            // Uninstall processes packages in the opposite order to installation, so the ID list
            // is reversed before the final list is built from it.
            if (globalVariables.OperationMode == EOperationMode.Uninstall)
            {
                packagesOfPackageSet.Reverse();
            }

            // create the final list of packages from the packages of the package set
            CreatePackageList(packagesOfPackageSet, allPackages);

            // Must run after Packages is filled, because link IDs are looked up only in Packages.
            ResolveDependencyLinks();
            // Default selections and the optional-features flag are computed here only in silent
            // mode.
            if (globalVariables.SilentMode)
            {
                CalculatePackageStatesAndData();
            }

            // Errors raised by Initialize or by ResolveLine during this read surface only through
            // this shared code, not through the per-package results.
            if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the set's IDs in order and appends every built package with that ID. For example,
        /// set [B, A] and allPackages [A, B] give Packages [B, A]. An ID whose package failed to
        /// initialize adds nothing, and an ID listed twice adds its package twice.
        /// </summary>
        private void CreatePackageList(
            List<string> packagesOfPackageSet,
            List<InstallerPackage> allPackages)
        {
            // only add the packages to the Packages list which belong to the current package set.
            foreach (string package in packagesOfPackageSet)
            {
                foreach (IInstallerPackage installerPackage in allPackages
                    .Where(element => package == element.ID))
                {
                    Packages.Add(installerPackage);
                }
            }
        }

        /// <summary>
        /// Resolves each package's custom parameter default values with ResolveLine and validates
        /// the result with the parameter's validation method; a failure is reported through
        /// GlobalErrorCode by the validator or by ResolveLine.
        /// </summary>
        private void ResolveAndValidateCustomVariables(List<IInstallerPackage> packages)
        {
            if (internalDefaultSettings == null)
            {
                // Missing default settings are acceptable in every mode except Install.
                if (BootstrapperLogic.Instance.GlobalVariables.OperationMode !=
                    EOperationMode.Install)
                {
                    return;
                }

                LogWriter.WriteLogError("No Default Settings available.");
                // Error code for missing default settings during installation; the method returns
                // without validating anything.
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10004;
                return;
            }

            foreach (IInstallerPackage iP in packages)
            {
                // IDs are matched ordinally and with case, and only settings entries that define
                // custom parameters are considered.
                foreach (Package pD in internalDefaultSettings.Package.Where(element => (string.CompareOrdinal(element.ID, iP.ID) == 0) && element.CustomParameters != null))
                {
                    // One validator is shared by all parameters of the same settings entry.
                    VariableValidator validator = new VariableValidator();
                    foreach (Dorsavel.Genesis.BootstrapperDefaultSettings.Variable customParameter in pD.CustomParameters)
                    {
                        // Parameters without a default value are not validated.
                        if (customParameter.defaultValue != null)
                        {
                            // The value is resolved with the package's own variables first, so a
                            // default that refers to placeholders is validated in its expanded
                            // form; failed placeholders also add FailureMessages.
                            string resolvedDefaultValue = ResolveLine(customParameter.defaultValue, iP);
                            validator.ValidateVariableWithGlobalError(
                                resolvedDefaultValue,
                                customParameter.validation.ToString(),
                                customParameter.name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an MSP-typed InstallerPackage for each MSP entry whose ID is in the set; entries
        /// whose Initialize result is not 0 are left out without further logging here.
        /// </summary>
        private void ProcessMSPPackages(
            List<string> packagesOfPackageSet,
            IGlobalVariables globalVariables,
            List<InstallerPackage> allPackages)
        {
            foreach (MSPPackage mspPackage in InternalConfig.Packages.MSPPackage)
            {
                if (packagesOfPackageSet.Contains(mspPackage.ID))
                {
                    var package = new InstallerPackage();
                    var result = package.Initialize(
                        mspPackage,
                        globalVariables,
                        EPackageType.MSP,
                        this);
                    if (result == 0)
                    {
                        allPackages.Add(package);
                    }
                }
            }
        }

        /// <summary>
        /// Builds MSI packages, using the coupling package type for an entry that IsCouplingPackage
        /// accepts. If a coupling package was created, it then adds its install and uninstall
        /// commands to every non-EXE feature that depends on it.
        /// </summary>
        internal void ProcessMSIPackages(
            List<string> packagesOfPackageSet,
            IGlobalVariables globalVariables,
            List<InstallerPackage> allPackages)
        {
            // If several entries qualify as coupling packages, only the last one created is kept
            // here and used for the dependency search.
            InstallerPackage liMaCouplingPackage = null;
            foreach (MSIPackage msiPackage in InternalConfig.Packages.MSIPackage)
            {
                if (packagesOfPackageSet.Contains(msiPackage.ID))
                {
                    InstallerPackage package = null;
                    // The coupling package is created even if its Initialize later fails, in which
                    // case it is not in allPackages but is still used for the search below.
                    if (IsCouplingPackage(msiPackage))
                    {
                        liMaCouplingPackage =
                            CreateInstallerPackageInstance<LiMaCouplingInstallerPackage>();
                        package = liMaCouplingPackage;
                    }
                    else
                    {
                        package = CreateInstallerPackageInstance<InstallerPackage>();
                    }

                    var result = package.Initialize(
                        msiPackage,
                        globalVariables,
                        EPackageType.MSI,
                        this);
                    if (result == 0)
                    {
                        allPackages.Add(package);
                    }
                }
            }

            // Without a coupling package there is nothing to attach, so the expensive feature walk
            // is skipped.
            if (liMaCouplingPackage == null)
            {
                return;
            }

            // Search for LiMa dependencies
            // LiMa has no product code . For that reason no FindRelatedProduct custom action can be used.
            // The condition is that the coupled packages are defined by uninstallationCommand of LiMa
            foreach (InstallerPackage package in allPackages)
            {
                // Do a expensive search for coupling dependencies on every feature
                if (package.PType != EPackageType.EXE)
                {
                    // The stack starts with the top-level features; ProcessFeatureOfMsiPackage
                    // pushes sub-features as it goes, so the whole tree is visited.
                    Stack<IPackageFeature> processingOrder =
                        new Stack<IPackageFeature>(package.Features);
                    ProcessFeatureOfMsiPackage(processingOrder, liMaCouplingPackage);
                }
            }
        }

        /// <summary>
        /// Walks a feature tree depth-first by popping a feature and pushing its sub-features. For
        /// each dependency of a feature whose ID equals the coupling package's ID, it adds a
        /// post-install command that runs the coupling package's MSI silently and a pre-uninstall
        /// command that runs its uninstaller.
        /// </summary>
        private void ProcessFeatureOfMsiPackage(
            Stack<IPackageFeature> features,
            InstallerPackage couplingPackage)
        {
            while (features.Count > 0)
            {
                IPackageFeature current = features.Pop();
                foreach (IPackageFeature child in current.SubFeatures)
                {
                    features.Push(child);
                }

                // The ID comparison is case-sensitive; a feature that lists the coupling package
                // more than once gets the commands added once per entry.
                foreach (IInstallerPackage dependentPackage in current.Dependencies
                    .Where(c => c.ID.Equals(couplingPackage.ID)))
                {
                    // add post install and pre uninstall of LiMa
                    string licensingWorkingDir = BootstrapperLogic.Instance.GlobalVariables.PackagesFolder;
                    // The working directory is the coupling package's subfolder inside the
                    // packages folder.
                    licensingWorkingDir = Path.Combine(licensingWorkingDir, couplingPackage.SubFolderName);

                    CommandLineWithResultCheckComplexType limaInstall = new CommandLineWithResultCheckComplexType();
                    limaInstall.applicationFullPath = "msiexec.exe";
                    // For InstallationCommand "lic.msi" and parameters " A=1" this gives /qn /i
                    // "lic.msi" A=1; the parameters follow the closing quote with no separator
                    // added.
                    limaInstall.parameters = "/qn /i \""
                                             + couplingPackage.InstallationCommand
                                             + "\""
                                             + couplingPackage.InstallationCommandParameters;
                    // Marks the install command so its return value is checked.
                    limaInstall.checkForReturn = true;

                    ExecutableCommandAfterInstall limaPostInstall =
                        new ExecutableCommandAfterInstall(couplingPackage, limaInstall, licensingWorkingDir);
                    // The commands are attached to the dependent feature, not to the coupling
                    // package, so they run together with the feature that needs them.
                    current.ExecutableCommands.Add(limaPostInstall);

                    CommandLineComplexType limaUninstall = new CommandLineComplexType();
                    // The uninstall command and its parameters are taken from the coupling package
                    // unchanged.
                    limaUninstall.applicationFullPath = couplingPackage.UninstallationCommand;
                    limaUninstall.parameters = couplingPackage.UninstallationCommandParameters;

                    ExecutableCommandBeforeUninstall limaPreUninstall =
                        new ExecutableCommandBeforeUninstall(couplingPackage, limaUninstall);

                    current.ExecutableCommands.Add(limaPreUninstall);
                }
            }
        }

        // must be not static for passing code analysis
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1822:MarkMembersAsStatic",
            Justification = "There is no good reason to use static")]
        internal bool IsCouplingPackage(MSIPackage package)
        {
            // Package may define only one feature
            // A1_Default and only one dependency
            if (package.Features?.Items != null
                && package.Features.Items.GetLength(0) == 1)
            {
                // A coupling package has exactly one feature, that feature has exactly one
                // dependent package reference, and its uninstall command matches the fixed
                // licensing uninstaller path; any missing part along the way yields false.
                if (package.Features.Items[0].DependentPackages?.PackageRef != null
                    && package.Features.Items[0].DependentPackages.PackageRef.GetLength(0) == 1)
                {
                    // Package must define an uninstallation command
                    if (package.Execution?.Uninstall != null
                        && !string.IsNullOrEmpty(package.Execution.Uninstall.uninstallationCommand))
                    {
                        // The comparison uses the unresolved command text, placeholder included,
                        // and ignores case under the current culture.
                        return package.Execution.Uninstall.uninstallationCommand.Equals(
                            "[globalvar:CommonProgramFiles]\\DORSAVEL\\Licensing\\LicensingUninstall.exe",
                            StringComparison.CurrentCultureIgnoreCase);
                    }
                }
            }

            // Reached when any structural condition above fails.
            return false;
        }

        // must be internal for UnitTest purpose
        internal virtual InstallerPackage CreateInstallerPackageInstance<T>()
            where T : InstallerPackage
        {
            // Calls the non-public parameterless constructor of T; the method is virtual, so a
            // derived class can return a different instance.
            return Activator.CreateInstance(
                typeof(T),
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance,
                null,
                null,
                CultureInfo.CurrentCulture) as InstallerPackage;
        }

        /// <summary>
        /// Builds an EXE-typed InstallerPackage for each EXE entry of the set; as with MSI and MSP,
        /// only packages whose Initialize returned 0 are kept.
        /// </summary>
        private void ProcessEXEPackages(
            List<string> packagesOfPackageSet,
            IGlobalVariables globalVariables,
            List<InstallerPackage> allPackages)
        {
            foreach (EXEPackage exePackage in InternalConfig.Packages.EXEPackage)
            {
                if (packagesOfPackageSet.Contains(exePackage.ID))
                {
                    var package = new InstallerPackage();

                    var result = package.Initialize(
                        exePackage,
                        globalVariables,
                        EPackageType.EXE,
                        this);
                    if (result == 0)
                    {
                        allPackages.Add(package);
                    }
                }
            }
        }

        #endregion

        #region CheckForAbort

        /// <summary>
        /// Returns true only for a blocked package that has to abort setup: a mandatory one the
        /// user has not deselected, or an optional one in silent mode whose default selection is
        /// not UnSelected. Every blocked package is marked as not installable; an unblocked one is
        /// marked installable again.
        /// </summary>
        public bool CheckIfToAbortSetup(IInstallerPackage package)
        {
            InstallerPackage iPackage = package as InstallerPackage;
            // The cast assumes every package passed in is an InstallerPackage.
            if (iPackage.SetupBlocker)
            {
                // this package should not be installed, except it is a must have
                if (!iPackage.InstallationImportanceMandatory)
                {
                    // In interactive mode a blocked optional package never aborts setup; in silent
                    // mode it aborts only if it would have been selected by default.
                    if (!BootstrapperLogic.Instance.GlobalVariables.SilentMode
                        || (iPackage.DefaultSelection == ESelectionState.UnSelected))
                    {
                        // The package is only excluded; setup continues.
                        iPackage.CanBeInstalled = false;
                        return false;
                    }

                    // Silent mode with a selected-by-default blocked package cannot go on without
                    // it, so the caller is told to abort.
                    iPackage.CanBeInstalled = false;
                    return true;
                }
                else
                {
                    // For a mandatory package the user's selection decides: deselected means skip
                    // it, otherwise abort.
                    if (iPackage.UserSelection == ESelectionState.UnSelected)
                    {
                        iPackage.CanBeInstalled = false;
                        return false;
                    }
                    else
                    {
                        iPackage.CanBeInstalled = false;
                        return true;
                    }
                }
            }
            else if (!iPackage.CanBeInstalled)
            {
                // Restores installability for a package that is no longer blocked, for example
                // after the blocking condition went away between two checks.
                iPackage.CanBeInstalled = true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// During installation, copies the custom parameter defaults and validation methods of the
        /// settings entry whose ID matches into the package's dictionaries, overwriting existing
        /// entries. Other modes leave the package unchanged.
        /// </summary>
        internal void GetPackageDefaultSettings(
            IGlobalVariables globalVariables,
            InstallerPackage package,
            string id)
        {
            if (globalVariables.OperationMode != EOperationMode.Install)
            {
                return;
            }

            if (internalDefaultSettings != null)
            {
                // Takes the first entry whose ID equals the given ID with a case-sensitive
                // comparison.
                Package packageDefaultSettings = Array.Find(internalDefaultSettings.Package, (element) => element.ID.Equals(id));

                // No matching entry, or an entry without custom parameters, leaves the package
                // untouched and is not logged.
                if (packageDefaultSettings?.CustomParameters == null)
                {
                    return;
                }

                foreach (Dorsavel.Genesis.BootstrapperDefaultSettings.Variable v in packageDefaultSettings.CustomParameters)
                {
                    // The settings value always wins over a value the package already defined
                    // under the same name.
                    if (!package.PackageVariables.ContainsKey(v.name))
                    {
                        package.PackageVariables.Add(v.name, v.defaultValue);
                    }
                    else
                    {
                        package.PackageVariables[v.name] = v.defaultValue;
                    }

                    // Validation methods follow the same rule: added if new, overwritten if
                    // present.
                    if (!package.PackageVariablesValidationMethod.ContainsKey(v.name))
                    {
                        package.PackageVariablesValidationMethod.Add(v.name, v.validation.ToString());
                    }
                    else
                    {
                        package.PackageVariablesValidationMethod[v.name] = v.validation.ToString();
                    }
                } // end foreach

                return;
            }

            // Only a completely missing settings object is logged, and only as a warning, because
            // validation in the setter reports it as an error separately.
            LogWriter.WriteLogWarning(string.Format(CultureInfo.CurrentCulture, "No default data defined for package: {0} !", id));
        }

        /// <summary>
        /// Used in silent mode, where no user interface sets the selection, so every package gets
        /// its default selection and optional-features flag computed here.
        /// </summary>
        private void CalculatePackageStatesAndData()
        {
            foreach (var package in Packages.OfType<InstallerPackage>())
            {
                package.CalculateDefaultSelection();
                package.CalulateHasOptionalFeaturesAttribute();
            }
        }

        /// <summary>
        /// Collects the link IDs of each package and connects the package to the packages they
        /// name. Package-level link IDs take precedence; only when there are none are the link IDs
        /// of all features and sub-features gathered.
        /// </summary>
        private void ResolveDependencyLinks()
        {
            foreach (IInstallerPackage package in Packages)
            {
                // The cast assumes every entry of Packages is an InstallerPackage, which holds for
                // lists built by ReadXmlData.
                var currentInstallationPacket = (InstallerPackage)package;

                List<string> linkIdList = new List<string>();

                // check first if we have a package link id
                if (currentInstallationPacket.LinkIDs.Count > 0)
                {
                    // in that case all features are ignored
                    linkIdList.AddRange(currentInstallationPacket.LinkIDs);
                }
                else
                {
                    // here we have to check all features...
                    Stack<IPackageFeature> processingOrder =
                        new Stack<IPackageFeature>(currentInstallationPacket.Features);

                    // Same depth-first walk as the coupling search, so link IDs from nested
                    // features are included.
                    while (processingOrder.Count > 0)
                    {
                        IPackageFeature current = processingOrder.Pop();
                        foreach (IPackageFeature child in current.SubFeatures)
                        {
                            processingOrder.Push(child);
                        }

                        linkIdList.AddRange(current.LinkIDs);
                    }
                }

                // Duplicates in linkIdList are harmless, because the linking step skips relations
                // that already exist.
                ResolveIpDependencyLinks(package, linkIdList);
            }
        }

        /// <summary>
        /// Each link ID is resolved first as a package ID and, failing that, as a combination ID
        /// that may name several packages. Every package found gets the current package as a
        /// parent, and the current package gets it as a child. For example, link ID "C" with
        /// packages X and Y sharing combination ID "C" adds X and Y as children of the current
        /// package.
        /// </summary>
        private void ResolveIpDependencyLinks(
            IInstallerPackage installationPackage,
            List<string> linkIdList)
        {
            foreach (string linkId in linkIdList)
            {
                // first search for package dependencies
                var otherInstallationPackage = GetPackageByID(linkId);
                IList<IInstallerPackage> installationPackages;

                if (otherInstallationPackage != null)
                {
                    installationPackages = new List<IInstallerPackage> { otherInstallationPackage };
                }
                else
                {
                    // in that case we are searching for a package combination id
                    installationPackages = GetPackagesByCombinationID(linkId);

                    // continue with outer foreach, no package found
                    if (installationPackages.Count == 0)
                    {
                        // A link ID that names neither a package nor a combination is ignored
                        // without logging.
                        continue;
                    }
                }

                foreach (IInstallerPackage package in installationPackages)
                {
                    // Contains checks keep both relation lists free of duplicates, even when two
                    // link IDs lead to the same package.
                    if (!package.LinkedParentPackages.Contains(installationPackage))
                    {
                        package.LinkedParentPackages.Add(installationPackage);
                    }

                    if (!installationPackage.LinkedChildPackages.Contains(package))
                    {
                        // The child side is updated independently, so the two lists stay
                        // consistent even if one side was filled elsewhere.
                        installationPackage.LinkedChildPackages.Add(package);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first package in Packages with exactly this ID, compared with case, or null
        /// when none matches.
        /// </summary>
        public IInstallerPackage GetPackageByID(string packageID)
        {
            return (from IInstallerPackage installerPackage in Packages
                    where installerPackage.ID == packageID
                    select installerPackage).FirstOrDefault();
        }

        /// <summary>
        /// Returns every package whose combination ID is the given ID.
        /// </summary>
        public IList<IInstallerPackage> GetPackagesByCombinationID(
            string packageCombinationID)
        {
            // A new list is built on each call in Packages order; it is empty when nothing
            // matches, which the link resolution uses as its no-match signal.
            var packages = new List<IInstallerPackage>();

            foreach (IInstallerPackage installerPackage in Packages)
            {
                if (installerPackage.CombinationID == packageCombinationID)
                {
                    packages.Add(installerPackage);
                }
            }

            return packages;
        }

        #region LineResolver

        /// <summary>
        /// Reads the extra UI languages from the configuration and adds each one that parses as an
        /// ELocale and is not the default locale. Entries that do not parse are logged at info
        /// level and skipped.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Just ignore an exception.")]
        private void ExtractFurtherSupportedLanguages(Configuration config)
        {
            // A configuration without UIElements has no further languages.
            if (config == null)
            {
                // Without a configuration there is nothing to read.
                return;
            }

            // Global is expected to exist; only UIElements and its language list may be missing.
            var languageList = config.Global.UIElements?.FurtherSupportedLanguages;
            if (languageList == null)
            {
                return;
            }

            foreach (var language in languageList)
            {
                try
                {
                    // The culture name is the name of the LCID enum value, parsed into ELocale
                    // ignoring case.
                    var cultureName = language.LCID.ToString();
                    // The zhHans value is renamed to zh_Hans before parsing, because the plain
                    // enum name would not be used for this locale.
                    if (language.LCID == LanguageLCID.zhHans)
                    {
                        cultureName = "zh_Hans";
                    }

                    var locale = (ELocale)Enum.Parse(typeof(ELocale), cultureName, true);
                    // The default locale is supported anyway and duplicates are skipped, so the
                    // list holds each extra locale once.
                    if ((locale != LocaleManagerBase.DefaultLocalizationEnumValue)
                        && !FurtherSupportedLanguages.Contains(locale))
                    {
                        LogWriter.WriteLogInfo(
                            "Installation supports further language: '" +
                            locale +
                            "'.");

                        // do not add default locale
                        FurtherSupportedLanguages.Add(locale);
                    }
                }
                catch (Exception)
                {
                    // A parse failure, or a null entry, drops only that entry; the remaining
                    // languages are still processed.
                    if (language != null)
                    {
                        //  file did not contain valid value. iIgnore!
                        if (!string.IsNullOrEmpty(language.LCID.ToString()))
                        {
                            LogWriter.WriteLogInfo(
                                "Ignoring additional Installation language: '" +
                                language.LCID +
                                "'.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves all four placeholder kinds in a fixed order and then removes empty quoted
        /// arguments. Because package variables are resolved first, their values may contain
        /// global, environment or MSI placeholders, but a global value containing [packagevar:] is
        /// not expanded again. Example: "[globalvar:ProgramFiles]\[packagevar:APP]" with APP
        /// "Vendor" becomes "[globalvar:ProgramFiles]\Vendor", then the program files path followed
        /// by \Vendor.
        /// </summary>
        public string ResolveLine(
            string line,
            IInstallerPackage installerPackage)
        {
            // there are variables of following type in the string which have to be resolved:
            StringDictionary globalVariablesWithDefaultValues = CollectGlobalVariables();

            // first resolve the packagevariables
            string resolvedPackageLine = line;
            bool recursionNeeded;
            do
            {
                // Repeats while the previous pass found a placeholder, so a value that contains
                // another package placeholder is expanded on the next pass; a line with none needs
                // a single pass.
                resolvedPackageLine = ResolvePackageVariable(
                    resolvedPackageLine,
                    installerPackage,
                    out recursionNeeded);
            }
            while (recursionNeeded);

            // second resolve the global variables
            do
            {
                // The same repetition applies to global variables; unresolvable names are replaced
                // by plain text, so the loop still ends.
                resolvedPackageLine = ResolveGlobalVariable(
                    resolvedPackageLine,
                    installerPackage,
                    globalVariablesWithDefaultValues,
                    out recursionNeeded);
            }
            while (recursionNeeded);

            // than resolve the environment variables
            do
            {
                // Environment variables are resolved after globals, so a global default may
                // contain an environment placeholder.
                resolvedPackageLine = ResolveEnvironmentVariable(
                    resolvedPackageLine,
                    installerPackage,
                    out recursionNeeded);
            }
            while (recursionNeeded);

            do
            {
                // MSI variables come last, so every earlier kind may expand into an [msiVar:]
                // placeholder.
                resolvedPackageLine = ResolveDefaultMSIVariable(
                    resolvedPackageLine,
                    installerPackage,
                    out recursionNeeded);
            }
            while (recursionNeeded);

            // Removes a quoted string or a token without spaces or quotes when it is directly
            // followed by two quote characters. For example /qn INSTALLDIR="" LOG=x becomes /qn
            // LOG=x, so a parameter whose value resolved to nothing is dropped rather than passed
            // empty.
            Regex regex = new Regex("(\"[^\"]+\"|[^\\s\"]+)\"\"", RegexOptions.IgnoreCase);
            resolvedPackageLine = regex.Replace(resolvedPackageLine, string.Empty);
            return resolvedPackageLine;
        }

        /// <summary>
        /// Builds the name-to-value table for [globalvar:] lookups from three sources in order:
        /// global custom parameters of the default settings, the setup package's fixed values, and
        /// the configuration's global variables. StringDictionary keys are case-insensitive and Add
        /// throws on a duplicate, so names must be distinct across all sources.
        /// </summary>
        private StringDictionary CollectGlobalVariables()
        {
            StringDictionary globalVariablesWithDefaultValues = new StringDictionary();
            // Without default settings or their global section, only the setup package values and
            // configuration variables are available.
            if (internalDefaultSettings?.Global != null)
            {
                // there are variables in the DefaultSettings.xml which are accessible as global variables:
                foreach (Dorsavel.Genesis.BootstrapperDefaultSettings.Variable variable in internalDefaultSettings.Global.CustomParameters)
                {
                    // Entries with an empty name or value are skipped, so such a name falls
                    // through to the special-folder lookup.
                    if (!string.IsNullOrEmpty(variable.name) && !string.IsNullOrEmpty(variable.defaultValue))
                    {
                        globalVariablesWithDefaultValues.Add(variable.name, variable.defaultValue);
                    }
                }
            }

            // Added between the two sources, so neither may redefine one of these fixed names.
            AddGlobalVariablesForSetupPackage(globalVariablesWithDefaultValues);
            if (InternalConfig?.Global?.Variables != null)
            {
                foreach (Dorsavel.Genesis.BootstrapperConfiguration.Variable variable in InternalConfig.Global.Variables)
                {
                    // Configuration variables are added without checks, so a null default value
                    // reaches ResolveGlobalVariable as null and is reported there.
                    globalVariablesWithDefaultValues.Add(variable.name, variable.defaultvalue);
                }
            }

            return globalVariablesWithDefaultValues;
        }

        /// <summary>
        /// Adds the fixed values that describe the setup package and the current run, but only when
        /// a setup package is defined; RebootNeeded is added in every case.
        /// </summary>
        private void AddGlobalVariablesForSetupPackage(StringDictionary globalVariablesWithDefaultValues)
        {
            var definedSetupPackage = BootstrapperLogic.Instance.GetSetupPackage();
            if (definedSetupPackage != null)
            {
                bool recursionneeded;
                // PRODINSTDIR is resolved with an empty table, in a single pass, so only
                // special-folder names inside it are expanded; failures still go through the usual
                // error reporting.
                globalVariablesWithDefaultValues.Add(
                    "BOOTSTRAPPERSETUPINSTALLATIONPATH",
                    ResolveGlobalVariable(definedSetupPackage.PackageVariables["PRODINSTDIR"], definedSetupPackage, new StringDictionary(), out recursionneeded));

                globalVariablesWithDefaultValues.Add(
                    "BOOTSTRAPPERSETUPTYPE",
                    BootstrapperLogic.Instance.GlobalVariables.BootstrapperType.ToString());
                globalVariablesWithDefaultValues.Add(
                    "SetupStartupPath",
                    BootstrapperLogic.Instance.GlobalVariables.ApplicationStartupPath);
                globalVariablesWithDefaultValues.Add(
                    "SetupPackagesPath",
                    BootstrapperLogic.Instance.GlobalVariables.PackagesFolder);
                globalVariablesWithDefaultValues.Add(
                    "BOOTSTRAPPERSETUPSOURCEPATH",
                    Application.StartupPath);
                // The disk space estimate is recomputed each time the table is built.
                globalVariablesWithDefaultValues.Add(
                    "ESTIMATEDSIZE",
                    GetRequiredDiskSpace().ToString());

                // Falls back to the default localization when no setup culture has been set.
                string culture = LocaleManagerBase.DefaultLocalization;
                if (BootstrapperLogic.Instance.GlobalVariables.SetupCultureInfo != null)
                {
                    culture = BootstrapperLogic.Instance.GlobalVariables.SetupCultureInfo.ToString();
                }

                globalVariablesWithDefaultValues.Add("BOOTSTRAPPERSETUPLANGUAGE", culture);
            }

            // "RebootNeeded" is added as global variable in any case.
            globalVariablesWithDefaultValues.Add(
                "RebootNeeded",
                (BootstrapperLogic.Instance.GlobalVariables.RestartNeededAfterInstall
                 || BootstrapperLogic.Instance.GlobalVariables.RestartNeededImmediately).ToString());
        }

        /// <summary>
        /// Sums the required space of the common files, program files and MSI cache targets and
        /// divides the total by 1024 with integer division. For example, 2048 + 1024 + 1024 gives
        /// 4; a total of 1500 gives 1. The packages are read from the configuration held by
        /// BootstrapperLogic.Instance, not from this instance.
        /// </summary>
        private long GetRequiredDiskSpace()
        {
            long requiredCommonDiskSpace =
                DiskSpaceCheck.GetRequiredDiskSpace(
                    DiskSpaceCheck.ETargetFolder.CommonFiles,
                    BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            long requiredProgramDiskSpace =
                DiskSpaceCheck.GetRequiredDiskSpace(
                    DiskSpaceCheck.ETargetFolder.ProgramFiles,
                    BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            long requiredMsiCacheDiskSpace =
                DiskSpaceCheck.GetRequiredDiskSpace(
                    DiskSpaceCheck.ETargetFolder.MsiCache,
                    BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            return (requiredCommonDiskSpace + requiredProgramDiskSpace + requiredMsiCacheDiskSpace) /
                   1024;
        }

        /// <summary>
        /// Expands every [packagevar:NAME] in one pass from the package's own variables, with
        /// SourceDir resolved to the package's source folder. It reports recursionNeeded as true
        /// whenever any placeholder was found, so ResolveLine calls it again until none remains.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1021:AvoidOutParameters",
            Justification =
                "Initially this function was private. It was changed to protected for unit-testing, but othe functions have still old interface. There is no reason to have several interfaces for similat functions.")]
        protected virtual string ResolvePackageVariable(
            string line,
            IInstallerPackage package,
            out bool recursionNeeded)
        {
            // Empty or null input returns an empty string and ends the loop in ResolveLine.
            if (string.IsNullOrEmpty(line))
            {
                recursionNeeded = false;
                return string.Empty;
            }

            StringDictionary packageVariables = package.PackageVariables;
            // The capture runs up to the first closing bracket, so the name cannot itself contain
            // a bracket.
            Regex regex = new Regex(@"\[packagevar:([^\]]+)", RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(line);

            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    if (match.Groups.Count > 1)
                    {
                        string packageVariable = match.Groups[1].Value;

                        // packageVariable.Name
                        // packagevariables can be defined in the DefaultSettings.xml file or as serveral CustomProperty tags in the Package element of Packages.xml file.
                        // 2 search steps are necessary
                        string value = string.Empty;

                        // Replaces every occurrence of this placeholder, ignoring case; a later
                        // match for the same name finds nothing left to replace.
                        Regex tmpReg = new Regex(
                            string.Format(CultureInfo.CurrentCulture, @"\[packagevar:{0}\]", packageVariable),
                            RegexOptions.IgnoreCase);

                        // A value that cannot be found becomes empty, so the placeholder is
                        // removed and reported instead of being left in the line.
                        GetPackagevariableValue(package, packageVariables, packageVariable, ref value);

                        line = tmpReg.Replace(line, value);
                    }
                }

                // Set after replacement, so one extra pass always runs. Example: APP
                // "[packagevar:BASE]\x" and BASE "C:" give "[packagevar:BASE]\x", then "C:\x",
                // then a pass with no match.
                recursionNeeded = true;
            }
            else
            {
                recursionNeeded = false;
            }

            return line;
        }

        /// <summary>
        /// Looks up one package variable and, if it is missing or null, sets the value to empty and
        /// reports the failure with a severity that depends on the operation mode.
        /// </summary>
        private void GetPackagevariableValue(
            IInstallerPackage package,
            StringDictionary packageVariables,
            string packageVariable,
            ref string value)
        {
            // SourceDir is computed from the packages folder and the package's subfolder, and it
            // takes precedence over any variable of that name.
            if (packageVariable.Equals("SourceDir", StringComparison.OrdinalIgnoreCase))
            {
                value = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, package.SubFolderName);
                return;
            }

            bool packageVariableFound = false;

            if (packageVariables != null && packageVariables.ContainsKey(packageVariable))
            {
                value = packageVariables[packageVariable];
                packageVariableFound = true;
            }

            // A variable that exists with a null value counts as missing and is reported below.
            if (packageVariableFound && (value != null))
            {
                return;
            }

            if (value == null)
            {
                value = string.Empty;
            }

            // Write detailed error message to file.
            string error = string.Format(CultureInfo.CurrentCulture, "Package: {0} Resolving Custom Package Variable failed: {1}", package.DisplayNameInEnglishWithVersionLabel, packageVariable);
            // Only installation treats a missing variable as an error; maintenance uninstall logs
            // a warning, and every other case logs at debug level without touching
            // GlobalErrorCode.
            switch (BootstrapperLogic.Instance.GlobalVariables.OperationMode)
            {
                case EOperationMode.Install:
                    FailureMessages.Add(string.Format(
                                            CultureInfo.CurrentCulture,
                                            BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                                "ResolvingPackageVariableFailed.Text"),
                                            package.DisplayNameWithVersionLabel,
                                            packageVariable));
                    LogWriter.WriteLogError(error);
                    // Same error code as failed global, environment and MSI variables, so
                    // ReadXmlData fails on any unresolved placeholder during installation.
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;
                    break;
                case EOperationMode.Maintenance:
                {
                    if (BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction ==
                                EMaintenanceModeAction.Uninstall)
                    {
                        LogWriter.WriteLogWarning(error);
                    }
                    else
                    {
                        LogWriter.WriteLogDebug(error);
                    }

                    break;
                }

                default:
                    LogWriter.WriteLogDebug(error);
                    break;
            }
        }

        /// <summary>
        /// Expands every [globalvar:NAME] in one pass. A name from the given table wins; any other
        /// name is treated as a special folder, with program files paths redirected to their 32-bit
        /// locations on a 64-bit OS for packages that are not 64-bit. recursionNeeded is true
        /// whenever a placeholder was found.
        /// </summary>
        private string ResolveGlobalVariable(
            string line,
            IInstallerPackage package,
            StringDictionary defaultVariables,
            out bool recursionNeeded)
        {
            if (string.IsNullOrEmpty(line))
            {
                recursionNeeded = false;
                return string.Empty;
            }

            Regex regex = new Regex(@"\[globalvar:([^\]]+)", RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(line);
            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    if (match.Groups.Count <= 1)
                    {
                        continue;
                    }

                    var globalVariable = match.Groups[1].Value;
                    string value = string.Empty;

                    // Check if this variable has been defined as global variable in the DefaultSettings.xml
                    bool variableDefaultValueFound = false;
                    // Table lookups ignore case, since StringDictionary keys do, and bypass the
                    // 64-bit redirection below.
                    if (defaultVariables != null && defaultVariables.ContainsKey(globalVariable))
                    {
                        value = defaultVariables[globalVariable];
                        variableDefaultValueFound = true;
                    }

                    // if no var or env variable could be found,
                    // try to get one of the MSI variables
                    if (!variableDefaultValueFound)
                    {
                        System.Environment.SpecialFolder envVar;
                        // For an unknown name this returns the name itself and already records the
                        // failure.
                        value = TryGetValueFromGlobalVariable(globalVariable, package, out envVar);

                        // check if variable needs to be replaced by it's 32-bit equivalent
                        if (OsInfo.ProcessorArchitecture == EProcessorArchitecture.X64)
                        {
                            // Only a 64-bit OS redirects. A package that is not 64-bit gets the
                            // 32-bit program files or common files path; a 64-bit package keeps
                            // the normal folders, except for CommonProgramFilesX86.
                            if (package.ProcessorArchitecture != EProcessorArchitecture.X64)
                            {
                                LogWriter.WriteLogDebug(string.Format(
                                                            CultureInfo.CurrentCulture,
                                                            "Package: {0} Resolving global Variable {1} for 64bit systems",
                                                            package.DisplayNameInEnglishWithVersionLabel,
                                                            globalVariable));

                                // Folders other than ProgramFiles and CommonProgramFiles keep the
                                // value from Environment.GetFolderPath.
                                switch (envVar)
                                {
                                    case Environment.SpecialFolder.ProgramFiles:
                                        value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILESX86);
                                        break;
                                    case Environment.SpecialFolder.CommonProgramFiles:
                                        value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES_COMMONX86);
                                        break;
                                }
                            }
                            else
                            {
                                // A 64-bit package asking for CommonProgramFilesX86 explicitly
                                // gets the 32-bit common files path rather than the 64-bit folder
                                // mapped earlier.
                                if (string.Equals(globalVariable, CommonProgramFilesX86, StringComparison.OrdinalIgnoreCase))
                                {
                                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES_COMMONX86);
                                }
                            }
                        }

                        LogWriter.WriteLogDebug(string.Format(
                                                    CultureInfo.CurrentCulture,
                                                    "Package: {0} Resolved global Variable {1} => {2}",
                                                    package.DisplayNameInEnglishWithVersionLabel,
                                                    globalVariable,
                                                    value));
                    }

                    // The name is escaped here, so characters like dots in it match literally.
                    Regex tmpReg = new Regex(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    @"\[globalvar:{0}\]",
                                    Regex.Escape(globalVariable)),
                                RegexOptions.IgnoreCase);

                    // A null value, such as a configuration variable without a default, is
                    // reported and replaced by an empty string.
                    if (value == null)
                    {
                        FailureMessages.Add(string.Format(
                                                CultureInfo.CurrentCulture,
                                                BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                                    "ResolvingGlobalVariableFailed.Text"),
                                                package.DisplayNameWithVersionLabel,
                                                globalVariable));

                        // Write detailed error message to file.
                        LogWriter.WriteLogError(
                            string.Format(CultureInfo.CurrentCulture, "Package: {0} Resolving global Variable failed: {1}", package.DisplayNameInEnglishWithVersionLabel, globalVariable));
                        BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;
                        value = string.Empty;
                    }

                    // Replaces every occurrence, ignoring case.
                    line = tmpReg.Replace(line, value);
                }

                recursionNeeded = true;
            }
            else
            {
                recursionNeeded = false;
            }

            return line;
        }

        /// <summary>
        /// Maps a global variable name to a special folder, ignoring case, and returns that
        /// folder's path, also giving back the enum value for the 64-bit redirection. An unknown
        /// name records a failure and returns the name itself.
        /// </summary>
        private string TryGetValueFromGlobalVariable(string globalVariable, IInstallerPackage package, out System.Environment.SpecialFolder envVar)
        {
            bool isDefinedValueForGlobalVar = false;
            // Favorites is only a placeholder value; on failure it stays set, and the redirection
            // switch in the caller ignores it.
            envVar = Environment.SpecialFolder.Favorites; // dummy needed for different directX versions. no default. always defined

            if (string.Equals(globalVariable, CommonProgramFilesX86, StringComparison.OrdinalIgnoreCase))
            {
                envVar = Environment.SpecialFolder.CommonProgramFiles;
                isDefinedValueForGlobalVar = true;
            }
            else
            {
                // The first enum value whose name matches ignoring case is taken.
                foreach (Environment.SpecialFolder specialFolderVar in System.Enum.GetValues(typeof(System.Environment.SpecialFolder)))
                {
                    if (string.Compare(globalVariable, specialFolderVar.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        envVar = specialFolderVar;
                        isDefinedValueForGlobalVar = true;
                        break;
                    }
                }
            }

            if (!isDefinedValueForGlobalVar)
            {
                // Package uses undefined global variable.
                FailureMessages.Add(string.Format(
                                        CultureInfo.CurrentCulture,
                                        BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                            "ResolvingGlobalVariableFailed.Text"),
                                        package.DisplayNameWithVersionLabel,
                                        globalVariable));
                LogWriter.WriteLogError(string.Format(
                                                   CultureInfo.CurrentCulture,
                                                   "Package: {0} Resolving global Variable failed: {1}",
                                                   package.DisplayNameInEnglishWithVersionLabel,
                                                   globalVariable));
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;

                // Returning the bare name replaces the placeholder with plain text, so the next
                // pass in ResolveLine does not find it again.
                return globalVariable;
            }

            // Environment.GetFolderPath returns an empty string when the folder does not exist on
            // this system, and that value is used as it is.
            return Environment.GetFolderPath(envVar);
        }

        /// <summary>
        /// Expands every [msiVar:NAME] in one pass using the fixed names known to
        /// GetMsiVariableValue; unknown names and empty values are reported and replaced by an
        /// empty string. recursionNeeded is true whenever a placeholder was found.
        /// </summary>
        private string ResolveDefaultMSIVariable(
            string line,
            IInstallerPackage package,
            out bool recursionNeeded)
        {
            if (string.IsNullOrEmpty(line))
            {
                recursionNeeded = false;
                return string.Empty;
            }

            Regex regex = new Regex(@"\[msiVar:([^\]]+)", RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(line);
            if (matches.Count <= 0)
            {
                recursionNeeded = false;
                return line;
            }

            foreach (Match match in matches)
            {
                if (match.Groups.Count <= 1)
                {
                    continue;
                }

                string msiVariable = match.Groups[1].Value;
                bool foundSuccess = true;
                // foundSuccess starts true; GetMsiVariableValue sets it false only for an unknown
                // name.
                string value = GetMsiVariableValue(msiVariable, ref foundSuccess);
                // An unknown name is reported here and again by the empty-value check below, so it
                // adds two failure messages and two log errors.
                if (!foundSuccess)
                {
                    FailureMessages.Add(string.Format(
                                            CultureInfo.CurrentCulture,
                                            BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                                "ResolvingMSIVariableFailed.Text"),
                                            package.DisplayNameWithVersionLabel,
                                            msiVariable));
                    LogWriter.WriteLogError(
                        string.Format(CultureInfo.CurrentCulture, "Package: {0} Resolving Windows Installer Variable failed: {1}", package.DisplayNameInEnglishWithVersionLabel, msiVariable));
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;
                }

                Regex tmpReg = new Regex(
                    string.Format(CultureInfo.CurrentCulture, @"\[msiVar:{0}\]", Regex.Escape(msiVariable)),
                    RegexOptions.IgnoreCase);

                // Also catches a known name with an empty result, such as ProgramFiles64Folder on
                // a system that is not 64-bit; that case is reported only once.
                if (string.IsNullOrEmpty(value))
                {
                    // resolution failed, replace by an empty value
                    FailureMessages.Add(string.Format(
                                            CultureInfo.CurrentCulture,
                                            BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                                "ResolvingMSIVariableFailed.Text"),
                                            package.DisplayNameWithVersionLabel,
                                            msiVariable));

                    // Write detailed error message to file.
                    LogWriter.WriteLogError(string.Format(
                                                       CultureInfo.CurrentCulture,
                                                       "Package: {0} Resolving environment Variable failed: {1}",
                                                       package.DisplayNameInEnglishWithVersionLabel,
                                                       msiVariable));
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;
                    value = string.Empty;
                }

                // Replaces every occurrence of the escaped placeholder, ignoring case.
                line = tmpReg.Replace(line, value);
            }

            // Reached only when at least one placeholder was present, which triggers one more pass
            // in ResolveLine.
            recursionNeeded = true;
            return line;
        }

        // these global variables can be accessed in the Packages.xml file.
        // mostly they are defined in msi.chm in the MSI chapter "Property Reference"
        private static string GetMsiVariableValue(string msiVariable, ref bool found)
        {
            // The switch compares names case-sensitively, unlike the placeholder regex, so a
            // differently cased name counts as unknown. Date and Time are formatted with the
            // current culture.
            string value = string.Empty;

            switch (msiVariable)
            {
                case "AppDataFolder":
                    value = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    break;

                case "CommonAppDataFolder":
                    value = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                    break;

                // Empty on a system that is not 64-bit, which the caller reports as a failure.
                case "CommonFiles64Folder":
                    value = CommonFiles64Folder;
                    break;

                case "CommonFilesFolder":
                    // CommonFilesFolder and ProgramFilesFolder always point to the 32-bit
                    // locations, while the 64 variants use the native ones.
                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES_COMMONX86);
                    break;

                case "ComputerName":
                    value = Environment.MachineName;
                    break;

                case "Date":
                    {
                        DateTime dtDate = DateTime.Today;
                        value = dtDate.ToShortDateString();
                        break;
                    }

                case "LocalAppDataFolder":
                    value = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    break;

                case "PersonalFolder":
                    value = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    break;

                case "ProgramFilesFolder":
                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILESX86);
                    break;

                case "ProgramFiles64Folder":
                    value = ProgramFiles64Folder;
                    break;

                case "ServicePackLevel":
                    value = ServicePackLevel;
                    break;

                case "System64Folder":
                    // System64Folder uses the native system folder and SystemFolder the 32-bit
                    // one.
                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_SYSTEM);
                    break;

                case "SystemFolder":
                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_SYSTEMX86);
                    break;

                case "TemplateFolder":
                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_COMMON_TEMPLATES);
                    break;

                case "Time":
                    {
                        // Uses the current local time at resolution, so two resolutions of the
                        // same line can differ.
                        DateTime dtTime = DateTime.Now;
                        dtTime = dtTime.ToLocalTime();
                        value = dtTime.ToLongTimeString();
                        break;
                    }

                case "WindowsFolder":
                    value = WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_WINDOWS);
                    break;

                // Only this branch sets found to false; a known name with an empty value leaves
                // found unchanged.
                default:
                    found = false;
                    break;
            }

            // A non-empty value always reports success, even if found was false on entry.
            if (!string.IsNullOrEmpty(value))
            {
                found = true;
            }

            return value;
        }

        /// <summary>
        /// Keeps only the digits of the OS service pack string, for example "Service Pack 3" gives
        /// "3". An empty string gives "0", but a string without digits gives an empty result, which
        /// the caller reports as a failure.
        /// </summary>
        private static string ServicePackLevel
        {
            get
            {
                string servicePack = Environment.OSVersion.ServicePack;
                if (string.IsNullOrEmpty(servicePack))
                {
                    return "0";
                }

                char[] characterInServicePack = servicePack.ToCharArray();
                servicePack = string.Empty;

                foreach (char servicePackCharacter in characterInServicePack)
                {
                    if (char.IsNumber(servicePackCharacter))
                    {
                        servicePack += servicePackCharacter;
                    }
                }

                return servicePack;
            }
        }

        /// <summary>
        /// Empty unless the OS is 64-bit, so the placeholder resolves to nothing and is reported on
        /// other systems.
        /// </summary>
        private static string ProgramFiles64Folder
        {
            get
            {
                if (OsInfo.ProcessorArchitecture != EProcessorArchitecture.X64)
                {
                    return string.Empty;
                }

                return WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES);
            }
        }

        /// <summary>
        /// Same rule as ProgramFiles64Folder, for the native common files folder.
        /// </summary>
        private static string CommonFiles64Folder
        {
            get
            {
                if (OsInfo.ProcessorArchitecture != EProcessorArchitecture.X64)
                {
                    return string.Empty;
                }

                return WinAPI.GetFolderPath(ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES_COMMON);
            }
        }

        /// <summary>
        /// Expands every [envVar:NAME] from the process environment; an undefined variable is
        /// reported and removed from the line. recursionNeeded is true whenever a placeholder was
        /// found.
        /// </summary>
        private string ResolveEnvironmentVariable(
            string line,
            IInstallerPackage package,
            out bool recursionNeeded)
        {
            if (string.IsNullOrEmpty(line))
            {
                recursionNeeded = false;
                return string.Empty;
            }

            Regex regex = new Regex(@"\[envVar:([^\]]+)", RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(line);
            if (matches.Count <= 0)
            {
                recursionNeeded = false;
                return line;
            }

            foreach (Match match in matches)
            {
                if (match.Groups.Count <= 1)
                {
                    continue;
                }

                string envVariable = match.Groups[1].Value;
                string value = string.Empty;

                // Check if this variable has been defined as environment variable.
                bool definedValueFoundForEnvVar = false;
                // Environment.GetEnvironmentVariable returns null for an undefined variable; a
                // variable defined as empty still counts as found.
                if (Environment.GetEnvironmentVariable(envVariable) != null)
                {
                    value = Environment.GetEnvironmentVariable(envVariable);
                    definedValueFoundForEnvVar = true;
                }

                if (!definedValueFoundForEnvVar)
                {
                    // Package uses undefined environment variable.
                    FailureMessages.Add(string.Format(
                                            CultureInfo.CurrentCulture,
                                            BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                                "ResolvingEnvironmentVariableFailed.Text"),
                                            package.DisplayNameWithVersionLabel,
                                            envVariable));
                    LogWriter.WriteLogError(string.Format(
                                                       CultureInfo.CurrentCulture,
                                                       "Package: {0} Resolving environment Variable failed: {1}",
                                                       package.DisplayNameInEnglishWithVersionLabel,
                                                       envVariable));
                    // Same error code as the other placeholder kinds.
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;
                }

                Regex tmpReg = new Regex(
                    string.Format(CultureInfo.CurrentCulture, @"\[envVar:{0}\]", Regex.Escape(envVariable)),
                    RegexOptions.IgnoreCase);

                if (value == null)
                {
                    FailureMessages.Add(string.Format(
                                            CultureInfo.CurrentCulture,
                                            BootstrapperLogic.Instance.CreateLocaleManager().GetBestTranslation(
                                                "ResolvingEnvironmentVariableFailed.Text"),
                                            package.DisplayNameWithVersionLabel,
                                            envVariable));

                    // Write detailed error message to file.
                    LogWriter.WriteLogError(string.Format(
                                                       CultureInfo.CurrentCulture,
                                                       "Package: {0} Resolving environment Variable failed: {1}",
                                                       package.DisplayNameInEnglishWithVersionLabel,
                                                       envVariable));
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 0x10005;
                    value = string.Empty;
                }

                // An undefined variable leaves the empty initial value, so the placeholder is
                // removed rather than left in the line.
                line = tmpReg.Replace(line, value);
            }

            recursionNeeded = true;
            return line;
        }

        /// <summary>
        /// Reads one registry value per extension, formats each into the extension's text and
        /// appends the results to the parameters. It returns null if any value is missing or cannot
        /// be read, discarding any text already built. Null extensions return the parameters
        /// unchanged.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Just ignore any exception.")]
        internal string ResolveCommandParameterExtensions(
            string commandParameters,
            Extension[] extensions,
            EProcessorArchitecture processorArchitecture)
        {
            if (extensions == null)
            {
                return commandParameters;
            }

            string extendedValue = string.Empty;
            foreach (Extension registryValueAsExtension in extensions)
            {
                // The extension's key root name is converted to a registry hive.
                RegistryHive hive =
                    RegistryCheck.ConvertKeyRoot(registryValueAsExtension.GetRegistryKeyValue.keyRoot);
                // The registry view follows the package's architecture, so a package that is not
                // 64-bit reads the 32-bit view on a 64-bit OS.
                RegistryView registryView =
                    processorArchitecture == EProcessorArchitecture.X64
                        ? RegistryView.Registry64
                        : RegistryView.Registry32;

                // Obtained through a virtual method, so a derived class can supply a different
                // root key.
                IRegistryKey baseKey = this.GetRootRegistryKey(hive, registryView);
                Dorsavel.Genesis.BootstrapperConfiguration.RegistryKey registryValueKey =
                    registryValueAsExtension.GetRegistryKeyValue.RegistryKey;
                try
                {
                    IRegistryKey subKey = baseKey.OpenSubKey(registryValueKey.keyPath, false);

                    object value = null;
                    // Passed as the default to GetValue, so a missing value name in an existing
                    // key yields this text instead of null; only a missing subkey leaves value
                    // null.
                    string errorMessage = "!-X-!";
                    if (subKey != null)
                    {
                        value = subKey.GetValue(registryValueKey.keyName, errorMessage);
                    }

                    // A null value aborts all extensions, not just this one, and the caller
                    // receives null.
                    if (value == null)
                    {
                        LogWriter.WriteLogWarning(
                            "Registry value '"
                            + registryValueAsExtension.GetRegistryKeyValue.keyRoot
                            + "\\"
                            + registryValueKey.keyPath
                            + " "
                            + registryValueKey.keyName
                            + " does not exist, WOW option is '"
                            + registryView
                            + "'");
                        return null;
                    }

                    // The extension's value acts as a format string with the registry value as
                    // {0}; for example " /PATH={0}" with "C:\App" appends " /PATH=C:\App".
                    extendedValue += string.Format(
                        CultureInfo.CurrentCulture,
                        registryValueAsExtension.value,
                        value);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLogWarning(
                        "Registry value '"
                        + registryValueAsExtension.GetRegistryKeyValue.keyRoot
                        + "\\"
                        + registryValueKey.keyPath
                        + registryValueKey.keyName
                        + " cannot be read. WOW option is '"
                        + registryView
                        + "'",
                        ex);
                    // Any exception while opening or reading also aborts with null after logging a
                    // warning with the exception.
                    return null;
                }
            }

            // The extension texts follow the original parameters directly with no separator, so
            // each extension must carry its own leading space.
            extendedValue = string.Format(
                CultureInfo.CurrentCulture,
                "{0}{1}",
                commandParameters,
                extendedValue);
            return extendedValue;
        }

        /// <summary>
        /// Virtual, so a derived class can return a different root key; this one wraps the real
        /// base key of the given hive and view.
        /// </summary>
        internal virtual IRegistryKey GetRootRegistryKey(RegistryHive registryHive, RegistryView registryView)
        {
            return new DorsavelRegistryKey(Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, registryView));
        }

        #endregion

        /// <summary>
        /// Each access creates a new validator instance.
        /// </summary>
        public IVariableValidator VariableValidator => new VariableValidator();
    }
}
