using System;
using System.Xml;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Services.PropertyService
{
	/// <summary>
	/// Provides support for converting various objects to/from XML.
	/// </summary>
	public sealed class BasicXmlConverter
	{
		/// <summary>
		/// Embeds given subject within given xmlElement element.
		/// </summary>
		/// <param name="subject">Subject to embed.</param>
		/// <param name="xmlDocument">Document to create element.</param>
		/// <returns>Created Xml element.</returns>
		public static XmlElement ConvertToXmlElement( object subject, XmlDocument xmlDocument )
		{
			// The element name is the full type name, which ConvertFromXmlElement later hands back
			// to Type.GetType to rebuild the value.
			string typeName = subject.GetType( ).FullName;
			XmlElement propertyElement = null;
			if( subject.GetType().Equals( typeof( string ) ) )
			{
				// Inner text needed, because some symbols are escaped within attribute value
				propertyElement = xmlDocument.CreateElement( typeName );
				propertyElement.InnerText = ( string )subject;
			}
			else
			{
                // A null result means the type has no string form; the method then returns null
                // and the caller must treat that as unconvertible.
                string convertedSubject = BasicStringConverter.ConvertToString( subject );
				if( convertedSubject != null )
				{
					propertyElement = xmlDocument.CreateElement( typeName );
					propertyElement.SetAttribute( "value", convertedSubject );
					// Non-string values live only in the "value" attribute, so the element is
					// written self-closing.
					propertyElement.IsEmpty = true;
				}
			}
			return propertyElement;
		}

		/// <summary>
		/// Strings come back from inner text and other types from the "value" attribute, mirroring
		/// ConvertToXmlElement.
		/// </summary>
		public static object ConvertFromXmlElement( XmlElement xmlElement )
		{
			string typeName = xmlElement.Name;
			if( typeName.Equals( typeof( string ).FullName ) )
				return xmlElement.InnerText;
			
			// Type.GetType resolves a bare full name only for types in the calling assembly or
			// mscorlib, so other types yield null and the error below.
			System.Type propertyType = System.Type.GetType( typeName );
			if( propertyType != null )
			{
				return Solrolin.Framework.Core.BasicStringConverter.ConvertFromString( xmlElement.GetAttribute( "value" ), propertyType );
			}
			DefaultApplicationLog.AddEntry( "Failed to obtain property type '" + typeName + "'! XML conversion failed.", MessageType.Error );
			return null;
		}

		#region Constructors and Destructor
		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private BasicXmlConverter()
		{
		}
		#endregion Constructors and Destructor
	}
}
// End of file
