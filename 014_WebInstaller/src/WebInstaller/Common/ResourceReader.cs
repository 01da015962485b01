/*
 * Base for container entries that copy their own bytes out of the container file. Read fills the
 * entry's fields from the map. ExtractResource later opens the container separately, copies Size
 * bytes from Offset and checks the SHA-512.
 */
using System;
using System.IO;
using Dorsavel.Genesis.BootstrapperCreator;

namespace WebInstaller.Common
{
    internal abstract class ResourceReader : Resource
    {
        internal string ContainerFile { get; private set; }

        protected ResourceReader(string containerFile)
        {
            ContainerFile = containerFile;
        }

        /// <summary>
        /// The field order must match the map as written: Id, RelativePath and SHA512 are
        /// null-terminated strings, Size takes 4 bytes and Offset takes 8.
        /// </summary>
        internal void Read(Stream container)
        {
            Id = RwHelper.ReadString(container);
            RelativePath = RwHelper.ReadString(container);
            Size = RwHelper.ReadUInt32(container);
            SHA512 = RwHelper.ReadString(container);
            Offset = RwHelper.ReadUInt64(container);
        }

        protected void ExtractResource(Stream outputStream)
        {
            using (var inputStream = new FileStream(ContainerFile, FileMode.Open, FileAccess.Read))
            {
                // get and initialize the stream
                inputStream.Seek((long)Offset, SeekOrigin.Begin);

                // Read file contents and copy to the output stream
                var resourceSize = Size;
                while (resourceSize > 0)
                {
                    // Copies in chunks of at most 100 KB; a 250000-byte entry is read as 102400,
                    // 102400 and 45200 bytes.
                    var size = resourceSize > RwHelper.MaxBufferSize ? RwHelper.MaxBufferSize : resourceSize;
                    var buffer = RwHelper.Read(inputStream, (int)size);
                    outputStream.Write(buffer, 0, (int)size);
                    resourceSize -= size;
                }
                
                // Validate checksum of opened file by using SHA
                var hash = SHA512ChecksumHelper.Calculate_SHA512_Checksum(outputStream);
                if (!hash .Equals(SHA512, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new IOException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "The file {0} is corrupted. Kindly contact the system administrator for further details.", RelativePath));
                }
            }
        }
    }
}
