/*
 * Reads and writes the installation configuration as an AES-encrypted, XML-serialized
 * Configuration. Loading first runs schema validation through Validator, whose events feed the
 * warning and error counters, and deserializes only when no error was counted. Deserializing
 * decrypts the whole file into memory before XmlSerializer reads it. Saving serializes into
 * memory, rewinds, and encrypts into the target file with the internal key.
 */
namespace DORSAVEL.Genesis.BootstrapperXml
{
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Security.Cryptography;
  using System.Text;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using Dorsavel.Genesis.BootstrapperConfiguration;

  /// <summary>
  /// Loads, validates and saves the encrypted installation configuration file.
  /// </summary>
  public class InstallationConfigurationHandler
  {
    #region Constants and Fields

    /// <summary>
    /// Resource file for configuration file
    /// </summary>
    private const string ResourceFileFullName = "InstallationConfiguration.xsd";
    /// <summary>
    /// Encryption key
    /// </summary>
    internal const string edkey = "CHANGEME";
    /// <summary>
    /// Variables for the number of warnings and errors
    /// </summary>
    private uint countWarning;

    private uint countError;

    #endregion Constants and Fields

    #region Public Methods

    public Configuration LoadInstallationConfiguration(string xmlFilePath)
    {
      // Null is returned both for schema errors and for an exception raised during validation.
      if (!this.Validate(xmlFilePath))
      {
        return null;
      }

      return Deserialize(xmlFilePath);
    }

    #endregion Public Methods

    #region Static Methods

    public static Configuration Deserialize(string xmlFilePath)
    {
      Configuration returnvalue;
      using (var ms = Decrypt(xmlFilePath))
      {
        // Decrypt leaves the stream positioned after its last written byte, so without rewinding
        // the serializer would see no input.
        ms.Seek(0, SeekOrigin.Begin);
        XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
        returnvalue = (Configuration)serializer.Deserialize(ms);
      }
      return returnvalue;
    }

    public static void Save(Configuration bootstrapperConfiguration, string fileName)
    {
      MemoryStream memoryStream = new MemoryStream();

      XmlWriter xw = XmlWriter.Create(memoryStream);

      XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
      serializer.Serialize(xw, bootstrapperConfiguration);
      Save(memoryStream, fileName);
    }

    private static void Save(MemoryStream memoryStream, string fileName)
    {
      // Serialization leaves the position at the end, and Encrypt copies from the current position
      // onward, so without this reset nothing would be copied.
      memoryStream.Position = 0;
      Encrypt(memoryStream, fileName, edkey);
    }

    public static void Encrypt(Stream memoryStream, string outputFile, string encryptKey)
    {
      UnicodeEncoding encoding = new UnicodeEncoding();
      // UnicodeEncoding gives two bytes per character, and the same array serves as both key and
      // IV. AES needs a 16-byte IV, so only an eight-character key string works here: 8 characters
      // give 16 bytes, which is AES-128.
      byte[] key = encoding.GetBytes(encryptKey);
      try
      {
        // FileMode.Create overwrites an existing file. The CryptoStream is disposed first, which
        // writes the final padded block before the file closes.
        using (FileStream fsOuput = new FileStream(outputFile, FileMode.Create))
        {
          using (var rjm = new AesCryptoServiceProvider())
          {
            using (CryptoStream cs = new CryptoStream(fsOuput, rjm.CreateEncryptor(key, key), CryptoStreamMode.Write))
            {
              int data;
              while ((data = memoryStream.ReadByte()) != -1)
              {
                cs.WriteByte((byte)data);
              }
            }
          }
        }
      }
      catch
      {
        // Any failure, such as a bad key size or an unwritable path, surfaces as this IOException
        // without the original exception attached.
        throw new IOException("Encryption of InstallationConfiguration failed.");
      }
    }

    public static MemoryStream Decrypt(string inputFile)
    {
      UnicodeEncoding encoding = new UnicodeEncoding();
      byte[] key = encoding.GetBytes(edkey);
      var memoryStream = new MemoryStream();

      try
      {
        using (var fsInput = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
        {
          fsInput.Seek(0, SeekOrigin.Begin);

          using (var rjm = new AesCryptoServiceProvider())
          {
            using (CryptoStream cs = new CryptoStream(fsInput, rjm.CreateDecryptor(key, key), CryptoStreamMode.Read))
            {
              int data;
              // A wrong key or corrupt data raises a CryptographicException during these reads,
              // and the general catch below turns it into an IOException.
              while ((data = cs.ReadByte()) != -1)
              {
                memoryStream.WriteByte((byte)data);
              }
            }
          }
        }
      }
      catch (PathTooLongException)
      {
        // PathTooLongException passes through unchanged, while every other failure becomes the
        // generic IOException.
        throw;
      }
      catch
      {
        throw new IOException("Decryption of InstallationConfiguration failed.");
      }
      return memoryStream;
    }

    #endregion Static Methods

    #region Methods

    /// <summary>
    /// Validate file with xsd using the ValidationEventHandler
    /// </summary>
    /// <param name="fileName"> file name </param>
    /// <returns> returns <c> true </c> if file is valid </returns>
    [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "general exception types can be caught")]
    private bool Validate(string fileName)
    {
      // The counters are reset on every call so that earlier files do not affect the result.
      // Validator raises events into SettingsValidationEventHandler while the file is read.
      this.countWarning = 0;
      this.countError = 0;
      try
      {
        var validator = new Validator(this.GetType(), ResourceFileFullName, string.Empty, this.SettingsValidationEventHandler);

        validator.Validate(fileName);
        Summary();
        return this.countError == 0;
      }
      catch
      {
        // An exception escaping validation counts as an error, so the method returns false.
        this.countError++;
      }
      return false;
    }

    private static void Summary()
    {

    }

    private void SettingsValidationEventHandler(object sender, ValidationEventArgs e)
    {
      if (e.Severity == XmlSeverityType.Warning)
      {
        this.countWarning++;
      }
      else if (e.Severity == XmlSeverityType.Error)
      {
        this.countError++;
      }
    }

    #endregion Methods
  }
}
