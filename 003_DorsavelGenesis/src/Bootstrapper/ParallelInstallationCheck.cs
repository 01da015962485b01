namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Logger;
    using Microsoft.Deployment.WindowsInstaller;

    /// <summary>
    /// Checks parallel installation conditions.
    /// </summary>
    internal class ParallelInstallationCheck : BaseMSICheck
    {
        #region Internal Properties

        /// <summary>
        /// Gets or sets the product version to check.
        /// </summary>
        internal string MSIProductVersion { get; set; }

        /// <summary>
        /// Gets the installed versions which will hinder the installation to be executed.
        /// </summary>
        internal List<System.Version> IncompatibleProductInstalledVersions { get; private set; }

        /// <summary>
        /// Gets or sets the comparison operator.
        /// </summary>
        internal string Operator { get; set; }

        /// <summary>
        /// Gets or sets the number determining which version should be taken into account for comparing.
        /// </summary>
        internal ERelevantVersionNumber RelevantVersionNumber { get; set; }

        /// <summary>
        /// Gets or sets the check state.
        /// </summary>
        internal EStateMachine StateMachine { get; set; }

        /// <summary>
        /// Deserialize the info node.
        /// </summary>
        /// <param name="rootDataModelObject">
        /// Boostrapper configuration data model. Used as root node for &lt;see cref="Check"/&gt; class.
        /// </param>
        internal override void Deserialize(object rootDataModelObject)
        {
            if (!(rootDataModelObject is CheckParallelInstallation checkParallelInstallation))
            {
                throw new ArgumentException("CheckParallelInstallation expected as root node.");
            }

            this.MSIProductCode = checkParallelInstallation.MSIProductCode;
            this.MSIUpgradeCode = checkParallelInstallation.MSIUpgradeCode;

            // Both codes must be set because the search uses them; an empty one stops
            // deserialization with an exception.
            if (string.IsNullOrEmpty(this.MSIProductCode) || string.IsNullOrEmpty(this.MSIUpgradeCode))
            {
                throw new ArgumentException("Product and/or Upgrade Code are invalid. Please check the Configuration. For both values a valid GUID must be defined.");
            }

            this.MSIProductVersion = checkParallelInstallation.MSIProductVersion;
            // Any other configured value leaves RelevantVersionNumber at its default,
            // MajorVersion.
            switch (checkParallelInstallation.relevantVersionNumber)
            {
                case CheckParallelInstallationRelevantVersionNumber.MajorVersion:
                    this.RelevantVersionNumber = ERelevantVersionNumber.MajorVersion;
                    break;
                case CheckParallelInstallationRelevantVersionNumber.MinorVersion:
                    this.RelevantVersionNumber = ERelevantVersionNumber.MinorVersion;
                    break;
                case CheckParallelInstallationRelevantVersionNumber.RefreshVersion:
                    this.RelevantVersionNumber = ERelevantVersionNumber.RefreshVersion;
                    break;
            }

            this.Operator = GetOperatorFromEnum(checkParallelInstallation.compareOperator);

            this.ResultIfCheckNotExecutable = checkParallelInstallation.resultIfCheckNotExecutable == BoolType.@true ? ECheckResult.Success : ECheckResult.Error;

            base.Deserialize(rootDataModelObject);
        }

        /// <seealso cref="DORSAVEL.GENESIS.Bootstrapper.Check.Execute"/>.
        internal override void Execute()
        {
            this.InitializeCheckResult();
            this.StateMachine = EStateMachine.NotExecuted;
            this.SearchInstallations();

            // The version comparison runs only when the search succeeded; otherwise the search
            // result and message stay as they are.
            if (this.Result != ECheckResult.Success)
            {
                return;
            }

            this.IncompatibleProductInstalledVersions = new List<System.Version>();
            foreach (var p in this.ProductInstalledVersions)
            {
                // Too few version parts throws IndexOutOfRangeException in CheckUpperVersionEqual,
                // and a non-numeric upper part throws FormatException.
                string[] givenVersionparts = this.MSIProductVersion.Split('.');
                var gV = 0;
                var msiV = 0;
                var upperVersionEqual = this.CheckUpperVersionEqual(givenVersionparts, p, ref gV, ref msiV);

                // several installations can be found with this Upgrade Code.
                // Only the one with same Major & Minor version are considered to be effective when relevant version number = refresh.
                if (this.RelevantVersionNumber != ERelevantVersionNumber.MajorVersion && !upperVersionEqual)
                {
                    LogWriter.WriteLogDebug("Found installation with different major version number: '" + p + "'. Not of interest.");
                    continue;
                }

                // An Error from any installation compared is kept for the final Result.
                bool result = false;
                switch (this.Operator)
                {
                    case "=":
                        result = msiV == gV;
                        this.EvaluateResult(result);
                        break;
                    case ">":
                        result = msiV > gV;
                        this.EvaluateResult(result);
                        break;
                    case ">=":
                        result = msiV >= gV;
                        this.EvaluateResult(result);
                        break;
                    case "<":
                        result = msiV < gV;
                        this.EvaluateResult(result);
                        break;
                    case "<=":
                        result = msiV <= gV;
                        this.EvaluateResult(result);
                        break;
                    case "<>":
                        result = !(msiV == gV);
                        this.EvaluateResult(result);
                        break;
                    default:
                        this.Result = ECheckResult.NotExecutable;
                        this.ResultMessage = "Unknown Operator to compare MSI Product versions. Comparison cannot be executed.";
                        break;
                }

                // An installation is listed as incompatible when the comparison is false.
                if (!result && this.Result == ECheckResult.Error)
                {
                    this.IncompatibleProductInstalledVersions.Add(p);
                }
            }

            this.StateMachine = EStateMachine.CheckExecuted;
        }

        /// <summary>
        /// If relevant version number > Major then MajorVersion upper or equal to installation with same UpgradeCode
        /// is mandatory. Some installations were not done with new series, we have to take them into account when
        /// providing a correct overwrite prevention check. According to provided version number settings add the
        /// upper level version numbers given by the Upgrade code installation to the Given product version to be
        /// able to do a correct comparison.
        /// </summary>
        /// <param name="productVersionParts">Given product version splitted by dots.</param>
        /// <param name="installedVersion">The installed version.</param>
        /// <param name="gV">Given version.</param>
        /// <param name="msiV">Version of the msi product.</param>
        /// <returns>true if upper versions are equal.</returns>
        private bool CheckUpperVersionEqual(string[] productVersionParts, System.Version installedVersion, ref int gV, ref int msiV)
        {
            bool upperVersionEqual = false;
            switch (this.RelevantVersionNumber)
            {
                case ERelevantVersionNumber.MajorVersion:
                    // In Major mode upperVersionEqual stays false, which does not matter because
                    // the skip above never applies in this mode.
                    if (!int.TryParse(productVersionParts[0], out gV))
                    {
                        gV = 0;
                    }

                    msiV = installedVersion.Major;
                    break;
                case ERelevantVersionNumber.MinorVersion:
                    // Only the relevant part is parsed leniently: an unparsable relevant part
                    // becomes 0, but an unparsable higher part throws.
                    upperVersionEqual = int.Parse(productVersionParts[0], CultureInfo.CurrentCulture) == installedVersion.Major;
                    if (!int.TryParse(productVersionParts[1], out gV))
                    {
                        gV = 0;
                    }

                    msiV = installedVersion.Minor;
                    break;
                case ERelevantVersionNumber.RefreshVersion:
                    // For example, given "2.5.7" and installed 2.5.3, the higher parts are equal,
                    // gV becomes 7 and msiV becomes 3.
                    upperVersionEqual = int.Parse(productVersionParts[0], CultureInfo.CurrentCulture) == installedVersion.Major && int.Parse(productVersionParts[1], CultureInfo.CurrentCulture) == installedVersion.Minor;
                    if (!int.TryParse(productVersionParts[2], out gV))
                    {
                        gV = 0;
                    }

                    msiV = installedVersion.Build;
                    break;
            }

            return upperVersionEqual;
        }

        /// <summary>
        /// Evaluates the result value. Correct accordingly.
        /// </summary>
        /// <param name="result">Match condition result.</param>
        private void EvaluateResult(bool result)
        {
            if (result)
            {
                this.Result = this.Result == ECheckResult.Error ? ECheckResult.Error : ECheckResult.Success;
                return;
            }

            this.Result = ECheckResult.Error;
            // No configured ErrorMessage is added here, unlike the other version checks.
            this.ResultMessage = "The result of the comparison is false.";
        }

        /// <summary>
        /// Searches the product installations.
        /// </summary>
        internal override void SearchInstallations()
        {
            base.SearchInstallations();
            // The state is set after the base search whether or not anything was found.
            this.StateMachine = EStateMachine.SearchExecuted;
        }

        /// <summary>
        /// Enum to determine how to interpret version numbers to take into account.
        /// </summary>
        internal enum ERelevantVersionNumber
        {
            /// <summary>
            /// Only Major Version taken into account. If installation found with same
            /// upgrade code does have a higher major version number then the setup version is assumed as never save to use.
            /// </summary>
            MajorVersion,

            /// <summary>
            /// Major and Minor version must be same as the expected to assume a save installation scenario.
            /// </summary>
            MinorVersion,

            /// <summary>
            /// All Version numbers must be same as the packages to guarantee a save installation scenario.
            /// </summary>
            RefreshVersion
        }

        /// <summary>
        /// Enum to determine the automatic state.
        /// </summary>
        internal enum EStateMachine
        {
            /// <summary>
            /// True if Execute is not called.
            /// </summary>
            NotExecuted = 0,

            /// <summary>
            /// True if Installation has been searched and found.
            /// </summary>
            SearchExecuted = 1,

            /// <summary>
            /// True when check has been executed.
            /// </summary>
            CheckExecuted = 2
        }

        #endregion
    }
}
