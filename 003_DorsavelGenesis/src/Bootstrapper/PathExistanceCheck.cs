/*
 * Decides whether a file or directory is present, with the outcome optionally inverted.
 * Deserialize copies the path and three flags from a CheckPathExistence node and must run before
 * Execute. Execute first resolves variables in the path through the bootstrapper configuration
 * when a package was given. It then tests the path with File.Exists or, for directories, with
 * CheckPathExistance, and maps the answer to Success or to Error with a message. Any exception
 * inside Execute yields NotExecutable instead of propagating.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.IO;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Logger;

    /// <summary>
    /// Check for existence of path.
    /// </summary>
    internal class PathExistanceCheck : Check
    {
        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>The path.</value>
        internal string Path { get; private set; }

        /// <summary>
        /// Gets the path is file.
        /// </summary>
        /// <value>A value indicating whether path is file.</value>
        internal bool PathIsFile { get; private set; }

        /// <summary>
        /// Gets a value indicating whether path is empty.
        /// </summary>
        internal bool EmptyPathDoesNotExist { get; private set; }

        /// <summary>
        /// Gets the check for existence.
        /// </summary>
        /// <value>
        /// The check for existence.
        /// </value>
        internal bool CheckForExistence { get; private set; }

        /// <summary>
        /// Supplies the variables for resolving Path in Execute; when it is null the path is used
        /// exactly as written.
        /// </summary>
        private InstallerPackage Package { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathExistanceCheck"/> class.
        /// </summary>
        /// <param name="package">package</param>
        internal PathExistanceCheck(InstallerPackage package)
        {
            this.Package = package;
        }

        /// <inheritdoc />
        internal override void Deserialize(object rootDataModelObject)
        {
            CheckPathExistence rootNode = rootDataModelObject as CheckPathExistence;
            if (rootNode == null)
            {
                throw new ArgumentException("PathExistanceCheck expected as root node.");
            }

            this.Path = rootNode.path;
            // Each flag is true only when the node holds BoolType.@true; any other value reads as
            // false.
            this.EmptyPathDoesNotExist = rootNode.emtpyPathDoesNotExist == BoolType.@true;
            this.PathIsFile = rootNode.pathIsFile == BoolType.@true;
            this.CheckForExistence = rootNode.checkForExistence == BoolType.@true;

            // The node type was checked above, so a wrong node throws before the base class sees
            // it.
            base.Deserialize(rootDataModelObject);
        }

        /// <inheritdoc />
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        internal override void Execute()
        {
            this.InitializeCheckResult();

            try
            {
                if (this.Package != null)
                {
                    // The resolved text replaces Path, so the error message shows the resolved
                    // path, and a later Execute resolves that already resolved text again.
                    this.Path = BootstrapperLogic.Instance.BootstrapperConfiguration.ResolveLine(this.Path, this.Package);
                }
                else
                {
                    LogWriter.WriteLogDebug("Path existence check Deserialize has no Package defined, do not resolve variables.");
                }

                bool pathExists;
                if (this.PathIsFile)
                {
                    pathExists = File.Exists(this.Path);
                }
                else
                {
                    // Directories go through CheckPathExistance so the empty-directory option can
                    // apply; file checks ignore that option.
                    pathExists = this.CheckPathExistance();
                }

                // With CheckForExistence false the answer is inverted: a missing file with
                // PathIsFile set gives false, which becomes true, and the check succeeds.
                if (this.CheckForExistence == false)
                {
                    pathExists = !pathExists;
                }

                if (pathExists)
                {
                    this.Result = ECheckResult.Success;
                }
                else
                {
                    this.Result = ECheckResult.Error;
                    this.SetErrorResultMessage();
                }
            }
            catch (Exception ex)
            {
                // Evaluation of the check is not possible for this system.
                // Set some default values.
                this.Result = ECheckResult.NotExecutable;
                // ErrorMessage, when set, is appended on its own line, as in
                // SetErrorResultMessage.
                this.ResultMessage = "Check cannot be executed.";
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage += "\n " + this.ErrorMessage;
                }

                LogWriter.WriteLogWarning("Check '" + nameof(PathExistanceCheck) + "' cannot be executed.", ex);
            }
        }

        private bool CheckPathExistance()
        {
            // Directory.Exists is false for a path that names a file and for a null or empty path.
            bool result = Directory.Exists(this.Path);
            // The && order means the directory listings are read only when the option is set and
            // the directory exists; a single subdirectory or a single file is enough to keep it
            // counted as existing.
            if (this.EmptyPathDoesNotExist && result &&
                Directory.GetDirectories(this.Path).Length == 0 &&
                Directory.GetFiles(this.Path).Length == 0)
            {
                LogWriter.WriteLogDebug("Path Existence check: Path '" + this.Path + "' does exist but is empty and EmptyPathDoesNotExist option set, so threat as non existent.");
                result = false;
            }

            return result;
        }

        private void SetErrorResultMessage()
        {
            // The text after the path depends on which outcome was required: absence is reported
            // when CheckForExistence is true, presence otherwise.
            string notfound = "' does not exist.";
            if (!this.CheckForExistence)
            {
                notfound = "' exist. '";
            }

            // PathIsFile picks the word placed before the path in the message.
            if (this.PathIsFile)
            {
                this.ResultMessage = "File '" + this.Path + notfound;
            }
            else
            {
                this.ResultMessage = "Path '" + this.Path + notfound;
            }

            if (!string.IsNullOrEmpty(this.ErrorMessage))
            {
                this.ResultMessage += "\n " + this.ErrorMessage;
            }
        }
    }
}
