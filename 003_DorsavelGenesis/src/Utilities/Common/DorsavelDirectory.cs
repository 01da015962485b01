/*
 * Static facade over System.IO.Directory whose calls all forward to one replaceable instance; a
 * subclass overrides the protected Implementation methods to change what happens, for example in
 * tests. The instance is created lazily on first use, and constructing any subclass makes it the
 * current instance.
 */
namespace Utilities.Common
{
    using System.IO;

    public class DorsavelDirectory
    {
        private static DorsavelDirectory _directory;

        protected DorsavelDirectory()
        {
            // Registration happens in the constructor, so the most recently constructed instance
            // wins, even without going through the Instance setter.
            _directory = this;
        }

        protected static DorsavelDirectory Instance
        {
            get
            {
                // Only built when nothing has been registered yet, so a subclass constructed
                // earlier is kept.
                if (_directory == null)
                {
                    _directory = new DorsavelDirectory();
                }

                return _directory;
            }

            // Assigning null makes the next access build a fresh default instance.
            set
            {
                _directory = value;
            }
        }

        protected virtual string[] GetFilesImplementation(string path)
        {
            return Directory.GetFiles(path);
        }

        protected virtual string[] GetFilesWithPatternImplementation(string path, string pattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, pattern, searchOption);
        }

        protected virtual string[] GetSubfoldersImplementation(string path)
        {
            return Directory.GetDirectories(path);
        }

        protected virtual void DeleteImplementation(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }

        protected virtual bool ExistsImplementation(string path)
        {
            return Directory.Exists(path);
        }

        protected virtual DirectoryInfo CreateDirectoryImplementation(string path)
        {
            return Directory.CreateDirectory(path);
        }

        protected virtual void CreateMoveImplementation(string sourceDirectoryName, string destinationDirectoryName)
        {
            Directory.Move(sourceDirectoryName, destinationDirectoryName);
        }

        public static string[] GetFiles(string path)
        {
            return Instance.GetFilesImplementation(path);
        }

        public static string[] GetFiles(string path, string pattern, SearchOption searchOption)
        {
            return Instance.GetFilesWithPatternImplementation(path, pattern, searchOption);
        }

        public static void Delete(string path)
        {
            // The single-argument overload deletes non-recursively, so with the default
            // implementation a directory that still has content makes Directory.Delete throw.
            Delete(path, false);
        }

        public static void Delete(string path, bool recursive)
        {
            Instance.DeleteImplementation(path, recursive);
        }

        public static bool Exists(string path)
        {
            return Instance.ExistsImplementation(path);
        }

        public static string[] GetSubfolders(string path)
        {
            return Instance.GetSubfoldersImplementation(path);
        }

        /// <summary>
        /// Internal unlike the other forwarders, so only this assembly can create directories
        /// through the facade.
        /// </summary>
        internal static DirectoryInfo CreateDirectory(string directoryName)
        {
            return Instance.CreateDirectoryImplementation(directoryName);
        }

        public static void Move(string sourceDirectoryName, string destinationDirectoryName)
        {
            Instance.CreateMoveImplementation(sourceDirectoryName, destinationDirectoryName);
        }
    }
}
