using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    /// This class is used to convert different data types to and from each other.
    /// </summary>
    public class DataConverter
    {

        /// <summary>
        /// Converts a high level interface (ETK_XETK_DATA) to xml format without
        /// namespace informations
        /// </summary>
        /// <param name="pOhi">ETK_XETK_DATA to serialize to xml</param>
        /// <returns>Xml string in given type without namespaces</returns>
        /// <exception cref="System.InvalidOperationException">An error occurred during serialization. The original exception 
        /// is available using the System.Exception.InnerException property.</exception>
        public static string OhiToXml(ETK_XETK_DATA pOhi)
        {
            // serialize to xml without namespace information to ensure compatibility with versions < v2.9.0
            StringWriter textWriter = new StringWriter();
            XmlSerializer xSerializer = new XmlSerializer(typeof(ETK_XETK_DATA));
            xSerializer.Serialize(textWriter, pOhi);

            //remove namespaces
            XmlDocument tDoc = new XmlDocument();
            tDoc.LoadXml(textWriter.ToString());
            XmlElement tRootElement = tDoc.DocumentElement;
            // Removing every root attribute drops the xmlns declarations the serializer emits, so
            // the output root is a bare element.
            tRootElement.Attributes.RemoveAll();

            // Only the root element is returned, so the XML declaration from the StringWriter
            // output is not part of the result.
            return tRootElement.OuterXml;
        }

        /// <summary>
        /// Converts a data model to xml format without
        /// namespace informations
        /// </summary>
        /// <typeparam name="TDataModel">the data model</typeparam>
        /// <param name="dataModel">data model object to serialize to xml</param>
        /// <returns>Xml string in given type without namespaces</returns>
        /// <exception cref="System.InvalidOperationException">An error occurred during serialization. The original exception 
        /// is available using the System.Exception.InnerException property.</exception>
        public static string DataModelToXml<TDataModel>(TDataModel dataModel) where TDataModel : class
        {
            // serialize to xml without namespace information to ensure compatibility with versions < v2.9.0
            StringWriter textWriter = new StringWriter();
            // The serializer is built from the static type TDataModel, not the runtime type, so
            // derived-type members outside that type's contract will not serialize.
            XmlSerializer xSerializer = new XmlSerializer(typeof(TDataModel));
            xSerializer.Serialize(textWriter, dataModel);

            //remove namespaces
            XmlDocument tDoc = new XmlDocument();
            tDoc.LoadXml(textWriter.ToString());
            XmlElement tRootElement = tDoc.DocumentElement;
            tRootElement.Attributes.RemoveAll();

            return tRootElement.OuterXml;
        }

        /// <summary>
        /// Converts a xml string to a high level interface (ETK_XETK_DATA)
        /// </summary>
        /// <param name="xml">Xml string to deserialize for ETK_XETK_DATA</param>
        /// <returns>ETK_XETK_DATA created from xml string. null if an error occured during deserialization</returns>
        public static ETK_XETK_DATA XmlToOhi(string xml)
        {
            ETK_XETK_DATA data;
            // Any deserialization error, including malformed or mismatched XML, is swallowed and
            // turns into a null return.
            try
            {
                data = null;

                using (TextReader reader = new StringReader(xml))
                {
                    XmlSerializer xSerializer = new XmlSerializer(typeof(ETK_XETK_DATA));
                    data = (ETK_XETK_DATA)xSerializer.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception)
            {
                data = null;
            }

            return data;
        }

        /// <summary>
        /// Converts a xml string to a high level interface (TDataModel)
        /// </summary>
        /// <typeparam name="TDataModel">the data model</typeparam>
        /// <param name="xmlString">xml string to deserialize for TDataModel</param>
        /// <returns>TDataModel created from xml string. null if an error occured during deserialization</returns>
        public static TDataModel XmlToDataModel<TDataModel>(string xmlString) where TDataModel : class
        {
            TDataModel data;
            try
            {
                data = null;
                using (StringReader reader = new StringReader(xmlString))
                {
                    var xSerializer = new XmlSerializer(typeof(TDataModel));
                    // With 'as', a result of an unexpected type also yields null instead of
                    // throwing.
                    data = xSerializer.Deserialize(reader) as TDataModel;
                    reader.Close();
                }
            }
            catch
            {
                return null;
            }

            return data;
        }
    }
}
