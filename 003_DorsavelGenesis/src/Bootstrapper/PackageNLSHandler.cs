/*
 * Loads a translation resource DLL for an installer package or for one of its features, and
 * attaches a LocaleManager built from a named type inside that DLL. Both ProcessNLSSupport
 * overloads first call CopyNLSFilesToTemporaryPath. That method reuses the package's temporary
 * folder if the DLL is already there, and otherwise copies the package's source folder into it. On
 * success SupportsNLS becomes true. A failure to load the DLL or find the type sets SupportsNLS
 * false, sets GlobalErrorCode to 65537, and surfaces as an InvalidDataException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

using DORSAVEL.GENESIS.Bootstrapper;
using DORSAVEL.GENESIS.Logger;
using Dorsavel.Genesis.BootstrapperConfiguration;
using Utilities.Common;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal static class PackageNLSHandler
    {
        /// <summary>
        /// Resolves translations for a feature, looking for the DLL in a "Features" subfolder of
        /// the package's temporary copy.
        /// </summary>
        internal static void ProcessNLSSupport(PackageFeature feature, InstallerPackage package, NLSResourceDLL nlsResourceDLL)
        {
            // A missing NLS entry is not an error; the feature simply runs without translations.
            if (nlsResourceDLL == null)
            {
                LogWriter.WriteLogDebug($"Feature '{feature.ID}' does not provide NLS data.");
                feature.SupportsNLS = false;
                return;
            }

            // The configured name has no extension, so "Texts" becomes "Texts.dll".
            string nlsDllName = nlsResourceDLL.dllName + ".dll";

            // This call sits outside the try below, so its exceptions reach the caller unwrapped
            // and leave SupportsNLS and GlobalErrorCode untouched. Its reuse check looks at the
            // package folder itself, not this "Features" subfolder.
            string nlsResourceTemporaryPath = Path.Combine(CopyNLSFilesToTemporaryPath(package, nlsDllName), "Features");
            string tempLanguagePath = Path.Combine(nlsResourceTemporaryPath, nlsDllName);

            string globalnFullyQualifiedClassType = nlsResourceDLL.fullyQualifiedClassType;

            // Everything thrown in here, including the FileNotFoundException from the inner catch,
            // ends in the outer catch and is rewrapped as InvalidDataException.
            try
            {
                Assembly assembly;
                try
                {
                    assembly = AssemblyLoader.LoadAssembly(tempLanguagePath);
                    if (assembly == null)
                    {
                        // A null result is turned into an exception so it takes the same path as a
                        // loader failure.
                        throw new FileLoadException(string.Format(CultureInfo.CurrentCulture, "Can not load assembly {0}. In most cases Bootstrapper.Interfaces does not match the reference used by the CustomCheck.", tempLanguagePath));
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;
                    string errMsg = "Translation data of feature '" + feature.ID + "' not found. Expected translation dll at: '" + tempLanguagePath + "'.";
                    LogWriter.WriteLogError(errMsg, ex);
                    throw new FileNotFoundException(errMsg, ex);
                }

                // The first type whose full name matches exactly wins; the loop returns on it.
                foreach (Type type in assembly.GetTypes())
                {
                    // Ordinal comparison is exact and case-sensitive, so the configured name must
                    // include the namespace.
                    if (string.Compare(type.FullName, globalnFullyQualifiedClassType, StringComparison.Ordinal) == 0)
                    {
                        feature.LocaleManager = new LocaleManager();
                        // The type's full name is used as the base name for the embedded resources
                        // in the loaded assembly.
                        var resourceMan = new ResourceManager(type.FullName, assembly);
                        feature.LocaleManager.AssignResourceManager(resourceMan);

                        // Without a loaded configuration, no further languages are assigned before
                        // switching.
                        if (BootstrapperLogic.Instance.BootstrapperConfiguration != null)
                        {
                            feature.LocaleManager.AssignFurtherAllowedLanguages(BootstrapperLogic.Instance.BootstrapperConfiguration.FurtherSupportedLanguages);
                        }

                        // Runs after the resource manager and allowed languages are set, so the
                        // switch can use both.
                        feature.LocaleManager.TryToSwitchToOSLanguage();
                        feature.SupportsNLS = true;
                        return;
                    }
                }
                // Reached only when no type in the DLL matched.
                string em = $"Translation data of feature '{feature.ID}' not found. Specified dll does not contain the specified class type: '{globalnFullyQualifiedClassType}'.";
                LogWriter.WriteLogError(em);
                throw new MissingMemberException(em);
            }
            catch (Exception ex)
            {
                // Clears the flag that the success path may not have set, then logs the reason at
                // info level before rethrowing.
                feature.SupportsNLS = false;
                string errStr = string.Format(CultureInfo.CurrentCulture, "Could not process Translation. Reason: {0}", ex.Message);
                LogWriter.WriteLogInfo(errStr);
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;
                throw new InvalidDataException(errStr, ex);
            }
        }

        /// <summary>
        /// Same flow as the feature overload, but the DLL sits directly in the package's temporary
        /// copy. A missing type raises TypeLoadException instead of MissingMemberException; both
        /// end up wrapped alike.
        /// </summary>
        internal static void ProcessNLSSupport(InstallerPackage package, NLSResourceDLL nlsResourceDLL)
        {
            if (nlsResourceDLL == null)
            {
                LogWriter.WriteLogDebug($"Package '{package.ID}' does not provide NLS data.");
                package.SupportsNLS = false;
                return;
            }

            string nlsDllName = nlsResourceDLL.dllName + ".dll";

            // ResourceDllName is recorded before loading, so it stays set even when loading later
            // fails.
            string tempLanguagePath = Path.Combine(CopyNLSFilesToTemporaryPath(package, nlsDllName), nlsDllName);
            package.ResourceDllName = nlsDllName;

            string globalnFullyQualifiedClassType = nlsResourceDLL.fullyQualifiedClassType;

            try
            {
                Assembly assembly;

                try
                {
                    assembly = AssemblyLoader.LoadAssembly(tempLanguagePath);
                    if (assembly == null)
                    {
                        throw new FileLoadException(string.Format(CultureInfo.CurrentCulture, "Can not load assembly {0}. In most cases Bootstrapper.Interfaces does not match the reference used by the CustomCheck.", tempLanguagePath));
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;
                    string errMsg = "Translation data of component '" + package.ID + "' not found. Expected translation dll at: '" + tempLanguagePath + "'.";
                    LogWriter.WriteLogError(errMsg, ex);
                    throw new FileNotFoundException(errMsg, ex);
                }


                foreach (Type type in assembly.GetTypes())
                {
                    if (string.Compare(type.FullName, globalnFullyQualifiedClassType, StringComparison.Ordinal) == 0)
                    {
                        package.LocaleManager = new LocaleManager();
                        var resourceMan = new ResourceManager(type.FullName, assembly);
                        package.LocaleManager.AssignResourceManager(resourceMan);

                        if (BootstrapperLogic.Instance.BootstrapperConfiguration != null)
                        {
                            package.LocaleManager.AssignFurtherAllowedLanguages(BootstrapperLogic.Instance.BootstrapperConfiguration.FurtherSupportedLanguages);
                        }

                        package.LocaleManager.TryToSwitchToOSLanguage();
                        package.SupportsNLS = true;
                        return;
                    }
                }
                string em = $"Translation data of component '{package.ID}' not found. Specified dll does not contain the specified class type: '{globalnFullyQualifiedClassType}'.";
                LogWriter.WriteLogError(em);
                throw new TypeLoadException(em);
            }
            catch (Exception ex)
            {
                package.SupportsNLS = false;
                string errStr = string.Format(CultureInfo.CurrentCulture, "Could not process Translation. Reason: {0}", ex.Message);
                LogWriter.WriteLogInfo(errStr);
                BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;
                throw new InvalidDataException(errStr, ex);
            }
        }

        /// <summary>
        /// Returns the package's folder under the temporary root, copying the package's source
        /// folder there unless the DLL already exists.
        /// </summary>
        private static string CopyNLSFilesToTemporaryPath(InstallerPackage package, string nlsDllName)
        {
            string applicationTemporaryRootPath;

            // Without a configured root, each call picks a new random folder under the system temp
            // path and does not store it, so the reuse check below cannot hit across calls.
            if (string.IsNullOrEmpty(BootstrapperLogic.Instance.GlobalVariables.ApplicationTemporaryRootPath))
            {
                applicationTemporaryRootPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
            else
            {
                applicationTemporaryRootPath = BootstrapperLogic.Instance.GlobalVariables.ApplicationTemporaryRootPath;
            }

            // For the web installer, package files are extracted on every call, before the
            // existence check.
            if (WebInstaller.Common.WebExtractor.Instance.IsWebInstaller)
            {
                WebInstaller.Common.WebExtractor.Instance.ExtractPackageRelatedFilesFromWebInstaller();
            }

            // The result is root, then PackagesSubPath, then SubFolderName.
            string tempLanguagePath = Path.Combine(applicationTemporaryRootPath, BootstrapperLogic.Instance.PackagesSubPath);
            tempLanguagePath = Path.Combine(tempLanguagePath, package.SubFolderName);

            // If the DLL is already present, the copy is skipped.
            if (File.Exists(Path.Combine(tempLanguagePath, nlsDllName)))
            {
                return tempLanguagePath;
            }

            string srcLanguagePath = Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, package.SubFolderName);

            // Source and temporary paths share SubFolderName, so the copy lands where the loader
            // will look.
            if (!DorsavelDirectory.Exists(srcLanguagePath))
            {
                throw new DirectoryNotFoundException(string.Format(CultureInfo.CurrentCulture, "The source directory '{0}' for NLS files are missing. Try to repair the product from the source location and try again. If the problem still persists contact customer support team or package vendor.", srcLanguagePath));
            }


            // The directory that was just filled is returned for the callers to combine with the
            // DLL name.
            FileSystemUtilities.CopyDirectoryRecursive(srcLanguagePath, tempLanguagePath, false, "*.msi");
            return tempLanguagePath;
        }
    }
}
