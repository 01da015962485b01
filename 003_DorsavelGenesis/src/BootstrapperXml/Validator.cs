/*
 * Validates an XML file against an XSD embedded as a manifest resource, reporting schema warnings
 * and errors through the caller's handler while the file is read to its end. Reader settings are
 * built once per instance and cached, so the schema is loaded and the handler attached only on the
 * first Validate call.
 */
namespace DORSAVEL.Genesis.BootstrapperXml
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Xml;
  using System.Xml.Schema;

  public class Validator
  {
    // Fields
    private XmlReaderSettings globalSettings;
    private readonly Type resourceType;
    private readonly string resourceXsd;
    private readonly string targetNamespace;
    private readonly ValidationEventHandler validationEventHandler;

    public Validator(Type resourceType, string resourceXsd, string targetNamespace, ValidationEventHandler validationEventHandler)
    {
      this.resourceType = resourceType;
      // GetType() here is Validator, so the name takes this namespace as prefix and is looked up
      // in resourceType's assembly. For example, "InstallationConfiguration.xsd" becomes
      // "DORSAVEL.Genesis.BootstrapperXml.InstallationConfiguration.xsd".
      this.resourceXsd = GetType().Namespace + "." + resourceXsd;
      this.targetNamespace = targetNamespace;
      this.validationEventHandler = validationEventHandler;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "general exception types can be caught")]
    public void Validate(string fileName)
    {
      XmlReaderSettings settings = this.CreateXmlReaderSettings();
      if (settings == null)
      {
        return;
      }
      XmlReader rdr;
      try
      {
        rdr = XmlReader.Create(fileName, settings);
      }
      catch (Exception)
      {
        // This returns without raising any event, which callers that count errors see as a valid
        // file.
        return;
      }

      // The empty body only drives Read to the end of the file. Schema events fire during these
      // reads, and exceptions from malformed XML propagate to the caller.
      do
      {
      }
      while (rdr.Read());
      rdr.Close();
    }
    private XmlReaderSettings CreateXmlReaderSettings()
    {
      if (this.globalSettings != null)
      {
        return this.globalSettings;
      }
      var settings = new XmlReaderSettings();

      var memStreamReader = this.ValidationFile;
      if (memStreamReader == null)
      {
        return null;
      }

      settings.Schemas.Add(this.targetNamespace, memStreamReader);
      settings.ValidationType = ValidationType.Schema;
      settings.ValidationEventHandler += this.validationEventHandler;
      this.globalSettings = settings;

      return settings;
    }

    private XmlReader ValidationFile
    {
      get
      {
        byte[] bytes;
        using (Stream input = this.resourceType.Assembly.GetManifestResourceStream(this.resourceXsd))
        {
          bytes = new byte[input.Length];
          input.Read(bytes, 0, (int)input.Length);
        }
        var output = new MemoryStream();
        var writer = new BinaryWriter(output);
        writer.Write(bytes);
        output.Position = 0;

        return XmlReader.Create(output);
      }
    }
  }
}
