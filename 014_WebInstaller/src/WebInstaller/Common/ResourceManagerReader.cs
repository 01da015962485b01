/*
 * Loads the resource map appended to an executable into one process-wide instance. Load parses the
 * file's trailer and map into a fresh reader and keeps it only when parsing succeeds; Resources
 * loads the entry assembly lazily on first use. Each map entry becomes an RS or RD reader that can
 * later extract its bytes from the same file.
 */
using System;
using System.IO;
using System.Reflection;

namespace WebInstaller.Common
{
    internal class ResourceManagerReader : ResourceManager, IResourceManagerReader        
    {
        /// <summary>
        /// The field is static, so every ResourceManagerReader instance returns the same loaded
        /// map.
        /// </summary>
        private static ResourceManagerReader resourceManager;

        public ResourceManager Resources
        {
            get {
                
                // When loading fails the field stays null, so each later read retries the load.
                if (resourceManager == null && Assembly.GetEntryAssembly() != null)
                    Load(Assembly.GetEntryAssembly().Location);

                return resourceManager;                
            }            
        }

        public void LoadGivenAssembly(string assemblyPath)
        {
            Load(assemblyPath);
        }

        private static void Load(string path)
        {
            resourceManager = new ResourceManagerReader();

            // For, Ex: If there is a problem in parsing ,due to issues, we won't be having assembly container
            if (!File.Exists(path) || !resourceManager.Initialize(path))
            {
                resourceManager = null;
            }

        }

        private bool Initialize(string containerAssembly)
        {
            using (var file  = new FileStream(containerAssembly, FileMode.Open, FileAccess.Read))
            {
                uint length = (uint)file.Length;
                try
                {
                    // A zero value means there is no signature block, and the 18-byte trailer ends
                    // the file.
                    int signatureOffset = GetSignatureOffset(file);
                    // The container assembly is the EXE itself
                    if (signatureOffset == 0)
                        file.Seek(0, SeekOrigin.End);
                    else
                    {
                        // Have the container assembly as dll, hence we have a signed offset
                        file.Seek(signatureOffset, SeekOrigin.Begin);
                        // Walks backward over zero bytes before the signature offset: each pass
                        // reads one byte and steps back two. If the last nonzero byte is at n, the
                        // loop leaves the position at n-1, and the seek of 3 moves it to n+2, just
                        // past the zero high byte of the tag's final UTF-16 char.
                        file.Seek(-1, SeekOrigin.Current); // SeekOrigin.Current might have some problem
                        byte[] ByteValue = new byte[1];
                        do
                        {
                            file.Read(ByteValue, 0, 1);
                            file.Seek(-2, SeekOrigin.Current);
                        } while (ByteValue[0] == 0);
                        file.Seek(3, SeekOrigin.Current);
                    }
                    // The trailer is 18 bytes: a UInt16 entry count, a UInt64 map offset and the
                    // 4-char UTF-16 tag.
                    file.Seek(-18, SeekOrigin.Current);
                    return IsResourceRead(file, containerAssembly);

                }
                finally
                {
                    file.Seek(length, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Returns false when the tag or the map header is wrong, and Load then discards the
        /// reader. An unknown entry type throws instead and propagates out of Load.
        /// </summary>
        private bool IsResourceRead(FileStream stream, string containerAssembly)
        {
            var noOfResources = RwHelper.ReadUInt16(stream);
            var resourceMapOffset = RwHelper.ReadUInt64(stream);
            var resourceFileType = RwHelper.ReadString(stream, 4);
            if (!resourceFileType.Equals("BSRM"))
                return false;
            stream.Seek((long) resourceMapOffset, SeekOrigin.Begin);
            var resourceMapHeader = RwHelper.ReadString(stream, 2);
            if (!resourceMapHeader.Equals("RM"))
                return false;

            for (var i = 0; i < noOfResources; i++)
            {
                var type = RwHelper.ReadString(stream, 2);
                ResourceReader resource = null;
                if (type.Equals("RS",StringComparison.CurrentCultureIgnoreCase))
                    resource = new ResourceStreamReader(containerAssembly);
                else if (type.Equals("RD", StringComparison.CurrentCultureIgnoreCase))
                    resource = new ResourceDescriptionReader(containerAssembly);
                else
                    throw new FormatException("Unknown resource type. Setup.exe seems to be corrupt.");

                resource.Read(stream);
                // Add throws on a duplicate Id. After each entry the stream skips Size bytes
                // before reading the next two-char type tag.
                resources.Add(resource.Id, resource);
                stream.Seek(resource.Size, SeekOrigin.Current);
            }
            return true;
        }                
    }
}
