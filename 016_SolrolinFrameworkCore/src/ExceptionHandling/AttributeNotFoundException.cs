/*
 * Reports an XML element that lacks an attribute the framework requires, and keeps the element and
 * the attribute name so a handler can show the offending markup and its document. Both values
 * survive binary serialization under the keys that GetObjectData writes and the protected
 * constructor reads back, so the two key lists must stay identical.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;

namespace Solrolin.Framework.Core.ExceptionHandling
{
	[Serializable()]
    public class AttributeNotFoundException : FrameworkException
    {
        #region Construction

        public AttributeNotFoundException()
        {
        }

        public AttributeNotFoundException(string message)
            : base(message)
        {
        }

        public AttributeNotFoundException(string message, Exception innerException)
            :
            base(message, innerException)
        {
        }

        /// <summary>
        /// A null element or attribute shows up as "???" in the messages. The element is still
        /// stored, and the properties below return null when it is missing.
        /// </summary>
        public AttributeNotFoundException(XmlElement xmlElement, string attribute)
            : base(
            string.Format(CultureInfo.InvariantCulture, "The XML element '{0}' is missing the attribute '{1}'.", xmlElement != null ? xmlElement.Name : "???", attribute != null ? attribute : "???"),
            string.Format(CultureInfo.InvariantCulture, "Document: {0}\r\nXML-Data:\r\n{1}", (xmlElement != null) ? xmlElement.OwnerDocument.BaseURI : "???", (xmlElement != null) ? xmlElement.OuterXml : "???"),
            "Insert the missing attribute or fix a potentially misspelled attribute name."
            )
        {
            m_xmlElement = xmlElement;
            m_attribute = attribute;
        }

        /// <summary>
        /// For internal framework usage only.
        /// </summary>
        protected AttributeNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the same keys that GetObjectData writes; renaming the key on one side only
            // leaves the value unfound during deserialization.
            m_xmlElement = (XmlElement)info.GetValue("m_xmlElement", typeof(XmlElement));
            m_attribute = (string)info.GetValue("m_attribute", typeof(string));
        }

        /// <summary>
        /// The demand requires callers to hold serialization-formatter permission. This class's two
        /// fields are added first, and then the base stores its inherited data in the same
        /// SerializationInfo.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_xmlElement", m_xmlElement);
            info.AddValue("m_attribute", m_attribute);
            base.GetObjectData(info, context);
        }

        #endregion

        #region Access

        /// <summary>
        /// Gives the element's complete markup, including its attributes and children, not just its
        /// name.
        /// </summary>
        public string Element
        {
            // Returns null when the exception was built without an element.
            get { return m_xmlElement != null ? m_xmlElement.OuterXml : null; }
        }

        /// <summary>
        /// Base URI of the document that owns the stored element, the same text the constructor
        /// writes after 'Document:' in its details.
        /// </summary>
        public string BaseURI
        {
            get { return m_xmlElement != null ? m_xmlElement.OwnerDocument.BaseURI : null; }
        }

        public string Attribute
        {
            get { return m_attribute; }
        }

        #endregion

        #region Members

        private XmlElement m_xmlElement;
        private string m_attribute;

        #endregion
    }
}
