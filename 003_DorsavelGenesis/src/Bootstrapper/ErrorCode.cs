/*
 * Defines the setup's numeric result codes and maps each non-zero code to the message text for it.
 * OK is 0, and every custom code is CustomErr plus a distinct offset, so custom codes run upward
 * from 65536 and never equal OK. TranslateErrorCode is the only way to read the message table: a
 * caller passes a code it holds and gets the matching text, or an empty string. Adding a code
 * means adding both a constant with an unused offset and a matching dictionary entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public static class ErrorCode
    {
        /// <summary>
        /// Base for the custom codes. Each code adds its own offset; for example,
        /// AnotherInstanceRunning is 65535 + 1 = 65536 and ChecksumFailed is 65535 + 39 = 65574.
        /// </summary>
        private const int CustomErr = 65535;

        /// <summary>
        /// Success value. It has no entry in the message table, so TranslateErrorCode(OK) yields an
        /// empty string. GlobalVariables treats this value as "no error" when deciding whether to
        /// store a code.
        /// </summary>
        internal const int OK = 0;
        /// <summary>
        /// Offsets run consecutively from 1 to 39. A new code should take the next unused offset
        /// (40) so that it stays distinct from every key already in _errorCodes.
        /// </summary>
        internal const int AnotherInstanceRunning = CustomErr + 1;
        internal const int XmlDeserializationError = CustomErr + 2;
        internal const int EulaNotAccepted = CustomErr + 3;
        internal const int CanceledByBlocker = CustomErr + 4;
        internal const int InstallationDefaultSettingsFileNotFound = CustomErr + 5;
        internal const int UnresolvableVariable = CustomErr + 6;
        internal const int IncompatibleOS = CustomErr + 7;
        internal const int CanceledByUser = CustomErr + 8;
        internal const int MissingAdminRights = CustomErr + 9;
        internal const int SafetyHintsNotAccepted = CustomErr + 10;
        /// <summary>
        /// Unlike its neighbours, this is a public static property, not a const. It is recomputed
        /// on each read (65535 + 11 = 65546) and cannot appear in case labels, attribute arguments
        /// or other constant expressions. It is still usable as a dictionary key below.
        /// </summary>
        public static int UnknownError => CustomErr + 11;
        internal const int VariableValidationFailed = CustomErr + 12;
        internal const int CachingFailed = CustomErr + 13;
        internal const int WrongRestartSetting = CustomErr + 14;
        internal const int RestartError = CustomErr + 15;
        internal const int PreviousVersionAlreadyInstalled = CustomErr + 16;
        internal const int UninstallPreviousVersionFailed = CustomErr + 17;
        internal const int MaxPathExceeded = CustomErr + 18;
        internal const int WrongSetupExeLocation = CustomErr + 19;
        internal const int UninstallPatchesAutomaticallyFailed = CustomErr + 20;
        internal const int UninstallAddonsAutomaticallyFailed = CustomErr + 21;
        internal const int NotEnoughDiskSpace = CustomErr + 22;
        internal const int ExecutableCommandFailed = CustomErr + 23;
        internal const int ExecutableCorrupted = CustomErr + 24;
        internal const int ThirdPartyBlockerCheckFailed = CustomErr + 25;
        internal const int RestartPending = CustomErr + 26;
        internal const int AnotherInstallationInProgress = CustomErr + 27;
        internal const int MissingPackage = CustomErr + 28;
        internal const int NoSilentMaintenanceSupport = CustomErr + 29;
        /// <summary>
        /// Some codes from here on describe a pause for a restart (IntermediateReboot) or a
        /// successful install that still needs one (RebootPending, RebootToFinish). Because they
        /// are non-zero, storing them in GlobalErrorCode makes OperationSuccessful false, just like
        /// a failure code.
        /// </summary>
        internal const int IntermediateReboot = CustomErr + 30;
        internal const int RebootPending = CustomErr + 31;
        internal const int PauseError = CustomErr + 32;
        internal const int ResumeError = CustomErr + 33;
        internal const int RebootNeededToResume = CustomErr + 34;
        internal const int AnotherVersionPartiallyInstalled = CustomErr + 35;
        internal const int RebootToFinish = CustomErr + 36;
        internal const int InvalidArguments = CustomErr + 37;
        internal const int SetupInterrupted = CustomErr + 38;
        /// <summary>
        /// Highest offset in use, giving 65574. Any code added after it also needs its own entry in
        /// _errorCodes, or TranslateErrorCode returns an empty message for it.
        /// </summary>
        internal const int ChecksumFailed = CustomErr + 39;

        /// <summary>
        /// Built once by the collection initializer when the type is initialised, on the first call
        /// to TranslateErrorCode or read of UnknownError. Each entry goes through Dictionary.Add,
        /// so two constants sharing an offset would throw ArgumentException, which surfaces as a
        /// TypeInitializationException. Messages are stored verbatim: text such as %ProgramData% is
        /// plain characters and is not expanded here.
        /// </summary>
        private static readonly Dictionary<int, string> _errorCodes
            = new Dictionary<int, string>
                  {
                      { AnotherInstanceRunning, "Another DORSAVEL Product installation is already in progress. Please complete that installation before proceeding with this installation." },
                      { XmlDeserializationError, "InstallationDefaultSettings.xml could not be read, please check if the file is valid or contact your package vendor." },
                      { EulaNotAccepted, "You did not accept the End User License Agreement (EULA), please specify '/EULAAccepted' in the command line arguments. See setup.pdf for examples." },
                      { CanceledByBlocker, "Installation or Uninstallation of a package is blocked by a blocker check. Setup cannot continue, please check the log files at %ProgramData%\\DORSAVEL\\SETUP\\Logs for more details to unblock the setup." },
                      { InstallationDefaultSettingsFileNotFound, "The specified 'InstallationDefaultSettings.xml' file does not exist." },
                      { UnresolvableVariable, "A path in your 'InstallationDefaultSettings.xml' file is invalid." },
                      { IncompatibleOS, "Your Operating System is not supported by this installer, please see the release notes for the list of supported operating systems or contact the customer support team." },
                      { CanceledByUser, "User cancelled the setup, you may run the setup again later." },
                      { MissingAdminRights, "You do not have administrative rights on this system. Please contact your system administrator." },
                      { SafetyHintsNotAccepted, "You did not accept the Safety Hints, please specify '/SafetyHintsAccepted' in the command line arguments. See setup.pdf for examples." },
                      { UnknownError, "Unknown error. Please check the log files at %ProgramData%\\DORSAVEL\\SETUP\\Logs for more details." },
                      { VariableValidationFailed, "Validation of a variable failed. Please check value of variables in the InstallationDefaultSettings.xml file." },
                      { CachingFailed, "Setup was unable to cache the required data during installation. Please check if you have the required priviliges or contact your system administrator." },
                      { WrongRestartSetting, "You have not specified '/NoRestart' or '/AllowRestart' or ‘/NoAutoResume’ or specified all in command line arguments, please specify any one of these parameters in the command line arguments. See setup.pdf for examples." },
                      { RestartError, "System restart could not be executed automatically, please restart the system manually. The installed application might not work as expected without a system restart." },
                      { PreviousVersionAlreadyInstalled, "A previous version of this product is already installed, To enable automatic uninstallation of previous version specify '/UninstallPreviousVersion' in the command line arguments. See setup.pdf for details." },
                      { UninstallPreviousVersionFailed, "Uninstall of previous version failed, please check the log files at %ProgramData%\\DORSAVEL\\SETUP\\Logs for more details." },
                      { MaxPathExceeded, "Length of path to parts of the installation exceeds the maximum path length supported by this operating system. Please run the setup from a different location." },
                      { WrongSetupExeLocation, "Please run Setup.exe from the installation location or from the start menu to uninstall/repair the product." },
                      { UninstallPatchesAutomaticallyFailed, "Automatic uninstallation of Hotfix or Service Pack failed. Please try to uninstall this from Programs and Features in Control Panel or contact customer support team." },
                      { UninstallAddonsAutomaticallyFailed, "Automatic uninstallation of AddOn failed. Please try to uninstall this from Programs and Features in Control Panel or contact customer support team." },
                      { NotEnoughDiskSpace, "Setup cannot proceed because there is not enough disk space for installation, please free up the disk space and try to install again." },
                      { ExecutableCommandFailed, "Executing a command failed, please check the log files at %ProgramData%\\DORSAVEL\\SETUP\\Logs for more details." },
                      { ExecutableCorrupted, "Extracted file is corrupted, please check the installation source or contact your package vendor." },
                      { ThirdPartyBlockerCheckFailed, "Setup cannot continue due to unavailability of a third party package. This package is either missing from the installer or not already installed in this system. Please install this package manually or contact your package vendor." },
                      { RestartPending, "A system restart is pending from a previous installation or operating system updates. Please restart the system and run the setup again." },
                      { AnotherInstallationInProgress, "Another installation is in progress, you must complete the other installation before continuing this one." },
                      { MissingPackage, "Package is missing from the installer. Please check the installation source or contact package vendor." },
                      { NoSilentMaintenanceSupport, "Product is already installed, silent maintenance mode is not supported. Please start the setup in user interface mode or use specific command line parameters. See setup.pdf for examples." },
                      { IntermediateReboot, "A Package has requested system restart to complete the installation, setup will resume the installation after system restart is performed." },
                      { RebootPending, "Installation is successful. Please restart the system to complete the installation. The installed application might not work as expected without a system restart." },
                      { PauseError, "Setup was unable to interrupt the installation to perform system restart requested by a package. Please uninstall this from Programs and Features in Control Panel or contact customer support team. " },
                      { ResumeError, "Setup was unable to resume the installation after system restart. Please try to uninstall the product from Programs and Features in Control Panel or execute setup.exe /uninstall from command line." },
                      { RebootNeededToResume, "A system restart is pending from previous installation. Setup will resume the installation after system restart is performed." },
                      { AnotherVersionPartiallyInstalled, "Setup cannot proceed because another version of the product is partially installed. Finish the previous installation to proceed further." },
                      { RebootToFinish, "Installation is successful. System restart is triggered to complete the installation." },
                      { InvalidArguments, "Invalid command line arguments, please see setup.pdf for usage and examples." },
                      { SetupInterrupted, "Setup was interrupted due to system restart/logoff/shutdown." },
                      { ChecksumFailed, "The installer file(s) are corrupted or modified or missing. Please check if the installer is copied correctly or contact the package vendor." },
                  };

        /// <summary>
        /// Looks up the message for a code. Any code without an entry, including OK and negative
        /// values, gives string.Empty instead of an exception, so callers can test for an empty
        /// result. For example, 65536 returns the "installation already in progress" text, while 5
        /// returns an empty string.
        /// </summary>
        internal static string TranslateErrorCode(int ret)
        {
            // Checks membership first so that a missing key falls back to the empty string rather
            // than the KeyNotFoundException the indexer would throw.
            return _errorCodes.ContainsKey(ret) ? _errorCodes[ret] : string.Empty;
        }
    }
}
