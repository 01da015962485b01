/*
 * Keeps container entries in a dictionary keyed by their Id and reads a 32-bit value from a PE
 * executable's headers; the reader uses that value to find the resource trailer.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WebInstaller.Common
{
    internal class ResourceManager
    {
        internal Dictionary<string, Resource> resources { get; private set; }

        internal IEnumerable<Resource> ResourceList
        {
            get { return resources.Values; }
        }

        /// <summary>
        /// An unknown id returns null instead of throwing.
        /// </summary>
        internal Resource this[string id]
        {
            get
            {
                if (resources.ContainsKey(id))
                    return resources[id];
                return null;
            }            
        }

        protected ResourceManager()
        {
            resources = new Dictionary<string, Resource>();
        }

        /// <summary>
        /// Follows the 4-byte header offset stored at byte 60, skips 24, 96 and 32 bytes past it,
        /// and reads the Int32 there. For example, an offset of 128 reads bytes 280 to 283, and the
        /// stream is left at byte 280.
        /// </summary>
        protected int GetSignatureOffset(FileStream file)
        {
            //Get the IMAGE_NT_HEADERS offset value.
            file.Seek(  60, SeekOrigin.Begin);
            byte[] lfaNew = new byte[4];
            file.Read(lfaNew, 0, 4);
            
            uint offset = BitConverter      .ToUInt32(lfaNew, 0);
            file       .Seek(    (int)offset, SeekOrigin.Begin);
            file       .Seek(24             , SeekOrigin.Current); //sizeof(IMAGE_FILE_HEADER)
            file       .Seek(96             , SeekOrigin.Current); //sizeof(IMAGE_OPTIONAL_HEADER) part 1.
            file       .Seek(32             , SeekOrigin.Current);
            long position = file.Position;
            byte[] checksum = new byte[4];
            file.Read(checksum, 0, 4);
            int signatureOffset = BitConverter.ToInt32(checksum, 0);
            file.Seek(position, SeekOrigin.Begin);
            return signatureOffset;
        }
    }
}
