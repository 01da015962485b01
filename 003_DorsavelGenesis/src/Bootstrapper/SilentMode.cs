/*
 * Runs the bootstrapper's silent install, uninstall and repair and turns each outcome into an
 * EExitReturnType value returned as an int. Install first applies its gates (the reboot flags,
 * EULA, safety hints), then removes previous versions, then calls CheckSetupBlocker, runs the disk
 * space check and hands the configuration to Installer.ProcessPackageTree. CheckSetupBlocker runs
 * the execution-frequency check, then checks external packages before all others, then the
 * checksum, with the named pipe opened before the package loop and closed in a finally block. All
 * methods share state through BootstrapperLogic.Instance.GlobalVariables, where GlobalErrorCode is
 * written by one step and read by later ones, such as HandleRestart, which gets the install's
 * result code.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System.Collections.Generic;
    using System.Linq;

    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Static class for methods related to silent mode.
    /// </summary>
    internal static class SilentMode
    {
        /// <summary>
        /// This will start processing during silent mode installation.
        /// </summary>
        /// <returns>Error code for execution.</returns>
        internal static int Install()
        {
            var bootstrapperConfiguration = BootstrapperLogic.Instance.BootstrapperConfiguration;
            var globalVariables = BootstrapperLogic.Instance.GlobalVariables;

            // Stops before any work when some package needs a reboot after install and none of
            // NoRestart, AllowRestart or NoAutoResume is set. Example: one package with
            // RebootNeededAfterInstall true and all three flags false gives
            // SilentSetupResumeAndReboot; setting any one of the flags lets the install go on.
            if (BootstrapperLogic.Instance.BootstrapperConfiguration.Packages.Any(
                    packToInstall => packToInstall.RebootNeededAfterInstall)
                && !globalVariables.NoRestart && !globalVariables.AllowRestart && !globalVariables.NoAutoResume)
            {
                // This exit is also stored in GlobalErrorCode; the EULA and safety-hint exits
                // below only return their code.
                globalVariables.GlobalErrorCode = (int)EExitReturnType.SilentSetupResumeAndReboot;
                return globalVariables.GlobalErrorCode;
            }

            // The EULA gate only applies when there are EULA entries; an empty Eula list skips it
            // whatever EulaAccepted holds.
            if ((globalVariables.Eula.Count > 0) && !globalVariables.EulaAccepted)
            {
                LogWriter.WriteLogInfo("Silent mode aborted since EULA was not accepted (specify the /EULAAccepted option)");
                return (int)EExitReturnType.SilentInstallAbortedWithoutEnforceEulaAccept;
            }

            // Works like the EULA gate: with no safety hints the acceptance flag is not looked at.
            if ((globalVariables.SafetyHints.Count > 0) && !globalVariables.SafetyHintsAccepted)
            {
                LogWriter.WriteLogInfo("Silent mode aborted since Safety Hints was not accepted (specify the /SafetyHintsAccepted option)");
                return (int)EExitReturnType.SilentInstallAbortedWithoutEnforceSafetyHintsAccept;
            }

            // An empty selection is not an error here; the warning is logged and the install still
            // runs.
            if (((BootstrapperLogic)BootstrapperLogic.Instance).NumberOfPackagesToProcess() == 0)
            {
                LogWriter.WriteLogWarning("Silent mode detected nothing to be installed because nothing is 'selected', only service MSI will be installed.");
            }

            // Previous versions are handled before any blocker check, so an older product may
            // already be removed when a later check aborts the install.
            int uninstallPreviousVersionResult = UninstallPreviousVersion();

            switch (uninstallPreviousVersionResult)
            {
                // Success and the restart-required code both continue, so a previous version that
                // was uninstalled and asked for a restart does not stop this install. The
                // instant-reboot code goes to the default branch and ends the install.
                case (int)EExitReturnType.Success: // do nothing and simply continue, no old version found
                case (int)EExitReturnType.SilentInstallAbortedButUninstalledPreviousVersionRestartRequired: // previous version was uninstalled but requested a restart
                    // The in-progress and pending-restart checks run only after a previous-version
                    // uninstall was started. In-progress is checked first, and the first code that
                    // is not Success is returned.
                    if (globalVariables.IsPreviousVersionUninstallInitiated)
                    {
                        var setupResult = CheckIfAnotherInstallationInProgressBlockSetup();
                        if (setupResult != (int)EExitReturnType.Success)
                        {
                            return setupResult;
                        }

                        setupResult = CheckIfPendingRestartBlockSetup();
                        if (setupResult != (int)EExitReturnType.Success)
                        {
                            return setupResult;
                        }
                    }

                    // Package blockers run only after the previous-version handling has finished.
                    int ret = CheckSetupBlocker(bootstrapperConfiguration);

                    if (ret != (int)EExitReturnType.Success)
                    {
                        return ret;
                    }

                    // Runs the disk space check before the package tree is processed.
                    var diskspaceCheck = new Checks.DiskSpaceCheck();
                    diskspaceCheck.Execute();

                    // Do not use the progress dialog when running in silent mode. (At least when coming from EGC EXE setup.)
                    Installer.Instance.ProgressPage = null;
                    // The result of ProcessPackageTree becomes the exit code of the silent
                    // install.
                    ret = Installer.Instance.ProcessPackageTree(bootstrapperConfiguration);

                    return ret;
                // Failures and the instant-reboot code from UninstallPreviousVersion are returned
                // as they stand.
                default: // hand over the error code returned from the UninstallPreviousVersion()
                    return uninstallPreviousVersionResult;
            }
        }

        /// <summary>
        /// Uninstall process during silent mode.
        /// </summary>
        /// <returns>Error code for execution.</returns>
        internal static int Uninstall()
        {
            var bootstrapperConfiguration = BootstrapperLogic.Instance.BootstrapperConfiguration;

            // Silent uninstall skips the EULA, safety-hint and previous-version steps; only the
            // blocker checks can stop it.
            int ret = CheckSetupBlocker(bootstrapperConfiguration);
            if (ret != (int)EExitReturnType.Success)
            {
                return ret;
            }

            // Do not use the progress dialog when running in silent mode. (At least when coming from EGC EXE setup.)
            Installer.Instance.ProgressPage = null;
            // The result of UninstallPackages becomes the exit code.
            return Installer.Instance.UninstallPackages(bootstrapperConfiguration);
        }

        /// <summary>
        /// Repair process during silent mode.
        /// </summary>
        /// <returns>Error code for execution.</returns>
        internal static int Repair()
        {
            var bootstrapperConfiguration = BootstrapperLogic.Instance.BootstrapperConfiguration;

            // Repair runs the same blocker checks as install, but no previous-version handling and
            // no disk space check.
            var ret = CheckSetupBlocker(bootstrapperConfiguration);
            if (ret != (int)EExitReturnType.Success)
            {
                return ret;
            }

            Installer.Instance.ProgressPage = null;

            // Repair reuses ProcessPackageTree, the same call that install uses.
            return Installer.Instance.ProcessPackageTree(bootstrapperConfiguration);
        }

        /// <summary>
        /// Execute setup blocker and prerequisites checks.
        /// </summary>
        /// <param name="bootstrapperConfiguration">The bootstrapper Configuration.</param>
        /// <returns>Exit code for silent execution.</returns>
        internal static int CheckSetupBlocker(IBootstrapperConfiguration bootstrapperConfiguration)
        {
            // This local copy is only used for the checksum step; the other steps read
            // GlobalVariables through BootstrapperLogic.Instance.
            var globalVariables = BootstrapperLogic.Instance.GlobalVariables;

            // The frequency check runs before the try block, so an exit here needs no pipe
            // cleanup.
            int ret = CheckIfInstallationExecutionFrequencyBlocksSetup();
            if (ret != (int)EExitReturnType.Success)
            {
                return ret;
            }

            try
            {
                // Opens the pipe client only under the condition that CloseNamedPipe also tests,
                // and the finally block closes it on every return and on an exception.
                CreateNamedPipeClient();

                // check third party installer blocker
                bool isThirdPartyPackageUnavailable = false;
                // External packages are checked first. An unavailable one does not end the loop:
                // every external package is checked, and the method returns after the loop.
                foreach (IInstallerPackage thirdPartyPackage in
                    bootstrapperConfiguration.Packages.Where(
                        thirdPartyPackage =>
                            thirdPartyPackage.InstallationOrigin
                            == EInstallationOriginType.External))
                {
                    ExecuteChecksForPackage(thirdPartyPackage);

                    // Unavailability is read from GlobalErrorCode after the package checks, not
                    // from a return value.
                    if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode
                        == (int)EExitReturnType.SilentInstallationABortedBecauseThirdPartyPackageIsUnavailable)
                    {
                        isThirdPartyPackageUnavailable = true;
                        LogWriter.WriteLogWarning("Third party package '" + thirdPartyPackage.DisplayNameInEnglishWithVersionLabel + "'is unavailable.");
                    }
                    else if (bootstrapperConfiguration.CheckIfToAbortSetup(thirdPartyPackage))
                    {
                        // Only in silent mode return an error because of a blocker.
                        if (BootstrapperLogic.Instance.GlobalVariables.SilentMode
                            || (BootstrapperLogic.Instance.GlobalVariables.OperationMode != EOperationMode.Install))
                        {
                            LogWriter.WriteLogWarning("Package '" + thirdPartyPackage.DisplayNameInEnglishWithVersionLabel + "' blocks setup, cannot continue.");
                            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.PackageBlocksSetup;
                            return BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                        }
                    }
                }

                if (isThirdPartyPackageUnavailable)
                {
                    LogWriter.WriteLogWarning("Third party packages is unavailable. Blocks setup, cannot continue.");
                    // GlobalErrorCode still holds the unavailable-package code that the loop
                    // detected.
                    return BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                }

                // Internal packages abort at the first blocking package in any mode, unlike
                // external ones; the blocker state is reset before each package's checks.
                IEnumerable<IInstallerPackage> packages = bootstrapperConfiguration.Packages.Where(package => !(package.InstallationOrigin == EInstallationOriginType.External));
                foreach (IInstallerPackage package in packages)
                {
                    package.ResetSetupBlocker();

                    ExecuteChecksForPackage(package);

                    if (bootstrapperConfiguration.CheckIfToAbortSetup(package))
                    {
                        LogWriter.WriteLogWarning("Package '" + package.DisplayNameInEnglishWithVersionLabel + "' blocks setup, cannot continue.");
                        BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.PackageBlocksSetup;
                        return BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                    }
                }

                // The checksum is checked last, only after every package has passed its blocker
                // checks.
                if (IsCheckSumNotValid(globalVariables))
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.NotValidSignatureOfSetupMsi;
                    return BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode;
                }

                return (int)EExitReturnType.Success;
            }
            finally
            {
                CloseNamedPipe();
            }
        }

        private static void CreateNamedPipeClient()
        {
            // All three conditions must hold: AllowSecondInstance, SilentMode and OperationMode
            // Silent.
            if ((BootstrapperLogic.Instance.GlobalVariables.AllowSecondInstance) && BootstrapperLogic.Instance.GlobalVariables.SilentMode
                && (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Silent))
            {
                NamedPipe.CreateClient();
            }
        }

        private static void CloseNamedPipe()
        {
            if ((BootstrapperLogic.Instance.GlobalVariables.AllowSecondInstance) && BootstrapperLogic.Instance.GlobalVariables.SilentMode
                && (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Silent))
            {
                NamedPipe.Close();
            }
        }

        private static bool IsCheckSumNotValid(IGlobalVariables globalVariables)
        {
            // The checksum runs only in Install mode, or in Maintenance with Modify when
            // IsSourcePath is set. Because of the && short-circuit, in any other mode
            // ChecksumCheck is not executed and false is returned. The cast to GlobalVariables is
            // needed for IsSourcePath and is evaluated only in the Maintenance/Modify case.
            return ((globalVariables.OperationMode == EOperationMode.Install) || (((globalVariables.OperationMode == EOperationMode.Maintenance) && (globalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify)) && ((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).IsSourcePath))
                   && (CheckIfChecksumCheckBlockSetup() == (int)EExitReturnType.NotValidSignatureOfSetupMsi);
        }

        /// <summary>
        /// Availability checks always run. In Silent mode, or in Maintenance with Repair, blocker
        /// checks run only when AvailabilityTest is true. In Install mode, or Maintenance with
        /// Modify, they always run except for the setup package on a resumed setup. Any other mode
        /// and action runs no blocker checks.
        /// </summary>
        internal static void ExecuteChecksForPackage(IInstallerPackage package)
        {
            package.ExecuteAvailabilityChecks();

            if ((BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Silent)
                || ((BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance)
                    && (BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair))) 
            {   
                if (package.AvailabilityTest)
                {
                    package.ExecuteBlockerChecks();
                }
            }

            if ((BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install) ||
                ((BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance) && (BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify)))
            {
                // ReferenceEquals matches only the very instance returned by GetSetupPackage, so
                // after a resume only that object skips its blocker checks.
                if (BootstrapperLogic.Instance.GlobalVariables.HasSetupResumed && ReferenceEquals(package, BootstrapperLogic.Instance.GetSetupPackage()))
                {
                    return;
                }

                package.ExecuteBlockerChecks();
            }
        }

        /// <summary>
        /// Runs availability checks for every configured package, without the mode filtering of
        /// ExecuteChecksForPackage.
        /// </summary>
        internal static void ExecuteAvailabilityChecks(IBootstrapperConfiguration bootstrapperConfiguration)
        {
            foreach (IInstallerPackage package in bootstrapperConfiguration.Packages)
            {
                package.ExecuteAvailabilityChecks();
            }
        }

        internal static int CheckIfAnotherInstallationInProgressBlockSetup()
        {
            var installationInProgressCheck = new Checks.InstallationInProgressCheck();
            installationInProgressCheck.Execute();
            // Any result other than Success counts as another installation in progress.
            if (installationInProgressCheck.Result != ECheckResult.Success)
            {
                return (int)EExitReturnType.PreviousSetupStillInProgress;
            }

            return (int)EExitReturnType.Success;
        }

        internal static int CheckIfPendingRestartBlockSetup()
        {
            var pendingRestartCheck = new Checks.PendingRestartCheck();

            pendingRestartCheck.Execute();
            // Any result other than Success is reported as a pending restart from an earlier
            // installation.
            if (pendingRestartCheck.Result != ECheckResult.Success)
            {
                return (int)EExitReturnType.PreviousInstallationPendingRestart;
            }

            return (int)EExitReturnType.Success;
        }

        internal static int CheckIfInstallationExecutionFrequencyBlocksSetup()
        {
            var installationFrequencyCheck = new InstallationExecutionFrequencyCheck();
            installationFrequencyCheck.Deserialize(null); // This is needed to convert the frequency value from int to EInstallationExecutionFrequency
            installationFrequencyCheck.Execute();

            // A failing frequency check is reported as PackageBlocksSetup, the same code a
            // blocking package produces.
            if (installationFrequencyCheck.Result != ECheckResult.Success)
            {
                LogWriter.WriteLogError("Setup canceled. Second execution not allowed!");
                return (int)EExitReturnType.PackageBlocksSetup;
            }

            return (int)EExitReturnType.Success;
        }

        internal static int CheckIfAdminRightsBlockSetup()
        {
            var administratorRightsCheck = new AdministratorRightsCheck();
            administratorRightsCheck.Execute();

            // Any result other than Success maps to NoAdministratorRights.
            if (administratorRightsCheck.Result != ECheckResult.Success)
            {
                LogWriter.WriteLogError("Setup canceled. Administrative rights not available!");
                return (int)EExitReturnType.NoAdministratorRights;
            }

            return (int)EExitReturnType.Success;
        }

        internal static int CheckIfPathLengthsBlockSetup()
        {
            var pathLengthCheck = new PathLengthCheck();
            pathLengthCheck.Execute();

            // Any result other than Success maps to PathLengthsMustNotExceedMaxPath.
            if (pathLengthCheck.Result != ECheckResult.Success)
            {
                LogWriter.WriteLogError("Setup canceled. Maximum path length exceeded!");
                return (int)EExitReturnType.PathLengthsMustNotExceedMaxPath;
            }

            return (int)EExitReturnType.Success;
        }

        /// <summary>
        /// Returns true once a restart has been started or simulated, otherwise false, and updates
        /// GlobalErrorCode on each path past the first check. NoRestart is checked before
        /// AllowRestart or NoAutoResume; if none of them is set, the restart is skipped and only
        /// logged.
        /// </summary>
        internal static bool HandleRestart(int silentInstallationErrorCode)
        {
            var restartStarted = false;

            // True on a failing code, or when no restart flag is set.
            if (IsRebootNotNeeded(silentInstallationErrorCode))
            {
                return restartStarted;
            }

            // The shutdown-time registry entry is written before the flags are checked, so it is
            // recorded even when NoRestart leaves the restart out.
            CreateRegistryForShutdownTime(silentInstallationErrorCode);

            if (BootstrapperLogic.Instance.GlobalVariables.NoRestart)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.SilentInstallAbortedButUninstalledPreviousVersionRestartRequired;
                LogWriter.WriteLogWarning("Reboot is needed after installation, but '/NoRestart' cmdLine parameter set, so omitting restart.");
            }
            else if (BootstrapperLogic.Instance.GlobalVariables.AllowRestart || BootstrapperLogic.Instance.GlobalVariables.NoAutoResume)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.SilentInstallAbortedButRestartingSystemNow;
                restartStarted = true;
                LogWriter.WriteLogInfo("Reboot needed and '/NoRestart' cmdLine parameter not set, restarting system now.");
                // In unit-test mode no pause and no restart happen, but the method still returns
                // true.
                if (!((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).UnitTest)
                {
                    // When the pause fails, false is returned and GlobalErrorCode keeps the code
                    // that InitiateSetupPause set.
                    if (!InitiateSetupPause())
                    {
                        return false;
                    }

                    // RestartDelayTime is passed to the shutdown helper. If it reports failure,
                    // the error code is adjusted and the method falls through to the final return
                    // with restartStarted already true.
                    bool partialSuccess = Logic.Shutdown.Restart(BootstrapperLogic.Instance.GlobalVariables.RestartDelayTime);
                    if (!partialSuccess)
                    {
                        SetRestartErrorIfNotIntermediateReboot();
                        LogWriter.WriteLogError("There was a problem during restart initiation, no restart done. Please perform manual reboot.");
                    }
                    else
                    {
                        return restartStarted;
                    }
                }
                else
                {
                    LogWriter.WriteLogWarning("UNIT TEST MODE: Here a silent restart would happen!");
                }
            }
            else
            {
                LogWriter.WriteLogWarning("Neither NoRestart nor AllowRestart set, so no restart done. Restart omitted.");
            }

            return restartStarted;
        }

        private static void SetRestartErrorIfNotIntermediateReboot()
        {
            // Keeps the instant-reboot code if InitiateSetupPause or the previous-version reboot
            // check already set it; any other code becomes SilentInstallAbortedButRestartNeeded.
            if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode != (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot)
            {
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.SilentInstallAbortedButRestartNeeded;
            }
        }

        private static bool InitiateSetupPause()
        {
            // Without RestartNeededImmediately no pause is needed, and the restart goes ahead.
            if (!BootstrapperLogic.Instance.GlobalVariables.RestartNeededImmediately)
            {
                return true;
            }

            // The instant-reboot code is set before pausing, so it remains when PauseSetup returns
            // Success.
            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot;
            int ret = PauseResumeHelper.PauseSetup(false);
            if (ret == (int)EExitReturnType.Success)
            {
                return true;
            }

            // When the pause fails, its own code replaces the instant-reboot code and is logged in
            // translated form.
            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ret;
            LogWriter.WriteLogError(ErrorCode.TranslateErrorCode(ret));
            return false;
        }

        private static void CreateRegistryForShutdownTime(int silentInstallationErrorCode)
        {
            // The registry entry is written only when RememberPendingReboot is set and the code is
            // not the instant-reboot code.
            if (BootstrapperLogic.Instance.GlobalVariables.RememberPendingReboot &&
                (silentInstallationErrorCode != (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot))
            {
                Logic.Shutdown.CreateRegistryForShutDownTime(
                    BootstrapperLogic.Instance.GlobalVariables.RememberPendingRebootProductName,
                    BootstrapperLogic.Instance.GlobalVariables.RememberPendingRebootCompatibilityMode,
                    BootstrapperLogic.Instance.GlobalVariables.RememberPendingRebootUseX64Registry);
            }
        }

        private static bool IsRebootNotNeeded(int silentInstallationErrorCode)
        {
            // Example: Success with RestartNeededAfterInstall false and RestartNeededImmediately
            // false gives true, so no reboot. The instant-reboot code with
            // RestartNeededImmediately true gives false, so the restart goes ahead. Any other code
            // gives true.
            return ((silentInstallationErrorCode != (int)EExitReturnType.Success) && (silentInstallationErrorCode != (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot)) ||
                   (!BootstrapperLogic.Instance.GlobalVariables.RestartNeededAfterInstall && !BootstrapperLogic.Instance.GlobalVariables.RestartNeededImmediately);
        }
        private static int UninstallPreviousVersion()
        {
            // Check whether or not we need to uninstall a previous version. That should normally be false
            IList<UninstallationNeededPackage> listToUninstall = UninstallPreviousVersionManager.BuildListOfPackagesToUninstall(BootstrapperLogic.Instance.BootstrapperConfiguration, null);

            // An empty list returns Success, and the caller then skips the in-progress and
            // pending-restart checks unless an uninstall was started earlier.
            if (listToUninstall.Count > 0)
            {
                if (BootstrapperLogic.Instance.GlobalVariables.UninstallPreviousVersion)
                {
                    if (!BootstrapperLogic.Instance.GlobalVariables.AllowSecondInstance)
                    {
                        // A pipe server is created only when a second instance is not allowed;
                        // messages from the uninstall are read from this pipe on failure.
                        NamedPipe.CreateServer();
                    }

                    // We want to uninstall them, so initiate uninstallation and also check for return reboot needed
                    UninstallPreviousVersionManager.UninstallPreviousVersions(listToUninstall, null);

                    // On failure, the pipe message is added to FailureMessages after the fixed
                    // reason, and the resume settings are removed.
                    if (UninstallPreviousVersionManager.CheckIfUninstallPreviousVersionsFailed(listToUninstall))
                    {
                        string reason = "Silent mode aborted since previous version could not be uninstalled.";
                        LogWriter.WriteLogError(reason);
                        BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages.Add(reason);
                        string namedPipeReturn = NamedPipe.Read();
                        BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages.Add(namedPipeReturn);
                        LogWriter.WriteLogError(namedPipeReturn);
                        NamedPipe.Close();
                        PauseResumeHelper.RemoveResumeSettings();

                        return (int)EExitReturnType.SilentInstallAbortedBecauseOfInstallFailure;
                    }

                    // On this reboot path the resume settings are left in place; the failure path
                    // and the success path below remove them.
                    if (CheckIfUninstallPreviousVersionRebootPending(listToUninstall))
                    {
                        NamedPipe.Close();
                        // The instant-reboot code was set by
                        // CheckIfUninstallPreviousVersionRebootPending only when AllowRestart or
                        // NoAutoResume is set. Install returns it directly, while the
                        // restart-required code lets Install continue.
                        if (BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot)
                        {
                            LogWriter.WriteLogInfo("Silent mode aborted since previous version uninstall requested restart.");
                            return (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot;
                        }

                        LogWriter.WriteLogInfo("Silent mode previous version uninstall requested restart.");
                        return (int)EExitReturnType.SilentInstallAbortedButUninstalledPreviousVersionRestartRequired;
                    }

                    PauseResumeHelper.RemoveResumeSettings();
                    NamedPipe.Close();
                }
                else
                {
                    // Without /UninstallPreviousVersion, a previous version that is found ends the
                    // silent run.
                    LogWriter.WriteLogInfo("Silent mode aborted since previous version is installed (specify the /UninstallPreviousVersion option to enforce automatic uninstall of previous version)");
                    return (int)EExitReturnType.ExitBecauseOfOldVersionInstalled;
                }
            }

            return (int)EExitReturnType.Success;
        }

        private static int CheckIfChecksumCheckBlockSetup()
        {
            var checkSumCheck = new Checks.ChecksumCheck();
            checkSumCheck.Execute();

            // Any result other than Success is reported as NotValidSignatureOfSetupMsi.
            if (checkSumCheck.Result != ECheckResult.Success)
            {
                return (int)EExitReturnType.NotValidSignatureOfSetupMsi;
            }

            return (int)EExitReturnType.Success;
        }

        /// <summary>
        /// Check list of packages if reboot is required.
        /// </summary>
        /// <param name="packagesToUninstall">
        /// This argument represents the list of packages which uninstalled process.
        /// </param>
        /// <returns>
        /// Returns true if a successfully uninstalled package requested a restart, otherwise
        /// return false.
        /// </returns>
        internal static bool CheckIfUninstallPreviousVersionRebootPending(IList<UninstallationNeededPackage> packagesToUninstall)
        {
            bool retrunStatusAfterUninstallPreviousVersion = false;
            // The loop does not stop early, so every package is visited; a package counts only
            // when its uninstall succeeded and its exit code is the restart-required code.
            foreach (UninstallationNeededPackage currentPackageState in packagesToUninstall)
            {
                if (currentPackageState.UninstallSuccessful && (currentPackageState.UninstallationExitCode == (int)EExitReturnType.SilentInstallAbortedButUninstalledPreviousVersionRestartRequired))
                {
                    retrunStatusAfterUninstallPreviousVersion = true;

                    // Any counted package escalates GlobalErrorCode to the instant-reboot code
                    // when AllowRestart or NoAutoResume is set; otherwise GlobalErrorCode is left
                    // unchanged.
                    if (BootstrapperLogic.Instance.GlobalVariables.AllowRestart || BootstrapperLogic.Instance.GlobalVariables.NoAutoResume)
                    {
                        BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)EExitReturnType.PreviousVersionVilentUninstallNeedsInstantyReboot;
                    }
                }
            }

            return retrunStatusAfterUninstallPreviousVersion;
        }
    }
}
