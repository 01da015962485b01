namespace Utilities.Common
{
    using System.IO;

    /// <summary>
    /// Class to abstract the <see cref="File"/>
    /// </summary>
    public class DorsavelFile
    {
        /// <summary>
        /// Unlike DorsavelDirectory, constructing an instance does not register it. A replacement
        /// takes effect only when it is assigned to Instance from a subclass.
        /// </summary>
        private static DorsavelFile _files;

        protected static DorsavelFile Instance
        {
            get
            {
                // The default instance is created on first use when none has been assigned.
                if (_files == null)
                {
                    _files = new DorsavelFile();
                }

                return _files;
            }

            set
            {
                _files = value;
            }
        }

        protected virtual bool ExistsImplementation(string fileName)
        {
            return File.Exists(fileName);
        }

        protected virtual void DeleteImplementation(string fileName)
        {
            File.Delete(fileName);
        }

        protected virtual void MoveImplementation(string sourceFilePath, string destinationFilePath)
        {
            // File.Move throws if the destination already exists.
            File.Move(sourceFilePath, destinationFilePath);
        }

        protected virtual void CopyImplementation(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            File.Copy(sourceFilePath, destinationFilePath, overwrite);
        }

        /// <summary>
        /// Method to check file exists or not
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>true if file exists</returns>
        public static bool Exists(string fileName)
        {
            return Instance.ExistsImplementation(fileName);
        }

        /// <summary>
        /// Method to delete a file
        /// </summary>
        /// <param name="fileName">File name</param>
        public static void Delete(string fileName)
        {
            Instance.DeleteImplementation(fileName);
        }

        /// <summary>
        /// Method to move a file to new location
        /// </summary>
        /// <param name="sourceFilePath">full name of source location</param>
        /// <param name="destinationFilePath">full name of destination location</param>
        public static void Move(string sourceFilePath, string destinationFilePath)
        {
            Instance.MoveImplementation(sourceFilePath, destinationFilePath);
        }

        /// <summary>
        /// Method to copy a file
        /// </summary>
        /// <param name="sourceFilePath">full name of source location</param>
        /// <param name="destinationFilePath">full name of destination location</param>
        public static void Copy(string sourceFilePath, string destinationFilePath)
        {
            // Without overwrite, the copy throws if the destination exists.
            Copy(sourceFilePath, destinationFilePath, false);
        }

        /// <summary>
        /// Method to copy a new file
        /// </summary>
        /// <param name="sourceFilePath">full name of source location</param>
        /// <param name="destinationFilePath">full name of destination location</param>
        /// <param name="overwrite">true if the destination file can be overwritten; otherwise, false</param>
        public static void Copy(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            Instance.CopyImplementation(sourceFilePath, destinationFilePath, overwrite);
        }
    }
}
