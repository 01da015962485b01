using System;
using System.Collections;
using System.Xml;

namespace Solrolin.Framework.Services.PropertyService
{
	/// <summary>
	/// Raised by a property set when a property changes; the values are null for a property that
	/// did not exist before or was removed.
	/// </summary>
	public delegate void PropertyChangedEventHandler(string key, object oldValue, object newValue);

	/// <summary>
	/// What LoadPropertySet achieved: no set created, a set created (empty, the source did not
	/// load), or a set loaded from its source.
	/// </summary>
	public enum DISPOSITION
	{
		NONE,
		OPEN,
		VALID,
	}

	/// <summary>
	/// A property with its own XML form; its element name is the extension node
	/// "Framework.Properties.&lt;ElementName&gt;" that creates it.
	/// </summary>
	public interface IXmlSerializableProperty
	{
		XmlElement ToXml(XmlDocument xmlDocument);

		void FromXml(XmlElement xmlElement);
	}

	/// <summary>
	/// A set of properties by key, loaded from and saved to its source.
	/// </summary>
	public interface IPropertySet
	{
		event PropertyChangedEventHandler PropertyChangedEvent;

		void SetProperty(string key, object value);
		void RemoveProperty(string key);
		object GetProperty(string key);
		object GetProperty(string key, object defaultValue);
		IEnumerator GetKeyEnumerator();

		string Source { get; set; }
		bool AutoSave { get; set; }

		bool Load(string source);
		bool Load();
		void Save();

		XmlElement ToXml(XmlDocument xmlDocument);
		ArrayList FromXml(XmlElement xmlElement);
		bool InsertXmlProperty(XmlElement xmlElement);
		ArrayList InsertXmlProperties(XmlNodeList xmlPropertyElements);
	}

	/// <summary>
	/// Holds the property sets of the application by key ("Framework.Services.PropertyService").
	/// A set of type X is created by the node "Framework.Services.PropertyService.X".
	/// </summary>
	public interface IPropertyService
	{
		IPropertySet CreatePropertySet(string type);
		void AddPropertySet(string key, IPropertySet propertySet);
		void RemovePropertySet(string key);
		IPropertySet GetPropertySet(string key);
		IPropertySet LoadPropertySet(string key, string type, string source);
		IPropertySet LoadPropertySet(string key, string type, string source, out DISPOSITION disposition);
		void SavePropertySet(string key);
		ArrayList SaveAll();
	}
}
