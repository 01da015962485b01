/*
 * Rotates and archives setup log folders. RenameLogFolder moves the current log folder aside under
 * a timestamped name. GetAllLogFoldersAndArchive then zips each sibling folder matching Logs*_* on
 * a background thread and deletes each folder once its files are stored. LogFilePath must be set
 * before these two; otherwise the folder info is null and they silently do nothing.
 * RenameLogFolder, GetAllLogFoldersAndArchive, MoveFiles and ArchiveOldLogFilesAsync swallow every
 * exception, while ArchiveLogFiles(string) deletes a new partial archive and rethrows.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Zips log folders into a BACKUP folder beside them. All state is static, so RenameLogFolder
    /// and GetAllLogFoldersAndArchive work on the path last set through LogFilePath.
    /// </summary>
    public class LogArchive
    {
        protected LogArchive() { }
        /// <summary>
        /// AddFileToZip sets this to the archive path and clears it when adding to an existing
        /// archive fails, which tells ArchiveLogFiles' cleanup which file it may delete.
        /// </summary>
        static string zipFileName = string.Empty;
        static System.IO.DirectoryInfo logFilePathInfo = null;
        static string logFilePath = string.Empty;

        private const string BACKUP = "BACKUP";
        /// <summary>
        /// Minimum copy buffer of 5000 bytes; CopyStream uses the whole file length instead when
        /// that is larger.
        /// </summary>
        private const long BUFFER_SIZE = (5 * 1000);

        public static string LogFilePath
        {
            get
            {
                return logFilePath;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Log File Path cannot be null or empty.");
                }
                // Setting the same path again, ignoring case, keeps the existing DirectoryInfo,
                // whose Exists value can be cached from an earlier read.
                if (!string.Equals(logFilePath, value, StringComparison.OrdinalIgnoreCase))
                {
                    logFilePath = value;
                    logFilePathInfo = new DirectoryInfo(logFilePath);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static void ArchiveOldLogFilesAsync(string[] archiveFolders)
        {
            // Starts one thread for the whole array and returns at once. A new Thread is a
            // foreground thread by default, so the process stays alive until archiving ends.
            try
            {
                Thread thread = new Thread(new ParameterizedThreadStart(ArchiveLogFiles));
                thread.Start(archiveFolders);
            }
            catch (Exception) { }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not used at the moment, but can be used later.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static void ArchieveLogFilesThreadEntryPoint(object logPath)
        {
            try
            {
                _ = ArchiveLogFiles(logPath as string);
            }
            catch { }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static void ArchiveLogFiles(object path)
        {
            // Anything other than a string array makes the cast null, and the resulting exception
            // is swallowed. A folder that throws also stops all folders after it.
            try
            {
                foreach (string logPath in path as string[])
                {
                    _ = ArchiveLogFiles(logPath);
                }
            }
            catch (Exception) { }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static string ArchiveLogFiles(string logPath)
        {
            // Returns an empty string for a null, empty or missing path, and when the folder holds
            // no files in any subfolder; such an empty folder is left in place.
            if (string.IsNullOrEmpty(logPath))
            {
                return string.Empty;
            }
            if (!Directory.Exists(logPath))
            {
                return string.Empty;
            }
            // AddFileToZip takes the backup directory from the full log path passed to it.
            string[] fileNames = Directory.GetFiles(logPath, "*.*", SearchOption.AllDirectories);
            string zipBackupPath = string.Empty;

            try
            {
                if (fileNames.Length > 0)
                {
                    zipBackupPath = AddFileToZip(fileNames, logPath);
                    try
                    {
                        // Delete content of Log Folder
                        if (Directory.Exists(logPath))
                        {
                            // The folder is deleted only after every file was written to the
                            // archive. If the delete fails, the files stay both archived and on
                            // disk.
                            Directory.Delete(logPath, true);
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch
            {
                // Removes a newly created, partially written archive named by AddFileToZip, then
                // rethrows.
                if (File.Exists(zipFileName))
                {
                    File.Delete(zipFileName);
                }
                throw;
            }
            return zipBackupPath;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static string AddFileToZip(string[] filesToAdd, string setupFolderPath)
        {
            zipFileName = string.Empty;
            bool isNewArchive = false;
            try
            {
                // For a root path Parent is null, so this throws and is reported through the catch
                // below.
                string baseDir = new DirectoryInfo(setupFolderPath).Parent.FullName;
                if (!string.IsNullOrEmpty(baseDir))
                {
                    baseDir = Path.Combine(baseDir, BACKUP);
                    if (!Directory.Exists(baseDir))
                    {
                        _ = Directory.CreateDirectory(baseDir);
                    }
                    // For a folder ...\Setup\Logs_old the archive is
                    // ...\Setup\BACKUP\BACKUP_Logs_old.zip.
                    zipFileName = Path.Combine(baseDir, "BACKUP_" + Path.GetFileName(setupFolderPath) + ".zip");
                    isNewArchive = !File.Exists(zipFileName);
                }
                else
                {
                    throw new ArgumentException(string.Format("Can't get root directory for {0}", baseDir));
                }

                // OpenOrCreate adds to an archive that already exists, so folders with the same
                // name merge into one zip.
                using (Package zip = Package.Open(zipFileName, FileMode.OpenOrCreate))
                {
                    foreach (string strFilename in filesToAdd)
                    {
                        // Parts are keyed by the path relative to the log folder, with spaces made
                        // underscores: "setup log.txt" becomes /setup_log.txt and "sub\a.txt"
                        // becomes /sub/a.txt.
                        string relativeName = Path.GetFullPath(strFilename).Substring(Path.GetFullPath(setupFolderPath).Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        Uri uri = PackUriHelper.CreatePartUri(new Uri(string.Format("/{0}", relativeName.Replace('\\', '/').Replace(" ", "_")), UriKind.Relative));
                        // An existing part with the same name is replaced, so the file written
                        // last wins.
                        if (zip.PartExists(uri))
                        {
                            zip.DeletePart(uri);
                        }

                        PackagePart packagePart = zip.CreatePart(uri, string.Empty, CompressionOption.Maximum);
                        using (FileStream fileStream = new FileStream(strFilename, FileMode.Open, FileAccess.Read))
                        {
                            using (Stream dest = packagePart.GetStream())
                            {
                                CopyStream(fileStream, dest);
                            }
                        }
                    }
                }
                return zipFileName;
            }
            catch (Exception ex)
            {
                // For an existing archive the name is cleared, so the caller's cleanup leaves that
                // archive on disk; a new archive keeps its name and is deleted there.
                if (!isNewArchive)
                {
                    zipFileName = string.Empty;
                }
                throw new ArgumentException(string.Format("Can't add files into archive {0}", ex));
            }
        }

        /// <summary>
        /// This function copies content from input stream to output stream
        /// </summary>
        private static void CopyStream(FileStream inputStream, Stream outputStream)
        {
            // A file larger than 5000 bytes gets a buffer of its full length and is usually copied
            // in a single read.
            byte[] buffer = new byte[inputStream.Length > BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE];
            int bytesRead;
            long totalBytes = 0;
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
                totalBytes += bytesRead;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static void RenameLogFolder()
        {
            try
            {
                // Acts only when the folder exists and holds at least one file directly inside it;
                // files that sit only in subfolders do not count.
                if (logFilePathInfo.Exists && logFilePathInfo.EnumerateFiles().Any())
                {
                    // A folder renamed at 14:05:09 gets the date, an underscore and 140509
                    // appended after a dot, in the same parent folder.
                    string oldDirectory = Path.GetFileName(LogFilePath) + '.' + DateTime.Now.ToString("yyyyMMdd") + '_'
                        + DateTime.Now.ToString("HHmmss");
                    string time = Path.Combine(logFilePathInfo.Parent.FullName, oldDirectory);
                    Directory.Move(LogFilePath, time);
                }
            }
            catch (Exception) { }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static void GetAllLogFoldersAndArchive()
        {
            try
            {
                if (!logFilePathInfo.Exists)
                {
                    return;
                }

                // Searches the parent of the log folder for siblings whose names start with Logs
                // and contain an underscore after that.
                string[] archiveFolders = Directory.GetDirectories(logFilePathInfo.Parent.FullName, "Logs*_*");
                if (archiveFolders.Length > 0)
                {
                    ArchiveOldLogFilesAsync(archiveFolders);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This function moves the files from the source directory to the destination directory
        /// and deletes the source directory afterwards.
        /// </summary>
        /// <param name="source">source directory</param>
        /// <param name="destination">destination directory</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static void MoveFiles(string source, string destination)
        {
            // Moves only top-level files into an existing destination. A file that cannot be
            // moved, for example because the name is already taken at the destination, stays
            // behind. The final non-recursive Delete then fails on the non-empty folder, and that
            // failure is ignored.
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(destination) || !Directory.Exists(source))
            {
                return;
            }
            try
            {
                string[] filesToBeMoved = Directory.GetFiles(source);
                foreach (string file in filesToBeMoved)
                {
                    try
                    {
                        File.Move(file, Path.Combine(destination, Path.GetFileName(file)));
                    }
                    catch (Exception){}
                }
                // Delete empty source directory
                Directory.Delete(source);
            }
            catch (Exception) { }
        }
    }
}
