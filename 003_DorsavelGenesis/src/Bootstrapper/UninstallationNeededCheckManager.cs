/*
 * Holds the uninstall-needed checks for one installer package and evaluates them for an operation
 * mode. CheckBuilder turns configuration check objects into runnable checks, each starting as not
 * needed. ExecuteChecks runs the checks that apply to the mode and records each result. It also
 * collects installed version names from checks of the installed-versions kind into
 * VersionsToUninstall, which the uninstall manager later reads as registry subkey names.
 * OverallCheckResult reports whether any check found an uninstall needed.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using System.Collections.Generic;
    using System.Globalization;
    using DORSAVEL.GENESIS.Logger; 

    /// <summary>
    /// The Manager populates the checks defined in the Config.
    /// It decides whether checks should be executed depended on the installer operation mode.
    /// </summary>
    internal class UninstallationNeededCheckManager : CheckManagerBase
    {
        /// <summary>
        /// Indicates what the check manager ascertained about startup.
        /// </summary>
        [Serializable]
        public enum EUninstallNeededCheckResult
        {
            /// <summary>
            /// The uninstallalltion not needed
            /// </summary>
            UninstallaltionNotNeeded,

            /// <summary>
            /// The uninstallalltion needed
            /// </summary>
            UninstallaltionNeeded
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UninstallationNeededCheckManager"/> class.
        /// </summary>
        /// <param name="package">The package.</param>
        internal UninstallationNeededCheckManager(InstallerPackage package)
        {
            this.Package = package;
            // Each check maps to its latest result; a check that has never run keeps
            // UninstallaltionNotNeeded.
            this.UninstallationNeededChecks = new Dictionary<Check, EUninstallNeededCheckResult>();
        }

        /// <summary>
        /// Gets the uninstallation needed checks.
        /// </summary>
        /// <value>The checks.</value>
        internal Dictionary<Check, EUninstallNeededCheckResult> UninstallationNeededChecks { get; private set; }

        /// <summary>
        /// Gets the package.
        /// </summary>
        /// <value>The package.</value>
        internal InstallerPackage Package { get; private set; }

        /// <summary>
        /// Only the four listed configuration types produce checks; any other object is ignored.
        /// </summary>
        internal override void CheckBuilder(object newCheck)
        {
            if (newCheck is CheckMsiProductVersion)
            {
                var check = new MSIProductVersionCheck();
                check.Deserialize(newCheck);
                this.UninstallationNeededChecks.Add(check, EUninstallNeededCheckResult.UninstallaltionNotNeeded);
            }
            else if (newCheck is CheckMSIProductInstalled)
            {
                // This check is built with the package's Version, which must be a parseable
                // version string.
                var check = new CheckMsiProductInstalled(new Version(this.Package.Version));
                check.Deserialize(newCheck);
                this.UninstallationNeededChecks.Add(check, EUninstallNeededCheckResult.UninstallaltionNotNeeded);
            }
            else if (newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckMsiProductInstalledByRange)
            {
                var check = new CheckMsiProductInstalledByRange();
                check.Deserialize(newCheck);
                this.UninstallationNeededChecks.Add(check, EUninstallNeededCheckResult.UninstallaltionNotNeeded);
            }
            else if (newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckBaseProductAndOtherVersions)
            {
                var check = new CheckBaseProductAndOtherVersions();
                check.Deserialize(newCheck);
                this.UninstallationNeededChecks.Add(check, EUninstallNeededCheckResult.UninstallaltionNotNeeded);
            }
        }

        /// <summary>
        /// Filled only by ExecuteChecks and cleared at the start of every run, so repeated runs do
        /// not accumulate names.
        /// </summary>
        private readonly List<string> versionsToUninstall = new List<string>();

        internal IEnumerable<string> VersionsToUninstall => this.versionsToUninstall;

        internal override void ExecuteChecks(EOperationMode mode)
        {
            this.versionsToUninstall.Clear();
            // Loops over a copy of the keys because the loop assigns new results into the same
            // dictionary.
            foreach (Check check in new List<Check>(this.UninstallationNeededChecks.Keys))
            {
                // Checks that do not apply to this mode are skipped and keep their previous
                // result.
                if (check.CheckContext(mode))
                {
                    check.Execute();
                    if (check.Result == ECheckResult.True)
                    {
                        this.UninstallationNeededChecks[check] = EUninstallNeededCheckResult.UninstallaltionNeeded;
                        LogWriter.WriteLogInfo(
                            string.Format(CultureInfo.CurrentCulture,
                                "The component {0} is already installed.", 
                                this.Package.DisplayNameInEnglishWithVersionLabel));
                    }
                    else
                    {
                        this.UninstallationNeededChecks[check] = EUninstallNeededCheckResult.UninstallaltionNotNeeded;
                        LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is not installed.");
                    }
                    
                    // Installed versions are collected from every installed-versions check that
                    // ran, whether its result was True or not.
                    var installationCheck = check as CheckInstalledVersions;
                    if (installationCheck != null)
                    {
                        this.versionsToUninstall.AddRange(installationCheck.InstalledVersions);
                    }
                }
            }
        }

        /// <summary>
        /// This manager does not support results for checks that cannot run; calling this method
        /// throws NotSupportedException.
        /// </summary>
        protected override ECheckResult GetResultIfCheckNotExecutable(Check check, ref ECheckResult result)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns UninstallaltionNeeded if at least one check recorded it; with no checks, it
        /// returns UninstallaltionNotNeeded.
        /// </summary>
        internal EUninstallNeededCheckResult OverallCheckResult
        {
            get
            {
                foreach (var item in this.UninstallationNeededChecks)
                {
                    if (item.Value == EUninstallNeededCheckResult.UninstallaltionNeeded)
                    {
                        return EUninstallNeededCheckResult.UninstallaltionNeeded;
                    }
                }

                return EUninstallNeededCheckResult.UninstallaltionNotNeeded;
            }
        }
    }
}
