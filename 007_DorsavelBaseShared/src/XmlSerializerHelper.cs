using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Stateless helpers that serialize with UTF-8, indentation and no XML declaration, and
    /// deserialize without resolving external resources.
    /// </summary>
    public static class XmlSerializerHelper
    {
        /// <summary>
        /// UTF-8 is used for files written here, while XmlMediator's default writer settings use
        /// UTF-16.
        /// </summary>
        private static readonly Encoding DefaultEncoding = Encoding.UTF8;

        /// <summary>
        /// Deserializes the <see cref="string"/> and returns an object of type <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the returning object.</typeparam>
        /// <param name="xmlInput">The <see cref="string"/> to be deserialized.</param>
        /// <returns>An instance of type <see cref="T"/> with its properties initialized from the <see cref="string"/>.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="xmlInput"/> is <langword name="null"/>.</exception>
        public static T Deserialize<T>(string xmlInput)
        {
            if (xmlInput == null)
            {
                throw new ArgumentNullException("xmlInput");
            }
            using (XmlTextReader xmlReader = new XmlTextReader(new StringReader(xmlInput)))
            {
                // Clearing the resolver stops DTDs and external entities from being fetched while
                // reading untrusted input.
                xmlReader.XmlResolver = null;
                XmlSerializer ser = new XmlSerializer(typeof(T));
                return (T)ser.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Deserializes the <see cref="FileInfo"/> at the specified path and returns an object of type <see cref="T"/> 
        /// </summary>
        /// <typeparam name="T">The type of the returning object.</typeparam>
        /// <param name="filePath">The name of the file on disk to be deserialized.</param>
        /// <returns>An instance of type <see cref="T"/> with its properties initialized from the file.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="filePath"/> is <langword name="null"/>.</exception>
        public static T DeserializeFromFile<T>(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }
            // The final true lets a byte order mark override UTF-8, so files written as UTF-16
            // still read correctly.
            using (StreamReader reader = new StreamReader(File.OpenRead(filePath), DefaultEncoding, true))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(reader))
                {
                    xmlReader.XmlResolver = null;
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    return (T)ser.Deserialize(xmlReader);
                }
            }
        }

        /// <summary>
        /// Provides default implementation for the Serialize method, using Newline <see cref="XmlWriterSettings"/>.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to be serialized.</param>
        /// <returns>A <see cref="string"/> representation of the instance.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="value"/> is <langword name="null"/>.</exception>
        public static string Serialize<T>(T value)
        {
            // Replace normalizes line breaks inside text to the writer's newline characters.
            return Serialize(value, NewLineHandling.Replace);
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="NewLineHandling"/>.
        /// and returns a <see cref="string"/> representation of the specified instance.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="newLineHandling">The newline handler to use.</param>
        /// <returns>A <see cref="string"/> representation of the instance.</returns>
        public static string Serialize<T>(T value, System.Xml.NewLineHandling newLineHandling)
        {
            XmlWriterSettings settings = GetXmlWriterSettings();
            settings.NewLineHandling = newLineHandling;
            // The null check on settings in the next overload never fires here, since the settings
            // are always freshly built.
            return Serialize(value, settings);
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="System.Xml.Serialization.XmlSerializerNamespaces"/>.
        /// and returns a <see cref="string"/> representation of the specified instance.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="namespaces">A <see cref="System.Xml.Serialization.XmlSerializerNamespaces"/> instance</param>
        /// <returns>A <see cref="string"/> representation of the instance.</returns>
        public static string Serialize<T>(T value, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
        {
            XmlWriterSettings settings = GetXmlWriterSettings();
            return Serialize(value, settings, namespaces);
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="XmlWriterSettings"/>.
        /// and returns a <see cref="string"/> representation of the specified instance.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="settings">The <see cref="XmlWriterSettings"/> to use.</param>
        /// <returns>A <see cref="string"/> representation of the instance.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="value"/> or <param name="settings"/> is <langword name="null"/>.</exception>
        public static string Serialize<T>(T value, System.Xml.XmlWriterSettings settings)
        {
            // For a value type this check never fires; boxing a struct is never null.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            // T, not the runtime type, chooses the serializer, so a derived instance passed as its
            // base type needs XmlInclude on the base or serialization throws.
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using (StringWriter io = new StringWriter())
            {
                using (XmlWriter xml = XmlWriter.Create(io, settings))
                {
                    ser.Serialize(xml, value);
                    // The result is read inside the inner using, before the XmlWriter is disposed;
                    // a partly buffered document is possible if the writer has not flushed.
                    return io.ToString();
                }
            }
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="XmlWriterSettings"/>
        /// and <see cref="XmlSerializerNamespaces"/>.
        /// and returns a <see cref="string"/> representation of the specified instance.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="settings">The <see cref="XmlWriterSettings"/> to use.</param>
        /// <param name="namespaces">The <see cref="XmlSerializerNamespaces"/> to use.</param>
        /// <returns>A <see cref="string"/> representation of the instance.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="value"/> or <param name="settings"/> is <langword name="null"/>.</exception>
        public static string Serialize<T>(T value, System.Xml.XmlWriterSettings settings, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using (StringWriter io = new StringWriter())
            {
                using (XmlWriter xml = XmlWriter.Create(io, settings))
                {
                    // A null namespaces argument is passed straight through to the serializer.
                    ser.Serialize(xml, value, namespaces);
                    return io.ToString();
                }
            }
        }

        /// <summary>
        /// Provides default implementation for the SerializeToFile method, using Newline <see cref="XmlWriterSettings"/>.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to be serialized.</param>
        /// <param name="filePath">The name of the file on disk to serialize to.</param>
        public static void SerializeToFile<T>(T value, string filePath)
        {
            // The string carries no declaration, so the file has none; the UTF-8 writer adds a
            // byte order mark at its start.
            File.WriteAllText(filePath, Serialize(value), DefaultEncoding);
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="NewLineHandling"/>
        /// and serializes the instance to the specified file on disk.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="filePath">The name of the file on disk to serialize to.</param>
        /// <param name="newLineHandling">The newline handler to use.</param>
        public static void SerializeToFile<T>(T value, string filePath, System.Xml.NewLineHandling newLineHandling)
        {
            File.WriteAllText(filePath, Serialize(value, newLineHandling), DefaultEncoding);
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="XmlSerializerNamespaces"/>
        /// and serializes the instance to the specified file on disk.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="filePath">The name of the file on disk to serialize to.</param>
        /// <param name="namespaces">The <see cref="XmlSerializerNamespaces"/> to use.</param>
        public static void SerializeToFile<T>(T value, string filePath, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
        {
            XmlWriterSettings settings = GetXmlWriterSettings();
            File.WriteAllText(filePath, Serialize(value, settings, namespaces), DefaultEncoding);
        }

        /// <summary>
        /// Provides custom implementation that accepts a <see cref="XmlWriterSettings"/> 
        /// and <see cref="XmlSerializerNamespaces"/> and serializes the instance to the specified file on disk.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="value">The instance to serialize.</param>
        /// <param name="filePath">The name of the file on disk to serialize to.</param>
        /// <param name="newLineHandling">The newline handler to use.</param>
        /// <param name="namespaces">The <see cref="XmlSerializerNamespaces"/> to use.</param>
        public static void SerializeToFile<T>(T value, string filePath, System.Xml.NewLineHandling newLineHandling, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
        {
            XmlWriterSettings settings = GetXmlWriterSettings();
            settings.NewLineHandling = newLineHandling;
            File.WriteAllText(filePath, Serialize(value, settings, namespaces), DefaultEncoding);
        }

        private static XmlWriterSettings GetXmlWriterSettings()
        {
            // A new instance per call, so callers that change NewLineHandling never affect other
            // calls.
            return new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
                Encoding = DefaultEncoding
            };
        }
    }
}
