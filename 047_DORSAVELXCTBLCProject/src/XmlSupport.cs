using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Reflection;

namespace DORSAVEL.XCT.BLC.Project
{
  public static class XmlSupport
  {
    #region private

    /// <summary>
    /// Static and shared by all calls, so results are not isolated between concurrent validations.
    /// </summary>
    private static bool _validationSucceeded;

    #endregion

    #region public

    public static bool IsXmlFileValid(string xmlFile, string xsdResourceName)
    {
      using (var stream = new StreamReader(xmlFile))
      {
          string xmlString = stream.ReadToEnd();
          _validationSucceeded = IsXmlStringValid( xmlString, xsdResourceName );
          return _validationSucceeded;
      }
    }

    public static bool IsXmlStringValid(string xmlString, string xsdResourceName)
    {
      // The resource is looked up in the assembly that called this method. A name not found in
      // that assembly gives false rather than an error.
      Assembly currentAssembly = Assembly.GetCallingAssembly();
      Stream stream = currentAssembly.GetManifestResourceStream( xsdResourceName );

      if (stream != null)
      {
        // Read resource to string
        var reader = new StreamReader( stream );
        string xsdXmlString = reader.ReadToEnd();

        // Check if valid 
        _validationSucceeded = IsXmlValid( xmlString, xsdXmlString );
      }
      else
      {
        _validationSucceeded = false;
      }
      return _validationSucceeded;
    }

    /// <summary>
    /// Validates a string (XML) against a given XML schema definition (XSD).
    /// </summary>
    /// <param name="xmlString">String (e.g. an XML file) that is to be validated.</param>
    /// <param name="xsdXmlString">Schema definition that is to be used for validation. </param>
    /// <returns>true, if validation against schema succeeded</returns>
    public static bool IsXmlValid(string xmlString, string xsdXmlString)
    {
      try
      {
        TextReader textReader = new StringReader( xsdXmlString );
        XmlSchema xmlSchema = XmlSchema.Read( textReader, schemaValidationEventHandler );
        var xmlSchemaSet = new XmlSchemaSet();

        xmlSchemaSet.Add( xmlSchema );

        var readerSettings = new XmlReaderSettings();

        readerSettings.ValidationType = ValidationType.Schema;
        readerSettings.Schemas = xmlSchemaSet;
        // Without this handler, schema errors throw as exceptions. With it, they are reported
        // through the shared flag.
        readerSettings.ValidationEventHandler += schemaValidationEventHandler;

        var stringReader = new StringReader(xmlString);
        XmlReader reader = XmlReader.Create(stringReader, readerSettings);
        // The flag is set before the read loop. During the loop the validation handler can only
        // clear it, so any schema error reported while reading yields false.
        _validationSucceeded = true;

        while (reader.Read())
        {
        }
      }
      catch (Exception)
      {
        _validationSucceeded = false;
      }
      return _validationSucceeded;
    }

    public static XmlElement GetRootElement( XmlDocumentFragment documentFragment )
    {
      XmlElement root = null;

      if (documentFragment == null)
      {
        ServiceProxy.Logging.AddResourceEntry( "Text.XML.NoRootElement", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error );
        return null;
      }

      if (documentFragment.HasChildNodes)
      {
      // Returns the first element child and skips leading comments, whitespace or declarations.
      // Returns null if the fragment has no element.
      foreach (XmlNode child in documentFragment.ChildNodes)
      {
          if (child.NodeType == XmlNodeType.Element)
          {
            root = child as XmlElement;
            break;
          }
      }
      }

      return root;
    }

    public static bool GetRootName(string xPath, out string rootName)
    {
      if( String.IsNullOrEmpty( xPath ) )
      {
        ServiceProxy.Logging.AddResourceEntry( "Text.XML.NoRootName", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error );
        rootName = null;
        return false;
      }

      bool retVal = false;
      rootName = null;

      // Check if first element is root or named root
    string[] splittedXPath = xPath.Split( "/".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );

    if (splittedXPath.Length > 0)
      {
      rootName = splittedXPath[0];
      retVal = true;
      }

      return retVal;
    }
    #endregion

    #region private

    private static void schemaValidationEventHandler(object sender, ValidationEventArgs e)
    {
      _validationSucceeded = false;
    }

    /// <summary>
    /// Perform a transformation of the input xml data according to an XSLT (XML Stylesheet Langugage for transformation).
    /// </summary>
    /// <param name="inputXml">input XML data as string</param>
    /// <param name="xsltTransform">XSLT</param>
    /// <param name="transformedXml">result of the transfomration, if transformation succeeds, otherwise null</param>
    /// <returns>true, if transformation of input data succeeds</returns>
    public static bool Transform(string inputXml, string xsltTransform, out string transformedXml)
    {
        bool retValue = false;
        transformedXml = null;

        var xslTransform = new System.Xml.Xsl.XslCompiledTransform(true /* generate debug info for relative path calculations */);

        var xsltDocument = new XmlDocument();
        // Loading the stylesheet or the input throws for malformed XML, because only the transform
        // step below is caught.
        xsltDocument.LoadXml(xsltTransform);

        xslTransform.Load(xsltDocument);

        var inputData = new XmlDocument();
        inputData.LoadXml(inputXml);

        var resultBuilder = new System.Text.StringBuilder();
        var xmlWriterSettings = new XmlWriterSettings();
        // The result is a fragment string without an XML declaration. On failure the out value
        // stays null.
        xmlWriterSettings.OmitXmlDeclaration = true;
        var xmlWriter = XmlWriter.Create(resultBuilder, xmlWriterSettings);

        try
        {
          xslTransform.Transform( inputData, xmlWriter );
          transformedXml = resultBuilder.ToString();
          retValue = true;
        }
        catch( Exception ex )
        {
          ServiceProxy.Logging.AddEntry( ex );
        }

        return retValue;
    }

    public static bool GetTextNode(XmlNode node, out XmlNode childTextNode)
    {
      bool retVal = false;
      childTextNode = null;

      if (node.HasChildNodes)
      {
      foreach (XmlNode child in node.ChildNodes)
      {
        // Only the first direct Text child counts. CDATA and whitespace nodes have other node
        // types and are not returned.
        if (child.NodeType == XmlNodeType.Text)
          {
            childTextNode = child;
            retVal = true;
            break;
          }
        }
      }

      return retVal;
    }

    #endregion
  }
}
