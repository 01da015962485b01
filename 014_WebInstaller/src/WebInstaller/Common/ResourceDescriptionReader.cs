using System.IO;

namespace WebInstaller.Common
{
    /// <summary>
    /// Packed entry written to a file on disk under its RelativePath.
    /// </summary>
    internal class ResourceDescriptionReader : ResourceReader
    {
        internal ResourceDescriptionReader(string containerFile) :  base (containerFile)
        {
            ResourceTypeMask = "RD";
        }

        /// <summary>
        /// Extract the resource file to the output asked by the caller.
        /// </summary>
        internal void ExtractResource(string fileName)
        {
            // Get the directory
            var outputDirectory = Path.GetDirectoryName(fileName);
            
            // Check if the directory exists
            if (!Directory.Exists(outputDirectory))
            {
                // Create directory if doesn't exist
                Directory.CreateDirectory(outputDirectory);
            }
            // Removed first so FileMode.Create never keeps bits of a locked or read-only older
            // file around.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            // Create the file with read+write permission
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                // Get the resource
                ExtractResource(fs);
            }            
        }
    }
}
