/*
 * Decides whether the machine has a restart pending and, if so, fails the check with a blocking
 * message. Execute runs independent probes: rename operations queued under three Session Manager
 * control sets, reboot marker keys and a nonzero update counter in the registry, a reboot query to
 * a local WMI client class, domain join entries under Netlogon, and a mismatch between two
 * computer name values. Each probe logs its own reason when it fires, and any single hit is enough
 * for Error. The whole check is bypassed with Success when the waiting option is off or a unit
 * test run is flagged.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Checks
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Management;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Class contains the checking for pending restart requests
    /// </summary>
    internal class PendingRestartCheck : PackageIndependentCheck
    {
        #region Registry Keys

        /// <summary>
        /// The same value name is looked up under the current control set and under the two
        /// numbered sets, so a rename queued under any one of them counts.
        /// </summary>
        private const string SessionManagerPath = @"SYSTEM\CurrentControlSet\Control\Session Manager";
        private const string SessionManagerPath1 = @"SYSTEM\ControlSet001\Control\Session Manager";
        private const string SessionManagerPath2 = @"SYSTEM\ControlSet002\Control\Session Manager";
        private const string PendingFileRenameOperations = @"PendingFileRenameOperations";
        /// <summary>
        /// For this path and the next only the existence of the key matters; no value under it is
        /// read.
        /// </summary>
        private const string AutoUpdate = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
        private const string ComponentBasedServicing = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending";
        /// <summary>
        /// WMI namespace on the local machine; the class and method below are invoked there, and
        /// their output fields RebootPending and IsHardRebootPending are read.
        /// </summary>
        private const string SccmClientSdk = @"\\localhost\ROOT\ccm\ClientSDK";
        private const string ConfigurationManagerClassName = "CCM_ClientUtilities";
        private const string ConfigurationManagerMethodName = "DetermineIfRebootPending";
        /// <summary>
        /// HasComputerNameChanged treats any difference between the ComputerName values under this
        /// path and the next as a pending restart.
        /// </summary>
        private const string ActiveComputeNamePath = @"SYSTEM\CurrentControlSet\Control\ComputerName\ActiveComputerName";
        private const string ComputeNamePath = @"SYSTEM\CurrentControlSet\Control\ComputerName\ComputerName";
        private const string ComputerName = "ComputerName";
        /// <summary>
        /// Subkeys with the two names below, found under this key, are taken as a domain change
        /// that still awaits a restart.
        /// </summary>
        private const string NetLogOnPath = @"SYSTEM\CurrentControlSet\Services\Netlogon";
        private const string JoinDomain = "JoinDomain";
        private const string AvoidSpnSet = "AvoidSpnSet";
        private const string RebootPending = "RebootPending";
        private const string IsHardRebootPending = "IsHardRebootPending";
        private const string Updates = @"SOFTWARE\Microsoft\Updates";
        private const string UpdateExeVolatile = "UpdateExeVolatile";

        #endregion

        /// <summary>
        /// not used in this class
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
        }

        /// <summary>
        /// Method checks for the pending restart requests in the system
        /// </summary>
        internal override void Execute()
        {
            this.InitializeCheckResult();

            // skip check in unit test case or if the option is turned off
            if (!BootstrapperLogic.Instance.GlobalVariables.WaitForPendingRestart || BootstrapperLogic.Instance.GlobalVariables.UnitTest)
            {
                // Skipping reports Success rather than NotExecutable, so callers see an ordinary
                // passing check.
                LogWriter.WriteLogDebug("Pending Restart check is skipped.");
                this.Result = ECheckResult.Success;
                return;
            }

            // The condition below joins the probes with the non-short-circuit | operator, so every
            // probe runs and writes its own log line even after an earlier one has already
            // returned true.
            LogWriter.WriteLogDebug("Pending Restart check is being executed.");

            // Check for various keys in registry and if any halt is found in the system then it is considered as restart pending
            if (HasValue(SessionManagerPath, PendingFileRenameOperations) |
                HasValue(SessionManagerPath1, PendingFileRenameOperations) |
                HasValue(SessionManagerPath2, PendingFileRenameOperations) |
                CheckRegistries() |
                CheckSccmForRebootRequest() |
                HasDomainChanged() |
                HasComputerNameChanged())
            {
                // One true probe is enough for Error; the default translation becomes
                // ResultMessage and is written to the log.
                this.Result = ECheckResult.Error;
                this.ResultMessage = this.LocaleManager.GetDefaultTranslation("RestartPending.Text");
                // The best translation is the one collected among blocker messages; the Contains
                // test keeps a single copy when the check runs more than once.
                string key = this.LocaleManager.GetBestTranslation("RestartPending.Text");
                if (!this.BootstrapperConfiguration.BlockerCheckMessages.Contains(key))
                {
                    this.BootstrapperConfiguration.BlockerCheckMessages.Add(key);
                }

                LogWriter.WriteLogError(this.ResultMessage);
            }
            else
            {
                LogWriter.WriteLogInfo("No Restart needed from previous installation or windows update in the system. ");
                this.Result = ECheckResult.Success;
            }
        }

        /// <summary>
        /// Method to check if a registry key exists and has value
        /// </summary>
        /// <param name="registryKeyName">registry key name</param>
        /// <param name="valueName">value name</param>
        /// <returns>true if registry key has value</returns>
        private static bool HasValue(string registryKeyName, string valueName)
        {
            // A null or empty key or value name gives false without touching the registry.
            if (!string.IsNullOrEmpty(registryKeyName) && !string.IsNullOrEmpty(valueName))
            {
                // The null-conditional call makes a missing key read as absent instead of
                // throwing; only a value that exists counts, whatever its content.
                if (DorsavelRegistry.LocalMachine.OpenSubKey(registryKeyName)?.GetValue(valueName) != null)
                {
                    LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested by windows as the registry 'HKEY_LOCAL_MACHINE\\{0}' has value '{1}'", registryKeyName, valueName));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the registry keys for pending reboot request
        /// </summary>
        /// <returns>true if a pending restart request is found in registry</returns>
        private static bool CheckRegistries()
        {
            // Each source is tested and logged even after an earlier one matched, because result
            // is only ever set to true, never back to false.
            bool result = false;

            if (DorsavelRegistry.LocalMachine.OpenSubKey(AutoUpdate) != null)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested by the windows update as the registry 'HKEY_LOCAL_MACHINE\\{0}' exists.", AutoUpdate));
                result = true;
            }

            if (DorsavelRegistry.LocalMachine.OpenSubKey(ComponentBasedServicing) != null)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested by the Component Based Servicing as the registry 'HKEY_LOCAL_MACHINE\\{0}' exists.", ComponentBasedServicing));
                result = true;
            }

            // If this key value is non zero, it indicates that windows installer has some updates pending
            if (!DorsavelRegistry.GetValue(Updates, UpdateExeVolatile, 0).ToString().Equals("0", StringComparison.OrdinalIgnoreCase))
            {
                // Reached only when the value exists and is not 0; a missing value falls back to
                // the default 0 and, for example, a stored 1 lands here.
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested by some previous software installation as the registry 'HKEY_LOCAL_MACHINE\\{0}' with value '{1}' doesn't have '0'.", Updates, UpdateExeVolatile));
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Method to check if SCCM has any reboot request
        /// </summary>
        /// <returns>true if SCCM has reboot request</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Done to Handle unknown exceptions from Management Class")]
        private static bool CheckSccmForRebootRequest()
        {
            try
            {
                // Binds to the class in the local WMI namespace and calls the method with the
                // default parameter object; no inputs are filled in.
                ManagementClass wmiClientSdk = new ManagementClass(new ManagementScope(SccmClientSdk), new ManagementPath(ConfigurationManagerClassName), null);
                ManagementBaseObject inParams = wmiClientSdk.GetMethodParameters(ConfigurationManagerMethodName);
                ManagementBaseObject outParams = wmiClientSdk.InvokeMethod(ConfigurationManagerMethodName, inParams, null);
                if (outParams != null)
                {
                    // Either output flag is enough; Convert.ToBoolean turns a null property value
                    // into false, so a missing flag does not count.
                    if (Convert.ToBoolean(outParams.Properties[RebootPending].Value))
                    {
                        LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested by SCCM client."));
                        return true;
                    }

                    if (Convert.ToBoolean(outParams.Properties[IsHardRebootPending].Value))
                    {
                        LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested by SCCM client."));
                        return true;
                    }
                }
            }
            catch (ManagementException)
            {
            }
            catch (Exception)
            {
            }

            // Any failure, such as a missing namespace or class, ends up here, so an unreachable
            // WMI source counts as no restart request.
            return false;
        }

        private static bool HasDomainChanged()
        {
            // A missing Netlogon key leaves the array null, and the condition below then returns
            // false.
            var netlogOnSubkeyNames = DorsavelRegistry.LocalMachine.OpenSubKey(NetLogOnPath)?.GetSubKeyNames();

            // Names are matched without regard to case, so a subkey named joindomain also counts.
            if (netlogOnSubkeyNames != null
                && netlogOnSubkeyNames.Any()
                && (netlogOnSubkeyNames.Contains(JoinDomain, StringComparer.OrdinalIgnoreCase)
                    || netlogOnSubkeyNames.Contains(AvoidSpnSet, StringComparer.OrdinalIgnoreCase)))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is requested due to pending Domain change of the system. The registry key 'HKLM\\{0}' contains either {1} or {2}.", NetLogOnPath, JoinDomain, AvoidSpnSet));
                return true;
            }

            return false;
        }

        private static bool HasComputerNameChanged()
        {
            // Missing values fall back to the empty string: if both are missing they compare equal
            // and nothing is reported, but if only one is present the names differ and a restart
            // is reported.
            string activeComputerName = DorsavelRegistry.GetValue(ActiveComputeNamePath, ComputerName, string.Empty).ToString();
            string currentComputerName = DorsavelRegistry.GetValue(ComputeNamePath, ComputerName, string.Empty).ToString();
            // Case is ignored, so HOST1 against host1 is not a change.
            if (!activeComputerName.Equals(currentComputerName, StringComparison.OrdinalIgnoreCase))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "A system restart is pending due to computer name change request. The old name of the system is {0} and the new name is {1}", activeComputerName, currentComputerName));
                return true;
            }

            return false;
        }
    }
}
