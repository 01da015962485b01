/*
 * Validates XML text against an XSD. The file overload reads the file and hands the text to the
 * string overload. That overload loads the schema from disk or from an embedded resource, reads
 * the whole document through a validating reader and reports the result as a bool. The failure
 * message goes into shared static state, which the validation callback also writes.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// XSD validation for the XmlMediator. The schema is either a file URI (file:///...) or the
    /// name of a resource embedded in the assembly of the mediated type. The last error is kept
    /// in static state, so the caller copies it right after a failed call.
    /// </summary>
    public static class XmlSupport
    {
        /// <summary>
        /// Holds the message of the most recent failure; a successful call leaves the previous text
        /// in place.
        /// </summary>
        private static string _lastError;
        /// <summary>
        /// Set before each validation and cleared by the callback on the first error, so it carries
        /// the result out of the event.
        /// </summary>
        private static bool _validationSucceeded;

        public static string LastErrorMessage
        {
            get { return _lastError; }
        }

        public static bool IsXmlFileValid(string xmlFile, string schemaResourceName, Type targetType)
        {
            if (!File.Exists(xmlFile))
            {
                _lastError = string.Format(XmlMediatorBase.FileNotFound, xmlFile);
                return false;
            }
            string xmlString;
            try
            {
                xmlString = File.ReadAllText(xmlFile);
            }
            catch (Exception)
            {
                _lastError = string.Format(XmlMediatorBase.CouldNotReadFile, xmlFile);
                return false;
            }
            return IsXmlStringValid(xmlString, schemaResourceName, targetType);
        }

        public static bool IsXmlStringValid(string xmlString, string schemaResourceName, Type targetType)
        {
            // Without a schema there is nothing to check against.
            if (schemaResourceName == null)
            {
                return true;
            }

            string xsdString;
            Uri uri;
            if (Uri.TryCreate(schemaResourceName, UriKind.Absolute, out uri) && uri.IsFile)
            {
                if (!File.Exists(uri.LocalPath))
                {
                    _lastError = string.Format(XmlMediatorBase.FileNotFound, uri.LocalPath);
                    return false;
                }
                xsdString = File.ReadAllText(uri.LocalPath);
            }
            else
            {
                Stream xsdStream = targetType.Assembly.GetManifestResourceStream(schemaResourceName);
                if (xsdStream == null)
                {
                    _lastError = string.Format(XmlMediatorBase.CouldNotReadFile, schemaResourceName);
                    return false;
                }
                // Disposing the reader also closes the resource stream.
                using (var sr = new StreamReader(xsdStream))
                {
                    xsdString = sr.ReadToEnd();
                }
            }

            try
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                // With no handler, a malformed schema throws here and ends in the catch below with
                // the exception message.
                schemaSet.Add(XmlSchema.Read(new StringReader(xsdString), null));

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemaSet;
                settings.ValidationEventHandler += SchemaValidationEventHandler;

                _validationSucceeded = true;
                using (XmlReader rd = XmlReader.Create(new StringReader(xmlString), settings))
                {
                    // Validation happens only as the reader advances, so the loop reads to the end
                    // without using the nodes.
                    while (rd.Read())
                    {
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = XmlMediatorBase.ValidationException + " " + e.Message;
                _validationSucceeded = false;
            }

            return _validationSucceeded;
        }

        private static void SchemaValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Warnings are ignored; only errors fail the validation.
            if (e.Severity == XmlSeverityType.Error)
            {
                _lastError = XmlMediatorBase.ValidationFailed + " " + e.Message;
                _validationSucceeded = false;
            }
        }
    }
}
