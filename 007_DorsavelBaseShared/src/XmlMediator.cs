using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Abstract base class for reading and writing XML files with optional XML schema validation support for any given target type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class XmlMediator<T> : IXmlMediator
    {
        #region Member variables

        //The mediated object
        protected T _mediatedObject;

        //The last error message
        protected string _lastError;

        #endregion // Member variables

        #region Properties

        /// <summary>
        /// The serializer is created lazily on first use and cached for the instance; assigning
        /// null makes the next access rebuild the default for T.
        /// </summary>
        private XmlSerializer _serializer = null;
        /// <summary>
        /// The XML Serializer to use for serializing.
        /// If not set, the target type will be used.
        /// </summary>
        public XmlSerializer Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    // XmlSerializer(Type) caches its generated assembly per type, so repeated
                    // creation stays cheap.
                    _serializer = new XmlSerializer(typeof(T));
                }
                return _serializer;
            }
            set { _serializer = value; }
        }

        private XmlWriterSettings _writerSettings = null;
        /// <summary>
        /// The XML writer 's settings to use.
        /// If not set, UTF-16 (Encoding.Unicode) XML Writer Settings will be created
        /// </summary>
        public XmlWriterSettings WriterSettings
        {
            get
            {
                // The defaults are created once and then shared, so changes made through the
                // getter persist for later writes.
                if (_writerSettings == null)
                {
                    _writerSettings = new XmlWriterSettings();
                    // UTF-16 applies to file output; when writing into a StringBuilder the
                    // declaration still reports UTF-16, matching a .NET string.
                    _writerSettings.Encoding = System.Text.Encoding.Unicode;
                }
                return _writerSettings;
            }
            set { _writerSettings = value; }
        }

        private XmlSerializerNamespaces _namespaces = null;
        /// <summary>
        /// Add a prefixed namespace.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="namespaceUrl"></param>
        public void AddPrefixedNamespace(string prefix, string namespaceUrl)
        {
            // Namespaces accumulate for the lifetime of the instance and are applied to every
            // later write; once added they cannot be removed.
            if (_namespaces == null)
                _namespaces = new XmlSerializerNamespaces();

            _namespaces.Add(prefix, namespaceUrl);
        }

        #region Schema Location

        /// <summary>
        /// The specific XML schema location of the inherited target class.
        /// May either be a fully qualified URI of a file (e.g. file:///C:\data\schema.xsd),
        /// or a resource URI of an embedded XML schema file in the running assembly (e.g. Assembly.Name.Path.Schema.xsd)
        /// </summary>
        /// <remarks>
        /// If <code>SchemaResourceName</code> equals null, all calls to read or write methods will succeed,
        /// EVEN WHEN <code>disableSchemaCheck</code> EQUALS FALSE this means that the XML will not be validated,
        /// because no XML Schema is defined at all! No warning will be thrown in this case!!
        /// </remarks>
        protected abstract string SchemaResourceName
        {
            get;
        }

        #endregion

        /// <summary>
        /// Mediated Object
        /// </summary>
        public T MediatedObject
        {
            get { return _mediatedObject; }
            set { _mediatedObject = value; }
        }

        #region Last Error

        /// <summary>
        /// Retrieves the last error message, if any, occured during a previous method call.
        /// May be used to refine any checks or procedures dependent on the success of a method call.
        /// </summary>
        public string LastErrorMessage
        {
            get { return _lastError; }
        }

        #endregion // Last Error

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected XmlMediator()
        {
        }

        #endregion // Constructor

        #region File Members

        /// <summary>
        /// Reads the object from the given XML file.
        /// By default, the file will be validated against an internal associated XML schema, defined by <code>SchemaResourceName</code>.
        /// If the schema location is null check will be ignored.
        /// </summary>
        /// <param name="fileName">The XML file to load from.</param>
        /// <returns>True if the XML file has been read sucessfully (implies a proper XML formated and valid according to the target type's schema</returns>
        public bool LoadFromFile(string fileName)
        {
            // Schema validation is on by default; with no schema name the validator decides the
            // outcome.
            return LoadFromFile(fileName, false);
        }

        /// <summary>
        /// Reads the object from the given XML file.
        /// The file gets validated against an internal associated XML schema, defined by <code>SchemaResourceName</code>.
        /// Use <code>disableSchemaCheck</code> to bypass schema validation.
        /// </summary>
        /// <param name="fileName">The XML file to load from.</param>
        /// <param name="disableSchemaCheck">Turn schema validation on/off</param>
        /// <returns>True if the XML file has been read sucessfully (implies a proper XML formated and valid according to the target type's schema</returns>
        public bool LoadFromFile(string fileName, bool disableSchemaCheck)
        {
            // A missing file throws rather than returning false, unlike every other failure in
            // this method, which is reported through LastErrorMessage.
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            bool result = false;

            try
            {
                bool schemaIsValid;
                if (disableSchemaCheck)
                {
                    schemaIsValid = true;
                }
                else
                {
                    // The target type is passed so that XmlSupport can find an embedded schema
                    // resource in that type's assembly.
                    schemaIsValid = XmlSupport.IsXmlFileValid(fileName, SchemaResourceName, typeof(T));
                }

                if (schemaIsValid)
                {
                    using (StreamReader reader = new StreamReader(fileName))
                    {
                        try
                        {
                            // XmlSerializer wraps XML and format errors in
                            // InvalidOperationException; the inner message carries the line and
                            // position, so it is appended.
                            _mediatedObject = (T)Serializer.Deserialize(reader);
                            result = true;
                        }
                        catch (InvalidOperationException e)
                        {
                            _lastError = e.Message;
                            if (e.InnerException != null)
                                _lastError += " (" + e.InnerException.Message + ")";
                            // On every failure path the previous object is discarded, so a failed
                            // load never leaves stale data looking current.
                            _mediatedObject = default(T);
                            result = false;
                        }
                        finally
                        {
                            // Close is redundant with using but harmless, since disposing a reader
                            // twice is allowed.
                            reader.Close();
                        }
                    }
                }
                else
                {
                    // The validator keeps the error in shared static state, so it is copied here
                    // immediately, before another validation can overwrite it.
                    _lastError = XmlSupport.LastErrorMessage;
                    _mediatedObject = default(T);
                    result = false;
                }
            }
            catch (Exception e)
            {
                // Covers I/O and validation failures; note that LastErrorMessage is never cleared
                // on success.
                _lastError = e.Message;
                _mediatedObject = default(T);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Reads the object from the given XML file.
        /// The file does not need to get validated against an XML schema, if any.
        /// </summary>
        /// <param name="fileName">The XML file to load from.</param>
        /// <param name="expectedRootObjectType">The expected type of the root object.</param>
        /// <returns>the deserialized object</returns>
        public object LoadFromFile(string fileName, Type expectedRootObjectType)
        {
            // This overload neither validates nor changes MediatedObject; failures return null and
            // set LastErrorMessage.
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            object result = null;

            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                {
                    try
                    {
                        // A new serializer is built for each call because the root type varies
                        // with the caller.
                        XmlSerializer ser = new XmlSerializer(expectedRootObjectType);
                        result = ser.Deserialize(reader);
                    }
                    catch (InvalidOperationException e)
                    {
                        _lastError = e.Message;
                        if (e.InnerException != null)
                            _lastError += " (" + e.InnerException.Message + ")";
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }

            return result;
        }

        /// <summary>
        /// Writes the given object to an XML file.
        /// </summary>
        /// <param name="fileName">The XML file to save into.</param>
        /// <returns>True if the XML file has been written successfully.</returns>
        public bool WriteToFile(string fileName)
        {
            bool result = false;

            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("fileName is either null or empty", "fileName");

            // A null mediated object writes nothing and returns false without setting
            // LastErrorMessage.
            if (_mediatedObject != null)
            {
                // XmlWriter.Create creates or overwrites the file before serialization starts, so
                // a failed serialization leaves a truncated or partial file behind.
                using (XmlWriter writer = XmlWriter.Create(fileName, WriterSettings))
                {
                    try
                    {
                        // if namespaces are defined, serialize with namespaces
                        if (_namespaces != null)
                        {
                            Serializer.Serialize(writer, _mediatedObject, _namespaces);
                        }
                        else
                        {
                            Serializer.Serialize(writer, _mediatedObject);
                        }
                        result = true;
                    }
                    catch (InvalidOperationException e)
                    {
                        _lastError = e.Message;
                        if (e.InnerException != null)
                            _lastError += " (" + e.InnerException.Message + ")";
                        result = false;
                    }
                    finally
                    {
                        writer.Close();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the given object to an XML file.
        /// </summary>
        /// <param name="fileName">The XML file to save into.</param>
        /// <param name="objectToBeSerialized">the object to be serialized</param>
        /// <returns>True if the XML file has been written successfully.</returns>
        public bool WriteToFile(string fileName, object objectToBeSerialized)
        {
            bool result = false;

            if (objectToBeSerialized == null)
                throw new ArgumentNullException("objectToBeSerialized");

            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("fileName is either null or empty", "fileName");

            // The file is created before the serializer is built for the runtime type, so an
            // unserializable type still leaves an empty file.
            using (XmlWriter writer = XmlWriter.Create(fileName, WriterSettings))
            {
                try
                {
                    // The runtime type is used rather than T, so derived or unrelated types
                    // serialize with their own root element.
                    XmlSerializer ser = new XmlSerializer(objectToBeSerialized.GetType());
                    // if namespaces are defined, serialize with namespaces
                    if (_namespaces != null)
                    {
                        ser.Serialize(writer, objectToBeSerialized, _namespaces);
                    }
                    else
                    {
                        ser.Serialize(writer, objectToBeSerialized);
                    }
                    result = true;
                }
                catch (InvalidOperationException e)
                {
                    _lastError = e.Message;
                    if (e.InnerException != null)
                        _lastError += " (" + e.InnerException.Message + ")";
                    result = false;
                }
                finally
                {
                    writer.Close();
                }
            }

            return result;
        }

        #endregion

        #region String Members

        /// <summary>
        /// Reads the object from a given XML string.
        /// By default, the file will be validated against an internal associated XML schema, defined by <code>SchemaResourceName</code>.
        /// </summary>
        /// <param name="xmlString">The XML string to load from.</param>
        /// <returns>True if the XML file has been read sucessfully (implies a proper XML formated and valid according to the target type's schema</returns>
        public bool LoadFromString(string xmlString)
        {
            return LoadFromString(xmlString, false);
        }

        /// <summary>
        /// Reads the object from a given XML string.
        /// The file gets validated against an internal associated XML schema, defined by <code>SchemaResourceName</code>.
        /// Use <code>disableSchemaCheck</code> to bypass schema validation.
        /// </summary>
        /// <param name="xmlString">The XML string to load from.</param>
        /// <param name="disableSchemaCheck">Turn schema validation on/off</param>
        /// <returns>True if the XML file has been read sucessfully (implies a proper XML formated and valid according to the target type's schema</returns>
        public bool LoadFromString(string xmlString, bool disableSchemaCheck)
        {
            bool result = false;

            try
            {
                bool schemaIsValid;
                if (disableSchemaCheck)
                {
                    schemaIsValid = true;
                }
                else
                {
                    schemaIsValid = XmlSupport.IsXmlStringValid(xmlString, SchemaResourceName, typeof(T));
                }

                if (schemaIsValid)
                {
                    // No file check applies here; a null xmlString fails inside validation or
                    // deserialization and is caught as a general failure.
                    using (TextReader reader = new StringReader(xmlString))
                    {
                        _mediatedObject = (T)Serializer.Deserialize(reader);
                        result = true;
                    }
                }
                else
                {
                    _lastError = XmlSupport.LastErrorMessage;
                    _mediatedObject = default(T);
                    result = false;
                }
            }
            catch
            {
                _mediatedObject = default(T);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Reads the object from a given XML string.
        /// The file does not need to get validated against an XML schema, if any.
        /// </summary>
        /// <param name="xmlString">The XML string to load from.</param>
        /// <param name="expectedRootObjectType">The expected type of the root object.</param>
        public object LoadFromString(string xmlString, Type expectedRootObjectType)
        {
            object result = null;

            try
            {
                using (TextReader reader = new StringReader(xmlString))
                {
                    XmlSerializer ser = new XmlSerializer(expectedRootObjectType);
                    result = ser.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }

            return result;
        }

        /// <summary>
        /// Writes the given object to an XML string.
        /// </summary>
        /// <returns>An XML string representation of the given object.</returns>
        public string WriteToString()
        {
            string result = "";

            if (_mediatedObject != null)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(sb, WriterSettings))
                {
                    try
                    {
                        // if namespaces are defined, serialize with namespaces
                        if (_namespaces != null)
                        {
                            Serializer.Serialize(writer, _mediatedObject, _namespaces);
                        }
                        else
                        {
                            Serializer.Serialize(writer, _mediatedObject);
                        }
                        // The string is read while the writer is still open; when Indent is off
                        // XmlWriter normally buffers little, but a flush before ToString keeps the
                        // output complete.
                        result = sb.ToString();
                    }
                    catch (InvalidOperationException e)
                    {
                        _lastError = e.Message;
                        if (e.InnerException != null)
                            _lastError += " (" + e.InnerException.Message + ")";
                        // An empty string marks failure; it is also returned when the mediated
                        // object is null.
                        result = "";
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the given object to an XML string.
        /// </summary>
        /// <param name="objectToBeSerialized">The object to be serialized.</param>
        /// <returns>An XML string representation of the given object.</returns>
        public string WriteToString(object objectToBeSerialized)
        {
            if (objectToBeSerialized == null)
                throw new ArgumentNullException("objectToBeSerialized");

            string result = "";

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, WriterSettings))
            {
                try
                {
                    XmlSerializer ser = new XmlSerializer(objectToBeSerialized.GetType());
                    // if namespaces are defined, serialize with namespaces
                    if (_namespaces != null)
                    {
                        ser.Serialize(writer, objectToBeSerialized, _namespaces);
                    }
                    else
                    {
                        ser.Serialize(writer, objectToBeSerialized);
                    }
                    // Reading the builder before the writer is disposed can miss buffered output;
                    // flushing first guarantees the full document.
                    result = sb.ToString();
                }
                catch (InvalidOperationException e)
                {
                    _lastError = e.Message;
                    if (e.InnerException != null)
                        _lastError += " (" + e.InnerException.Message + ")";
                    result = "";
                }
            }

            return result;
        }

        #endregion

        #region Validation Members

        /// <summary>
        /// Validates the current object by serializing it and checking the string; a null object
        /// serializes to empty text, which fails validation. Returns false when no schema is
        /// defined.
        /// </summary>
        public bool CheckAgainstSchema()
        {
            bool result = false;
            if (SchemaResourceName != null)
            {
                result = XmlSupport.IsXmlStringValid(this.WriteToString(), SchemaResourceName, typeof(T));
                if (!result)
                    _lastError = XmlSupport.LastErrorMessage;
            }
            else
            {
                // Without a schema, explicit validation reports false, whereas the load methods
                // treat a missing schema as passing.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Validates whether the given XML file conforms to the set XML schema.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>True if the XML file is valid according to the target's schema, False if not.
        /// If False was returned, use the <code>LastErrorMessage</code> property of this instance to
        /// retrieve the XML Exception message detailing the validation error.</returns>
        public bool ValidateFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            bool result = false;

            if (SchemaResourceName != null)
            {
                result = XmlSupport.IsXmlFileValid(fileName, SchemaResourceName, typeof(T));
                if (!result)
                    _lastError = XmlSupport.LastErrorMessage;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Validates whether the given XML string conforms to the set XML schema.
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns>True if the XML file is valid according to the target's schema, False if not.
        /// If False was returned, use the <code>LastErrorMessage</code> property of this instance to
        /// retrieve the XML Exception message detailing the validation error.</returns>
        public bool ValidateString(string xmlString)
        {
            bool result = false;
            if (SchemaResourceName != null)
            {
                result = XmlSupport.IsXmlStringValid(xmlString, SchemaResourceName, typeof(T));
                if (!result)
                    _lastError = XmlSupport.LastErrorMessage;
            }
            else
            {
                result = false;
            }
            return result;
        }

        #endregion

    }
}
