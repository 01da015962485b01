/*
 * Holds key/value properties in a dictionary, reports every change through an event, and stores
 * the whole set as an XML file. Save passes through ToXml, which writes one child element per
 * property under a PropertySet root. Each child comes either from the property's own
 * IXmlSerializableProperty.ToXml or from BasicXmlConverter, and its key is kept in a
 * PropertySetKey attribute. Load reads the file, finds the first PropertySet element and rebuilds
 * the dictionary through FromXml and InsertXmlProperty. InsertXmlProperty prefers a property class
 * registered with the extension manager under the element name and otherwise converts by type
 * name.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using System.Globalization;

namespace Solrolin.Framework.Services.PropertyService
{
    /// <summary>
    /// This public class represents a generic framework set of properties/configuration variables.
    /// As factory is the PropertyService public class registered at the FrameworkApplication.
    /// </summary>
    public class XmlPropertySet : IPropertySet
    {
        #region Members
        private bool m_bAutoSave;
        private const string c_strPropertySetXmlTagName = "PropertySet";

        private string m_source = "";
        /// <summary>
        /// Both loading and SetProperty fill this dictionary, and ToXml writes it in the
        /// dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, Object> m_properties = new Dictionary<string, Object>();
        #endregion Members

        #region Events
        public event PropertyChangedEventHandler PropertyChangedEvent;
        #endregion Events

        #region Methods
        public void SetProperty( String key, Object value )
        {
            Object oldValue;
            // When the key is new, oldValue stays null, so listeners receive null as the previous
            // value.
            m_properties.TryGetValue( key, out oldValue );
            m_properties[key] = value;
            if( PropertyChangedEvent != null )
                PropertyChangedEvent( key, oldValue, value );
        }

        public void RemoveProperty( String key )
        {
            Object oldValue;
            m_properties.TryGetValue( key, out oldValue );
            m_properties.Remove( key );
            // Removing an absent key, or one whose value is null, raises no event.
            if( oldValue != null && PropertyChangedEvent != null )
                PropertyChangedEvent( key, oldValue, null );
        }

        public Object GetProperty( String key )
        {
            Object value;
            if( m_properties.TryGetValue( key, out value ) )
                return value;
            else
                return null;
        }

        /// <summary>
        /// A stored null is treated like a missing key: the default is stored through SetProperty,
        /// so the change event fires and a later Save will persist the default.
        /// </summary>
        public Object GetProperty( String key, Object defaultValue )
        {
            Object prop = GetProperty( key );
            if( prop == null )
            {
                SetProperty( key, defaultValue );
                return defaultValue;
            }
            return prop;
        }

        public IEnumerator GetKeyEnumerator()
        {
            // The enumerator runs over the live key collection, so changing the set while
            // enumerating makes the next MoveNext throw InvalidOperationException.
            return m_properties.Keys.GetEnumerator();
        }
        #endregion Methods

        #region IPropertySet Members

        /// <summary>
        /// @see IPropertySet.Source
        /// </summary>
        public String Source
        {
            set
            {
                m_source = value;
            }
            get
            {
                return m_source;
            }
        }

        /// <summary>
        /// @see IPropertySet.AutoSave
        /// </summary>
        public bool AutoSave
        {
            set
            {
                m_bAutoSave = value;
            }
            get
            {
                return m_bAutoSave;
            }
        }

        /// <summary>
        /// @see IPropertySet.Load(String)
        /// </summary>
        public bool Load( String source )
        {
            Source = source;
            return Load();
        }

        /// <summary>
        /// @see IPropertySet.Load()
        /// </summary>
        public bool Load()
        {
            try
            {
                // A missing file returns false without clearing the current properties.
                if( !File.Exists( Source ) )
                    return false;

                using( FileStream stream = new FileStream( m_source, FileMode.Open, FileAccess.Read ) )
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load( stream );
                    // If no PropertySet element exists, the indexer yields null, and FromXml then
                    // fails on it; that exception is rethrown by the general catch below.
                    if( FromXml( (XmlElement)xmlDocument.GetElementsByTagName( c_strPropertySetXmlTagName )[0] ).Count > 0 )
                    {
                        // Any element that could not be converted discards the whole load, so a
                        // partly loaded set is never kept.
                        m_properties.Clear();
                        return false;
                    }
                    return true;
                }
            }
            catch( System.Xml.XmlException e )
            {
                // Malformed XML, or an XmlException raised by a property's FromXml, is wrapped
                // here; this clause precedes the general one because XmlException derives from
                // Exception.
                throw new FrameworkException( string.Format( CultureInfo.InvariantCulture, "Parse error in '{0}'", m_source ),
                  "The file does not contain valid/expected XML",
                  "Maybe a used XmlSerializableProperty has bugs in its ToXml() or FromXml() implementation.\r\n" +
                  "Otherwise make sure the file was written before by a PropertySet.Save( ) method invokation.",
                  e );
            }
            catch( Exception e )
            {
             // This catches every other failure, including a duplicate PropertySetKey rejected by
             // the dictionary in InsertXmlProperty.
             throw new InvalidArgumentException( string.Format( CultureInfo.InvariantCulture, "Could not load '{0}'", m_source ),
                  "Stream constructor threw exception",
             "Ensure that the given file path points to a readable and valid XML file containing a <PropertySet> element.",
                  e );
            }
        }

        /// <summary>
        /// @see IPropertySet.Save()
        /// </summary>
        public void Save()
        {
            // The XML is built before the file is opened, so an exception in ToXml leaves an
            // existing file untouched.
            XmlDocument xmlDocument = new XmlDocument();

            // append header
            xmlDocument.AppendChild( xmlDocument.CreateXmlDeclaration( "1.0", "", "" ) );

            // append property set xml
            XmlElement propertySetElement = ToXml( xmlDocument );
            // The PropertySet element becomes the document root that Load later searches for by
            // tag name.
            xmlDocument.AppendChild( propertySetElement );
            // FileMode.Create replaces any existing file at Source, so its old content is lost.
            using( FileStream stream = new FileStream( m_source, FileMode.Create ) )
            {
                xmlDocument.Save( stream );
            }
        }

        /// <summary>
        /// @see IPropertySet.ToXml(XmlDocument xmlDocuement)
        /// </summary>
        public XmlElement ToXml( XmlDocument xmlDocument )
        {
            XmlElement xmlElement = xmlDocument.CreateElement( c_strPropertySetXmlTagName );
            Dictionary<string, Object>.Enumerator propertiesEnumerator = m_properties.GetEnumerator();
            while( propertiesEnumerator.MoveNext() )
            {
                // A property's own XML form takes precedence over the generic conversion.
                IXmlSerializableProperty serializableProperty = propertiesEnumerator.Current.Value as IXmlSerializableProperty;
                XmlElement propertyElement;
                if( serializableProperty != null )
                    propertyElement = serializableProperty.ToXml( xmlDocument );
                else
                    propertyElement = BasicXmlConverter.ConvertToXmlElement( propertiesEnumerator.Current.Value, xmlDocument );
                // BasicXmlConverter returns null when it cannot turn the value into a string, and
                // such a property stops the whole save.
                if( propertyElement == null )
                    throw new InvalidArgumentException(  "Hosted property does not implement IXmlSerializableProperty",
                    "A property must know how to convert itself to and from XML",
                    string.Format( CultureInfo.InvariantCulture, "Make sure {0} implements XmlSerializableProperty or " +
                    "\r\ndo not try to convert a property set containing properties of this type.", propertiesEnumerator.Current.Value.GetType().ToString( ) ) );
                // For example, the string "abc" under the key "title" becomes a System.String
                // element with the inner text abc and PropertySetKey="title"; InsertXmlProperty
                // reads this attribute back as the dictionary key.
                propertyElement.SetAttribute( "PropertySetKey", propertiesEnumerator.Current.Key );
                xmlElement.AppendChild( propertyElement );
            }
            return xmlElement;
        }

        /// <summary>
        /// @see IPropertySet.FromXml(XmlElement xmlElement)
        /// </summary>
        public ArrayList FromXml( XmlElement xmlElement )
        {
            if( !xmlElement.Name.Equals( c_strPropertySetXmlTagName ) )
                throw new ArgumentException( "XML xmlElement is not a PropertySet" );
            // Clearing first means that a failed insert leaves only the successfully converted
            // properties, and Load then discards those as well.
            m_properties.Clear();
            return InsertXmlProperties( xmlElement.ChildNodes );
        }

        /// <summary>
        /// @see IPropertySet.InsertXmlProperty(XmlElement xmlElement)
        /// </summary>
        public bool InsertXmlProperty( XmlElement xmlElement )
        {
            System.Object propertyInstance;

            string delimiter = FrameworkApplication.Instance.GetExtensionManager().Delimiter;
            
            // The element name, which ToXml sets to a type name or a property's own tag, selects
            // the extension node.
            string nodeName =
               string.Format( CultureInfo.InvariantCulture, "Framework{0}Properties{1}{2}", delimiter, delimiter, xmlElement.Name );
            if( FrameworkApplication.Instance.GetExtensionManager().HasNode( nodeName ) )
            {
                IExtensionManagerNode node =
                  FrameworkApplication.Instance.GetExtensionManager().GetNode( nodeName );
                // A registered node without a factory, or one whose instance is not an
                // IXmlSerializableProperty, yields null, and the element is counted as a failure.
                if( node.HasClassFactory )
                {
                    IXmlSerializableProperty property = node.CreateInstance( ErrorPolicy.MessageIfFail ) as IXmlSerializableProperty;
                    if( property != null )
                    {
                        property.FromXml( xmlElement );
                        propertyInstance = property;
                    }
                    else
                        propertyInstance = null;
                }
                else
                    propertyInstance = null;
            }
            else
                propertyInstance = BasicXmlConverter.ConvertFromXmlElement( xmlElement );
            
            if( propertyInstance != null )
            {
               // Dictionary.Add throws on a repeated PropertySetKey rather than overwriting the
               // earlier value.
               this.m_properties.Add( xmlElement.GetAttribute( "PropertySetKey" ), propertyInstance );
               return true;
            }

            return false;
        }

        /// <summary>
        /// @see IPropertySet.InsertXmlProperties(XmlNodeList xmlPropertyElements)
        /// </summary>
        public ArrayList InsertXmlProperties( XmlNodeList xmlPropertyElements )
        {
            // The list is always returned, and it is empty rather than null when every element
            // succeeds.
            ArrayList failedInstances = new ArrayList( xmlPropertyElements.Count );

            foreach ( XmlNode xmlNode in xmlPropertyElements )
            {
                XmlElement xmlElementProperty = xmlNode as XmlElement;
                // Nodes that are not elements, such as comments or whitespace, are skipped and are
                // not counted as failures.
                if ( xmlElementProperty != null
                   && !InsertXmlProperty( xmlElementProperty ) )
                {
                    failedInstances.Add( xmlElementProperty );
                }
            }
            return failedInstances;
        }
        #endregion
    }
}
// End of file
