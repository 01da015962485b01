namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Validates whether the user entered value is an valid variable format.
    /// </summary>
    public class VariableValidator : PackageIndependentCheck, IVariableValidator
    {
        /// <summary>
        /// Set once when the object is built and never updated, so after the first 10 seconds every
        /// call reads the drive list again.
        /// </summary>
        private readonly DateTime allDrivesSearchTime = DateTime.Now;
        private DriveInfo[] allDrives;

        /// <summary>
        /// Validate whether the user entered value is an valid variable format with error code in case of validation error.
        /// </summary>
        /// <param name="variableValue">The Variable value</param>
        /// <param name="validationMethod">The validation method for checking entered value</param>
        /// <param name="variableName">The variable name for which the validation is to be performed.</param>
        /// <returns>The validation status</returns>
        public EValidationResult ValidateVariableWithGlobalError(string variableValue, string validationMethod, string variableName)
        {
            return ValidateVariable(variableValue, validationMethod, true, variableName);
        }

        /// <summary>
        /// Validate whether the user entered value is an valid variable format
        /// </summary>
        /// <param name="variableValue">The Variable to validate</param>
        /// <param name="validationMethod">The validation method</param>
        /// <returns>The validation status</returns>
        public EValidationResult ValidateVariable(string variableValue, string validationMethod)
        {
            return ValidateVariable(variableValue, validationMethod, false, string.Empty);
        }

        /// <summary>
        /// Validate whether the user entered value is an valid variable format with setting of global error information in case of errors.
        /// </summary>
        /// <param name="variableValue">The Variable to validate</param>
        /// <param name="validationMethod">The validation method</param>
        /// <param name="setGlobalError">True if the variable value neeed to be validated with global error</param>
        /// <param name="variableName">The variable name for which the validation is to be performed.</param>
        /// <returns>The validation status</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private EValidationResult ValidateVariable(string variableValue, string validationMethod, bool setGlobalError, string variableName)
        {
            try
            {
                // Method names are compared case-insensitively, so "path" and "Path" both select
                // the path check.
                string tmpValidationMethod = validationMethod.ToUpperInvariant();
                switch (tmpValidationMethod)
                {
                    case "PATH":
                        {
                            // Validate as path
                            EValidationResult result = this.ValidatePath(variableValue);

                            // Check whether error need to be raised in case of validation error
                            if (result != EValidationResult.Success && setGlobalError)
                            {
                                // The blocker message uses the best translation for the user,
                                // while the log entry below uses the default translation.
                                this.BootstrapperConfiguration.BlockerCheckMessages.Add(
                                    string.Format(
                                    CultureInfo.CurrentCulture,
                                    this.LocaleManager.GetBestTranslation("VariableValidationAsPathFailed.Text"),
                                    variableName,
                                    variableValue));
                                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, this.LocaleManager.GetDefaultTranslation("VariableValidationAsPathFailed.Text"), variableName, variableValue));
                                // Every validation failure reported here sets the same general
                                // failure code; only a path that is too long gets a code of its
                                // own.
                                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)ParameterFileErrorCode.GeneralFailure;
                            }

                            // return the validation result
                            return result;
                        }

                    case "FILEEXISTS":
                        {
                            // Validate whether file exists
                            EValidationResult result = this.FileExists(variableValue);

                            // Check whether error need to be raised in case of validation error
                            if (result != EValidationResult.Success && setGlobalError)
                            {
                                this.BootstrapperConfiguration.BlockerCheckMessages.Add(
                                    string.Format(
                                    CultureInfo.CurrentCulture,
                                    this.LocaleManager.GetBestTranslation("VariableValidationFileExistsFailed.Text"),
                                    variableName,
                                    variableValue));
                                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, this.LocaleManager.GetDefaultTranslation("VariableValidationFileExistsFailed.Text"), variableName, variableValue));
                                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)ParameterFileErrorCode.GeneralFailure;
                            }

                            // return the validation result
                            return result;
                        }

                    case "NONE":
                        {
                            LogWriter.WriteLogDebug("The variable value will not be validated.");
                            return EValidationResult.Success;
                        }

                    // Unknown methods return NotValidated rather than Failed and raise a global
                    // error only when setGlobalError is true.
                    default:
                        {
                            // By default the variable value is not validated.
                            if (setGlobalError)
                            {
                                this.BootstrapperConfiguration.BlockerCheckMessages.Add(
                                    string.Format(
                                    CultureInfo.CurrentCulture,
                                    this.LocaleManager.GetBestTranslation("VariableValidationUnknownMethod.Text"),
                                    variableName,
                                    variableValue));
                                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, this.LocaleManager.GetDefaultTranslation("VariableValidationUnknownMethod.Text"), variableName, variableValue));
                                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)ParameterFileErrorCode.GeneralFailure;
                            }
                            else
                            {
                                LogWriter.WriteLogInfo("Validation method '" + tmpValidationMethod + "' for variable value '" + variableValue + "' is not supported.");
                            }

                            return EValidationResult.NotValidated;
                        }
                }
            }
            catch (PathTooLongException psEx)
            {
                this.BootstrapperConfiguration.BlockerCheckMessages.Add(this.LocaleManager.GetBestTranslation("MaxPathLengthExceeded.Text"));
                LogWriter.WriteLogError(this.LocaleManager.GetBestTranslation("MaxPathLengthExceeded.Text"), psEx);
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)ParameterFileErrorCode.PathTooLong;
            }
            catch (Exception ex)
            {
                this.BootstrapperConfiguration.BlockerCheckMessages.Add(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        this.LocaleManager.GetBestTranslation("VariableValidationAsPathFailed.Text"),
                        variableName,
                        variableValue));
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, this.LocaleManager.GetDefaultTranslation("VariableValidationAsPathFailed.Text"), variableName, variableValue), ex);
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)ParameterFileErrorCode.GeneralFailure;
            }

            // Reached only after one of the exceptions above has been handled.
            return EValidationResult.Failed;
        }

        /// <summary>
        /// Validates whether the path entered by user is correct or not.
        /// </summary>
        /// <param name="path">The variable to validate</param>
        /// <returns>The validation result</returns>
        public EValidationResult ValidatePath(string path)
        {
            if (ValidatePathSyntax(path) != EValidationResult.Success)
            {
                return EValidationResult.Failed;
            }

            // Check whether it is network path or drive path
            return this.CheckForValidDriveOrNetworkPath(path);
        }

        /// <summary>
        /// Validates whether the path and file entered by user is correct or not.
        /// </summary>
        /// <param name="path">The variable to validate</param>
        /// <returns>The validation result</returns>
        public EValidationResult FileExists(string path)
        {
            if (ValidatePathSyntax(path) != EValidationResult.Success)
            {
                return EValidationResult.Failed;
            }

            // Check whether it is valid drive path or network path.
            EValidationResult driveCheckResult = this.CheckForValidDriveOrNetworkPath(path);
            if (driveCheckResult != EValidationResult.Success)
            {
                return driveCheckResult;
            }

            // Now check whether the file exists in the path?
            if (!File.Exists(path))
            {
                LogWriter.WriteLogWarning("The file '" + path + "' does not exist.");
                return EValidationResult.Failed;
            }

            return EValidationResult.Success;
        }

        /// <summary>
        /// Returns the path validation result
        /// </summary>
        /// <param name="path">The path to be validated</param>
        /// <returns>The validation status</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        internal EValidationResult CheckForValidDriveOrNetworkPath(string path)
        {
            // Read the list of available drives if not yet read or older than 10 seconds.
            if (this.allDrives == null || DateTime.Now.Subtract(this.allDrivesSearchTime).TotalSeconds > 10)
            {
                this.allDrives = DriveInfo.GetDrives();
            }

            // Check Network
            if (path.StartsWith(@"\\", StringComparison.Ordinal))
            {
                try
                {
                    var root = Directory.GetDirectoryRoot(path);
                    if (!Directory.Exists(root))
                    {
                        LogWriter.WriteLogWarning("The network root path '" + root + "' does not exist.");
                        return EValidationResult.Failed;
                    }

                    return EValidationResult.Success;
                }
                catch (PathTooLongException)
                {
                    LogWriter.WriteLogError("Network path of the file'" + path + "' is too long.");
                    // Rethrown so the caller can record the PathTooLong error code instead of a
                    // general failure.
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLogError("Network path '" + path + "' is not valid.", ex);
                    return EValidationResult.Failed;
                }
            }

            // check physical Drives
            foreach (DriveInfo drive in this.allDrives)
            {
                // The path is matched against the drive root name by prefix, for example "C:\" for
                // "C:\Temp".
                if (path.StartsWith(@drive.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Every drive type is accepted, including CD-ROM; only a drive letter that is
                    // not in the list fails.
                    switch (drive.DriveType)
                    {
                        // Removable Drive found
                        case DriveType.Removable:
                            {
                                return EValidationResult.Success;
                            }

                        // Fixed drive found
                        case DriveType.Fixed:
                            return EValidationResult.Success;

                        // CD Rom Drive - no writable path
                        case DriveType.CDRom:
                            LogWriter.WriteLogDebug("The path '" + path + "' is a CD Rom Drive path.");

                            return EValidationResult.Success;

                        // Network type
                        case DriveType.Network:
                            return EValidationResult.Success;

                        default:
                            return EValidationResult.Success;
                    }
                }
            }

            LogWriter.WriteLogDebug("The path '" + path + "' references a unknown drive letter.");

            return EValidationResult.Failed;
        }

        /// <summary>
        /// Validates the path syntax.
        /// </summary>
        /// <param name="path">The path to validate</param>
        /// <returns>The validation result</returns>
        private static EValidationResult ValidatePathSyntax(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                LogWriter.WriteLogWarning("The path must not be null or empty. Specify a valid path.");
                return EValidationResult.Failed;
            }

            // Check invalid characters
            Regex invalidCharRegex = new Regex(@"[\^/*?<>|]", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            if (invalidCharRegex.IsMatch(path))
            {
                LogWriter.WriteLogWarning("The path '" + path + "' contains invalid characters.");
                return EValidationResult.Failed;
            }

            // check for valid path structure
            Regex pathRegex = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            if (!pathRegex.IsMatch(path))
            {
                LogWriter.WriteLogWarning("The path '" + path + "' contains invalid path structure.");
                return EValidationResult.Failed;
            }

            // Check if it is a relative path
            if (!Path.IsPathRooted(path))
            {
                LogWriter.WriteLogWarning("The Path '" + path + "' is a relative path. Only absolute Paths are allowed.");
                return EValidationResult.Failed;
            }

            return EValidationResult.Success;
        }

        /// <summary>
        /// Needed to satisfy the abstract base class; this class reads no configuration data.
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
            // Not used for VariableValidator
        }

        /// <summary>
        /// Needed to satisfy the abstract base class; validation runs only through the public
        /// methods.
        /// </summary>
        internal override void Execute()
        {
            // Not used for VariableValidator
        }
    }
}
