/*
 * Computes a SHA-512 digest of a file or stream and returns it as uppercase hexadecimal text, two
 * digits per byte, so 128 characters for the 64-byte digest. The extractor compares these strings
 * against the hashes stored for container entries.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;

namespace Dorsavel.Genesis.BootstrapperCreator
{
    public static class SHA512ChecksumHelper
    {
        /// <summary>
        /// This method is used to calculate the hash.
        /// </summary>
        /// <param name="fileName">The file name for calculating the hash.</param>
        public static string CalculateSHA512(string fileName)
        {
            // This is a 512 KiB read buffer; a missing or locked file throws from the open below,
            // outside the catch.
            int bufferSize = 524288;
            using (Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize))
            {
                return Calculate_SHA512_Checksum(fileStream);
            }
        }

        /// <summary>
        /// This method is used to calculate the hash.
        /// </summary>
        public static string Calculate_SHA512_Checksum(Stream stream)
        {
            var invalidChecksum = string.Empty;
            try
            {
                using (var sha512 = SHA512.Create())
                {
                    // The hash always starts from the beginning, whatever the current position, so
                    // the stream must be seekable; readers call this right after writing.
                    stream.Seek(0, SeekOrigin.Begin);

                    var byteBuffer = sha512.ComputeHash(stream);

                    foreach (var byteValue in byteBuffer)
                    {
                        invalidChecksum += string.Format(CultureInfo.CurrentCulture, "{0:X2}", byteValue);
                    }

                    return invalidChecksum;
                }
            }
            catch (Exception)
            {
                // Any failure before the digest is formatted returns an empty string, which then
                // fails every hash comparison.
                return invalidChecksum;
            }
        }
    }
}
