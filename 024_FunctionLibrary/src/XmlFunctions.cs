/*
 * Offers two XML helpers: a deep copy made by serializing an object with XmlSerializer and reading
 * it back, and schema validation against a path stored by SetSchema. Validation uses shared static
 * state. SetSchema must run before IsXmlValid, and ValidationHandler clears the xmlValid flag,
 * which IsXmlValid resets before it validates and returns afterward.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace FunctionLibrary
{
    public static class XmlFunctions
    {
        private static string xmlSchemaFilePath;
        private static bool xmlValid = true;


        /// <summary>
        /// Only what XmlSerializer writes, namely public readable and writable members, carries
        /// over to the copy. The copy shares no references with the original.
        /// </summary>
        public static void CopyXMLGraph<T>(T original, out T copy) where T : class, new()
        {
            // A null original gives a null copy, and nothing is serialized.
            if (original == null)
            {
                copy = default(T);
                return;
            }

            string xml = null;
            using (StringWriter writer = new StringWriter())
            {
                writer.NewLine = "";
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, original);
                xml = writer.ToString();
                writer.Close();
            }

            copy = new T();
            using (StringReader reader = new StringReader(xml))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(T));
                copy = (T)deserializer.Deserialize(reader);
            }
        }


        /// <summary>
        /// Any warning or error, whether it comes from reading the schema or from validating the
        /// document, marks the result invalid.
        /// </summary>
        private static void ValidationHandler(object sender, ValidationEventArgs args)
        {
            xmlValid = false;
        }


        public static void SetSchema(string filename)
        {
            if (!File.Exists(filename))
                throw new ApplicationException(string.Format("The schema file '{0}' does not exist!", filename));

            xmlSchemaFilePath = filename;
        }


        public static bool IsXmlValid(string filePath)
        {
            // Before SetSchema runs, the path is null, so File.Exists returns false and so does
            // this method.
            if (!File.Exists(xmlSchemaFilePath))
                return false;

            if (!File.Exists(filePath))
                return false;

            // The flag is reset before each run because the handler can only set it to false.
            xmlValid = true;

            FileStream schemaStream = new FileStream(xmlSchemaFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            XmlSchema schema = XmlSchema.Read(schemaStream, new ValidationEventHandler(ValidationHandler));

            XmlDocument document = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // while it loads.
            document.XmlResolver = null;
            FileStream xmlStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            document.Load(xmlStream);
            document.Schemas.Add(schema);
            // Schema violations go to the handler and are not thrown. Malformed XML, on the other
            // hand, makes Load throw before this line is reached.
            document.Validate(new ValidationEventHandler(ValidationHandler));

            xmlStream.Close();
            schemaStream.Close();

            return xmlValid;
        }
    }
}
