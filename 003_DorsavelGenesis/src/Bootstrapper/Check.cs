/*
 * Implements bootstrapper prerequisite checks: a base class with result state and per-operation
 * flags, a composite check, two checks that ask Windows Installer for related products by upgrade
 * code, and a path-length check. Each check is filled from a configuration data-model object in
 * Deserialize. CheckContext then decides whether the check applies to the current operation mode.
 * Execute resets and computes Result and ResultMessage, and GetExecutionResult reads them back.
 * The composite runs the base product check and then the range check, stopping at the first result
 * that is not Success. The MSI checks rebuild a shared list of matching installed versions on each
 * run and compare it against the expected install state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Dorsavel.Genesis.BootstrapperConfiguration;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using CheckMSIProductInstalled = Dorsavel.Genesis.BootstrapperConfiguration.CheckMSIProductInstalled;
using DORSAVEL.GENESIS.Logger;
using System.Linq;
using System.Globalization;
using System.IO;
using WebInstaller.Common;
using Microsoft.Deployment.WindowsInstaller;

#pragma warning disable SA1649, SA1402

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Base for all checks. Result starts as NotYetExecuted, and each override of Execute sets
    /// Result and ResultMessage. The Execute* flags say in which operation modes the check applies.
    /// </summary>
    public abstract class Check
    {
        /// <summary>
        /// Gets or Sets the result of the check
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        internal ECheckResult Result { get; set; }
        /// <summary>
        /// Gets or Sets the result message.
        /// </summary>
        /// <value>
        /// The result message.
        /// </value>
        internal string ResultMessage { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [execute on install].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [execute on install]; otherwise, <c>false</c>.
        /// </value>
        internal bool ExecuteOnInstall { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [execute on uninstall].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [execute on uninstall]; otherwise, <c>false</c>.
        /// </value>
        internal bool ExecuteOnUninstall { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [execute on modify].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [execute on modify]; otherwise, <c>false</c>.
        /// </value>
        internal bool ExecuteOnModify { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [execute on repair].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [execute on repair]; otherwise, <c>false</c>.
        /// </value>
        internal bool ExecuteOnRepair { get; set; }
        /// <summary>
        /// Gets or sets the error message configured by user.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        internal string ErrorMessage { get; set; }

        #region IBootstrapperCheck Members

        /// <summary>
        /// Executes the bootstrapper check.
        /// </summary>
        internal abstract void Execute();

        /// <summary>
        /// Gets or sets the result check if Check Not Executable.
        /// </summary>
        /// <value>
        /// The result If Check Not Executable.
        /// </value>
        internal ECheckResult ResultIfCheckNotExecutable {get; set;}
                
        #endregion

        /// <summary>
        /// Every Execute* flag starts false, so a check applies in no mode until Deserialize copies
        /// the configured flags.
        /// </summary>
        protected Check()
        {
            this.InitializeCheckResult();
            this.ExecuteOnInstall = false;
            this.ExecuteOnUninstall = false;
            this.ExecuteOnModify = false;
            this.ExecuteOnRepair = false;
        }

        /// <summary>
        /// Execute overrides call this first, so a repeated run never reports the result or message
        /// left by an earlier run.
        /// </summary>
        protected void InitializeCheckResult()
        {
            this.Result = ECheckResult.NotYetExecuted;
            this.ResultMessage = string.Empty;
        }

        #region Public Methods

        /// <summary>
        /// If the object is not a CheckBase, this returns without a change and the flags keep their
        /// defaults. Subclasses call it last, after reading their own fields from the same object.
        /// </summary>
        internal virtual void Deserialize(object rootDataModelObject)
        {
            CheckBase checkBase = rootDataModelObject as CheckBase;
            if (checkBase == null)
            {
                return;
            }
            ErrorMessage = checkBase.errorMessage;
            ExecuteOnInstall = checkBase.executeOnInstall;
            ExecuteOnUninstall = checkBase.executeOnUninstall;
            ExecuteOnModify = checkBase.executeOnModify;
            ExecuteOnRepair = checkBase.executeOnRepair;
        }

        /// <summary>
        /// Only reads the stored state and never runs the check. Before Execute it returns
        /// NotYetExecuted with an empty message.
        /// </summary>
        internal virtual ECheckResult GetExecutionResult(out string resultMessage)
        {
            resultMessage = this.ResultMessage;
            return this.Result;
        }

        /// <summary>
        /// Maps the operation mode to the matching flag, and any unlisted mode yields false.
        /// Uninstall also sets the global SkipOSCheck to true on every call, whatever
        /// ExecuteOnUninstall holds.
        /// </summary>
        internal bool CheckContext(Interfaces.EOperationMode mode) 
        {
            switch (mode)
            {
                case Interfaces.EOperationMode.Install:
                    return ExecuteOnInstall;
                case Interfaces.EOperationMode.Uninstall:
                    BootstrapperLogic.Instance.GlobalVariables.SkipOSCheck = true;
                    return ExecuteOnUninstall;
                case Interfaces.EOperationMode.Maintenance:
                    // With a Modify action the result is ExecuteOnModify. With a Repair action it
                    // is ExecuteOnRepair. Any other maintenance action gives false; for example,
                    // action Repair with ExecuteOnRepair true returns true.
                    return BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify ? ExecuteOnModify : BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair && ExecuteOnRepair;
                default:
                    return false;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Turns a comparison type into operator text, for example GreaterThanOrEqual becomes
        /// "&gt;=". Any value without an entry yields "?". The dictionary is rebuilt on every call.
        /// </summary>
        protected static string GetOperatorFromEnum(CompareType compareOperator)
        {
            Dictionary<CompareType, string> dict = new Dictionary<CompareType, string>()
            {
                { CompareType.Equal, "=" },
                { CompareType.GreaterThan, ">" },
                { CompareType.GreaterThanOrEqual, ">=" },
                { CompareType.LessThan, "<" },
                { CompareType.LessThanOrEqual, "<=" },
                { CompareType.NotEqual, "<>" }
            };

            string strOper = "?";

            if (dict.ContainsKey(compareOperator))
            {
                strOper = dict[compareOperator];
            }

            return strOper;
        }

        #endregion
    }

    /// <summary>
    /// Composite check: succeeds only when both the base product check and the MSI range check
    /// succeed, run in that order.
    /// </summary>
    public class CheckBaseProductAndOtherVersions : Check
    {
        /// <summary>
        /// This class only ever assigns NotExecuted and CheckExecuted; SearchExecuted is not set
        /// here.
        /// </summary>
        internal enum EStateMachine
        {
            NotExecuted,
            SearchExecuted,
            CheckExecuted,
        }

        internal BaseProductCheck BaseProductCheck { get; set; }

        internal CheckMsiProductInstalledByRange MsiProductInstalledByRangeCheck { get; set; }

        internal EStateMachine StateMachine { get; set; }

		/// <summary>
		/// Throws ArgumentException for any other node type. Both child checks are rebuilt from
		/// their sub-nodes, and then the shared flags and error message are read from the root
		/// node.
		/// </summary>
		internal override void Deserialize(object rootDataModelObject)
		{
            Dorsavel.Genesis.BootstrapperConfiguration.CheckBaseProductAndOtherVersions baseProductAndOtherVersionsCheck = rootDataModelObject as Dorsavel.Genesis.BootstrapperConfiguration.CheckBaseProductAndOtherVersions;
            if (baseProductAndOtherVersionsCheck == null)
            {
                throw new ArgumentException("CheckBaseProductAndOtherVersions expected as root node.");
            }

            this.BaseProductCheck = new BaseProductCheck();
            this.BaseProductCheck.Deserialize(baseProductAndOtherVersionsCheck.CheckBaseProduct);

            this.MsiProductInstalledByRangeCheck = new CheckMsiProductInstalledByRange();
            this.MsiProductInstalledByRangeCheck.Deserialize(baseProductAndOtherVersionsCheck.CheckMsiProductInstalledByRange);

            base.Deserialize(rootDataModelObject);
        }

        /// <summary>
        /// Executes Install condition check. Provides ResultMessage if the check has failed
        /// </summary>
        internal override void Execute()
        {
            InitializeCheckResult();
            StateMachine = EStateMachine.NotExecuted;

            LogWriter.WriteLogDebug("Executing CheckBaseProductAndOtherVersions.");            

            // Guards against Execute running before Deserialize has created the children; this
            // reports Error without running either child.
            if ((BaseProductCheck == null) || (MsiProductInstalledByRangeCheck == null))
            {
                Result = ECheckResult.Error;
                ResultMessage = "One of the two checks (BaseProductCheck/MsiProductInstalledByRangeCheck) is missing from BaseProductAndOtherVersions check.";
                LogWriter.WriteLogError(ResultMessage);
                StateMachine = EStateMachine.CheckExecuted;
                return;
            }

            //Step1: Execute BaseProductCheck - Proceed to Step2 only if BaseProductCheck is success
            BaseProductCheck.Execute();
            // The child's result is copied as is, so a NotExecutable or Error from the base
            // product check becomes this check's result, and the range check is skipped.
            Result = BaseProductCheck.Result;
                
            if (Result != ECheckResult.Success)
            {
                ResultMessage = "BaseProductCheck is failed in CheckBaseProductAndOtherVersions check.";
                LogWriter.WriteLogError(ResultMessage);
                StateMachine = EStateMachine.CheckExecuted;
                return;
            }

            //Step2: Execute MsiProductInstalledByRangeCheck
            MsiProductInstalledByRangeCheck.Execute();  
            // Reached only after the base product succeeds, so this child's result becomes the
            // final result.
            Result = MsiProductInstalledByRangeCheck.Result;

            if (Result != ECheckResult.Success)
                {
                    ResultMessage = "MsiProductInstalledByRangeCheck is failed in CheckBaseProductAndOtherVersions check.";
                    LogWriter.WriteLogError(ResultMessage);
                    StateMachine = EStateMachine.CheckExecuted;
                    return;
                }

            // On success ResultMessage stays empty, because InitializeCheckResult cleared it.
            StateMachine = EStateMachine.CheckExecuted;
        }
    }

    public abstract class CheckInstalledVersions : Check
    {
        /// <summary>
        /// Holds the version strings found by the last Execute. Subclasses clear and fill it
        /// through InstalledVersionsInt.
        /// </summary>
        private readonly List<string> installedVersions = new List<string>();

        protected IList<string> InstalledVersionsInt
        {
            get { return this.installedVersions; }
        }

        /// <summary>
        /// Returns the same list instance, so an enumeration taken earlier sees the contents change
        /// when Execute runs again.
        /// </summary>
        internal IEnumerable<string> InstalledVersions
        {
            get { return InstalledVersionsInt; }
        }
    }
    /// <summary>
    /// Implements the CheckMSIAppRelease bootstrapper pre-requisite
    /// </summary>
    internal class CheckMsiProductInstalled : CheckInstalledVersions
    {
        /// <summary>
        /// Only NotExecuted and CheckExecuted are assigned by this class.
        /// </summary>
        internal enum EStateMachine
        {
            NotExecuted,
            SearchExecuted,
            CheckExecuted,
        }

        /// <summary>
        /// Reference version for the FilterSettings comparisons. It is set only by the constructor
        /// that takes a version; Deserialize leaves it unchanged.
        /// </summary>
        internal Version ProductVersion { get; set; }
        internal string MSIUpgradeCode { get; set; }
        internal InstallResultType InstallResultType { get; set; }
        internal FilterSettingType FilterSettings { get; set; }
        internal EStateMachine StateMachine { get; set; }

        internal CheckMsiProductInstalled(Version productVersion)
        {
            ProductVersion = productVersion;
        }

        /// <summary>
        /// Leaves ProductVersion null, so FilterSettings comparisons then run against null.
        /// </summary>
        protected CheckMsiProductInstalled()
        {
        }

        /// <summary>
        /// Throws ArgumentException for any other node type.
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
            CheckMSIProductInstalled checkMsiProductInstalled =
                rootDataModelObject as CheckMSIProductInstalled;
            if (checkMsiProductInstalled == null)
            {
                throw new ArgumentException("CheckMSIProductInstalled expected as root node.");
            }

            this.MSIUpgradeCode = checkMsiProductInstalled.MSIUpgradeCode;
            this.InstallResultType = checkMsiProductInstalled.ExpectedResult;
            this.FilterSettings = checkMsiProductInstalled.FilterSettings;
            // A raw value of zero maps to Success, and any other value maps to Error.
            this.ResultIfCheckNotExecutable = checkMsiProductInstalled.resultIfCheckNotExecutable == ushort.MinValue ? ECheckResult.Success : ECheckResult.Error;
            base.Deserialize(rootDataModelObject);
        }

        internal override void Execute()
        {
            InitializeCheckResult();

            StateMachine = EStateMachine.NotExecuted;
            // A null list from RelatedProducts counts as none installed, so the result then
            // depends only on InstallResultType.
            IEnumerable<Version> relProds = RelatedProducts ?? new List<Version>();
            var installed = false;

            // Cleared so versions from an earlier run do not make this run count as installed.
            this.InstalledVersionsInt.Clear();

            foreach (Version relProd in relProds)
            {
                // With ProductVersion 2.0 and related 1.5, 2.0 and 3.0: IgnoreLowerVersions keeps
                // 2.0 and 3.0, IgnoreLowerOrSameVersions keeps 3.0, IgnoreSameVersion keeps 1.5
                // and 3.0, IgnoreHigherOrSameVersions keeps 1.5, and IgnoreHigherVersions keeps
                // 1.5 and 2.0. A filter value with no case keeps nothing.
                if (FilterSettings != FilterSettingType.None)
                {                    
                    switch (FilterSettings)
                    {
                        case FilterSettingType.IgnoreLowerVersions:
                             if (relProd >= ProductVersion)
                            {
                                this.InstalledVersionsInt.Add(relProd.ToString());
                            }
                             break;
                        case FilterSettingType.IgnoreLowerOrSameVersions:
                            if (relProd > ProductVersion)
                            { 
                                this.InstalledVersionsInt.Add(relProd.ToString());
                            }
                            break;
                        case FilterSettingType.IgnoreSameVersion:
                            if (relProd != ProductVersion)
                            {
                                this.InstalledVersionsInt.Add(relProd.ToString());
                            }
                            break;
                        case FilterSettingType.IgnoreHigherOrSameVersions:
                            if (relProd < ProductVersion)
                            {
                                this.InstalledVersionsInt.Add(relProd.ToString());
                            }
                            break;
                        case FilterSettingType.IgnoreHigherVersions:
                            if (relProd <= ProductVersion)
                            {
                                this.InstalledVersionsInt.Add(relProd.ToString());
                            }
                            break;
                    }
                }
                else
                {
                    this.InstalledVersionsInt.Add(relProd.ToString());
                }
                // Recomputed on each pass, so after the loop it is true exactly when the list has
                // entries. With no related products it stays false.
                installed = this.InstalledVersionsInt.Count > 0;
            }

            // Success when Installed is expected and a version was kept, or when NotInstalled is
            // expected and none was. Any other combination, or any other InstallResultType, gives
            // Error.
            Result = (InstallResultType == InstallResultType.Installed & installed || InstallResultType == InstallResultType.NotInstalled && !installed) ? ECheckResult.Success : ECheckResult.Error;

            StateMachine = EStateMachine.CheckExecuted;
        }

        /// <summary>
        /// Virtual so the source of versions can be overridden. The default queries Windows
        /// Installer on every access.
        /// </summary>
        internal virtual IEnumerable<Version> RelatedProducts
        {
            get { return this.GetRelatedProducts(); }
        }

        /// <summary>
        /// Do find for Other Versions by given ProductCode or UpgradeCode
        /// </summary>
        private IEnumerable<Version> GetRelatedProducts()
        {
            // An upgrade code not starting with "{" is wrapped in braces, so "ABC" becomes
            // "{ABC}". Only installed products with a non-null version are kept, and ToList runs
            // the query once, here.
            var result = ProductInstallation.GetRelatedProducts(this.MSIUpgradeCode.StartsWith("{", StringComparison.Ordinal) ? this.MSIUpgradeCode : string.Format(CultureInfo.CurrentCulture, "{{{0}}}", MSIUpgradeCode))
                .Where(installedProduct => installedProduct.IsInstalled && installedProduct.ProductVersion != null)
                .Select(installedProduct => installedProduct.ProductVersion);
            
            return result.ToList<Version>();
        }
    }

    /// <summary>
    /// Passes when the presence of related products whose version falls in a configured range
    /// matches the expected result. VersionCheckCondition decides whether the bounds are inclusive.
    /// </summary>
    public class CheckMsiProductInstalledByRange : CheckInstalledVersions
    {
        internal enum EStateMachine
        {
            NotExecuted,
            SearchExecuted,
            CheckExecuted
        }

        /// <summary>
        /// Gets or Sets the Minimum version of the product to be used for Custom check.
        /// </summary>
        /// <value>
        /// The Min Msi Product Version.
        /// </value>
        internal Version MinMsiProductVersion { get; set; }

        internal string MsiUpgradeCode { get; set; }

        internal InstallResultType ExpectedResult { get; set; }

        internal VersionCheckCondition VersionCheckCondition { get; set; }

        /// <summary>
        /// Gets or sets the Maximum Version of the product to be used for Custom Check.
        /// </summary>
        /// <value>
        /// The Max Msi Product Version.
        /// </value>
        internal Version MaxMsiProductVersion { get; set; }

        internal EStateMachine StateMachine { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "all errors must be ignored. this should cause no problems as default value is defined")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "all errors must be ignored. this should cause no problems as default value is defined ")]
        internal override void Deserialize(object rootDataModelObject)
        {
            Dorsavel.Genesis.BootstrapperConfiguration.CheckMsiProductInstalledByRange checkMsiProductInstalledByRange =
                rootDataModelObject as Dorsavel.Genesis.BootstrapperConfiguration.CheckMsiProductInstalledByRange;
            if (checkMsiProductInstalledByRange == null)
            {
                throw new ArgumentException("CheckMSIProductInstalledByRange expected as root node.");
            }

            try
            {
                this.MinMsiProductVersion = !string.IsNullOrEmpty(checkMsiProductInstalledByRange.minMsiProductVersion) ? new Version(checkMsiProductInstalledByRange.minMsiProductVersion) : new Version(0, 0, 0, 0);
                LogWriter.WriteLogDebug(string.Format(CultureInfo.InvariantCulture, "Deserializing Check MSI Product Installed By Range for Msi upgrade code '{0}'. As Min Msi Product Version is null considering it as : '{1}'", this.MsiUpgradeCode, this.MinMsiProductVersion));
            }
            catch
            {
                this.MinMsiProductVersion = new Version(0, 0, 0, 0);
                LogWriter.WriteLogError("CheckMSIProductInstalledByRange couldnot get the MinMSIProductVersion detail. Default value of '0.0.0.0' is considered as the value for MinMSIProductVersion.");
            }

            try
            {
                this.MaxMsiProductVersion = !string.IsNullOrEmpty(checkMsiProductInstalledByRange.maxMsiProductVersion) ? new Version(checkMsiProductInstalledByRange.maxMsiProductVersion) : new Version(65535, 65535, 65535, 65535);
                LogWriter.WriteLogDebug(string.Format(CultureInfo.InvariantCulture, "Deserializing Check MSI Product Installed By Range for Msi upgrade code '{0}'. As Max Msi Product Version is null considering it as : '{1}'", this.MsiUpgradeCode, this.MaxMsiProductVersion));
            }
            catch
            {
                this.MaxMsiProductVersion = new Version(65535, 65535, 65535, 65535);
                LogWriter.WriteLogError("CheckMSIProductInstalledByRange couldnot get the MaxMSIProductVersion detail. Default value of '65535.65535.65535.65535' is considered as the value for MaxMSIProductVersion.");
            }

            // Only logs a warning here; Execute turns this case into NotExecutable.
            if (this.MinMsiProductVersion > this.MaxMsiProductVersion)
            {
                LogWriter.WriteLogWarning(string.Format(CultureInfo.InvariantCulture, "CheckMSIProductInstalledByRange has Min Msi Product Version '{0}' which is higher than the Max Msi Product Version '{1}'", this.MinMsiProductVersion, this.MaxMsiProductVersion));
            }

            this.MsiUpgradeCode = checkMsiProductInstalledByRange.MSIUpgradeCode;
            this.VersionCheckCondition = checkMsiProductInstalledByRange.versionCheckCondition;
            this.ExpectedResult = checkMsiProductInstalledByRange.expectedResult;
            // A raw value of zero maps to Success, and any other value maps to Error.
            this.ResultIfCheckNotExecutable = checkMsiProductInstalledByRange.resultIfCheckNotExecutable == ushort.MinValue ? ECheckResult.Success : ECheckResult.Error;
            base.Deserialize(rootDataModelObject);
        }

        internal override void Execute()
        {
            LogWriter.WriteLogDebug(string.Format(CultureInfo.InvariantCulture, "Executing Installed Msi Check for Msi upgrade code '{0}'. Min Msi Product Version : '{1}' and Max Msi Product Version : '{2}'", this.MsiUpgradeCode, this.MinMsiProductVersion, this.MaxMsiProductVersion));
            InitializeCheckResult();

            StateMachine = EStateMachine.NotExecuted;
            // Starts as Error and becomes Success only at the end, so every path that does not
            // match ends as Error.
            this.Result = ECheckResult.Error;

            // An inverted range returns before Windows Installer is queried, with NotExecutable
            // and not Error.
            if (this.MinMsiProductVersion > this.MaxMsiProductVersion)
            {
                this.StateMachine = EStateMachine.CheckExecuted;
                this.Result = ECheckResult.NotExecutable;
                this.ResultMessage = "The configured CheckMsiProductInstalledByRange includes wrong configuration of Min and Max msi versions (Min Version is higher than Max Version).";
                return;
            }
            
            IEnumerable<Version> relProds = RelatedProducts;

            var installed = false;

            this.InstalledVersionsInt.Clear();

            // With min 1.0, max 2.0 and related 1.0, 1.5 and 2.0: ExcludeMinAndMaxVersions keeps
            // 1.5, IncludeMinAndMaxVersions keeps all three, IncludeMaxVersionOnly keeps 1.5 and
            // 2.0, and IncludeMinVersionOnly keeps 1.0 and 1.5. Any other condition keeps none.
            foreach (Version relProd in relProds)
            {
                if (this.VersionCheckCondition == VersionCheckCondition.ExcludeMinAndMaxVersions && this.MinMsiProductVersion < relProd && this.MaxMsiProductVersion > relProd)
                {
                    this.InstalledVersionsInt.Add(relProd.ToString());
                }
                else if (this.VersionCheckCondition == VersionCheckCondition.IncludeMinAndMaxVersions && this.MinMsiProductVersion <= relProd && this.MaxMsiProductVersion >= relProd)
                {
                    this.InstalledVersionsInt.Add(relProd.ToString());
                }
                else if (this.VersionCheckCondition == VersionCheckCondition.IncludeMaxVersionOnly && this.MinMsiProductVersion < relProd && this.MaxMsiProductVersion >= relProd)
                {
                    this.InstalledVersionsInt.Add(relProd.ToString());
                }
                else if (this.VersionCheckCondition == VersionCheckCondition.IncludeMinVersionOnly && this.MinMsiProductVersion <= relProd && this.MaxMsiProductVersion > relProd)
                {
                    this.InstalledVersionsInt.Add(relProd.ToString());
                }
            }

            installed = this.InstalledVersionsInt.Count > 0;

            // Same rule as the single-product check: Installed needs at least one kept version,
            // and NotInstalled needs none. If neither holds, the preset Error stays.
            if ((this.ExpectedResult == InstallResultType.Installed & installed) || (this.ExpectedResult == InstallResultType.NotInstalled && !installed))
            {
                this.Result = ECheckResult.Success;
            }

            this.StateMachine = EStateMachine.CheckExecuted;
        }

        internal virtual IEnumerable<Version> RelatedProducts
        {
            get { return this.GetRelatedProducts(); }
        }

        /// <summary>
        /// Do find for Other Versions by given ProductCode or UpgradeCode
        /// </summary>
        private IEnumerable<Version> GetRelatedProducts()
        {
            // Unlike CheckMsiProductInstalled, this returns the version of every related product,
            // without filtering on IsInstalled or on a null version. The upgrade code gets the
            // same brace wrapping.
            var result = ProductInstallation.GetRelatedProducts(this.MsiUpgradeCode.StartsWith("{", StringComparison.Ordinal) ? this.MsiUpgradeCode : string.Format(CultureInfo.CurrentCulture, "{{{0}}}", this.MsiUpgradeCode)).Select(installedProduct => installedProduct.ProductVersion);

            return result.ToList<Version>();
        }
    }

    /// <summary>
    /// Fails when a package file, a custom wizard page DLL or the EULA file has a path too long for
    /// the check below.
    /// </summary>
    internal class PathLengthCheck : PackageIndependentCheck
    {

        /// <summary>
        /// Reads nothing, so the Execute* flags keep the constructor defaults unless they are set
        /// elsewhere.
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
        }

        /// <summary>
        /// On failure it adds a localized blocker message to the configuration's
        /// BlockerCheckMessages as well as setting Error.
        /// </summary>
        internal override void Execute()
        {
            this.InitializeCheckResult();
            if (!this.DoCheck())
            {
                this.Result = ECheckResult.Error;
                this.ResultMessage = "Length of path to parts of the installation exceeds the maximum path length supported by Windows.";
                LogWriter.WriteLogError(this.ResultMessage);
                string errorMessage = this.LocaleManager.GetBestTranslation("MaxPathLengthExceeded.Text");
                this.BootstrapperConfiguration.BlockerCheckMessages.Add(errorMessage);
                LogWriter.WriteLogError(errorMessage);
                return;
            }
            else
            {
                LogWriter.WriteLogInfo("Path length validation ok. ");
            }

            this.Result = ECheckResult.Success;
        }

        /// <summary>
        /// Returns true when there is no configuration or package list. Otherwise it stops at the
        /// first path that fails.
        /// </summary>
        private bool DoCheck()
        {
            if (BootstrapperLogic.Instance.BootstrapperConfiguration?.Packages == null)
            {
                return true;
            }

            foreach (IInstallerPackage package in BootstrapperLogic.Instance.BootstrapperConfiguration.Packages)
            {
                // Package folders are measured only for a non-web installer. The wizard DLL paths
                // below are checked in both cases.
                if (!WebExtractor.Instance.IsWebInstaller)
                {
                    string packageInstallerFolder = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, package.SubFolderName);

                    if (!Directory.Exists(packageInstallerFolder))
                    {
                        LogWriter.WriteLogWarning("package path '" + packageInstallerFolder + "' does not exist, so no path length check needed");
                        continue;
                    }

                    // Only the longest file path in the folder is measured, because if it passes,
                    // every shorter one in that folder passes too. An empty folder yields null,
                    // and the folder path itself is then measured.
                    string longestFileName = Directory.GetFiles(packageInstallerFolder).OrderByDescending(a => a.Length).FirstOrDefault();
                    
                    // When GetFiles returns rooted paths, Path.Combine returns that file path
                    // unchanged rather than joining it to the folder again.
                    packageInstallerFolder = Path.Combine(packageInstallerFolder, longestFileName ?? string.Empty);

                    if (!ValidatePathLength(packageInstallerFolder))
                    {
                        return false;
                    }
                }

                if (package.CustomWizardPages != null)
                {
                    // Blank DLL names are skipped, and each remaining DLL is measured at packages
                    // folder, subfolder and DLL name.
                    if (package.CustomWizardPages.Where(a => !string.IsNullOrWhiteSpace(a.DllName))
                        .Select(a => Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, package.SubFolderName, a.DllName))
                        .Any(dllPath => !ValidatePathLength(dllPath)))
                    {
                        return false;
                    }
                }
            }

            // A silent web install skips the EULA check.
            if (IsWebInstallerAndSilent())
            {
                return true;
            }

            // Measures the EULA file chosen for the current locale by LanguageSpecificFile.
            if (!ValidatePathLength(LanguageSpecificFile.GetLanguageSpecificFile(BootstrapperLogic.Instance.GlobalVariables.Eula, this.LocaleManager)))
            {
                return false;
            }

            return true;
        }

        private static bool IsWebInstallerAndSilent()
        {
            return WebExtractor.Instance.IsWebInstaller && BootstrapperLogic.Instance.GlobalVariables.SilentMode;
        }

        /// <summary>
        /// Anything over 260 characters fails. Exactly 260 fails only when the file name is at
        /// least 12 characters long. For example, a 260-character path ending in a 9-character file
        /// name passes, while one ending in a 13-character file name fails.
        /// </summary>
        private static bool ValidatePathLength(string path)
        {
            if (path.Length > 260)
            {
                return false;
            }

            if (path.Length == 260 && Path.GetFileName(path).Length >= 12)
            {
                return false;
            }

            return true;
        }
    }
}
#pragma warning restore SA1649, SA1402
