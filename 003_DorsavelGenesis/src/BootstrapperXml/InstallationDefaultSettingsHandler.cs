namespace DORSAVEL.Genesis.BootstrapperXml
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using Dorsavel.Genesis.BootstrapperDefaultSettings;
  /// <summary>
  /// Class that assists loading and validating an installation default settings file.
  /// </summary>
  public class InstallationDefaultSettingsHandler
  {
    #region Constants and Fields

    /// <summary>
    /// Resource file for configuration file
    /// </summary>
    private const string ResourceFileFullName = "InstallationDefaultSettings.xsd";

    /// <summary>
    /// Variables for the number of warnings and errors
    /// </summary>
    private uint countWarning;

    private uint countError;

    #endregion Constants and Fields

    #region Public Methods

    /// <summary>
    /// Unlike the installation configuration, this file is plain XML and is read without
    /// decryption.
    /// </summary>
    public DefaultSettings LoadInstallationConfiguration(string xmlFilePath)
    {
      if (!this.Validate(xmlFilePath))
      {
        return null;
      }

      return Deserialize(xmlFilePath);
    }

    #endregion Public Methods

    #region Static Methods

    public static DefaultSettings Deserialize(string xmlFilePath)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(DefaultSettings));
      FileStream fs = new FileStream(xmlFilePath, FileMode.Open, FileAccess.Read);
      DefaultSettings returnvalue = (DefaultSettings)serializer.Deserialize(fs);
      fs.Close();
      return returnvalue;
    }

    public static void Save(DefaultSettings bootstrapperConfiguration, string fileName)
    {
      MemoryStream memoryStream = new MemoryStream();

      XmlWriter xw = XmlWriter.Create(memoryStream);

      // The serializer is built from the runtime type, so a derived instance is written with its
      // own members. A null argument throws here.
      XmlSerializer serializer = new XmlSerializer(bootstrapperConfiguration.GetType());
      serializer.Serialize(xw, bootstrapperConfiguration);
      Save(memoryStream, fileName);
    }

    private static void Save(MemoryStream memoryStream, string fileName)
    {
      XmlDocument xmldoc = new XmlDocument();

      memoryStream.Position = 0;
      // Round-tripping through XmlDocument re-saves the XML with the indented layout from
      // HandlerXmlWriterSettings.
      xmldoc.Load(XmlReader.Create(memoryStream));

      using (var xmlWriter = CreateXmlWriter(fileName))
      {
        xmldoc.Save(xmlWriter);
      }
    }

    /// <summary>
    /// Creates the XmlWriter object used to save information.
    /// </summary>
    /// <returns>XmlWriter for saving information.</returns>
    private static XmlWriter CreateXmlWriter(string fileName)
    {
      if (fileName == null)
      {
        throw new ArgumentNullException("fileName");
      }

      if (fileName.Length == 0)
      {
        throw new ArgumentException("fileName is empty", "fileName");
      }

      // XmlWriter.Create with a path creates the file or overwrites an existing one.
      return XmlWriter.Create(fileName, HandlerXmlWriterSettings);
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
      this.countWarning = 0;
      this.countError = 0;
      try
      {
        var validator = new Validator(this.GetType(), ResourceFileFullName, string.Empty, this.SettingsValidationEventHandler);

        validator.Validate(fileName);
        this.Summary();

        return this.countError == 0;
      }
      catch
      {
        // An exception thrown while validating counts as an error, so the method returns false.
        this.countError++;
      }
      return false;
    }

    private void Summary()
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

    #region Properties

    /// <summary>
    /// Gets the XmlWriterSettings used to save information.
    /// </summary>
    /// <value>XmlWriterSettings for saving information.</value>
    private static XmlWriterSettings HandlerXmlWriterSettings
    {
      get
      {
        // A new instance is returned on every get, so no caller can change shared settings.
        // NewLineOnAttributes puts each attribute on its own line and only takes effect with
        // Indent.
        return new XmlWriterSettings()
        {
          Indent = true,
          NewLineOnAttributes = true
        };
      }
    }
    #endregion Properties
  }
}
