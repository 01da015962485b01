/*
 * Static XML helpers cover schema validation, XSLT transformation, indented pretty-printing, and
 * lookups of a fragment's root element, an XPath's first step and a node's first text child. The
 * validation methods chain: IsXmlFileValid reads the file into IsXmlStringValid, which loads the
 * XSD text into IsXmlValid. They share the static _lastError and _validationSucceeded fields with
 * the schema event handler, so all callers in the process see one result and one message.
 */
using System.Xml.Schema;

namespace Dorsavel.HWConfiguration.Framework
{
    using System.Xml;
    using Dorsavel.Base.Shared;
    using Dorsavel.HWConfiguration.Framework.Internal;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    public static class XmlSupport
    {
        /// <summary>
        /// Set by the failure paths of validation and pretty-printing but never cleared on success,
        /// so it may still hold the message of an earlier failed call.
        /// </summary>
        private static string _lastError;

        private static bool _validationSucceeded;

        public static string LastErrorMessage
        {
            get
            {
                return _lastError;
            }
        }
        
        public static bool IsXmlFileValid(string xmlFile, string xsdResourceName)
        {
            using (var sr = new StreamReader(xmlFile))
            if (sr != null)
            {
                // The whole file is read into memory and validated as a string; a path that cannot
                // be opened throws from the StreamReader constructor instead of returning false.
                _validationSucceeded = IsXmlStringValid(sr.ReadToEnd(), xsdResourceName);
            }
            else
            {
                _lastError = NlsSupporter.FormatString(OHIConfigFramework.CouldNotRead, xmlFile);
                _validationSucceeded = false;
            }

            return _validationSucceeded;
        }

        public static bool IsXmlStringValid(string xmlString, string xsdResourceName)
        {
            
            // The XSD is looked up in the assembly of the method that called IsXmlStringValid, so
            // that caller must embed the schema under exactly this resource name.
            Assembly myAssembly = Assembly.GetCallingAssembly();
            Stream xsdStream = myAssembly.GetManifestResourceStream(xsdResourceName);

            if (xsdStream != null)
            {
                var sr = new StreamReader(xsdStream);
                string xsdXmlString = sr.ReadToEnd();
                _validationSucceeded = IsXmlValid(xmlString, xsdXmlString);
            }
            else
            {
                _lastError = NlsSupporter.FormatString(OHIConfigFramework.CouldNotReadXsdAsResource, xsdResourceName);
                _validationSucceeded = false;
            }

            return _validationSucceeded;
        }

        public static bool IsXmlValid(string xmlString, string xsdXmlString)
        {
            try
            {
                // parse schema
                XmlSchema xsd = XmlSchema.Read(new StringReader(xsdXmlString), schemaValidationEventHandler);

                // setup schema set
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                schemaSet.Add(xsd);

                // setup xmlreader settings
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemaSet;
                settings.ValidationEventHandler += schemaValidationEventHandler;

                // finally read the XML using the xmlschemaset for validation
                XmlReader rd = XmlReader.Create(new StringReader(xmlString), settings);
                // Reset to true after the schema is read, so the read loop's validation events,
                // through the handler, decide the result.
                _validationSucceeded = true;
                // The empty loop just advances the reader to the end; validation runs as each node
                // is read, and with a handler attached, violations are reported to it instead of
                // thrown.
                do
                {
                } while (rd.Read());
            }
            catch (Exception e)
            {
                // Reached for malformed XML or schema text and other reader failures; these are
                // logged and turn the result false with a localized message.
                Logger.LogException(e, "Exception while validating XML string");
                _lastError = NlsSupporter.FormatString(OHIConfigFramework.ExceptionDuringValidation, e.Message);
                _validationSucceeded = false;
            }

            return _validationSucceeded;
        }

        /// <summary>
        /// Returns the topmost element ("root element") of the given 
        /// TIMXmlDocumentFragment, i.e. the first element node that has no parent
        /// </summary>
        /// <param name="documentFragment">the TIMXmlDocumentFragment, whose root element is queried</param>
        /// <returns></returns>
        public static XmlElement GetRootElement(
            XmlDocumentFragment documentFragment)
        {
            XmlElement xmlElement = null;

            // A null fragment throws; a fragment with no element child, for example one holding
            // only text or comments, yields null.
            if (null == documentFragment)
            {
                throw new System.ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "documentFragment"));
            }

            if (documentFragment.HasChildNodes)
            {
                foreach (XmlNode node in documentFragment.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        xmlElement = node as XmlElement;
                        break;
                    }
                }
            }

            return xmlElement;
        }

        /// <summary>
        /// Extracts the name of the root element from the given XPath 
        /// expression
        /// </summary>
        /// <param name="xPath">XPath expression</param>
        /// <param name="rootName">name of the root element part of xPath</param>
        /// <returns></returns>
        public static bool GetRootName(string xPath, out string rootName)
        {
            if (string.IsNullOrEmpty(xPath))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, xPath));
            }

            bool result = false;
            rootName = null;

            // Empty segments are dropped, so "/Config/Device" gives ["Config", "Device"] and
            // rootName "Config", while "///" gives no segments and returns false with rootName
            // null.
            var splitStrings = xPath.Split("/".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (splitStrings.Length > 0)
            {
                rootName = splitStrings[0];
                result = true;
            }

            return result;
        }

        #region Event Handler
        /// <summary>
        /// Handles events from both XmlSchema.Read and document reading; the event's severity is
        /// not checked, so a warning marks the validation failed just like an error.
        /// </summary>
        private static void schemaValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            _lastError = NlsSupporter.FormatString(OHIConfigFramework.ValidationFailed, e.Message);
            Logger.LogWarning(_lastError);
            _validationSucceeded = false;
        }
        #endregion Event Handler


        public static bool Transform(string inputXml, string xsltTransform, out string transformedXml)
        {

            bool xsltTransformationSuccesful = false;
            transformedXml = null;

            // Loading the stylesheet and the input happens outside the try block, so malformed
            // XSLT or input XML throws to the caller; only failures of the transform itself are
            // logged and return false with transformedXml null.
            var myXslTrans = new System.Xml.Xsl.XslCompiledTransform(true);
            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(xsltTransform);
            myXslTrans.Load(xmlDoc);
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(inputXml);
            var strBuilder = new StringBuilder();

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;

            var xWriter = XmlWriter.Create(strBuilder, xmlWriterSettings);
            try
            {
                myXslTrans.Transform(doc, xWriter);
                transformedXml = strBuilder.ToString();
                xsltTransformationSuccesful = true;
            }
            catch (Exception e)
            {
                Logger.LogException(e, "Exception while running XSLT transformation");
            }

            return xsltTransformationSuccesful;
        }

        public static string PrettyPrint(XmlDocument doc)
        {
            return PrettyPrint(doc.OuterXml);
        }

        public static string PrettyPrint(string XML)
        {
            // Stays empty when the input is not well-formed XML, and the parser's message goes to
            // _lastError; other exceptions propagate after the finally block closes the streams.
            string result = "";
            MemoryStream mStream = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(mStream, Encoding.Unicode);
            XmlDocument document = new XmlDocument();

            try
            {
                // Load the XmlDocument with the XML.
                document.LoadXml(XML);

                // WriteContentTo writes the document's child nodes, so an XML declaration present
                // in the input is carried into the indented output.
                writer.Formatting = Formatting.Indented;

                // Write the XML into a formatting XmlTextWriter
                document.WriteContentTo(writer);
                // Both flushes must precede the rewind, or buffered output would be missing when
                // the stream is read back from position zero.
                writer.Flush();
                mStream.Flush();

                // Have to rewind the MemoryStream in order to read
                // its contents.
                mStream.Position = 0;

                // Read MemoryStream contents into a StreamReader.
                StreamReader sReader = new StreamReader(mStream);

                // Extract the text from the StreamReader.
                result = sReader.ReadToEnd();

            }
            catch (XmlException e)
            {
                Logger.LogException(e, "XmlException during pretty-print of XML string");
                _lastError = e.Message;
            }
            finally
            {
                writer.Close();
                mStream.Close();
            }

            return result;
        }

        public static bool GetTextNode(XmlNode node, out XmlNode childTextNode)
        {
            bool textNodeFound = false;
            childTextNode = null;
            // A null node throws here. Only the first Text child is returned: for
            // <a><!--c-->x<b/>y</a> that is "x"; CDATA and whitespace nodes never match.
            if (node.HasChildNodes)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.NodeType == XmlNodeType.Text)
                    {
                        childTextNode = childNode;
                        textNodeFound = true;
                        break;
                    }
                }
            }

            return textNodeFound;
        }
        
    }
}
