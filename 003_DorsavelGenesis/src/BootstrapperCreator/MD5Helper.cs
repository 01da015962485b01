/*
 * Computes the MD5 digest of a file or a seekable stream as uppercase hex; the file overload opens
 * a shared, read-only stream and passes it on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;

namespace Dorsavel.Genesis.BootstrapperCreator
{
    public static class MD5Helper
    {
        public static string CalculateMD5(string fileName)
        {
            int bufferSize = 1024 * 512;//512kb
            // Errors opening the file are thrown here, outside the stream overload's catch.
            using (Stream inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize))
            {
                return CalculateMD5(inputStream);
            }
        }

        public static string CalculateMD5(Stream stream)
        {
            string result = string.Empty;
            try
            {
                using (MD5 md5 = MD5.Create())
                {
                    // Hashing starts from the beginning whatever the stream's current position.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    byte[] data = md5.ComputeHash(stream);

                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each byte becomes two uppercase digits, so 0x0A gives "0A" and the
                        // 16-byte digest gives 32 characters.
                        result += string.Format(CultureInfo.CurrentCulture, "{0:X2}", data[i]);
                    }
                    return result;
                }
            }
            catch (Exception)
            {
                // Failures, such as a stream that cannot seek, return an empty string.
                return result;
            }
        }
    }
}
