/*
 * Extracts an RS entry into memory and returns its hash-checked bytes as an array.
 */
using System.IO;

namespace WebInstaller.Common
{
    internal class ResourceStreamReader : ResourceReader
    {
        internal ResourceStreamReader(string containerFile) :  base (containerFile)
        {
            ResourceTypeMask = "RS";
        }

        /// <summary>
        /// Extracts the resource and returns the bit pattern.
        /// </summary>
        /// <returns></returns>
        internal virtual byte[] ExtractResource()
        {
            byte[] data = null;

            using (var memStream = new MemoryStream())
            {
                ExtractResource(memStream);
                data = new byte[(int)memStream.Length];
                // Extraction and hashing leave the position at the end, so the stream is rewound
                // before copying out.
                memStream.Seek(0, SeekOrigin.Begin);
                memStream.Read(data, 0, (int) memStream.Length);
            }

            return data;
        }
    }
}
