namespace DORSAVEL.GENESIS.Bootstrapper.Checks
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Class containing disk space check
    /// </summary>
    public class DiskSpaceCheck : Check
    {
        #region Native Methods

        /// <summary>
        /// Win32 CreateFile arguments: OPEN_EXISTING opens only a path that exists, and
        /// FILE_FLAG_BACKUP_SEMANTICS is needed to get a handle to a directory.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Used for windows API Method, naming convention taken from there")]
        private const int CREATION_DISPOSITION_OPEN_EXISTING = 3;

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Used for windows API Method, naming convention taken from there")]
        private const int FILE_FLAG_BACKUP_SEMANTICS = 0x2000000;

        #endregion

        /// <summary>
        /// Identifies various folders for which space is needed
        /// </summary>
        internal enum ETargetFolder
        {
            /// <summary>
            /// Common programm files folder
            /// </summary>
            CommonFiles = 0,

            /// <summary>
            /// Program files folder
            /// </summary>
            ProgramFiles = 1,          

            // 120351 : Genesis Win10\Msi cache doesn't work on Win10(new genesis behaviour is to check the Windows default directory respective of the OS)
            /// <summary>
            /// Genesis Msi cache
            /// </summary>
            MsiCache = 2
        }

        /// <summary>
        /// not used in this class
        /// </summary>
        internal override void Deserialize(object rootDataModelObject)
        {
        }

        /// <summary>
        /// Method checks whether the fixed drives have enough free space for the selected packages
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "Any type of exeption should be catched and logged.")]
        internal override void Execute()
        {
            // The result stays Success unless a fixed drive ends at zero or below.
            this.Result = ECheckResult.Success;

            // Sizes and drive names go through the virtual Internal methods so a subclass can
            // supply its own values.
            long commonFilesSize = this.GetRequiredDiskSpaceInternal(ETargetFolder.CommonFiles, BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            long programFilesSize = this.GetRequiredDiskSpaceInternal(ETargetFolder.ProgramFiles, BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            long msiCacheSize = this.GetRequiredDiskSpaceInternal(ETargetFolder.MsiCache, BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);

            // Drive names are lowercased with the same culture as the dictionary keys below so
            // lookups match, for example "C:\" becomes "c:\".
            string commonFilesDrive = this.GetDriveNameInternal(ETargetFolder.CommonFiles).ToLower(CultureInfo.CurrentCulture);
            string programFilesDrive = this.GetDriveNameInternal(ETargetFolder.ProgramFiles).ToLower(CultureInfo.CurrentCulture);
            string msiCacheDrive = this.GetDriveNameInternal(ETargetFolder.MsiCache).ToLower(CultureInfo.CurrentCulture);

            var freeSpaces = new Dictionary<string, long>();
            // Only fixed drives are counted. A drive whose free space cannot be read is logged and
            // left out of the dictionary.
            foreach (DorsavelDriveInfo drive in DorsavelDriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Fixed)
                {
                    try
                    {
                        freeSpaces.Add(drive.Name.ToLower(CultureInfo.CurrentCulture), drive.AvailableFreeSpace);
                        LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Drive name: {0} ,Available disk space: {1}", drive.Name, drive.AvailableFreeSpace));
                    }
                    catch (Exception exception)
                    {
                        LogWriter.WriteLogWarning(string.Format(CultureInfo.CurrentCulture, "There was an exception: {0}", exception.Message));
                    }
                }
            }

            // Targets on the same drive draw from one entry. Example: c:\ has 10000 free, common
            // files need 3000, program files 4000 and the MSI cache 2000, leaving 1000.
            if (freeSpaces.ContainsKey(commonFilesDrive))
            {
                freeSpaces[commonFilesDrive] -= commonFilesSize;
            }

            if (freeSpaces.ContainsKey(programFilesDrive))
            {
                freeSpaces[programFilesDrive] -= programFilesSize;
            }

            if (freeSpaces.ContainsKey(msiCacheDrive))
            {
                freeSpaces[msiCacheDrive] -= msiCacheSize;
            }

            foreach (KeyValuePair<string, long> freeSpace in freeSpaces)
            {
                // Zero counts as failure too. The first such drive is reported and the loop stops.
                if (freeSpace.Value <= 0)
                {
                    this.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Not enough space on drive {0}", freeSpace.Key);
                    this.Result = ECheckResult.Error;
                    return;
                }
            }
        }

        /// <summary>
        /// Method identifies the name of the drive (root) on which folder is located
        /// </summary>
        /// <param name="folder">folder type</param>
        /// <returns>drive name e.g. C:\</returns>
        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "Any type of exeption should be catched and logged.")]
        internal static string GetDriveName(ETargetFolder folder)
        {
            // The drive root of the folder, for example "C:\Program Files" gives
            // "C:\".
            switch (folder)
            {
                case ETargetFolder.CommonFiles:
                    return Path.GetPathRoot(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + Path.DirectorySeparatorChar));
                case ETargetFolder.ProgramFiles:
                    return Path.GetPathRoot(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + Path.DirectorySeparatorChar));
                case ETargetFolder.MsiCache:
                    // The MSI cache is the Installer folder under Windows. If that folder is a
                    // reparse point, the drive of its target is used instead.
                    var msiCachefolderLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Installer");
                    try
                    {
                        var symbolicLinkDirectoryInfo = new DirectoryInfo(msiCachefolderLocation);
                        if (symbolicLinkDirectoryInfo.Exists && symbolicLinkDirectoryInfo.Attributes.HasFlag(FileAttributes.ReparsePoint))
                        {
                            return GetSymbolicLinkTarget(symbolicLinkDirectoryInfo).Substring(0, 3);
                        }
                    }
                    catch
                    {
                        // No log
                    }

                    // Used when the folder is not a reparse point or when resolving its target
                    // fails; any exception there is silently ignored.
                    return Path.GetPathRoot(Path.GetFullPath(msiCachefolderLocation));
                default:
                    // Any other enum value throws.
                    throw new ArgumentOutOfRangeException("folder", folder, null);
            }
        }

        /// <summary>
        /// Method identifies the required size based on passed list of packages and target folder
        /// </summary>
        /// <param name="folder">folder for which space is needed</param>
        /// <param name="packages">list of packages(services)</param>
        /// <returns>required size in kb</returns>
        internal static long GetRequiredDiskSpace(ETargetFolder folder, List<IInstallerPackage> packages)
        {
            // Every package whose selection is anything other than Unselected is counted.
            long requiredSize = 0;
            var serviceMsiPackage = BootstrapperLogic.Instance.GetSetupPackage();
            foreach (IInstallerPackage installerPackage in packages.Where(installerPackage => installerPackage.UserSelection != ESelectionState.Unselected))
            {
                // 120351 : For installing service along with cache Msi those two contribute toward the file size.
                if (installerPackage.PType == EPackageType.Service && !installerPackage.IsInstalled && folder == ETargetFolder.ProgramFiles)
                {
                    // A service package adds its size and its cache size only toward program
                    // files, and only when not installed yet.
                    requiredSize += installerPackage.Size;

                    requiredSize += installerPackage.GenesisCacheSize;
                }
                else if (installerPackage.PType == EPackageType.InstallerPackage)
                {
                    // For the MSI cache only the cache helper counts (it returns true). For
                    // program files the helper adds the cache size and returns false, so feature
                    // sizes are added as well. Common files count feature sizes only.
                    if (!IncrementRequiredSizeForMsiCache(folder, installerPackage, serviceMsiPackage, ref requiredSize))
                    {
                        IncrementRequiredSizeForIpFeatures(folder, installerPackage, ref requiredSize);
                    }
                }
            }

            return requiredSize;
        }

        /// <summary>
        /// Method to increment the required size for MSI Cache
        /// </summary>
        /// <param name="folder">Folder type</param>
        /// <param name="installerPackage">Installer package</param>
        /// <param name="serviceMsiPackage">service package</param>
        /// <param name="requiredSize">required size to be updated</param>
        /// <returns>true if method updates the size else false</returns>
        private static bool IncrementRequiredSizeForMsiCache(ETargetFolder folder, IInstallerPackage installerPackage, IInstallerPackage serviceMsiPackage, ref long requiredSize)
        {
            switch (folder)
            {
                // 118590 : For Msi cache directory increment its size to file size
                case ETargetFolder.MsiCache:
                        // check whether the version is already in the AsInstalled cache or not
                        if (!installerPackage.IsInstalled)
                    {
                        // The cache size is needed only on a fresh install or a maintenance
                        // CHANGE. Other modes add nothing.
                        if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install ||
                            (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Maintenance && BootstrapperLogic.Instance.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify))
                        {
                            requiredSize += installerPackage.MsiCacheSize;
                        }
                    }

                    // True keeps feature sizes out of the MSI cache total.
                    return true;
                case ETargetFolder.ProgramFiles:
                    // check whether the version is already in the ProgrammFiles(x86)Co
                    if (!installerPackage.IsInstalled)
                    {
                        //// 118950 - Installer should consider this for the space calculation in Program files
                        requiredSize += installerPackage.GenesisCacheSize;
                        // Only the setup package adds its full size here; other packages are sized
                        // through their features.
                        if (installerPackage == serviceMsiPackage)
                        {
                            requiredSize += installerPackage.Size;
                        }
                    }

                    // False lets the caller still add feature sizes for program files.
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Method to increment Required size for IPFeatures
        /// </summary>
        /// <param name="folder">Folder type</param>
        /// <param name="installerPackage">Installer package</param>
        /// <param name="requiredSize">size to be updated</param>
        private static void IncrementRequiredSizeForIpFeatures(ETargetFolder folder, IInstallerPackage installerPackage, ref long requiredSize)
        {
            // Depth-first walk over the feature tree. Subfeatures are pushed only when their
            // parent is selected and not installed, so the whole subtree of a skipped feature is
            // skipped too.
            var featureStack = new Stack<IPackageFeature>(installerPackage.Features);
            while (featureStack.Count > 0)
            {
                var currentFeature = featureStack.Pop();

                // skip features for component Types other than Tools and Genesis services; Skip to calculate the selected feature twice
                if (currentFeature.UserSelection != ESelectionState.Unselected && !currentFeature.IsInstalled)
                {
                    // 119287 - for the component Tools and Genesis Services the program files space must be calculated
                    if (folder == ETargetFolder.ProgramFiles &&
                        (installerPackage.ComponentType == EComponentType.GenesisServices || installerPackage.ComponentType == EComponentType.Tools))
                    {
                        // Only the feature's own size is added; each subfeature adds its size when
                        // it is popped.
                        requiredSize += currentFeature.Size;
                    }

                    // 119287 - for the components other than Tools and Genesis Services the commonprogram files space must be calculated
                    else if (folder == ETargetFolder.CommonFiles &&
                             (installerPackage.ComponentType != EComponentType.GenesisServices && installerPackage.ComponentType != EComponentType.Tools))
                    {
                        requiredSize += currentFeature.Size;
                    }

                    foreach (var subFeature in currentFeature.SubFeatures)
                    {
                        featureStack.Push(subFeature);
                    }
                }
            }
        }

        /// <summary>
        /// converts the size from int64 to string, that also appends the size units
        /// </summary>
        /// <param name="size"><see cref="long"/> size</param>
        /// <returns>string output</returns>
        internal static string ConvertSizeToString(long size)
        {
            // Example: 1536 gives exponent 1, unit "K" and 1536/1024, printed as "1.50 KB" with
            // the current culture's decimal separator. Anything below 1024, negatives included, is
            // printed as plain bytes, for example "512 B".
            int factor = 1024;

            if (size < factor)
            {
                return size + " B";
            }

            int exponent = (int)(Math.Log(size) / Math.Log(factor));
            char unit = "KMGTPE"[exponent - 1];
            return string.Format(CultureInfo.CurrentCulture, "{0:F} {1}B", size / Math.Pow(factor, exponent), unit);
        }

        /// <summary>
        /// Overridable seams over the static methods; Execute reads only through these.
        /// </summary>
        internal virtual string GetDriveNameInternal(ETargetFolder folder)
        {
            return GetDriveName(folder);
        }

        internal virtual long GetRequiredDiskSpaceInternal(ETargetFolder folder, List<IInstallerPackage> packages)
        {
            return GetRequiredDiskSpace(folder, packages);
        }

        public static string GetSymbolicLinkTarget(FileSystemInfo symbolicLinkInfo)
        {
            // Access 0 with backup semantics opens the directory just to query its path, without
            // asking for read or write rights.
            using (var handle = NativeMethods.CreateFile(
                symbolicLinkInfo.FullName,
                /* [in]           DWORD */ 0,
                /* [in]           DWORD */ FileShare.Write,
                /* [in, optional] LPSECURITY_ATTRIBUTES */ IntPtr.Zero,
                /* [in]           DWORD */ CREATION_DISPOSITION_OPEN_EXISTING,
                /* [in]           DWORD */ FILE_FLAG_BACKUP_SEMANTICS,
                /* [in, optional] HANDLE */ IntPtr.Zero))
            {
                if (handle.IsInvalid)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                var path = new StringBuilder(512);
                NativeMethods.GetFinalPathNameByHandle(
                    handle,
                    path,
                    (uint)path.Capacity,
                    /* [in] DWORD */ 0);
                // GetFinalPathNameByHandle returns the target with a "\\?\" prefix. Stripping it,
                // for example "\\?\D:\Installer" becomes "D:\Installer", lets the caller take the
                // first three characters as the drive.
                if (path[0] == '\\' && path[1] == '\\' && path[2] == '?' && path[3] == '\\')
                {
                    return path.ToString().Substring(4);
                }

                return path.ToString();
            }
        }
    }
}
