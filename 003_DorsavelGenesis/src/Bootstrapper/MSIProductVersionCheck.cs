namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Microsoft.Deployment.WindowsInstaller;

    /// <summary>
    /// Checks if the found MSI version is compatible the expected one.
    /// This check is a generic version check.
    /// </summary>
    public class MSIProductVersionCheck : Check
    {
        #region Protected Properties

        /// <summary>
        /// Gets or sets the product code to check.
        /// </summary>
        internal string MSIProductCode { get; set; }

        /// <summary>
        /// Gets or sets the product version to check.
        /// </summary>
        internal string MSIProductVersion { get; set; }

        /// <summary>
        /// Gets The product version found.
        /// </summary>
        internal System.Version ActualInstalledVersion { get; private set; }

        /// <summary>
        /// Gets or sets The comparison operator.
        /// </summary>
        internal string Operator { get; set; }

        /// <summary>
        /// Gets or sets the check state.
        /// </summary>
        internal EStateMachine StateMachine { get; set; }
        #endregion

        #region Methods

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
            /// True if Installation is searched and found.
            /// </summary>
            SearchExecuted = 1,

            /// <summary>
            /// True if Installation is searched and checked.
            /// </summary>
            CheckExecuted = 2
        }

        /// <summary>
        /// Deserialize the info node.
        /// </summary>
        /// <param name="rootDataModelObject">
        /// Bootstrapper configuration data model. Used as root node for <see cref="Check"/> class.
        /// </param>
        internal override void Deserialize(object rootDataModelObject)
        {
            // The configuration's compare operator enum is turned into an operator string here;
            // Execute matches on that string.
            if (!(rootDataModelObject is CheckMsiProductVersion checkMsiProductVersion))
            {
                throw new ArgumentException("CheckMsiProductVersion expected as root node.");
            }

            this.MSIProductCode = checkMsiProductVersion.MSIProductCode;
            this.MSIProductVersion = checkMsiProductVersion.MSIProductVersion;
            this.Operator = GetOperatorFromEnum(checkMsiProductVersion.compareOperator);
            this.ResultIfCheckNotExecutable = checkMsiProductVersion.resultIfCheckNotExecutable == ECheckResult.Success ? ECheckResult.Success : ECheckResult.Error;
            base.Deserialize(rootDataModelObject);
        }

        /// <summary>
        /// Check for installation with MSISearch.
        /// </summary>
        private void Search()
        {
            // A null version means no product with this code was found; the result is then
            // NotExecutable and the comparison is skipped.
            this.ActualInstalledVersion = this.GetProductVersion();
            if (this.ActualInstalledVersion == null)
            {
                this.Result = ECheckResult.NotExecutable;
                this.ResultMessage = "No Installation with MSIProductCode '" + this.MSIProductCode + "' found.";
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
                }
            }
            else
            {
                this.Result = ECheckResult.Success;
            }

            this.StateMachine = EStateMachine.SearchExecuted;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        internal override void Execute()
        {
            this.InitializeCheckResult();

            // Search for installation
            this.StateMachine = EStateMachine.NotExecuted;
            this.Search();

            // Do check only, if no error has occurred and an installation was found.
            if (this.Result == ECheckResult.Success)
            {
                ulong convertedGivenVersion = ConvertMSIProductVersionToUint64(this.MSIProductVersion.Split('.'));

                // take into account version up to revision
                ulong convertedMSIVersion = 0;
                convertedMSIVersion = (convertedMSIVersion * 1000) + (ulong)this.ActualInstalledVersion.Major;
                convertedMSIVersion = (convertedMSIVersion * 1000) + (ulong)this.ActualInstalledVersion.Minor;
                convertedMSIVersion = (convertedMSIVersion * 100000) + (ulong)Math.Max(this.ActualInstalledVersion.Build, 0);

                // When the version has no revision, MinorRevision is -1, so that slot is filled
                // with zero instead of subtracting.
                if (this.ActualInstalledVersion.MinorRevision >= 0)
                {
                    convertedMSIVersion = (convertedMSIVersion * 100000) + (ulong)this.ActualInstalledVersion.MinorRevision;
                }
                else
                {
                    convertedMSIVersion *= 100000;
                }

                // Packing in these slot widths only preserves ordering while major and minor stay
                // below 1000 and build and revision below 100000.
                this.CompareVersions(convertedGivenVersion, convertedMSIVersion);
                this.StateMachine = EStateMachine.CheckExecuted;
            }
        }

        /// <summary>
        /// Compares the versions.
        /// </summary>
        /// <param name="givenVersion">The given version.</param>
        /// <param name="msiV">The msi version.</param>
        protected void CompareVersions(ulong givenVersion, ulong msiV)
        {
            switch (this.Operator)
            {
                case "=":
                    this.EvaluateResult(msiV == givenVersion);
                    return;
                case ">":
                    this.EvaluateResult(msiV > givenVersion);
                    return;
                case ">=":
                    this.EvaluateResult(msiV >= givenVersion);
                    return;
                case "<":
                    this.EvaluateResult(msiV < givenVersion);
                    return;
                case "<=":
                    this.EvaluateResult(msiV <= givenVersion);
                    return;
                case "<>":
                    this.EvaluateResult(!(msiV == givenVersion));
                    return;
            }

            this.Result = ECheckResult.NotExecutable;
            this.ResultMessage = "Unknown Operator to compare MSI Product versions. Comparison cannot be executed.";
            if (!string.IsNullOrEmpty(this.ErrorMessage))
            {
                this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
            }
        }

        /// <summary>
        /// Evaluates the result value. Correct accordingly.
        /// </summary>
        /// <param name="result">Match condition result.</param>
        private void EvaluateResult(bool result)
        {
            if (result)
            {
                this.Result = ECheckResult.Success;
                return;
            }

            this.Result = ECheckResult.Error;
            this.ResultMessage = "The Versions do not match";
            if (!string.IsNullOrEmpty(this.ErrorMessage))
            {
                this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
            }
        }

        /// <summary>
        /// Converts the MSI product version to uint64.
        /// </summary>
        /// <param name="versionParts">The version parts.</param>
        /// <returns>converts version as uint64.</returns>
        private static ulong ConvertMSIProductVersionToUint64(string[] versionParts)
        {
            ulong convertedGivenVersion = 0;
            for (int i = 0; i < versionParts.Length; i++)
            {
                // The first two parts get 1000-wide slots and the rest 100000-wide, matching the
                // packing of the installed version. A fifth part would shift every value further
                // and break the comparison.
                if (i < 2)
                {
                    // A non-numeric part throws FormatException, and a null MSIProductVersion
                    // fails at Split before this method runs.
                    convertedGivenVersion = (convertedGivenVersion * 1000) + uint.Parse(versionParts[i], CultureInfo.CurrentCulture);
                }
                else
                {
                    convertedGivenVersion = (convertedGivenVersion * 100000) + uint.Parse(versionParts[i], CultureInfo.CurrentCulture);
                }
            }

            // missing version parts count as zero, like the installed version
            for (int i = versionParts.Length; i < 4; i++)
            {
                // For example, "1.2" becomes 1002 and then 1002 * 100000 * 100000 =
                // 10020000000000, the same as 1.2.0.0.
                convertedGivenVersion *= i < 2 ? 1000UL : 100000UL;
            }

            return convertedGivenVersion;
        }

        /// <summary>
        /// Gets the MSI product version.
        /// </summary>
        /// <returns>
        /// Installed msi product version.
        /// </returns>
        internal virtual System.Version GetProductVersion()
        {
            // The first product found for this code in any user context is used; FirstOrDefault
            // returns null when nothing is installed.
            return ProductInstallation.GetProducts(this.MSIProductCode, "s-1-1-0", UserContexts.All).Select((inst) => inst.ProductVersion).FirstOrDefault();
        }

        #endregion
    }
}
