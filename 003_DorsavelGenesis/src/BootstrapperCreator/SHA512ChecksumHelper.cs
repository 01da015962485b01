namespace Dorsavel.Genesis.BootstrapperCreator
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.Security.Cryptography;

  public static class SHA512ChecksumHelper
  {
    #region Public Methods

    /// <summary>
    /// Create an SHA512 checksum for the given file
    /// </summary>
    /// <param name="fileName"> name of the file </param>
    public static string CalculateSHA512(string fileName)
    {
      // 512 KiB (524288 bytes) read buffer. FileShare.Read lets other readers keep the file open
      // while it is hashed.
      int bufferSize = 1024 * 512; // 0.5 MB
      using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize))
      {
        return Calculate_SHA512_Checksum(stream);
      }
    } //CalculateSHA512

    /// <summary>
    /// Create an SHA512 checksum for the given data
    /// </summary>
    /// <param name="stream"> data stream to calculate </param>
    /// <returns> calculated checksum </returns>
    public static string Calculate_SHA512_Checksum(Stream stream)
    {
      // Any failure, such as a stream that cannot seek, is caught below and yields this empty
      // string instead of an exception.
      string checkSum = string.Empty;
      try
      {
        using (SHA512 md5Instance = SHA512.Create())
        {
          // go to begin of the stream
          stream.Seek(0, SeekOrigin.Begin);          

          byte[] hash = md5Instance.ComputeHash(stream);

          foreach (byte currentByte in hash)
          {
            // Each byte becomes two uppercase hex digits (0x0A gives "0A"), so a 64-byte SHA512
            // hash gives a 128-character string.
            checkSum += string.Format(CultureInfo.CurrentCulture, "{0:X2}", currentByte);
          }
          return checkSum;
        } //using
      }
      catch (Exception)
      {
        return checkSum;
      } //catch
    } //Calculate_SHA512_Checksum

    #endregion Public Methods
  }
} //namespace Dorsavel.Genesis.BootstrapperCreator
