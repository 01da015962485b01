/*
 * Verifies the installer's files against expected checksums and blocks installation when any file
 * doesn't match. Execute reads an encrypted checksum file from the config folder under the source
 * path and collects its fixed resources, resource lists, packages and package files into one list.
 * It then hashes each file in parallel with SHA-512 through ExecuteChecksum and compares the
 * result. Failing file paths are gathered in a shared, locked message, and any failure sets Result
 * to Error. A third-party package that is already installed is exempt from failure.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Checks
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Dorsavel.Genesis.BootstrapperCreator;
    using DORSAVEL.GENESIS.Logger;
    using global::Utilities.Common;
    using WebInstaller.Common;

    internal class ChecksumCheck : PackageIndependentCheck
    {
        /// <summary>
        /// Built once and shared by every instance, because Deserialize is static.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(WebInstallerResources));
        /// <summary>
        /// Defaults to the application's startup folder; the string constructor replaces it.
        /// </summary>
        private readonly string sourcePath = ((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).ApplicationStartupPath;
        /// <summary>
        /// Guards errorMessage, which ExecuteChecksum appends to from parallel workers.
        /// </summary>
        private readonly object errorMessageLock = new object();
        private string errorMessage = string.Empty;

        public ChecksumCheck()
        {
        }

        public ChecksumCheck(string checksumPath)
        {
            // Runs after the field initializer, so the given path overrides the startup path.
            this.sourcePath = checksumPath;
        }

        /// <summary>
        /// Decrypts the checksum file and deserializes it into WebInstallerResources. If that fails
        /// it sets an error code, shows a fatal error and exits. Execute also treats that code as a
        /// failure in case control returns here.
        /// </summary>
        private static WebInstallerResources Deserialize(string filePath)
        {
            LogWriter.WriteLogInfo("Decrypting Checksum data.");
            var webInstallerResources = new WebInstallerResources();
            try
            {
                using (var buffer = SecureFile.Decrypt(filePath))
                {
                    // Rewinds the decrypted stream so the serializer reads from its first byte,
                    // wherever Decrypt left the position.
                    buffer.Seek(0, SeekOrigin.Begin);
                    webInstallerResources = (WebInstallerResources)serializer.Deserialize(buffer);
                    LogWriter.WriteLogInfo("Checksum file is deserialized");
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError("Deserialization of checksum data failed", ex);
                // Execute checks for this same value after the call, so the two places must stay
                // in step.
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65574;
                BootstrapperLogicStartup.ShowFatalErrorMessageAndExit(ex);
            }

            // On failure this is the empty instance created above, not null.
            return webInstallerResources;
        }

        private void AssertChecksumForResources(List<ResourceDescription> resourceDescriptions)
        {
            // Checks resources concurrently, so ExecuteChecksum must only touch shared state under
            // errorMessageLock or by writes that all agree.
            Parallel.ForEach(
                resourceDescriptions,
                delegate (ResourceDescription resourceDescription)
                {
                    this.ExecuteChecksum(resourceDescription);
                });
        }

        /// <summary>
        /// Drops the last dot-separated segment of the id to get the package id. For example
        /// "Alpha.Beta.Gamma" loses "Gamma" plus its dot (length 5 + 1 = 6) and leaves
        /// "Alpha.Beta". An id without a dot gives one segment and returns false.
        /// </summary>
        private static bool CheckAlreadyInstalledThirdPartyPackage(string packageIdNode)
        {
            var splittedPackageId = packageIdNode.Split('.');
            if (splittedPackageId.Count() >= 2)
            {
                var subLenghtExtraPartPackId = splittedPackageId.Last().Length + 1;
                var packadeName = packageIdNode.Substring(0, packageIdNode.Length - subLenghtExtraPartPackId);

                var foundPackage = BootstrapperLogic.Instance.BootstrapperConfiguration.Packages
                    .Find(x => string.Equals(x.ID, packadeName));

                // The mismatch is ignored only when all three conditions hold; a package that is
                // unknown, not third-party or not installed still fails.
                if (foundPackage != null && foundPackage.InstallationOrigin == Interfaces.EInstallationOriginType.ThirdParty && foundPackage.IsInstalled)
                {
                    LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Checksum result for third party package '{0}' is ignored as it is already installed", foundPackage.DisplayNameInEnglish));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hashes one resource under the source path and compares it with its expected checksum. A
        /// mismatch adds the path to errorMessage and sets Result to Error.
        /// </summary>
        private void ExecuteChecksum(ResourceDescription fileDescription)
        {
            // Skips null entries, such as fixed resources left unset in the checksum data.
            if (fileDescription == null)
            {
                return;
            }

            string path = Path.Combine(this.sourcePath, fileDescription.File);
            var calculatedFileChecksum = string.Empty;
            try
            {
                // A missing file gives an empty checksum, so it fails the comparison against any
                // non-empty expected value.
                calculatedFileChecksum = File.Exists(path) ? SHA512ChecksumHelper.CalculateSHA512(path) : string.Empty;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Failed to calculate checksum for file '{0}'.", path));
                LogWriter.WriteLogError("Failed to calculate checksum", ex);
                BootstrapperLogicStartup.ShowFatalErrorMessageAndExit(ex);
            }

            // The comparison ignores case, so stored and computed values may differ in letter
            // case.
            if (!string.Equals(calculatedFileChecksum, fileDescription.Checksum, StringComparison.CurrentCultureIgnoreCase))
            {
                // Only package entries can be exempted; plain files never are.
                if (fileDescription is PackageResourceDescription && CheckAlreadyInstalledThirdPartyPackage(fileDescription.Id))
                {
                    return;
                }

                // Several workers may append at once; the lock keeps each appended line whole.
                lock (this.errorMessageLock)
                {
                    this.errorMessage += Environment.NewLine + Path.Combine(this.sourcePath, fileDescription.File);
                }

                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Checksum check failed for file '{0}'.", Path.Combine(this.sourcePath, fileDescription.File)));
                // Workers only ever write Error here, so a success can never overwrite a failure.
                this.Result = ECheckResult.Error;
            }
            else
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Checksum check passed for file '{0}'.", Path.Combine(this.sourcePath, fileDescription.File)));
            }
        }

        /// <summary>
        /// Sets Result and adds blocker and failure messages to the bootstrapper configuration. The
        /// check is skipped when checksum checks are turned off or the installer runs as a web
        /// installer.
        /// </summary>
        internal override void Execute()
        {
            // Starts from Success; ExecuteChecksum only ever lowers the result.
            this.Result = ECheckResult.Success;
            if (((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).SkipChecksumCheck || WebExtractor.Instance.IsWebInstaller)
            {
                LogWriter.WriteLogInfo("Checksum checks are skipped for the installer.");
                return;
            }

            // The checksum data is expected at <sourcePath>\config\Checksum.
            string checksumFilePath = Path.Combine(this.sourcePath, "config", "Checksum");
            if (!DorsavelFile.Exists(checksumFilePath))
            {
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Checksum file '{0}' doesn't exist.", Path.GetDirectoryName(checksumFilePath)));
                this.Result = ECheckResult.Error;
                this.BootstrapperConfiguration.BlockerCheckMessages.Add(string.Format(CultureInfo.CurrentCulture, this.LocaleManager.GetBestTranslation("MissingInvalidChecksumFile.Text"), Path.GetDirectoryName(checksumFilePath)));
                return;
            }

            var resourceDescription = Deserialize(checksumFilePath);
            // Also catches a failure Deserialize reported through the global error code while
            // still returning an object.
            if (resourceDescription == null || BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode == 65574)
            {
                LogWriter.WriteLogError(string.Format(CultureInfo.CurrentCulture, "Checksum file '{0}' deserialization failed.", Path.GetDirectoryName(checksumFilePath)));
                this.Result = ECheckResult.Error;
                this.BootstrapperConfiguration.BlockerCheckMessages.Add(string.Format(CultureInfo.CurrentCulture, this.LocaleManager.GetBestTranslation("MissingInvalidChecksumFile.Text"), Path.GetDirectoryName(checksumFilePath)));
                return;
            }

            LogWriter.WriteLogInfo("Deserialization of checksum file is done");

            // Six single resources first; any of them may be null and is then skipped by
            // ExecuteChecksum.
            var resourceDescriptions = new List<ResourceDescription>
            {
                resourceDescription.InstallerConfiguration, 
                resourceDescription.WelcomeImage,
                resourceDescription.AppIcon,
                resourceDescription.BootstrapperInterfaces,
                resourceDescription.BootstrapperLogic,
                resourceDescription.WindowsInstaller,
            };

            resourceDescriptions.AddRange(resourceDescription.Eula);
            resourceDescriptions.AddRange(resourceDescription.SafetyHints);
            resourceDescriptions.AddRange(resourceDescription.Readme);
            resourceDescriptions.AddRange(resourceDescription.LocalizedResources);

            // Adds each package's own entry, which gets the third-party exemption, and then its
            // files, which don't.
            foreach (var package in resourceDescription.Packages)
            {
                resourceDescriptions.Add(package);
                resourceDescriptions.AddRange(package.Files);
            }

            this.AssertChecksumForResources(resourceDescriptions);

            if (this.Result != ECheckResult.Success)
            {
                // Puts the translated heading before the collected lines, each of which starts
                // with a newline.
                this.errorMessage = this.LocaleManager.GetBestTranslation("ChecksumFailed.Text") + this.errorMessage;
                // Both lists are checked for an identical message first, so the same text isn't
                // added twice.
                if (!this.BootstrapperConfiguration.BlockerCheckMessages.Contains(this.errorMessage))
                {
                    this.BootstrapperConfiguration.BlockerCheckMessages.Add(this.errorMessage);
                }

                if (!this.BootstrapperConfiguration.FailureMessages.Contains(this.errorMessage))
                {
                    this.BootstrapperConfiguration.FailureMessages.Add(this.errorMessage);
                }

                LogWriter.WriteLogError("Checksum checks failed for the installer.");
            }
            else
            {
                LogWriter.WriteLogInfo("Checksum checks was successful for the installer.");
            }
        }
    }
}
