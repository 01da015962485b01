/*
 * Decides whether an installed MSI product falls within a configured compatible-version range,
 * then runs registry checks against it. Deserialize copies the product codes, minimum version,
 * compatibility mode, fallback result and registry sub-checks from the configuration model.
 * Execute searches installations, filters each found version against the minimum and the mode, and
 * runs the registry checks only once a compatible version is accepted. StateMachine holds the last
 * stage Execute reached. MSPVersion and HasParentPackages, stored by the two-argument Execute,
 * affect only the AllVersions mode.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using Dorsavel.Genesis.BootstrapperConfiguration;
using static DORSAVEL.GENESIS.Logger.LogWriter;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal class BaseProductCheck : BaseMSICheck
    {
        /// <summary>
        /// Dotted version text that Execute both parses as a Version and splits on '.'; every mode
        /// except AllVersions and AllMajorVersions indexes parts up to the fourth, so it needs that
        /// many parts or the lookup throws.
        /// </summary>
        internal string MinimumMSIProductVersion
        {
            get;
            set;
        }

        internal string MSIProductName
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only when Execute accepts a version and never cleared, so after a failed run it
        /// still holds the version from an earlier successful run, if any.
        /// </summary>
        internal Version ActualInstalledVersion
        {
            get;
            private set;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This variable is not refereneced anywhere now,but can be used later")]
        internal string Operator
        {
            get;
            private set;
        }

        /// <summary>
        /// If the configured value matches no case in Deserialize, this keeps its old value, which
        /// on a new instance is AllVersions.
        /// </summary>
        internal ECompatibleVersions CompatibleVersions
        {
            get;
            set;
        }

        internal RegistryCheck[] RegistryChecks
        {
            get;
            set;
        }

        internal EStateMachine StateMachine
        {
            get;
            set;
        }

        /// <summary>
        /// Throws ArgumentException unless the model is a CheckBaseProduct with both codes
        /// non-empty; both are required even though a search uses only one of them.
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
            var checkBaseProduct = rootDataModelObject as CheckBaseProduct;

            if (checkBaseProduct == null)
            {
                throw new ArgumentException("CheckBaseProduct expected as root node.");
            }

            MSIProductCode = checkBaseProduct.SearchBaseProduct.MSIProductCode;
            MSIUpgradeCode = checkBaseProduct.SearchBaseProduct.MSIUpgradeCode;

            if (string.IsNullOrEmpty(MSIProductCode) || string.IsNullOrEmpty(MSIUpgradeCode))
            {
                throw new ArgumentException("Product and/or Upgrade Code are invalid. Please check the Configuration. For both values a valid GUID must be defined.");
            }

            MinimumMSIProductVersion = checkBaseProduct.SearchBaseProduct.minimumMSIProductVersion;

            MSIProductName = checkBaseProduct.SearchBaseProduct.MSIProductName;

            switch (checkBaseProduct.SearchBaseProduct.compatibleVersions)
            {
                case SearchBaseProductCompatibleVersions.AllVersions:
                    CompatibleVersions = ECompatibleVersions.AllVersions;
                    break;
                case SearchBaseProductCompatibleVersions.AllMajorVersions:
                    CompatibleVersions = ECompatibleVersions.AllMajorVersions;
                    break;
                case SearchBaseProductCompatibleVersions.AllMinorVersions:
                    CompatibleVersions = ECompatibleVersions.AllMinorVersions;
                    break;
                case SearchBaseProductCompatibleVersions.AllRefreshVersions:
                    CompatibleVersions = ECompatibleVersions.AllRefreshVersions;
                    break;
                case SearchBaseProductCompatibleVersions.AllPatchVersion:
                    CompatibleVersions = ECompatibleVersions.AllPatchVersions;
                    break;
                case SearchBaseProductCompatibleVersions.ExactVersion:
                    CompatibleVersions = ECompatibleVersions.ExactVersion;
                    break;
            }

#pragma warning disable 612
            // A configured true maps to Success and anything else to Error, as the result to
            // report when the check cannot run.
            ResultIfCheckNotExecutable = checkBaseProduct.SearchBaseProduct.resultIfCheckNotExecutable == BoolType.@true ? ECheckResult.Success : ECheckResult.Error;
#pragma warning restore 612

            RegistryChecks = new RegistryCheck[checkBaseProduct.CheckRegistryKeyValue.Length];

            for (int i = 0; i < checkBaseProduct.CheckRegistryKeyValue.Length; i++)
            {
                RegistryChecks[i] = new RegistryCheck(null);
                RegistryChecks[i].Deserialize(checkBaseProduct.CheckRegistryKeyValue[i]);
            }

            base.Deserialize(rootDataModelObject);
        }

        internal bool HasParentPackages { get; set; }
        public string GetMSIUpgradeCode()
        {
            return MSIUpgradeCode;
        }
        /// <summary>
        /// Stores the patch context for PatchVersionCheck, then runs the normal Execute; the
        /// parameterless Execute leaves previously stored values in place.
        /// </summary>
        internal void Execute(bool hasParentPackages, string mspVersion)
        {
            HasParentPackages = hasParentPackages;
            MSPVersion = mspVersion;
            Execute();
        }

        internal override void Execute()
        {
            // Result is reset and the stage set to NotExecuted before anything else. Each early
            // return therefore leaves the stage at the point where the run stopped.
            InitializeCheckResult();
            StateMachine = EStateMachine.NotExecuted;
            SearchInstallations();

            // Any search outcome other than Success, such as NotExecutable when nothing is
            // installed, ends the run with StateMachine at SearchExecuted.
            if (Result != ECheckResult.Success)
            {
                return;
            }

            Version minimumMSIProductVersion;
            try
            {
                minimumMSIProductVersion = new Version(MinimumMSIProductVersion);
            }
            catch (Exception ex)
            {
                Logger.LogWriter.WriteLogError("the minimum product version has wrong data. Tried to check for product " + MSIProductName);
                Logger.LogWriter.WriteLogDebug("Exception during convert of minimum product version.", ex);
                Result = ECheckResult.Error;
                return;
            }

            // Versions are tried in the order the search returned them. The first acceptable one
            // sets Success and stops the loop. Each rejected one sets Error, so if none qualifies
            // the run ends with Error.
            foreach (var installedVersion in ProductInstalledVersions)
            {
                var givenVersion = MinimumMSIProductVersion.Split('.');
                int gV = default;
                int msiV = default;
                var upperVersionEqual = CheckUpperVersionEqual(givenVersion, installedVersion, ref gV, ref msiV);

                // Does msi version greater equal given version
                var mSIVersionEqualGreater = minimumMSIProductVersion.CompareTo(installedVersion) <= 0;

                if (!upperVersionEqual || !mSIVersionEqualGreater)
                {
                    // not compatible version
                    string resultMessage = "Found a non compatible version: '" + installedVersion?.ToString() + "'.";
                    // This branch appends to the message, while the below-minimum branch further
                    // down replaces it.
                    ResultMessage += "\n" + resultMessage;
                    Result = ECheckResult.Error;
                    WriteLogInfo(resultMessage);
                    continue;
                }

                if (!(msiV < gV))
                {
                    ActualInstalledVersion = installedVersion;
                    Result = ECheckResult.Success;
                    ResultMessage = "Found compatible version: '" + installedVersion?.ToString() + "'.";
                    WriteLogInfo(ResultMessage);
                    break;
                }
                else
                {
                    Result = ECheckResult.Error;
                    ResultMessage = "Found non compatible version: '" + installedVersion?.ToString() + "' (does not match the minimum version).";
                    WriteLogInfo(ResultMessage);
                    continue;
                }
            }

            // FilteringExecuted is set whether or not a version was accepted; only a Success
            // result goes on to the registry checks.
            StateMachine = EStateMachine.FilteringExecuted;

            if (Result != ECheckResult.Success)
            {
                return;
            }

            // Registry checks run in array order until one fails; once Result is no longer Success
            // the remaining checks are skipped. The message of each executed check is appended.
            foreach (RegistryCheck registryCheck in RegistryChecks)
            {
                if (Result == ECheckResult.Success)
                {
                    registryCheck.Execute();
                    Result = registryCheck.Result;
                    ResultMessage = ResultMessage + " " + registryCheck.ResultMessage;
                }
            }
            StateMachine = EStateMachine.CheckExecuted;
        }

        /// <summary>
        /// Returns whether the version parts above the mode's free part match the configured
        /// minimum. Through gV and msiV it outputs the configured and installed value of that free
        /// part: major, minor or build for the three middle modes, and the fourth part against
        /// MinorRevision for AllPatchVersions and ExactVersion. int.Parse throws on a non-numeric
        /// part, while a TryParse failure yields 0.
        /// </summary>
        private bool CheckUpperVersionEqual(string[] givenVersion, Version installedVersion, ref int gV, ref int msiV)
        {
            bool upperVersionEqual = false;
            switch (CompatibleVersions)
            {
                case ECompatibleVersions.AllVersions:
                    upperVersionEqual = true;
                    PatchVersionCheck(ref upperVersionEqual, installedVersion);
                    break;
                case ECompatibleVersions.AllMajorVersions:
                    upperVersionEqual = true;
                    if (!int.TryParse(givenVersion[0], out gV))
                    {
                        gV = 0;
                    }
                    msiV = installedVersion.Major;
                    break;
                case ECompatibleVersions.AllMinorVersions:
                    upperVersionEqual = int.Parse(givenVersion[0], CultureInfo.CurrentCulture) == installedVersion.Major;
                    if (!int.TryParse(givenVersion[1], out gV))
                    {
                        gV = 0;
                    }
                    msiV = installedVersion.Minor;
                    break;
                case ECompatibleVersions.AllRefreshVersions:
                    upperVersionEqual = int.Parse(givenVersion[0], CultureInfo.CurrentCulture) == installedVersion.Major
                        && int.Parse(givenVersion[1], CultureInfo.CurrentCulture) == installedVersion.Minor;
                    if (!int.TryParse(givenVersion[2], out gV))
                    {
                        gV = 0;
                    }
                    msiV = installedVersion.Build;
                    break;
                case ECompatibleVersions.AllPatchVersions:
                    upperVersionEqual = int.Parse(givenVersion[0], CultureInfo.CurrentCulture) == installedVersion.Major
                        && int.Parse(givenVersion[1], CultureInfo.CurrentCulture) == installedVersion.Minor
                        && int.Parse(givenVersion[2], CultureInfo.CurrentCulture) == installedVersion.Build;
                    if (!int.TryParse(givenVersion[3], out gV))
                    {
                        gV = 0;
                    }
                    // MinorRevision is the low 16 bits of the revision, so it equals the revision
                    // only for values up to 65535.
                    msiV = installedVersion.MinorRevision;
                    break;
                case ECompatibleVersions.ExactVersion:
                    upperVersionEqual = int.Parse(givenVersion[0], CultureInfo.CurrentCulture) == installedVersion.Major
                        && int.Parse(givenVersion[1], CultureInfo.CurrentCulture) == installedVersion.Minor
                        && int.Parse(givenVersion[2], CultureInfo.CurrentCulture) == installedVersion.Build
                        && int.Parse(givenVersion[3], CultureInfo.CurrentCulture) == installedVersion.MinorRevision;
                    // All four parts must match, so whenever this holds, gV and msiV are equal.
                    if (!int.TryParse(givenVersion[3], out gV))
                    {
                        gV = 0;
                    }
                    msiV = installedVersion.MinorRevision;
                    break;
                // Reached only for values outside the enum. It sets NotExecutable and returns
                // false, after which Execute's non-compatible branch overwrites Result with Error.
                default:
                    Result = ECheckResult.NotExecutable;
                    ResultMessage = "Unknown Operator to compare compatible versions. Comparison cannot be executed.";
                    break;
            }

            return upperVersionEqual;
        }

        internal string MSPVersion { get; set; } = string.Empty;

        private void PatchVersionCheck(ref bool upperVersionEqual, Version installedVersion)
        {
            if (string.IsNullOrEmpty(MSPVersion) || HasParentPackages)
            {
                return;
            }

            var mspVersion = new Version(MSPVersion);

            if (mspVersion.CompareTo(installedVersion) < 0)
            {
                upperVersionEqual = false;
            }
        }

        /// <summary>
        /// Records SearchExecuted after the base search, whatever the search found.
        /// </summary>
        internal override void SearchInstallations()
        {
            base.SearchInstallations();
            StateMachine = EStateMachine.SearchExecuted;
        }

        /// <summary>
        /// Creates a new locale manager on every read. Values without a case of their own get the
        /// exact-version label.
        /// </summary>
        internal string BestTranslationCompatibleVersions
        {
            get
            {
                var localeManager = BootstrapperLogic.Instance.CreateLocaleManager(null);
                switch (CompatibleVersions)
                {
                    case ECompatibleVersions.AllVersions:
                        return localeManager.GetBestTranslation("CompatibleVersion_AllVersions.Text");
                    case ECompatibleVersions.AllMajorVersions:
                        return localeManager.GetBestTranslation("CompatibleVersions_AllMajor.Text");
                    case ECompatibleVersions.AllMinorVersions:
                        return localeManager.GetBestTranslation("CompatibleVersions_AllMinor.Text");
                    case ECompatibleVersions.AllRefreshVersions:
                        return localeManager.GetBestTranslation("CompatibleVersions_AllRefresh.Text");
                    case ECompatibleVersions.AllPatchVersions:
                        return localeManager.GetBestTranslation("CompatibleVersion_AllPatches.Text");
                    case ECompatibleVersions.ExactVersion:
                    default:
                        return localeManager.GetBestTranslation("CompatibleVersion_ExactVersion.Text");
                }
            }
        }

        internal string CompatibleVersionString
        {
            get
            {
                Version minimumMSIProductVersion = new Version(MinimumMSIProductVersion);
                switch (CompatibleVersions)
                {
                    case ECompatibleVersions.AllVersions:
                    case ECompatibleVersions.AllMajorVersions:
                        return "*.*.*.*";
                    case ECompatibleVersions.AllMinorVersions:
                        return minimumMSIProductVersion.ToString(1) + ".*";
                    case ECompatibleVersions.AllRefreshVersions:
                        return minimumMSIProductVersion.ToString(2) + ".*";
                    case ECompatibleVersions.AllPatchVersions:
                        return minimumMSIProductVersion.ToString(3) + ".*";
                    case ECompatibleVersions.ExactVersion:
                    default:
                        return MinimumMSIProductVersion;
                }
            }
        }
        /// <summary>
        /// Ordered from loosest to strictest: from AllMinorVersions on, each mode fixes one more
        /// leading version part than the one before.
        /// </summary>
        [Serializable]
        [SuppressMessage("Gendarme.Rules.Naming", "UseSingularNameInEnumsUnlessAreFlagsRule", Justification = "this is a compatible versions (plural) setting, so plural is intended")]
        internal enum ECompatibleVersions
        {
            AllVersions,
            AllMajorVersions,
            AllMinorVersions,
            AllRefreshVersions,
            AllPatchVersions,
            ExactVersion
        }
        [Serializable]
        internal enum EStateMachine
        {
            NotExecuted,
            PathExecuted,
            SearchExecuted,
            FilteringExecuted,
            CheckExecuted
        }
    }
}
