using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using DORSAVEL.GENESIS.Logger;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Class that gathers all filesytem utilities for installation.
    /// </summary>
    public static class FileSystemUtilities
    {
        /// <summary>
        /// Copy recursive directory to specific location.
        /// </summary>
        /// <param name="source">Source directory.</param>
        /// <param name="target">Target directory.</param>
        /// <param name="overwrite">Overwrite existing files.</param>
        /// <param name="excludeFilesPattern">Files to be excluded.</param>
        public static void CopyDirectoryRecursive(string source, string target, bool overwrite, string excludeFilesPattern)
        {
            DirectoryInfo sourceInfo = new DirectoryInfo(source);
            DirectoryInfo targetInfo = new DirectoryInfo(target);

            // An empty list means no subdirectory is excluded.
            CopyDirectoryRecursive(sourceInfo, targetInfo, overwrite, excludeFilesPattern, new List<string>());
        }

        /// <summary>
        /// Copy recursive directory to specific location.
        /// </summary>
        /// <param name="source">Source directory.</param>
        /// <param name="target">Target directory.</param>
        /// <param name="overwrite">Overwrite existing files.</param>
        /// <param name="excludeFilesPattern">Files to be excluded.</param>
        /// <param name="excludeDirectoriesPattern">Directories to be excluded.</param>
        public static void CopyDirectoryRecursive(string source, string target, bool overwrite, string excludeFilesPattern, IList<string> excludeDirectoriesPattern)
        {
            var sourceInfo = new DirectoryInfo(source);
            var targetInfo = new DirectoryInfo(target);

            CopyDirectoryRecursive(sourceInfo, targetInfo, overwrite, excludeFilesPattern, excludeDirectoriesPattern);
        }

        /// <summary>
        /// Copy recursive directory to specific location.
        /// </summary>
        /// <param name="source">Source Directory.</param>
        /// <param name="target">Target Directory.</param>
        /// <param name="excludeFilesPattern">Files to be excluded.</param>
        public static void CopyDirectoryRecursive(DirectoryInfo source, DirectoryInfo target, string excludeFilesPattern)
        {
            // This overload always overwrites existing files.
            CopyDirectoryRecursive(source, target, true, excludeFilesPattern, new List<string>());
        }

        /// <summary>
        /// Copy single file from one place to another.
        /// </summary>
        /// <param name="sourceFilePath">String of Source file path.</param>
        /// <param name="destinationFilePath">String of Destination file path.</param>
        /// <param name="overwrite">Overwrite existing files.</param>
        public static void FileCopy(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            // By default the copy's read-only flag is cleared.
            FileCopy(sourceFilePath, destinationFilePath, overwrite, true);
        }

        /// <summary>
        /// Copy single file from one place to another.
        /// </summary>
        /// <param name="sourceFilePath">String of Source file path.</param>
        /// <param name="destinationFilePath">String of Destination file path.</param>
        /// <param name="overwrite">Overwrite existing files.</param>
        /// <param name="removeReadOnlyAttribute">Remove read only attribute.</param>
        public static void FileCopy(string sourceFilePath, string destinationFilePath, bool overwrite, bool removeReadOnlyAttribute)
        {
            // A missing source is only logged; the caller gets no exception.
            if (!File.Exists(sourceFilePath))
            {
                LogWriter.WriteLogWarning(string.Format(CultureInfo.InvariantCulture, " File '{0}' cannot be copied because it does not exist, exiting FileCopy.", sourceFilePath));
                return;
            }

            // Only identical path strings, ignoring case, count as the same file. A relative and a
            // full spelling of one path are not detected.
            if (sourceFilePath.Equals(destinationFilePath, System.StringComparison.OrdinalIgnoreCase))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.InvariantCulture, " File '{0}' not copied because source and destination are same, exiting FileCopy.", sourceFilePath));
                return;
            }

            // With overwrite false, an existing destination makes File.Copy throw IOException.
            File.Copy(sourceFilePath, destinationFilePath, overwrite);
            if (!removeReadOnlyAttribute)
            {
                return;
            }

            // File.Copy carries the source attributes over, so a read-only source would give a
            // read-only copy. Only ReadOnly is cleared, for example ReadOnly|Archive becomes
            // Archive.
            var attributes = File.GetAttributes(destinationFilePath);
            attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
            File.SetAttributes(destinationFilePath, attributes);
        }

        /// <summary>
        /// Delete directory with all containing files.
        /// </summary>
        /// <param name="path">Directory Path.</param>
        public static void ForceDeleteDirectoryRecursive(string path)
        {
            // A missing directory is only logged; the caller gets no exception.
            if (!Directory.Exists(path))
            {
                LogWriter.WriteLogWarning(string.Format(CultureInfo.InvariantCulture, " Directory '{0}' cannot be deleted because it does not exist, exiting Delete directory.", path));
                return;
            }

            // Directory.Delete fails on read-only files, so every file at every depth is reset
            // first. Only the root directory's own attributes are reset, not those of
            // subdirectories.
            foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }

            DirectoryInfo directory = new DirectoryInfo(path);
            directory.Attributes = FileAttributes.Normal;

            Directory.Delete(path, true);
        }

        /// <summary>
        /// Remove File Attributes.
        /// </summary>
        /// <param name="attributes">File attributes Source.</param>
        /// <param name="attributesToRemove">File attributes to remove.</param>
        /// <returns>File attributes.</returns>
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // For example, ReadOnly|Hidden with ReadOnly removed gives Hidden. Bits that are not
            // set are left as they are.
            return attributes & ~attributesToRemove;
        }

        /// <summary>
        /// Copy recursive directory to specific location.
        /// </summary>
        /// <param name="source">Source directory.</param>
        /// <param name="target">Target directory.</param>
        /// <param name="overwriteExistingFiles">Overwrite existing files.</param>
        /// <param name="excludeFilesPattern">Files to be excluded.</param>
        /// <param name="excludeDirectoriesPattern">Directories to be excluded.</param>
        private static void CopyDirectoryRecursive(DirectoryInfo source, DirectoryInfo target, bool overwriteExistingFiles, string excludeFilesPattern, IList<string> excludeDirectoriesPattern)
        {
            LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Copying Directory '{0}' to {1}", source, target));
            // These argument checks sit outside the try block, so at the top level they surface as
            // ArgumentException. Below the top level, the parent's catch wraps them in
            // IOException.
            if (source == null)
            {
                LogWriter.WriteLogError("source parameter to copy from cannot be null");
                throw new System.ArgumentNullException("source");
            }

            if (target == null)
            {
                LogWriter.WriteLogError("target parameter to copy to cannot be null");
                throw new System.ArgumentNullException("target");
            }

            if (Path.GetInvalidPathChars().Any(invalidPathChar => source.FullName.Contains(invalidPathChar.ToString()) || target.FullName.Contains(invalidPathChar.ToString())))
            {
                string errorMessage = string.Format(CultureInfo.CurrentCulture, "target({0}) or source ({1}) contain invalid char in path so copy not possible", target.Name, source.FullName);
                LogWriter.WriteLogError(errorMessage);
                throw new System.ArgumentException(errorMessage);
            }

            if (!Path.IsPathRooted(source.FullName) || !Path.IsPathRooted(target.FullName))
            {
                string errorMessage = string.Format(CultureInfo.CurrentCulture, "target({0}) or source ({1}) are not rooted, so no valid full path name", target.Name, source.FullName);
                LogWriter.WriteLogError(errorMessage);
                throw new System.ArgumentException(errorMessage);
            }

            try
            {
                if (!Directory.Exists(target.FullName))
                {
                    Directory.CreateDirectory(target.FullName);
                }

                // Copy each file into the new directory.
                FileInfo[] fileList = source.GetFiles();

                // excludeFilesPattern is a search pattern applied to the files directly in each
                // directory at every depth. Matched files are dropped by exact, case-sensitive
                // name. An empty pattern excludes nothing (Mono refuses it as a search pattern). A
                // null pattern throws, and the error ends up as an IOException.
                var excludeFileList = excludeFilesPattern.Length == 0 ? new FileInfo[0] : source.GetFiles(excludeFilesPattern);
                var sourceFiles = fileList.Select(fi => new { fi, includeFile = excludeFileList.All(excludeFile => !excludeFile.Name.Equals(fi.Name)) }).Where(a => a.includeFile).Select(a => a.fi);
                foreach (var fileInfo in sourceFiles.ToList())
                {
                    string destinationFilePath = Path.Combine(target.ToString(), fileInfo.Name);
                    // Without overwrite, existing destination files are skipped instead of causing
                    // CopyTo to throw.
                    if (overwriteExistingFiles || !File.Exists(destinationFilePath))
                    {
                        fileInfo.CopyTo(destinationFilePath, overwriteExistingFiles);
                    }
                }

                CopySubDirectoriesrecursive(source, target, overwriteExistingFiles, excludeFilesPattern, excludeDirectoriesPattern);
            }
            catch (System.Exception e)
            {
                // Every failure becomes a new IOException whose message holds the original
                // exception's text. The original is not attached as InnerException, and each
                // recursion level wraps the message again.
                string error = "Error copying Directory '" + source + "' to '" + target + "'" + e;
                LogWriter.WriteLogError(error);
                throw new IOException(error);
            }
        }

        /// <summary>
        /// Copy sub directories recursively.
        /// </summary>
        /// <param name="source">Source directory.</param>
        /// <param name="target">Target directory.</param>
        /// <param name="overwriteExistingFiles">Overwrite existing files.</param>
        /// <param name="excludeFilesPattern">Files to be excluded.</param>
        /// <param name="excludeDirectoriesPattern">Directories to be excluded.</param>
        private static void CopySubDirectoriesrecursive(DirectoryInfo source, DirectoryInfo target, bool overwriteExistingFiles, string excludeFilesPattern, IList<string> excludeDirectoriesPattern)
        {
            // Copy each subdirectory using recursion.
            DirectoryInfo[] sourceDirectories = source.GetDirectories();
            for (int i = 0; i < sourceDirectories.Length; i++)
            {
                var sourceDirInfo = sourceDirectories[i];
                // Directory exclusions are exact names compared ignoring case, not wildcards, and
                // apply at every depth. The list must not be null.
                if (excludeDirectoriesPattern.Any(directory => sourceDirInfo.Name.Equals(directory, System.StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // The target subdirectory is created before recursing, so it exists even if all
                // its files are excluded.
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(sourceDirInfo.Name);
                CopyDirectoryRecursive(sourceDirInfo, nextTargetSubDir, overwriteExistingFiles, excludeFilesPattern, excludeDirectoriesPattern);
            }
        }
    }
}
