#region Using Directives

using System;
using System.Globalization;
using System.Security.Cryptography;
using System.IO;

#endregion

namespace Dorsavel.Genesis.BootstrapperCreator
{
    /// <summary>
    /// Provides functions helping with the Message Digest functionality (MD5)
    /// on a file or stream.
    /// </summary>
    public static class MD5Helper
    {
        #region Public methods

        /// <summary>
        /// Calculates the MD5 of a file.
        /// </summary>
        /// <param name="fileName">The name of the file from which to calculate the MD5.</param>
        /// <returns>The MD5 of the file as a hexadecimal string.</returns>
        public static string CalculateMD5(string fileName)
        {
            int bufferSize = 1024 * 512; // read in chunks of 512KB
            // FileShare.Read lets other readers open the file while it is hashed.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize))
            {
                return CalculateMD5(stream);
            }
        }

        /// <summary>
        /// Calculates the MD5 hash from the given stream.
        /// </summary>
        /// <param name="stream">The stream to calculate the MD5 from.</param>
        /// <returns>The MD5 as a hexadecimal string.</returns>
        public static string CalculateMD5(Stream stream)
        {
            string hash = string.Empty;
            try
            {
                using (MD5 md5 = MD5.Create())
                {
                    // Rewinds first so the whole stream is hashed even if it was read before; a
                    // non-seekable stream throws here and yields an empty string.
                    stream.Seek(0, SeekOrigin.Begin);

                    byte[] hashBytes = md5.ComputeHash(stream);

                    foreach (byte b in hashBytes)
                    {
                        // Two uppercase hex digits per byte, so the 16-byte digest gives a
                        // 32-character string.
                        hash += string.Format(CultureInfo.CurrentCulture, "{0:X2}", b);
                    }

                    return hash;
                }
            }
            catch (Exception)
            {
                // Any failure while seeking or hashing lands here, so callers get the partial hex
                // string built so far, which is empty if the failure came before the loop; an
                // empty result cannot be told from a missing value.
                return hash;
            }
        }

        #endregion
    }
}
