/*
 * Installs a package by working through its linked child packages and features, then records the
 * result in the shared InstallerPackageReferenceManager singleton. Install installs the matching
 * child packages, then each feature in order, and stops at the first failure. Unless the
 * selective-install rules end the run early, it then registers the package and its dependencies,
 * marks it available, rebuilds its uninstall command and runs each feature's post-install step.
 * Uninstall runs pre-uninstall on the features, asks the reference manager whether removal is
 * allowed, and only then unregisters the package and uninstalls its features. Both methods turn
 * exceptions into the shared global error code and report success as a bool.
 */
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Logic;
using DORSAVEL.GENESIS.Logger;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal class LiMaCouplingInstallerPackage : InstallerPackage
    {
        internal LiMaCouplingInstallerPackage()
            : base()
        {
            // no extra instructions
        }

        public override bool IsInstalled
        {
            // The answer comes only from the global operation mode: true during an uninstall run,
            // false otherwise, with nothing on the machine inspected.
            get
            {
                // No need to check for the validity and just return true.
                if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Uninstall)
                {
                    return true;
                }

                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public override bool Install(IWizardPage page, ESelectiveInstallType selectiveInstallType)
        {
            InstallationProgressPage progressPage = page as InstallationProgressPage;

            // install linked child packages first
            foreach (IInstallerPackage linkedPackage in this.LinkedChildPackages)
            {
                // A child installs only when its ID or combination ID is in LinkIDs. The first
                // child that fails returns false before any feature is touched.
                if (LinkIDs.Contains(linkedPackage.ID) || LinkIDs.Contains(linkedPackage.CombinationID))
                {
                    if (!linkedPackage.Install(page, selectiveInstallType))
                    {
                        return false;
                    }
                }
            }

            // install the features
            foreach (IPackageFeature feature in this.Features)
            {
                // The first failing feature notifies the progress page (when the page is one) and
                // returns false, so later features, registration and post-install steps are
                // skipped.
                if (!feature.Install(page, selectiveInstallType))
                {
                    if (progressPage != null)
                    {
                        progressPage.NotifyFailedPackageExecution(BootstrapperLogic.Instance.BootstrapperConfiguration, this, 65558);
                    }

                    return false;
                }
            }

            // manage dependencies
            if ((selectiveInstallType == ESelectiveInstallType.SelectiveInstall && (InstallationOrigin == EInstallationOriginType.Selective || InstallationOrigin == EInstallationOriginType.Both)) ||
                (selectiveInstallType == ESelectiveInstallType.SelectiveUninstall && InstallationOrigin != EInstallationOriginType.Selective) ||
                (selectiveInstallType == ESelectiveInstallType.SelectiveRepair && InstallationOrigin != EInstallationOriginType.Both))
            {
                // These combinations stop after the features with success and skip registration
                // and post-install: a selective install whose origin is Selective or Both, a
                // selective uninstall whose origin is not Selective, or a selective repair whose
                // origin is not Both. Other combinations fall through.
                return true;
            }

            // Stays 0 unless a post-install step fails (-1) or an exception copies the global
            // error code. The method returns whether it is still 0.
            int installationErrorCode = 0;

            try
            {
                // The package is registered before its dependencies, because dependency
                // registration works from the installed-packages list it has just joined.
                InstallerPackageReferenceManager packageReferenceManager = InstallerPackageReferenceManager.Instance;

                // register package in installed packages list
                packageReferenceManager.RegisterPackage(this);

                // After installation is completed set the property to true.
                AvailabilityTest = true;

                // re-initialize uninstall command for this package
                ReInitialiseUninstallCommand();

                // register dependencies based on installed packages.
                packageReferenceManager.RegisterPackageDependencies(this);

                // update current package in the progress bar (not that it takes a while until its purpose becomes effective)
                InstallationProgressMonitor.UpdatePackageInfo(this);

                // Every feature's PostInstall runs even after an earlier one fails. Each failure
                // sets -1, logs and notifies the progress page, so several failures give several
                // notifications but one false result.
                foreach (IPackageFeature feature in this.Features)
                {
                    if (!feature.PostInstall(true))
                    {
                        // The execution of the pending post install failed.
                        installationErrorCode = -1;
                        LogWriter.WriteLogError("Execution of a post install action failed.");

                        if (progressPage != null)
                        {
                            progressPage.NotifyFailedPackageExecution(BootstrapperLogic.Instance.BootstrapperConfiguration, this, installationErrorCode);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A code already recorded globally is kept, and UnknownError is used only when
                // none was set. The local code then mirrors the global one.
                if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 0)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                }

                installationErrorCode = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                LogWriter.WriteLogError("Installation caused an exception. Error Code:" + installationErrorCode, exception);
            }

            return installationErrorCode == 0;
        }

        [SuppressMessage(
            "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "It is not designed to throw an exception.")]
        public override bool Uninstall(IWizardPage page)
        {
            // A refusal from IsAllowedToRemove returns true directly. Feature Uninstall results
            // are not inspected, so only an exception changes this code.
            int errorCode = 0;

            try
            {
                // pre-uninstall actions
                foreach (IPackageFeature feature in Features)
                {
                    // PreUninstall runs on every feature before the removal check, so it happens
                    // even when removal is then refused.
                    feature.PreUninstall();
                }

                // move package to schedule
                InstallationProgressMonitor.ScheduleNextPackage(this);

                InstallerPackageReferenceManager packageReferenceManager = InstallerPackageReferenceManager.Instance;

                // remove out-dated dependencies based on installed packages
                packageReferenceManager.UnregisterPackageDependencies(this);

                // Dependencies are unregistered before the check, so the answer reflects the
                // updated references. Only EUninstallAllowed.No keeps the package; any other value
                // proceeds to removal.
                var usage = packageReferenceManager.IsAllowedToRemove(this);

                if (usage == InstallerPackageReferenceManager.EUninstallAllowed.No)
                {
                    return true;
                }

                // update current package in the progress bar (not that it takes a while until its purpose becomes effective)
                InstallationProgressMonitor.UpdatePackageInfo(this);

                // unregister package from installed packages list
                packageReferenceManager.UnregisterPackage(this);

                // perform uninstallation.
                foreach (IPackageFeature feature in this.Features)
                {
                    feature.Uninstall(page);
                }
            }
            catch (Exception exception)
            {
                if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 0)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                }

                errorCode = BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                LogWriter.WriteLogError("Uninstallation caused an exception. Error Code:" + errorCode, exception);
            }

            return errorCode == 0;
        }
    }
}
