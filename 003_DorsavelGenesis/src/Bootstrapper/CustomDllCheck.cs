namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using global::Utilities.Common;
    using Logger;
    using WebInstaller.Common;

    /// <summary>
    /// Checks the result of a Custom Check.
    /// </summary>
    internal class CustomDllCheck : Check
    {
        #region Fields

        /// <summary>
        /// Resource locale manager to get the resources from the embedded sprl file.
        /// </summary>
        private readonly ResourceManagerReader localResourceManager = new ResourceManagerReader();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDllCheck"/> class.
        /// </summary>
        /// <param name="package">The package related to this check.</param>
        internal CustomDllCheck(InstallerPackage package)
        {
            // DllLoaded starts false so the first Execute loads the dll; later calls on the same
            // instance reuse the loaded check.
            this.Package = package;
            this.DllLoaded = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the full class type of the CustomCheck instance.
        /// Must be assignable to interface ICustomCheck.
        /// </summary>
        internal string FullyQualifiedClassType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the dll.
        /// The given name must follow <see href="https://docs.microsoft.com/en-us/dotnet/standard/assembly/names">Dot Net assembly name convention</see>.
        /// </summary>
        public string DLLName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the custom check dll path.
        /// </summary>
        public string DLLPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the package this check is part of.
        /// </summary>
        private InstallerPackage Package
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the translated result messages.
        /// </summary>
        public Dictionary<ELocale, string> TranslatedResultMessages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the check dll has been loaded.
        /// </summary>
        private bool DllLoaded
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Custom check instance.
        /// </summary>
        internal ICustomCheck CustomCheck
        {
            get;
            private set;
        }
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
            if (!(rootDataModelObject is CustomCheckDll customCheckDll))
            {
                throw new ArgumentException("CheckBaseProduct expected as root node.");
            }

            this.FullyQualifiedClassType = customCheckDll.fullyQualifiedClassType;
            // The configured name has no extension, so ".dll" is appended here and the result is
            // combined with the package subfolder when loading.
            this.DLLName = customCheckDll.dllName + ".dll";

            base.Deserialize(rootDataModelObject);

            // A context mismatch is only logged; the name and class type are still kept and
            // Deserialize does not throw.
            if (!this.CheckContext(BootstrapperLogic.Instance.GlobalVariables.OperationMode))
            {
                LogWriter.WriteLogInfo("Custom Check in '" + this.DLLName + "' for package '" + this.Package.ID + "' not needed in current context '" + BootstrapperLogic.Instance.GlobalVariables.OperationMode.ToString() + "'.");
            }
        }

        /// <summary>
        /// Execute check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        internal override void Execute()
        {
            // Loading must come first because every later step dereferences CustomCheck; a load
            // failure escapes as InvalidDataException before any result is set.
            this.LoadCustomCheckDll();
            this.InitializeCheckResult();
            // Forwarding the check's own log events into LogWriter lasts only for this run; the
            // handler is removed again at the end of Execute.
            if (this.CustomCheck is ILogWriter)
            {
                (this.CustomCheck as ILogWriter).LogEvent += OnLogEvent;
            }

            try
            {
                this.CustomCheck.Initialize();
                Dictionary<ELocale, string> checkResultMessages;
                var executionResult = this.CustomCheck.Execute(out checkResultMessages);
                // A forced success counts the same as a pass; only these two results copy the
                // check's messages into TranslatedResultMessages.
                if (executionResult == ECustomCheckResult.CheckPassed || executionResult == ECustomCheckResult.CheckForcedSuccess)
                {
                    this.Result = ECheckResult.Success;
                    this.TranslatedResultMessages = checkResultMessages;
                }
                else
                {
                    // On failure TranslatedResultMessages is left as it was, so messages from an
                    // earlier successful run on this instance stay in place.
                    this.Result = ECheckResult.Error;
                }
            }
            catch (Exception exception)
            {
                // An exception inside the custom check does not block installation: the result
                // becomes Success and the exception text is kept as an en_US message.
                this.TranslatedResultMessages = new Dictionary<ELocale, string> { { ELocale.en_US, "Execution of custom check leads to an error. Details:" + exception.Message } };
                LogWriter.WriteLogError("Execution of custom check leads to an error.", exception);
                this.Result = ECheckResult.Success;
            }

            // If Initialize or Execute throws, the exception is caught above, so this unsubscribe
            // still runs.
            if (this.CustomCheck is ILogWriter)
            {
                (this.CustomCheck as ILogWriter).LogEvent -= OnLogEvent;
            }
        }

        /// <summary>
        /// Load the check of the custom evaluation dll.
        /// </summary>
        private void LoadCustomCheckDll()
        {
            // Guards against copying and loading the dll again when Execute is called more than
            // once.
            if (this.DllLoaded)
            {
                return;
            }

            // The subfolder path comes back from a call that may also copy package files, so any
            // copy happens before DLLPath is built.
            string fullPackageSubfolderPath = this.SetFullPackageSubfolderPath();
            this.DLLPath = Path.Combine(fullPackageSubfolderPath, this.DLLName);

            try
            {
                Assembly assembly;
                try
                {
                    assembly = AssemblyLoader.LoadAssembly(this.DLLPath, AssemblyLoader.BootstrapperInterfaces);
                }
                catch (ReflectionTypeLoadException file_not_found_ex)
                {
                    var message = "Invalid check: '" + file_not_found_ex.Message + "'";
                    message += "\nIn most cases Bootstrapper.Interfaces does not match the reference used by the CustomCheck.\n";
                    message = file_not_found_ex.LoaderExceptions.Aggregate(message, (current, le) => current + "\nDetails: '" + le.Message + "'.");
                    LogWriter.WriteLogInfo(message, file_not_found_ex);
                    throw new TypeLoadException(message, file_not_found_ex);
                }
                catch (Exception ex)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;
                    throw new FileNotFoundException("Custom check assembly not found. Expected dll at '" + this.DLLPath + "'.", ex);
                }

                // A null assembly is treated as a failed load instead of falling through to
                // GetTypes.
                if (assembly == null)
                {
                    throw new FileLoadException(string.Format(CultureInfo.CurrentCulture, "Can not load assembly {0}. In most cases Bootstrapper.Interfaces does not match the reference used by the CustomCheck.", this.DLLPath));
                }

                // Each type that implements ICustomCheck must have exactly the configured full
                // name; any other implementer throws, so a dll holding two check classes always
                // fails.
                foreach (Type type in assembly.GetTypes())
                {
                    if (typeof(ICustomCheck).IsAssignableFrom(type))
                    {
                        this.CheckInterfaceType(type);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, "Could not process Custom check {0}. Reason: {1}", this.DLLPath, ex.Message);

                LogWriter.WriteLogInfo(message);
                throw new InvalidDataException(message, ex);
            }

            // Set only after a full pass, so a failed load is tried again on the next Execute.
            this.DllLoaded = true;
        }

        /// <summary>
        /// Sets the full package subfolder path based on conditions.
        /// </summary>
        /// <returns>The full package Subfolder Path.</returns>
        private string SetFullPackageSubfolderPath()
        {
            string fullPackageSubfolderPath;
            // With no temporary root the dll is loaded straight from the packages folder and
            // nothing is copied.
            if (string.IsNullOrEmpty(BootstrapperLogic.Instance.GlobalVariables.ApplicationTemporaryRootPath))
            {
                fullPackageSubfolderPath = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, this.Package.SubFolderName);
            }
            else
            {
                fullPackageSubfolderPath = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.ApplicationTemporaryRootPath, BootstrapperLogic.Instance.PackagesSubPath, this.Package.SubFolderName);
                // Unit tests use the temporary path as is and skip the copy.
                if (((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).UnitTest)
                {
                    return fullPackageSubfolderPath;
                }

                string sourcePath = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, this.Package.SubFolderName);
                // For a web installer the package files are first extracted, and the copy source
                // becomes the folder that extraction returns.
                if (WebExtractor.Instance.IsWebInstaller && this.localResourceManager.Resources != null)
                {
                    sourcePath = WebExtractor.Instance.ExtractPackageRelatedFilesFromWebInstaller(this.Package.ID);
                }

                this.CheckSourcePathExists(sourcePath, fullPackageSubfolderPath);
            }

            return fullPackageSubfolderPath;
        }

        /// <summary>
        /// Checks if the source path exists.
        /// Copy the package files to new location.
        /// </summary>
        /// <param name="sourcePath">Source path where package per default stored.</param>
        /// <param name="fullPackageSubfolderPath">Package dll path.</param>
        private void CheckSourcePathExists(string sourcePath, string fullPackageSubfolderPath)
        {
            // When the source is missing during a rollback, a copy left at the target from an
            // earlier run is used instead.
            if (!DorsavelDirectory.Exists(sourcePath))
            {
                if (BootstrapperLogic.Instance.GlobalVariables.RollBack && DorsavelDirectory.Exists(fullPackageSubfolderPath))
                {
                    LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Rollback is initiated taking Custom Check Dll from '{0}'", fullPackageSubfolderPath));
                    return;
                }

                throw new DirectoryNotFoundException(string.Format(CultureInfo.CurrentCulture, "The source directory '{0}' for Custom Check Dll's are missing. Try to repair the product from the source location and try again. If the problem still persists contact customer support team or package vendor.", sourcePath));
            }

            // The package folder is copied to the temporary location with .msi files passed as the
            // last argument, so the dll and its dependencies load from there.
            FileSystemUtilities.CopyDirectoryRecursive(sourcePath, fullPackageSubfolderPath, false, "*.msi");
        }

        /// <summary>
        /// Checks the interface type assigned. Only one check per package is allowed.
        /// </summary>
        /// <param name="type">Type given by the custom check dll.</param>
        private void CheckInterfaceType(Type type)
        {
            // The comparison is ordinal and case-sensitive against the configured class type.
            if (string.Compare(type.FullName, this.FullyQualifiedClassType, StringComparison.Ordinal) == 0)
            {
                // The instance is created from DLLPath by full type name, then receives the global
                // variables, the package and a new locale manager before Initialize runs.
                this.CustomCheck = (ICustomCheck)AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(this.DLLPath, type.FullName);
                this.CustomCheck.GlobalVariables = BootstrapperLogic.Instance.GlobalVariables;
                this.CustomCheck.Package = this.Package;
                this.CustomCheck.SetLocaleManager(BootstrapperLogic.Instance.CreateLocaleManager(null));
            }
            else
            {
                var message = "Custom check cannot be executed." +
                              "Custom Check '" + this.FullyQualifiedClassType + "' implements interface ICustomCheck, but the specified full class type does not match '" + type.FullName + "'.\n" +
                              "Check class type in package '" + this.Package.ID + "'.";
                LogWriter.WriteLogInfo(message);
                // 65537 is the same global error code that is set when the assembly is not found.
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;

                throw new TypeLoadException(message);
            }
        }

        /// <summary>
        /// Do not break on recursive logging.
        /// </summary>
        /// <param name="sender">
        /// The object which send the event. Shoud never care for sender.
        /// </param>
        /// <param name="args">
        /// The <see cref="LogEventArgs"/> instance containing the event data.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should not any exception.")]
        private static void OnLogEvent(object sender, ILogEventArgs args)
        {
            try
            {
                if (args.LoggedException != null)
                {
                    LogWriter.WriteLog(args.LogSeverity, args.Message, args.LoggedException);
                }
                else
                {
                    LogWriter.WriteLog(args.LogSeverity, args.Message);
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLogError("Error on OnLogEvent", exception);
            }
        }

        #endregion
    }
}
