/*
 * Compares a file's version with a configured version using a configured operator. Deserialize
 * copies the file path, expected version, operator and not-executable fallback from a
 * CheckFileVersion node, then hands the node to the base class. Execute needs those values: it
 * reads the file's version resource, picks string or numeric comparison by operator, and sets
 * Result and ResultMessage. Every non-success outcome appends the configured ErrorMessage to the
 * message.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Dorsavel.Genesis.BootstrapperConfiguration;

    /// <summary>
    /// Checks the file version of a file.
    /// </summary>
    internal class FileVersionCheck : Check
    {
        #region Public Properties

        /// <summary>
        /// Gets the course to the checked file.
        /// </summary>
        internal string Path { get; private set; }

        /// <summary>
        /// Gets the expected file version.
        /// </summary>
        internal string ExpectedFileVersion { get; private set; }

        /// <summary>
        /// Gets the actual file version.
        /// </summary>
        internal FileVersionInfo ActualFileVersionInfo { get; private set; }

        /// <summary>
        /// Gets the comparison operator.
        /// </summary>
        internal string Operator { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Deserialize the info node.
        /// </summary>
        /// <param name="rootDataModelObject">
        /// Boostrapper configuration data model. Used as root node for <see cref="Check"/> class.
        /// </param>
        internal override void Deserialize(object rootDataModelObject)
        {
            if (!(rootDataModelObject is CheckFileVersion checkFileVersion))
            {
                throw new ArgumentException("CheckFileVersion expected as root node.");
            }

            this.Path = checkFileVersion.filePath;
            this.ExpectedFileVersion = checkFileVersion.fileVersion;

            this.Operator = GetOperatorFromEnum(checkFileVersion.compareOperator);

            // Every configured value other than Success becomes Error, so the fallback is always
            // one of these two results.
            this.ResultIfCheckNotExecutable = checkFileVersion.resultIfCheckNotExecutable == ECheckResult.Success ? ECheckResult.Success : ECheckResult.Error;

            base.Deserialize(rootDataModelObject);
        }

        /// <summary>
        /// Execute check.
        /// </summary>
        internal override void Execute()
        {
            this.InitializeCheckResult();
            // A missing file gives NotExecutable instead of Error and returns before any version
            // resource is read.
            if (!File.Exists(this.Path))
            {
                this.Result = ECheckResult.NotExecutable;
                this.ResultMessage = "The file '" + this.Path + "' does not exist";

                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
                }

                return;
            }

            // FileVersion is null when the file has no version resource; only the "=" and "<>"
            // branches can use it then.
            this.ActualFileVersionInfo = FileVersionInfo.GetVersionInfo(this.Path);

            bool result;
            // Version.TryParse fails when the file has no version resource or its version string is
            // not in dotted numeric form; only "=" and "<>" can then be evaluated, as string comparisons.
            if (!Version.TryParse(this.ActualFileVersionInfo.FileVersion, out var actual) && this.Operator != "=" && this.Operator != "<>")
            {
                this.Result = ECheckResult.NotExecutable;
                this.ResultMessage = "The file '" + this.Path + "' has no valid file version";
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
                }

                return;
            }

            // An empty expected version becomes 0.0, so ">" passes for any parsed actual version.
            // The expected string is parsed for every operator, so a value that Version cannot
            // parse, such as "abc" or "1", throws from Execute even for "=".
            var expected = new Version();
            if (!string.IsNullOrEmpty(this.ExpectedFileVersion))
            {
                expected = new Version(this.ExpectedFileVersion);
            }

            switch (this.Operator)
            {
                case "=":
                    result = this.ActualFileVersionInfo.FileVersion == this.ExpectedFileVersion;
                    this.EvaluateResult(result);
                    return;
                case ">":
                    result = actual.CompareTo(expected) > 0;
                    this.EvaluateResult(result);
                    return;
                case ">=":
                    result = actual.CompareTo(expected) >= 0;
                    this.EvaluateResult(result);
                    return;
                case "<":
                    result = actual.CompareTo(expected) < 0;
                    this.EvaluateResult(result);
                    return;
                case "<=":
                    result = actual.CompareTo(expected) <= 0;
                    this.EvaluateResult(result);
                    return;
                case "<>":
                    result = this.ActualFileVersionInfo.FileVersion != this.ExpectedFileVersion;
                    this.EvaluateResult(result);
                    return;
            }

            // This point is reached only when Operator matches none of the six symbols above. The
            // comparison is then reported as not executable rather than failed.
            this.Result = ECheckResult.NotExecutable;
            this.ResultMessage = "Unknown Operator to compare file versions. Comparison cannot be executed.";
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
            // On success ResultMessage is not written here, so it keeps whatever it held before.
            // Only a failed comparison sets the mismatch text.
            if (result)
            {
                this.Result = ECheckResult.Success;
            }
            else
            {
                this.Result = ECheckResult.Error;
                this.ResultMessage = "The Versions do not match.";
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
                }
            }
        }

        #endregion
    }
}
