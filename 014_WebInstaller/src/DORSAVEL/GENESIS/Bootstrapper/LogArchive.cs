using System;
using System.IO;
using System.IO.Packaging;
using System.Threading;
using System.Linq;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Renames the current log folder with a timestamp and zips older renamed folders into a BACKUP
    /// folder next to it; state is static and shared by all callers.
    /// </summary>
    public class LogArchive
    {
        #region Private Members

        /// <summary>
        /// zip file name to be archived.
        /// </summary>
        static string zipFileName = string.Empty;

        /// <summary>
        /// Log directory info
        /// </summary>        
        static DirectoryInfo logFilePathInfo = null;

        /// <summary>
        /// variable for storing log file path
        /// </summary>
        static string logFilePath = string.Empty;

        /// <summary>
        /// String to backup
        /// </summary>
        private const string BACKUP = "BACKUP";

        /// <summary>
        /// Stream buffer size
        /// </summary>
        private const long BUFFER_SIZE = 5000;

        #endregion Private Members 
 
        #region Constructor

        protected LogArchive()
        { 
        }

        #endregion Constructor

        #region Proprties
        /// <summary>
        /// Setting a new path also replaces logFilePathInfo; setting the same path again, ignoring
        /// case, changes nothing.
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                return logFilePath;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Log File Path cannot be null or empty.");
                }
                if (string.Equals(logFilePath, value, StringComparison.OrdinalIgnoreCase))
                    return;
                
                logFilePath = value;

                logFilePathInfo = new System.IO.DirectoryInfo(logFilePath);
            }
        }
        #endregion Proprties

       
        #region Public Methods

        /// <summary>
        /// This function archives asynchronously the log files in the specified directory.
        /// </summary>
        /// <param name="archiveFolders">Archive folders .</param>
        public static void ArchiveOldLogFilesAsync(string[] archiveFolders)
        {
            try
            {
                // Runs on a separate thread so the caller is not blocked; failures there are only
                // written to debug output.
                Thread archiveThread = new Thread(ArchiveLogFiles);
                archiveThread.Start(archiveFolders);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Function to archive log files
        /// </summary>
        /// <param name="logPath">path where the zip folder containg log files has to be created.</param>
        private static void ArchieveLogFilesThreadEntryPoint(object logPath)
        {
            try
            {
                ArchiveLogFiles(logPath as string);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Archives the log files located in the archiveFolders array.
        /// </summary>
        /// <param name="path">it is of type object.Invokig this method from thread requires an object parameter.</param>
        private static void ArchiveLogFiles(object path)
        {
            try
            {
                string[] archiveFolders = path as string[];
                foreach (string archiveFolder in archiveFolders)
                {
                    ArchiveLogFiles(archiveFolder);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Archives the log files.
        /// </summary>
        /// <param name="logPath">The path where the archived files should be generated.</param>       
        public static string ArchiveLogFiles(string logPath)
        {
            if (string.IsNullOrEmpty(logPath))
                return string.Empty;

            if (!Directory.Exists(logPath))
                return string.Empty;

            // AddFileToZip takes the backup directory from the full log path passed to it.
            
            // get files in the directory                      
            string[] filesToAdd = System.IO.Directory.GetFiles(logPath, "*.*", System.IO.SearchOption.AllDirectories);

            string zipFilePath = string.Empty;

            try
            {
                // zip the files
                if (filesToAdd.Length > 0)
                {
                    zipFilePath = AddFileToZip(filesToAdd, logPath);
                    
                    // Deleting Log directory after zipping it.
                    try
                    {
                        if (Directory.Exists(logPath))
                        {
                            // Deleted only after every file was written into the zip, so logs are
                            // never lost when zipping fails.
                            Directory.Delete(logPath, true);
                        }
                    }
                    catch (Exception)
                    {
                        // Do nothing, if log files are not deleted, don't cause inconvenience.
                    }
                }
            }
            catch
            {
                // zip file is corrupted; only a newly created archive is removed
                if (File.Exists(zipFileName))
                    File.Delete(zipFileName);
                
                // rethrow the exception
                throw;
            }

            return zipFilePath;
        }

        /// <summary>
        /// Creates the zip by adding the files into it.
        /// </summary>
        /// <param name="filesToAdd">The files to add.</param>
        /// <param name="setupFolderPath">Full path of the setup log folder.</param>   
        /// <returns>Zip file path</returns>
        private static string AddFileToZip(string[] filesToAdd, String setupFolderPath )
        {
            zipFileName = string.Empty;
            bool isNewArchive = false;
            try
            {                
                // Throws for a root directory, since Parent is null there; the catch below turns
                // that into an ArgumentException.
                String archievedLogPath = new DirectoryInfo(setupFolderPath).Parent.FullName;
                if (!string.IsNullOrEmpty(archievedLogPath))
                {
                    archievedLogPath = Path.Combine(archievedLogPath, BACKUP);
                    if (!Directory.Exists(archievedLogPath))
                    {
                        Directory.CreateDirectory(archievedLogPath);
                    }
                    // For example "Logs.20240101_101010" becomes
                    // BACKUP\BACKUP_Logs.20240101_101010.zip.
                    zipFileName = Path.Combine(archievedLogPath, "BACKUP_" + Path.GetFileName(setupFolderPath) + ".zip");
                    isNewArchive = !File.Exists(zipFileName);
                }
                else
                {
                    throw new ArgumentException(string.Format("Can't get root directory for {0}", archievedLogPath));
                }
                
                // OpenOrCreate adds to an existing archive of the same name instead of replacing
                // it.
                using (Package zip = Package.Open(zipFileName, FileMode.OpenOrCreate))
                {
                    foreach (string file in filesToAdd)
                    {
                        // Parts are keyed by the path relative to the log folder; spaces become
                        // underscores because part URIs may not contain raw spaces.
                        string relativePath = Path.GetFullPath(file).Substring(Path.GetFullPath(setupFolderPath).Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        Uri partUri = PackUriHelper.CreatePartUri(new Uri("/" + relativePath.Replace('\\', '/').Replace(" ", "_"), UriKind.Relative));
                        if (zip.PartExists(partUri))
                        {
                            // A part with the same name is replaced, so the newer file wins.
                            zip.DeletePart(partUri);
                        }
                        
                        // The PackagePart resides in zip object till zip object exists
                        PackagePart packagePart = zip.CreatePart(partUri, string.Empty, CompressionOption.Maximum);

                        using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                        {
                            // the data stream from resource ( zipped ) will be written here.
                            using (Stream returnStream = packagePart.GetStream())
                            {
                                CopyStream(fileStream, returnStream);
                            }
                        }

                    }
                }
                return zipFileName;
            }
            catch (Exception ex)
            {
                if (!isNewArchive)
                {
                    zipFileName = string.Empty;
                }

                System.Diagnostics.Debug.WriteLine(ex.Message);
                throw new ArgumentException(string.Format("Can't add files into archive {0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Copies read stream to output stream
        /// </summary>
        /// <param name="inputStream">Input file stream</param>
        /// <param name="outputStream">Output stream</param>
        private static void CopyStream(FileStream inputStream, Stream outputStream)
        {
            // The buffer is at least as large as the whole file, so most files are copied in one
            // read.
            byte[] buffer = new byte[inputStream.Length > BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE];
            long totalBytesCopied = 0;
            int bytesRead;            
            
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
                
                totalBytesCopied += bytesRead;
            }          
        }

        /// <summary>
        /// Renames the log folder with time stamp.
        /// </summary>
        public static void RenameLogFolder()
        {
            try
            {
                // Throws NullReferenceException before LogFilePath is set; the catch swallows it,
                // so nothing is renamed.
                if (logFilePathInfo.Exists && logFilePathInfo.EnumerateFiles().Any())
                {
                    // For example folder "Logs" becomes "Logs.20240101_101010", which the
                    // "Logs*_*" pattern in GetAllLogFoldersAndArchive picks up.
                    string destDirectoryName = Path.GetFileName(LogFilePath) + "." + System.DateTime.Now.ToString("yyyyMMdd") + "_" + System.DateTime.Now.ToString("HHmmss");
                    String destPath = Path.Combine(logFilePathInfo.Parent.FullName, destDirectoryName);

                    Directory.Move(LogFilePath, destPath);
                }               
            }
            catch (Exception)
            {                
                // folder rename failed, can't do anything about it
            }
        }

        /// <summary>
        /// Gets all the log folders and archives the older log files 
        /// </summary>
        public static void GetAllLogFoldersAndArchive()
        {
            try
            {
                if (!logFilePathInfo.Exists)
                return;
       
                // Matches the renamed folders beside the current log folder; the current "Logs"
                // folder has no underscore and is not matched.
                string[] archiveFoldersToZip = Directory.GetDirectories(logFilePathInfo.Parent.FullName, "Logs*_*");
                // archive all previous logs folders
                if (archiveFoldersToZip.Length > 0)
                {
                    ArchiveOldLogFilesAsync(archiveFoldersToZip);
                }
            }
            catch (Exception)
            { 
                // job failed, can't do anything about it, not critical
            }
        }

        /// <summary>
        /// Moves all files from source folder to destination
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        public static void MoveFiles(string source, string destination)
        {
            // Files that fail to move stay behind, and then the non-recursive delete fails and is
            // ignored.
            if (string.IsNullOrEmpty(source) ||
                string.IsNullOrEmpty(destination) || 
                !Directory.Exists(source))
                return;
            
            try
            {
                foreach (string filePath in Directory.GetFiles(source))
                {
                    try
                    {
                        File.Move(filePath, System.IO.Path.Combine(destination, Path.GetFileName(filePath)));
                    }
                    catch (Exception)
                    {
                        // if can't move, then no issues
                    }                    
                }
                System.IO.Directory.Delete(source); 
            }
            catch (Exception)
            {
                // if can't move no issues
            }
            
        }

        #endregion Public Methods
    }
}
