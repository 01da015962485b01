/*
 * Shared helpers of the bootstrapper: progress event data, a holder that keeps a custom wizard
 * page with its package and feature, code enums, CSIDL folder lookup, ready drives, encrypted
 * setup files and texts for Windows Installer return codes. A validator checks that a folder holds
 * every package file the setup installs. The pause and resume helper saves the command line to a
 * resume file, and unless auto resume is off also to the RunOnce key, before a restart. On the
 * next start it reads the command line back and removes the settings once a run takes them over. A
 * hidden form ends a silent setup when the session ends.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using DORSAVEL.Genesis.BootstrapperXml;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using DORSAVEL.GENESIS.Logger;
    using Microsoft.Win32;

    /// <summary>Progress of the installation in percent (InstallationProgressMonitor).</summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }

    /// <summary>A custom page of a package, sorted by its order id before it is inserted.</summary>
    internal class PageObjectForSorting
    {
        /// <summary>
        /// Keeps the page together with the package and feature it came from, so each page can
        /// still be tied to its origin after the sort has reordered the list.
        /// </summary>
        internal PageObjectForSorting(IInstallerPackage package, IPackageFeature feature, IPackageCustomWizardPage pageObject)
        {
            PageObject = pageObject;
            Package = package;
            Feature = feature;
        }

        internal IPackageCustomWizardPage PageObject { get; }

        internal IInstallerPackage Package { get; }

        internal IPackageFeature Feature { get; }
    }

    /// <summary>A wizard page that validates its content before the wizard moves on.</summary>
    public interface IValidateWizardPage
    {
        bool ValidateContent();
    }

    /// <summary>Error codes of a wrong parameter (default settings) file.</summary>
    internal enum ParameterFileErrorCode
    {
        GeneralFailure = 65547,
        PathTooLong = 65553
    }

    /// <summary>Error codes of the package command helpers.</summary>
    internal enum EErrorType
    {
        NoError = 0,
        Error = 1
    }

    /// <summary>Return codes of the setup's own helpers.</summary>
    internal enum ReturnCodes
    {
        Success = 0,
        CanNotLoadAssembly = 65546
    }

    /// <summary>Windows shell folder ids (CSIDL) the configuration variables resolve.</summary>
    internal enum ESpecialFolderCSIDL
    {
        CSIDL_WINDOWS = 0x0024,
        CSIDL_SYSTEM = 0x0025,
        CSIDL_PROGRAM_FILES = 0x0026,
        CSIDL_SYSTEMX86 = 0x0029,
        CSIDL_PROGRAM_FILESX86 = 0x002a,
        CSIDL_PROGRAM_FILES_COMMON = 0x002b,
        CSIDL_PROGRAM_FILES_COMMONX86 = 0x002c,
        CSIDL_COMMON_TEMPLATES = 0x002d
    }

    /// <summary>Shell folder paths by CSIDL.</summary>
    internal static class WinAPI
    {
        /// <summary>
        /// Maps each CSIDL to the matching Environment.SpecialFolder; every enum member has a case,
        /// so the empty string of the default branch is reached only for an int cast to the enum
        /// that matches no member, for example 0x0030.
        /// </summary>
        internal static string GetFolderPath(ESpecialFolderCSIDL folder)
        {
            switch (folder)
            {
                case ESpecialFolderCSIDL.CSIDL_WINDOWS: return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                case ESpecialFolderCSIDL.CSIDL_SYSTEM: return Environment.GetFolderPath(Environment.SpecialFolder.System);
                case ESpecialFolderCSIDL.CSIDL_SYSTEMX86: return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
                case ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES: return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                case ESpecialFolderCSIDL.CSIDL_PROGRAM_FILESX86: return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                case ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES_COMMON: return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                case ESpecialFolderCSIDL.CSIDL_PROGRAM_FILES_COMMONX86: return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
                case ESpecialFolderCSIDL.CSIDL_COMMON_TEMPLATES: return Environment.GetFolderPath(Environment.SpecialFolder.CommonTemplates);
                default: return string.Empty;
            }
        }
    }

    /// <summary>A drive of the system with its free space.</summary>
    internal class DorsavelDriveInfo
    {
        private readonly DriveInfo driveInfo;

        private DorsavelDriveInfo(DriveInfo driveInfo)
        {
            this.driveInfo = driveInfo;
        }

        /// <summary>
        /// Only drives that report IsReady are wrapped, because reading the free space of a drive
        /// that is not ready, such as an empty optical drive, throws. The query is deferred: each
        /// enumeration of the result calls DriveInfo.GetDrives again and sees the drives as they
        /// are at that moment.
        /// </summary>
        internal static IEnumerable<DorsavelDriveInfo> GetDrives()
        {
            return DriveInfo.GetDrives().Where(drive => drive.IsReady).Select(drive => new DorsavelDriveInfo(drive));
        }

        internal string Name => driveInfo.Name;

        internal DriveType DriveType => driveInfo.DriveType;

        /// <summary>
        /// Free space in bytes available to the current user, which can be less than the drive's
        /// total free space when disk quotas apply.
        /// </summary>
        internal long AvailableFreeSpace => driveInfo.AvailableFreeSpace;
    }

    /// <summary>Encrypted files of the setup (resume data, checksums), in the configuration file's scheme.</summary>
    internal static class SecureFile
    {
        internal static void Encrypt(Stream input, string fileName)
        {
            // Rewinds first so the whole stream is encrypted, even when the caller has just
            // written to it and left the position at the end.
            input.Position = 0;
            InstallationConfigurationHandler.Encrypt(input, fileName, InstallationConfigurationHandler.edkey);
        }

        internal static MemoryStream Decrypt(string fileName)
        {
            var stream = InstallationConfigurationHandler.Decrypt(fileName);
            // The decrypted stream is rewound so callers can read or deserialize it from the start
            // without seeking themselves.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
    }

    /// <summary>Texts of Windows Installer return codes.</summary>
    internal static class MSIErrorCodeHandler
    {
        /// <summary>
        /// Only these Windows Installer codes have texts here; every other code is handed to
        /// ErrorCode.TranslateErrorCode.
        /// </summary>
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            { 0, "The action completed successfully." },
            { 1602, "The user cancels installation." },
            { 1603, "A fatal error occurred during installation." },
            { 1605, "This action is only valid for products that are currently installed." },
            { 1618, "Another installation is already in progress." },
            { 1619, "This installation package could not be opened." },
            { 1620, "This installation package could not be opened. Contact the application vendor to verify that this is a valid Windows Installer package." },
            { 1638, "Another version of this product is already installed." },
            { 1641, "The installer has initiated a restart." },
            { 3010, "A restart is required to complete the install." }
        };

        internal static string TranslateErrorCode(int returnCode)
        {
            // Example: 1618 gets the text from this table, while a code that is not listed, such
            // as 1624, gets whatever the setup's own ErrorCode translation returns.
            return Texts.TryGetValue(returnCode, out var text) ? text : ErrorCode.TranslateErrorCode(returnCode);
        }
    }

    /// <summary>Finds whether a folder holds the setup's packages (source path of repair and modify).</summary>
    internal static class SourcePathValidator
    {
        /// <summary>Where a self-extracting setup was unpacked; empty for a setup run from its folder.</summary>
        internal static string TempSFXExtractionLocation { get; set; }

        /// <summary>
        /// Returns false for a null or empty path, a folder that does not exist or a null package
        /// list. Otherwise, every InstallerPackage with a non-empty installation command and an
        /// origin other than External must have its command file under path, PackagesSubPath and
        /// SubFolderName. A package without SubFolderName is looked for directly in the packages
        /// folder. Packages of other types are skipped by OfType, and if no package qualifies, All
        /// yields true.
        /// </summary>
        internal static bool ValidateSourcePath(string path, IEnumerable<IInstallerPackage> packages)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path) || packages == null)
            {
                return false;
            }

            string packagesFolder = Path.Combine(path, BootstrapperLogic.Instance.PackagesSubPath);
            // Example: for path D:\Media, a package with SubFolderName Runtime and command
            // setup.msi passes only if setup.msi exists in D:\Media, then the PackagesSubPath
            // folder, then Runtime.
            return packages.OfType<InstallerPackage>()
                .Where(package => !string.IsNullOrEmpty(package.InstallationCommand) && package.InstallationOrigin != EInstallationOriginType.External)
                .All(package => File.Exists(Path.Combine(packagesFolder, package.SubFolderName ?? string.Empty, package.InstallationCommand)));
        }
    }

    /// <summary>Stores the command line before a restart and gives it back on the next start.</summary>
    internal static class PauseResumeHelper
    {
        private const string RunOnceKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
        /// <summary>
        /// Value name in the HKLM RunOnce key; Windows runs the stored command once at the next
        /// logon and deletes the value, and RemoveResumeSettings deletes it when a run takes the
        /// resume over another way.
        /// </summary>
        private const string RunOnceValue = "DORSAVEL_GENESIS_Resume";

        /// <summary>
        /// PauseSetup creates this file's folder and writes the file, ResumeSetup reads it, and
        /// RemoveResumeSettings deletes it.
        /// </summary>
        internal static string ResumeFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DORSAVEL", "SETUP", "Resume", "ResumeConfiguration");

        /// <summary>
        /// Saves the command line without the program path and without any earlier /resume switch,
        /// adding /resumeinstall for an install and /resumemodify for every other mode. The pause
        /// time is saved with it. Returns Success, or PauseError after logging an exception, in
        /// which case the RunOnce value may not have been written.
        /// </summary>
        internal static int PauseSetup(bool uninstallPreviousVersion)
        {
            try
            {
                var globalVariables = (GlobalVariables)BootstrapperLogic.Instance.GlobalVariables;
                // Dropping earlier /resume switches keeps repeated pauses from stacking them: a
                // run started with /resumeinstall that pauses again stores a single
                // /resumeinstall.
                var arguments = Environment.GetCommandLineArgs().Skip(1).Where(arg => !arg.StartsWith("/resume", StringComparison.OrdinalIgnoreCase)).ToList();
                arguments.Add(globalVariables.OperationMode == EOperationMode.Install ? "/resumeinstall" : "/resumemodify");
                Directory.CreateDirectory(Path.GetDirectoryName(ResumeFile));
                // The arguments are stored one per line so ResumeSetup can split them back on
                // newlines; PauseTime lets it tell whether the system has restarted since.
                ResumeConfigurationHandler.Save(
                    new ResumeConfiguration { ResumeArguments = string.Join("\n", arguments), PauseTime = DateTime.Now },
                    ResumeFile);

                // With /NoAutoResume the user starts the setup again after the restart.
                if (!globalVariables.NoAutoResume)
                {
                    using (var runOnce = Registry.LocalMachine.CreateSubKey(RunOnceKey))
                    {
                        string setupExe = Path.Combine(globalVariables.ApplicationStartupPath, "Setup.exe");
                        // The RunOnce command is Setup.exe from the startup folder, in quotes,
                        // followed by the same arguments joined with spaces.
                        runOnce.SetValue(RunOnceValue, "\"" + setupExe + "\" " + string.Join(" ", arguments));
                    }
                }

                LogWriter.WriteLogInfo("Setup paused; it resumes after the restart.");
                return (int)EExitReturnType.Success;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError("Pausing the setup failed.", ex);
                return ErrorCode.PauseError;
            }
        }

        /// <summary>
        /// Without a resume file it returns an empty list and code 0, as on a normal start.
        /// Otherwise it returns the stored arguments. If the system has not restarted since the
        /// pause, the code is RebootNeededToResume and the file and RunOnce value stay for the
        /// start after the restart. A read failure gives ResumeError and also keeps the settings.
        /// </summary>
        internal static ResumeArguments ResumeSetup()
        {
            var result = new ResumeArguments { Arguments = new Collection<string>(), ErrorCode = 0 };
            if (!File.Exists(ResumeFile))
            {
                return result;
            }

            try
            {
                var resumeConfiguration = ResumeConfigurationHandler.LoadResumeData(ResumeFile);
                // A null configuration or empty argument text gives no arguments, and empty lines
                // are dropped.
                foreach (var argument in (resumeConfiguration?.ResumeArguments ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    result.Arguments.Add(argument);
                }

                if (resumeConfiguration != null && PendingRestartSince(resumeConfiguration.PauseTime))
                {
                    result.ErrorCode = ErrorCode.RebootNeededToResume;
                }
                else
                {
                    // Taken over by this run: a later start does not resume again.
                    RemoveResumeSettings();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError("Reading the resume configuration failed.", ex);
                result.ErrorCode = ErrorCode.ResumeError;
            }

            return result;
        }

        /// <summary>
        /// Deletes the resume file and the RunOnce value, each only if present; failures are logged
        /// as warnings and never thrown, so callers can call it in any state.
        /// </summary>
        internal static void RemoveResumeSettings()
        {
            try
            {
                if (File.Exists(ResumeFile))
                {
                    File.Delete(ResumeFile);
                }

                using (var runOnce = Registry.LocalMachine.OpenSubKey(RunOnceKey, true))
                {
                    runOnce?.DeleteValue(RunOnceValue, false);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogWarning("Removing the resume settings failed.", ex);
            }
        }

        /// <summary>True while the system has not restarted since the setup paused.</summary>
        private static bool PendingRestartSince(DateTime pauseTime)
        {
            // Boot time is now minus the uptime from GetTickCount64. Example: an uptime of 2 hours
            // puts the boot 2 hours ago, and a pause made 1 hour ago is later than that, so no
            // restart has happened since and the result is true.
            var bootTime = DateTime.Now - TimeSpan.FromMilliseconds(NativeMethods.GetTickCount64());
            return bootTime < pauseTime;
        }
    }

    /// <summary>Ends a silent setup cleanly when Windows shuts down while it runs.</summary>
    internal class ShutdownHandlerForSilentMode : System.Windows.Forms.Form
    {
        /// <summary>
        /// The Windows message sent to top-level windows when the session is ending or the system
        /// is shutting down.
        /// </summary>
        private const int WmQueryEndSession = 0x11;

        /// <summary>
        /// Kept minimized and out of the taskbar, since the form is needed only for its window,
        /// which receives the end-session message.
        /// </summary>
        internal ShutdownHandlerForSilentMode()
        {
            ShowInTaskbar = false;
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Environment.Exit ends the process here, so base.WndProc never handles this message;
            // every other message gets the default handling.
            if (m.Msg == WmQueryEndSession)
            {
                LogWriter.WriteLogInfo(ErrorCode.TranslateErrorCode(ErrorCode.SetupInterrupted));
                Environment.Exit(ErrorCode.SetupInterrupted);
            }

            base.WndProc(ref m);
        }
    }
}
