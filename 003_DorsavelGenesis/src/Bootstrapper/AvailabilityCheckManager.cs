/*
 * Decides whether an installer package is already present by running the availability checks built
 * from its configuration. CheckBuilder turns each configuration entry into a concrete check and
 * records it in AvailabilityChecks as NotAvailable. ExecuteChecks later runs each check whose
 * context matches the operation mode and overwrites its entry with Available, NotAvailable or
 * Continue (skipped). OverallCheckResult then folds the dictionary into one answer, so it only
 * reflects real outcomes after ExecuteChecks has run. The per-type ExecuteCheck helpers write
 * their outcome into the shared dictionary directly as well as returning it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORSAVEL.GENESIS.Logger;
using Dorsavel.Genesis.BootstrapperConfiguration;
using System.Diagnostics.CodeAnalysis;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    // availability check manager, which is the comiter to check package already been
    // installed or not, then the system could judge that this package is only for
    // modificaiton or not. will do nothig or will modify based on check result.
    internal class AvailabilityCheckManager : CheckManagerBase
    {
        /// <summary>
        /// Outcome of a single check. Continue (-1) marks a check skipped because its context did
        /// not match the mode, and it is left out of the overall verdict. NotAvailable is 0, so it
        /// is also the enum's default value.
        /// </summary>
        [Serializable]
        public enum EAvailabilityCheckResult
        {
            Continue = -1,
            NotAvailable,
            Available
        }

        /// <summary>
        /// Each configured check mapped to its latest outcome. Entries start as NotAvailable in
        /// CheckBuilder and are replaced by ExecuteChecks, and OverallCheckResult reads only this
        /// map.
        /// </summary>
        internal Dictionary<Check, EAvailabilityCheckResult> AvailabilityChecks { get; private set; }

        /// <summary>
        /// The package being checked. It is handed to path and registry checks and supplies the
        /// display name used in the log messages.
        /// </summary>
        internal InstallerPackage Package { get; private set; }

        internal AvailabilityCheckManager(InstallerPackage package)
        {
            this.Package = package;
            this.AvailabilityChecks = new Dictionary<Check, EAvailabilityCheckResult>();
        }

        /// <summary>
        /// Builds one check from a configuration object by matching its runtime type, deserializing
        /// it and adding it as NotAvailable. An object of any other type is ignored without a log
        /// entry. Until ExecuteChecks runs, the new entry counts as a failed check, so
        /// OverallCheckResult would return NotAvailable.
        /// </summary>
        internal override void CheckBuilder(object newCheck)
        {
            if (newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckFileVersion)
            {
                FileVersionCheck fileVersionCheck = new FileVersionCheck();
                fileVersionCheck.Deserialize(newCheck);
                this.AvailabilityChecks.Add(fileVersionCheck, EAvailabilityCheckResult.NotAvailable);
            }
            else if (newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckMsiProductVersion)
            {
                MSIProductVersionCheck productVersionCheck = new MSIProductVersionCheck();
                productVersionCheck.Deserialize(newCheck);
                this.AvailabilityChecks.Add(productVersionCheck, EAvailabilityCheckResult.NotAvailable);
            }
            else if (newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckPathExistence)
            {
                // Path and registry checks receive the package, while the file-version and MSI
                // checks are created without it.
                PathExistanceCheck existanceCheck = new PathExistanceCheck(this.Package);
                existanceCheck.Deserialize(newCheck);
                this.AvailabilityChecks.Add(existanceCheck, EAvailabilityCheckResult.NotAvailable);
            }
            else if(newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckRegistryKeyValue)
            {
                RegistryCheck registryCheck = new RegistryCheck(this.Package);
                registryCheck.Deserialize(newCheck);
                this.AvailabilityChecks.Add(registryCheck, EAvailabilityCheckResult.NotAvailable);
            }
            else if (newCheck is Dorsavel.Genesis.BootstrapperConfiguration.CheckMsiProductInstalledByRange)
            {
                CheckMsiProductInstalledByRange productVersionCheck = new CheckMsiProductInstalledByRange();
                productVersionCheck.Deserialize(newCheck);
                this.AvailabilityChecks.Add(productVersionCheck, EAvailabilityCheckResult.NotAvailable);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1800:DoNotCastUnnecessarily", Justification = "Casting is required to be able to use polymorphism.")]
        internal override void ExecuteChecks(EOperationMode mode)
        {
            // The keys are copied into a list because the loop writes into the same dictionary.
            // Enumerating the live key collection while assigning values could invalidate the
            // enumerator.
            foreach (var current in new List<Check>(this.AvailabilityChecks.Keys))
            {
                // A check whose context does not match the mode is marked Continue. This removes
                // it from the count in GetCountAvailabilityCheckExecuted and from the NotAvailable
                // test in OverallCheckResult.
                if (!current.CheckContext(mode))
                {
                    LogWriter.WriteLogDebug("The Availability check is not configured for this context. Hence skipping it's execution. ");
                    this.AvailabilityChecks[current] = EAvailabilityCheckResult.Continue;
                    continue;
                }

                // Dispatch by runtime type to the matching ExecuteCheck overload. Each helper
                // stores its outcome in the dictionary itself and returns it, so this assignment
                // writes the same value again. A check of none of the five types keeps its current
                // value, which is NotAvailable from CheckBuilder.
                RegistryCheck registryCheck = current as RegistryCheck;
                if (registryCheck != null)
                {
                    this.AvailabilityChecks[current] = this.ExecuteCheck(registryCheck);
                }

                MSIProductVersionCheck msiProductVersionCheck = current as MSIProductVersionCheck;
                if (msiProductVersionCheck != null)
                {
                    this.AvailabilityChecks[current] = this.ExecuteCheck(msiProductVersionCheck);
                }

                FileVersionCheck fileVersionCheck = current as FileVersionCheck;
                if (fileVersionCheck != null)
                {
                    this.AvailabilityChecks[current] = this.ExecuteCheck(fileVersionCheck);
                }

                PathExistanceCheck pathExistenceCheck = current as PathExistanceCheck;
                if (pathExistenceCheck != null)
                {
                    this.AvailabilityChecks[current] = this.ExecuteCheck(pathExistenceCheck);
                }

                CheckMsiProductInstalledByRange checkMsiProductInstalled = current as CheckMsiProductInstalledByRange;
                if (checkMsiProductInstalled != null)
                {
                    this.AvailabilityChecks[current] = this.ExecuteCheck(checkMsiProductInstalled);
                }
            }
        }

        /// <summary>
        /// Runs a registry check and maps it to availability. A NotExecutable result is first
        /// replaced by the check's configured fallback. After that, only Succeeded means Available
        /// and every other result means NotAvailable. The failure log includes the check's own
        /// message.
        /// </summary>
        private EAvailabilityCheckResult ExecuteCheck(RegistryCheck check)
        {
            check.Execute();

            var result = check.Result;
            result = this.GetResultIfCheckNotExecutable(check, ref result);

            if (result == ECheckResult.Succeeded)
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.Available;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is already installed.");
            }
            else
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.NotAvailable;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is not installed. " + check.ResultMessage);
            }

            return this.AvailabilityChecks[check];
        }

        /// <summary>
        /// Same mapping as the registry overload. On success the log names the MSI product code
        /// that was found.
        /// </summary>
        private EAvailabilityCheckResult ExecuteCheck(MSIProductVersionCheck check)
        {
            check.Execute();

            var result = check.Result;
            result = this.GetResultIfCheckNotExecutable(check, ref result);

            if (result == ECheckResult.Succeeded)
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.Available;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is already installed. Found Installation with Product Code '" + check.MSIProductCode + "'.");
            }
            else
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.NotAvailable;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is not installed. ");
            }

            return this.AvailabilityChecks[check];
        }

        /// <summary>
        /// Same mapping, for a check over a range of MSI installations. On success the log names
        /// the upgrade code.
        /// </summary>
        private EAvailabilityCheckResult ExecuteCheck(CheckMsiProductInstalledByRange check)
        {
            check.Execute();

            var result = check.Result;
            result = this.GetResultIfCheckNotExecutable(check, ref result);

            if (result == ECheckResult.Succeeded)
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.Available;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is already installed. Found Installation with Upgrade Code '" + check.MsiUpgradeCode + "'.");
            }
            else
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.NotAvailable;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameInEnglishWithVersionLabel + "' is not installed. ");
            }

            return this.AvailabilityChecks[check];
        }

        /// <summary>
        /// Same mapping for a file-version check. On success the log reports the version read
        /// through ActualFileVersionInfo.
        /// </summary>
        private EAvailabilityCheckResult ExecuteCheck(FileVersionCheck check)
        {
            check.Execute();

            var result = check.Result;
            result = this.GetResultIfCheckNotExecutable(check, ref result);

            if (result == ECheckResult.Succeeded)
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.Available;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameWithVersionLabel + "' is already installed. The file version is '" + check.ActualFileVersionInfo.FileVersion + "'.");
            }
            else
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.NotAvailable;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameWithVersionLabel + "' is not installed. ");
            }

            return this.AvailabilityChecks[check];
        }

        /// <summary>
        /// Runs a path check. Its result is not passed through GetResultIfCheckNotExecutable, so a
        /// NotExecutable result gives NotAvailable like any other non-success, without the fallback
        /// warning.
        /// </summary>
        private EAvailabilityCheckResult ExecuteCheck(PathExistanceCheck check)
        {
            check.Execute();

            if (check.Result == ECheckResult.Succeeded)
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.Available;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameWithVersionLabel + "' is already installed. The file/path '" + check.Path + "' exist");
            }
            else
            {
                this.AvailabilityChecks[check] = EAvailabilityCheckResult.NotAvailable;
                LogWriter.WriteLogInfo("The component '" + this.Package.DisplayNameWithVersionLabel + "' is not installed. The file/path '" + check.Path + "' does not exist.");
            }

            return this.AvailabilityChecks[check];
        }

        // overall cehck availability:
        // it depends on the availability check configuration xml
        // differ in xml contents, there might be different results for differnt suitation:
        // Normal cases:
        //    1. available:
        //       as all checks passing.
        //    2. not available:
        //       as one or more passsing is breaking.
        // Expetions:
        //    1. total available:
        //      as no checks are found and operation mode is lcm
        //    2. total not available:
        //       as no checks are found and operation mode is not lcm

        internal EAvailabilityCheckResult OverallCheckResult
        {
            // Worked cases: {Available, Continue, Available} has two executed entries and none
            // NotAvailable, so the result is Available. {Available, NotAvailable} gives
            // NotAvailable. {Continue, Continue} has zero executed, so only the operation mode
            // decides. Read before ExecuteChecks, every entry is still NotAvailable, so the answer
            // is NotAvailable whenever at least one check exists.
            get
            {
                // Zero executed covers both an empty dictionary and one where every check was
                // skipped as Continue. In that case the mode read from the global bootstrapper
                // state decides.
                if (this.GetCountAvailabilityCheckExecuted() == 0)
                {
                    if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Lcm)
                    {
                        return EAvailabilityCheckResult.Available;
                    }
                    else
                    {
                        return EAvailabilityCheckResult.NotAvailable;
                    }
                }

                // there are some checks which are not executed (nothing to do with execution result)
                // continue it forcely.
                if (this.AvailabilityChecks.Any<KeyValuePair<Check, EAvailabilityCheckResult>>(check => check.Value == EAvailabilityCheckResult.NotAvailable))
                {
                    return EAvailabilityCheckResult.NotAvailable;
                }
                // none of the availablity chcksk is found breaking, Then the check passes.
                else
                {
                    return EAvailabilityCheckResult.Available;
                }
            }
        }

        // exeuted checks: means to checks been executed. (nothing to do with real execution result)

        private int GetCountAvailabilityCheckExecuted()
        {
            if (this.AvailabilityChecks.Count == 0)
            {
                return 0;
            }

            return this.AvailabilityChecks.Count<KeyValuePair<Check, EAvailabilityCheckResult>>(check => check.Value != EAvailabilityCheckResult.Continue);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Public methods are validated")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Public methods are validated")]
        protected override ECheckResult GetResultIfCheckNotExecutable(Check check, ref ECheckResult result)
        {
            if (result == ECheckResult.NotExecutable)
            {
                result = check.ResultIfCheckNotExecutable;
                if (result == ECheckResult.Succeeded)
                {
                    LogWriter.WriteLogWarning("The availability check could not be executed. Details: '" + check.ResultMessage + "'. Considering the package as available.");
                }
                else
                {
                    LogWriter.WriteLogWarning("The availability check could not be executed. Details: '" + check.ResultMessage + "'. Considering the package as not available.");
                }
            }
            return result;
        }
    }
}
