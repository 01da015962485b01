namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Reflection;
    using System.Security.Principal;
    using System.Text.RegularExpressions;
    using global::Utilities.Common;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using DORSAVEL.GENESIS.Logger;
    using Microsoft.Win32;

    /// <summary>
    /// Provides a method of sending log files for analysis to the support.
    /// </summary>
    public static class MailLogFiles
    {
        /// <summary>
        /// Path to the default mail client information in the registry.
        /// </summary>
        private const string DefaultMailClient = @"SOFTWARE\Clients\Mail";

        // Default addresses if none is set or given at the setup should be set to to normal dorsavel support mailbox
        private const string internalDefaultEmailAddress = "installation.support@vendor.example";
        /// <summary>
        /// Fallback used only when a recipient list is configured but none of its entries parse.
        /// </summary>
        private const string externalDefaultEmailAddress = "support@vendor.example";

        private const string setupFolder = @"Setup";

        /// <summary>
        /// Failures with these codes never produce a mail.
        /// </summary>
        private static readonly Collection<int> rebootErrorCodes = new Collection<int> { 65565, 65566, 65571 };

        /// <summary>
        /// HF version 5.2.9 which has revoked binaries has a bug wherein it also uninstalls other setup packages.
        /// This doesn't work and logs errors in setup log. To avoid a false escalation add these error codes under rollback bucket.
        /// </summary>
        private static readonly Collection<int> uninstallOtherSetupErrorCodes = new Collection<int> { 65552, 65556, 65555 };

        /// <summary>
        /// The error codes for which support team don't need to send email for investigation. Adding a error code may result in tons of mails.
        /// Add only rare ones.
        /// </summary>
        private static readonly Collection<int> ignorableErrorCodesForMail = new Collection<int>()
            {
                65539,
                65550,
                65574
            };

        /// <summary>
        /// Gets a value indicating whether mails can be sent internally.
        /// </summary>
        /// <value>
        /// A value indicating whether mails can be sent internally.
        /// </value>
        public static bool CanSendMailInternally
        {
            get
            {
                // Decides recipients: a sender recognised as internal mails the internal address;
                // others use the configured external list.
                return EmailFrom.DisplayName.ToUpperInvariant().Contains(@"VENDOR/DEPT") || EmailFrom.Host.Equals("vendor.example", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Gets a value indicating whether mails can be send to the external support.
        /// </summary>
        /// <value>
        /// A value indicating whether mails can be send to the external support.
        /// </value>
        public static bool CanSendMailExternally
        {
            get
            {
                // External reporting must be switched on through the setup package's
                // ENABLE_ERROR_REPORTING variable with the value "Yes", compared
                // case-insensitively.
                return (null != SetupPackage) && (string.Compare(SetupPackage.PackageVariables["ENABLE_ERROR_REPORTING"], "Yes", StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a default mail client is registered on the system.
        /// </summary>
        /// <value>
        /// A value indicating whether a default mail client is registered on the system.
        /// </value>
        [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Better for readability.")]
        public static bool IsDefaultMailClientRegistered
        {
            get
            {
                // Reads the default value of the mail clients key; a null result means no mail
                // client is registered.
                var isDefaultMailClientRegistered = DorsavelRegistry.GetValue(DefaultMailClient, string.Empty) != null;
                if (!isDefaultMailClientRegistered)
                {
                    LogWriter.WriteLogInfo("Unable to prepare and send email as there is no default mail client associated in the system. Please contact customer support team with log files for any support if required.");
                }

                return isDefaultMailClientRegistered;
            }
        }

        /// <summary>
        /// Gets the ignorable error codes for mail.
        /// </summary>
        /// <value>The ignorable error codes for mail.</value>
        internal static Collection<int> IgnorableErrorCodesForMail
        {
            get
            {
                return ignorableErrorCodesForMail;
            }
        }

        /// <summary>
        /// Gets the uninstall other setup error codes.
        /// </summary>
        /// <value>The uninstall other setup error codes.</value>
        internal static Collection<int> UninstallOtherSetupErrorCodes
        {
            get
            {
                return uninstallOtherSetupErrorCodes;
            }
        }

        /// <summary>
        /// Gets the email address the mail shall be sent from.
        /// </summary>
        /// <value>
        /// The email address the mail shall be sent from.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static MailAddress EmailFrom
        {
            get
            {
                string fromMailId;
                string fromDisplayName;
                try
                {
                    // UserPrincipal.Current queries the directory and can throw on machines
                    // outside a domain; the catch below falls back to placeholders.
                    fromMailId = System.DirectoryServices.AccountManagement.UserPrincipal.Current.EmailAddress;
                    if (string.IsNullOrEmpty(fromMailId))
                    {
                        fromMailId = "unknown@e-mail.com";
                    }

                    fromDisplayName = System.DirectoryServices.AccountManagement.UserPrincipal.Current.DisplayName;
                    if (string.IsNullOrEmpty(fromDisplayName))
                    {
                        fromDisplayName = "unknown";
                    }

                    // Unit tests get fixed placeholders so the results do not depend on the
                    // account running them.
                    if (((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).UnitTest)
                    {
                        fromMailId = "unknown@e-mail.com";
                        fromDisplayName = "unknown";
                    }
                }
                catch
                {
                    fromMailId = "unknown@e-mail.com";
                    fromDisplayName = "unknown";
                }

                // MailAddress throws on a malformed address read from the directory, and the
                // exception reaches the caller.
                var result = new MailAddress(fromMailId, fromDisplayName);

                return result;
            }
        }

        /// <summary>
        /// The setup package.
        /// </summary>
        private static IInstallerPackage setupPackage;

        /// <summary>
        /// Gets the setup package.
        /// </summary>
        /// <value>
        /// The setup package.
        /// </value>
        private static IInstallerPackage SetupPackage
        {
            get
            {
                // The result is cached; Reset clears it so a later lookup reads the setup package
                // again.
                return setupPackage ?? (setupPackage = BootstrapperLogic.Instance.GetSetupPackage());
            }
        }

        /// <summary>
        /// The email address the mail zip file shall be sent to.
        /// </summary>
        private static MailAddress EmailTo
        {
            get
            {
                return new MailAddress(internalDefaultEmailAddress);
            }
        }

        /// <summary>
        /// Gets the collection of email addresses the mail zip file shall be sent to.
        /// </summary>
        /// <value>
        /// The collection of email addresses the mail zip file shall be sent to.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static MailAddressCollection EmailToCollection
        {
            get
            {
                MailAddressCollection result = new MailAddressCollection();
                if (SetupPackage == null)
                {
                    return result;
                }

                // The list is comma-separated; empty entries are dropped.
                string emailList = SetupPackage.PackageVariables["EMAIL_ERROR_REPORT_TO"];
                string[] emailArray = null;

                if (!string.IsNullOrEmpty(emailList))
                {
                    emailArray = emailList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (emailArray.Length > 0)
                    {
                        try
                        {
                            foreach (var email in emailArray)
                            {
                                // One malformed entry aborts the loop, so addresses after it are
                                // skipped while those before it are kept.
                                result.Add(new MailAddress(email));
                            }
                        }
                        catch
                        {
                            /* must ignore */
                        }
                    }

                    if (result.Count == 0)
                    {
                        // An empty or unset variable returns an empty collection, and the internal
                        // address then stays as recipient.
                        result.Add(new MailAddress(externalDefaultEmailAddress));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Reset the member.
        /// </summary>
        internal static void Reset()
        {
            setupPackage = null;
        }

        /// <summary>
        /// Creates a new mail with attachments of the log files and opens it (mostly Outlook).
        /// </summary>
        /// <returns>A value indicating whether creating the mail with attachments was successful.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static bool PackAndSendLogs()
        {
            if (!ShouldSendLogs())
            {
                return false;
            }

            try
            {
                // Create an empty directory in the temp directory
                var tempDir = Path.GetTempPath();
                // The time stamp keeps archive folders from separate runs apart in the temp
                // directory.
                var archiveDirName = "Setup." + DateTime.Now.ToString("yyyyMMdd", CultureInfo.CurrentCulture) + "_" + DateTime.Now.ToString("HHmmss");
                var tempArchiveDir = Path.Combine(tempDir, archiveDirName);

                CopyLogFolderAndArchieve(LogWriter.LogFilePath, Path.Combine(tempArchiveDir, "Logs"));

                CopyLogFolderAndArchieve(LogWriter.BackupLogFilePath, Path.Combine(tempArchiveDir, "Logs_Backup"));

                var dorsavelRegFilePath = Path.Combine(tempArchiveDir, "DORSAVEL.reg.txt");
                // The 64-bit view is used on x64 so the native key is exported and not the
                // redirected one.
                ExportRegistryKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\DORSAVEL", dorsavelRegFilePath, OsInfo.ProcessorArchitecture == EProcessorArchitecture.X64 ? RegistryView.Registry64 : RegistryView.Registry32);
                // The user name is masked in the export before it is archived.
                ReplaceUserId(dorsavelRegFilePath);

                if (OsInfo.ProcessorArchitecture == EProcessorArchitecture.X64)
                {
                    var dorsavelRegFilePathx64 = Path.Combine(tempArchiveDir, "DORSAVEL_x86.reg.txt");
                    // On x64 the 32-bit registry data is exported separately.
                    ExportRegistryKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DORSAVEL", dorsavelRegFilePathx64, RegistryView.Registry32);
                    ReplaceUserId(dorsavelRegFilePathx64);
                }

                try
                {
                    var csProgramFiles = OsInfo.ProcessorArchitecture == EProcessorArchitecture.X64 ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles;
                    var dorsavelProductInfoFolder = Path.Combine(Environment.GetFolderPath(csProgramFiles), @"DORSAVEL\GENericSetup");
                    if (DorsavelDirectory.Exists(dorsavelProductInfoFolder))
                    {
                        // Only file paths are listed, not their contents.
                        File.WriteAllLines(Path.Combine(tempArchiveDir, "Installed_DORSAVEL_Products.txt"), Directory.EnumerateFiles(dorsavelProductInfoFolder, "*.*", SearchOption.AllDirectories));
                    }
                }
                catch
                {
                    LogWriter.WriteLogWarning("Couldn't collect installed files information.");
                }

                // Zips the whole temp folder, including the log zips already created inside it.
                var archiveName = LogArchive.ArchiveLogFiles(tempArchiveDir);

                MailAddress receiverAddress = EmailTo;
                MailAddress senderAddress = EmailFrom;

                MailMessage email = null;
                try
                {
                    email = CreateMailMessageWithFromAndTo(senderAddress, receiverAddress);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLogWarning("Could not create an instance of MailMessage:", ex);

                    try
                    {
                        // Falls back to a mail addressed to the sender, so the user can still
                        // forward it.
                        email = new MailMessage(senderAddress, senderAddress);
                    }
                    catch (Exception exception)
                    {
                        LogWriter.WriteLogError("Could not create an instance of MailMessage. It's not possible to send an e-mail to DORSAVEL.", exception);
                        return false;
                    }
                }

                email.Subject = string.Format(CultureInfo.InvariantCulture, "{0} V{1} (Product version label: {2}) installation or uninstallation failed", BootstrapperLogic.Instance.GlobalVariables.ProductName, BootstrapperLogic.Instance.GlobalVariables.ProductVersion, BootstrapperLogic.Instance.GlobalVariables.ProductVersionLabel);
                var emailSizeMessage = string.Empty;
                FileInfo info = new FileInfo(archiveName);
                // Archives over 15 MiB (15,728,640 bytes) are not attached; the body names their
                // location instead.
                if (info.Length > 15728640)
                {
                    emailSizeMessage = string.Format(CultureInfo.InvariantCulture, "<br><br>Note: Log size is more than 15MB. Please find out a way to send the archive '{0}' for support.", archiveName);
                }
                else
                {
                    email.Attachments.Add(new Attachment(archiveName));
                }

                var failureMessages = string.Empty;
                // Must run before FailureMessages is read, so the translated text of the error
                // code appears in the body.
                AddErrorMessageWithErrorCode();

                var failureMessageList = BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages;
                if (failureMessageList != null && failureMessageList.Count > 0)
                {
                    failureMessages = failureMessageList.Where(item => !string.IsNullOrWhiteSpace(item)).Aggregate("<br> Error message: <br><ul>", (current, item) => current + string.Format(CultureInfo.InvariantCulture, "<li>{0}</li>", item));
                    failureMessages += "</ul>";
                }

                email.IsBodyHtml = true;
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                email.Body = string.Format(CultureInfo.InvariantCulture, "<span style='font-size: 12pt;'>Installation or Uninstallation failed, please see details below and attached.<br>GENESIS Version: {0} <br> Error code: {1} {2} {3}<br><br>Additional log files are located at %ProgramData%\\DORSAVEL\\SETUP\\BACKUP. Customer support team might request these for further analysis.<br>This is an autogenerated email, please do not change any content above.<br>Please add your additional comments below if needed.</span>", fileVersionInfo.ProductVersion, BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode, failureMessages, emailSizeMessage);

                // A unique name keeps repeated runs from overwriting an open mail.
                var emlFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");
                email.SaveEmail(emlFileName);
                if (!((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).UnitTest)
                {
                    // Opening the .eml file lets the user's default mail client show the prefilled
                    // mail; nothing is sent automatically.
                    Process.Start(emlFileName);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private static MailMessage CreateMailMessageWithFromAndTo(MailAddress from, MailAddress to)
        {
            var mailMessage = new MailMessage(from, to);
            // Internal senders keep the single internal recipient; otherwise the configured list
            // replaces it.
            if (!CanSendMailInternally && EmailToCollection.Count > 0)
            {
                mailMessage.To.Remove(to);
                foreach (var mailAddress in EmailToCollection)
                {
                    mailMessage.To.Add(mailAddress);
                }
            }

            return mailMessage;
        }

        /// <summary>
        /// Returns true only if every check allows a mail; the order matters little because any
        /// failed check vetoes it.
        /// </summary>
        private static bool ShouldSendLogs()
        {
            // Don't send any mail for dryrun action.
            if (((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).DryRun || ((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).SystemTest)
            {
                return false;
            }

            // Check if mail needs to be sent for ignorable error codes
            if (IgnorableErrorCodesForMail.Contains(BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode) || rebootErrorCodes.Contains(BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode))
            {
                return false;
            }

            // These uninstall codes are ignored unless sending for previous-version failures is
            // enabled.
            if (!BootstrapperLogic.Instance.GlobalVariables.SendMailForPreviousVersionFailure && uninstallOtherSetupErrorCodes.Contains(BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode))
            {
                // Do not send mail for previous versions error. This wouldn't prevent sending mail for other uninstall other packages pass cases.
                LogWriter.WriteLogDebug("previous version/addon/HF/SP uninstall had ignorable error, so do not send a mail to support");
                return false;
            }

            // Don't send a mail for a success case
            if (BootstrapperLogic.Instance.GlobalVariables.OperationSuccessful)
            {
                return false;
            }

            // in case we cannot send mail internally and cannot send mail externally then return false
            if ((!CanSendMailInternally && !CanSendMailExternally) || !IsDefaultMailClientRegistered)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copy the specified source directory to the destination directory and archive contents at destination folder.
        /// </summary>
        /// <param name="source">The source directory.</param>
        /// <param name="destination">The destination directory.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static void CopyLogFolderAndArchieve(string source, string destination)
        {
            try
            {
                var sourceDir = new DirectoryInfo(source);
                // Missing or empty folders are skipped, so no empty zip is produced.
                if (!sourceDir.Exists || !sourceDir.EnumerateFiles("*.*", SearchOption.AllDirectories).Any())
                {
                    return;
                }

                LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Collecting data from '{0}' to '{1}'", source, destination));

                Directory.CreateDirectory(destination);

                DirectoryInfo destinationDir = new DirectoryInfo(destination);
                FileSystemUtilities.CopyDirectoryRecursive(sourceDir, destinationDir, string.Empty);
                // The copied folder stays in place next to its zip, so the outer archive holds
                // both.
                File.Move(LogArchive.ArchiveLogFiles(destination), destination + ".zip");
            }
            catch (Exception)
            {
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Couldn't copy the files from '{0}' to '{1}'", source, destination));
            }
        }

        /// <summary>
        /// Exports the registry key.
        /// </summary>
        /// <param name="registryPath">The registry path.</param>
        /// <param name="exportFilePath">The export file path.</param>
        /// <param name="bitnessOption">The registry view to be used for export operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static void ExportRegistryKey(string registryPath, string exportFilePath, RegistryView bitnessOption)
        {
            // Only the DORSAVEL key is checked, whatever registryPath is passed; the view chooses
            // which copy of it is checked.
            var key = DorsavelRegistry.OpenBaseKey(RegistryHive.LocalMachine, bitnessOption).OpenSubKey(@"SOFTWARE\DORSAVEL", false);
            if (key == null)
            {
                return;
            }

            Process exportProcess = new Process();
            try
            {
                /* The "/e" switch allows one to specify an exact registry key to export, rather than just export everything.
                 * Using quotes around the /e parameter is important.
                 */

                exportProcess.StartInfo.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "regedit.exe");
                exportProcess.StartInfo.UseShellExecute = false;
                // /s suppresses regedit's prompts; quotes keep paths with spaces intact.
                exportProcess.StartInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "/s /e \"{0}\" \"{1}\"", exportFilePath, registryPath);
                exportProcess.Start();
                // Waits so the export file is complete before it is masked and archived.
                exportProcess?.WaitForExit();
            }
            catch
            {
                LogWriter.WriteLogWarning("Couldn't collect the Registry information of DORSAVEL products.");
            }
            finally
            {
                exportProcess?.Dispose();
            }
        }

        /// <summary>
        /// Adds the error message with error code.
        /// </summary>
        private static void AddErrorMessageWithErrorCode()
        {
            var errorCodeMessage = ErrorCode.TranslateErrorCode(BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode);

            if (!string.IsNullOrEmpty(errorCodeMessage))
            {
                BootstrapperLogic.Instance.BootstrapperConfiguration.FailureMessages.Add(errorCodeMessage);
            }
        }

        /// <summary>
        /// Gets the current user login name.
        /// </summary>
        /// <returns>Returns the name of the current user.</returns>
        private static string GetUserId()
        {
            var windowsIdentity = WindowsIdentity.GetCurrent();
            var fullUserName = windowsIdentity.Name;
            if (string.IsNullOrEmpty(fullUserName))
            {
                return string.Empty;
            }

            if (!fullUserName.Contains('\\'))
            {
                return fullUserName;
            }

            return fullUserName.Split('\\').LastOrDefault();
        }

        /// <summary>
        /// Replaces the user identifier.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static void ReplaceUserId(string fileName)
        {
            string userName = GetUserId();

            // Replace user name in the file
            if (File.Exists(fileName) && (!string.IsNullOrEmpty(userName)) && !userName.Equals("SYSTEM", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // The name is escaped and matched without regard to case, so characters such
                    // as dots are taken literally.
                    File.WriteAllText(fileName, Regex.Replace(File.ReadAllText(fileName), Regex.Escape(userName), "**USER-ID**", RegexOptions.IgnoreCase));
                }
                catch
                {
                    LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Couldn't replace user id in the file '{0}'.", fileName));
                }
            }
        }
    }
}
