/*
 * Turns one XML extension-point element into an extension manager node. The element's local name
 * selects a class factory type from the type manager, and the element's attributes fill the
 * factory's fields marked with ExtensionPointParameterAttribute through reflection. The configured
 * factory, or the one GetSingletonFactory returns, is then attached to the node. CreateNode drives
 * the flow, InitializeFactory finds the marked fields, and InitializeField converts and stores
 * each value.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Solrolin.Framework.Core.Extensions
{
	/// <summary>
	/// Converts XML into an <see cref="ExtensionManagerNode"/>.
	/// </summary>
	public class XmlExtensionManagerNodeBuilder
	{
		/// <summary>
		/// Constructs the node builder for XML to extension manager node conversions.
		/// </summary>
		public XmlExtensionManagerNodeBuilder(IExtensionPointTypeManager extensionPointTypeManager)
		{
			m_extensionPointTypeManager = extensionPointTypeManager;
		}

		/// <summary>
		/// A missing required attribute throws AttributeNotFoundException, while a missing optional
		/// one leaves the field as the factory already holds it. Attribute text that is present is
		/// converted to the field's declared type, and a null result is treated as an unsupported
		/// type.
		/// </summary>
		private static void InitializeField(object classFactory, FieldInfo fieldInfo, ExtensionPointParameterAttribute attribute, XmlElement xmlExtensionPoint)
		{
			if (attribute.IsRequired)
			{
				if (!xmlExtensionPoint.HasAttribute(attribute.Name))
				{
					throw new ExceptionHandling.AttributeNotFoundException(xmlExtensionPoint, attribute.Name);
				}
			}

			if (xmlExtensionPoint.HasAttribute(attribute.Name))
			{
				var targetType = fieldInfo.FieldType;
				var targetObject = BasicStringConverter.ConvertFromString(xmlExtensionPoint.GetAttribute(attribute.Name), targetType);
				if (targetObject == null)
				{
					throw new ExceptionHandling.FrameworkException(
						"Parameter type not supported.",
						string.Format(CultureInfo.InvariantCulture, "The ExtensionPointParameterAttribute is set to a type which is not supported for string-to-{0} conversions.", targetType.Name),
						"Check if the syntax of the string to convert is valid. If you think it is valid you have to write a TypeConverter class for this particular type.");
				}

				fieldInfo.SetValue(classFactory, targetObject);
			}
		}

		private static void InitializeFactory(object classFactory, XmlElement xmlExtensionPoint)
		{
			// Walks from the most derived type up to, but not including, object. DeclaredOnly
			// makes each level return only its own fields, so private fields of base classes are
			// still reached and no field is visited twice.
			for (var type = classFactory.GetType(); type != typeof(object); type = type.BaseType)
			{
				var fieldInfos = type.GetFields(
					BindingFlags.DeclaredOnly |
					BindingFlags.Instance |
					BindingFlags.Static |
					BindingFlags.Public |
					BindingFlags.NonPublic);

				for (var i = 0; i < fieldInfos.GetLength(0); ++i)
				{
					var xtensionPointParameterAttributes = fieldInfos[i].GetCustomAttributes(typeof(ExtensionPointParameterAttribute), true);
					if (xtensionPointParameterAttributes.GetLength(0) != 0)
					{
						var attribute = xtensionPointParameterAttributes[0] as ExtensionPointParameterAttribute;
						InitializeField(classFactory, fieldInfos[i], attribute, xmlExtensionPoint);
					}
				}
			}
		}

		/// <summary>
		/// Converts the XML extension point
		/// </summary>
		/// <example>
		/// <![CDATA[
		/// <ExtensionPoint extension="MyExtensionName"
		///                 singleton="true"
		///                 x-application:myExtensionPointType="decimal(1.75)" />
		/// ]]>
		/// </example>
		public IExtensionManagerNodeEx CreateNode(XmlElement xmlExtensionPoint, IExtensionManagerNodeEx parentNode, IPlugin plugin)
		{
			// determine extension name
			var extensionName = xmlExtensionPoint.HasAttribute("extension") ? xmlExtensionPoint.GetAttribute("extension") : Guid.NewGuid().ToString("B");

			// determine singleton
			var singleton = xmlExtensionPoint.HasAttribute("singleton") ? bool.Parse(xmlExtensionPoint.GetAttribute("singleton")) : false;

			// create node
			var managerNode = new ExtensionManagerNode(parentNode, extensionName);
			// The node name comes from the 'extension' attribute or, when that is absent, a new
			// GUID wrapped in braces. The 'singleton' attribute must read true or false, because
			// bool.Parse throws on any other text.
			managerNode.Plugin = plugin;

			// determine source
			var classFactory = m_extensionPointTypeManager.CreateInstance(xmlExtensionPoint.LocalName) as IClassFactory;
			// If the type manager yields null or an object that is not an IClassFactory, the node
			// is returned without a class factory.
			if (classFactory != null)
			{
				// set properties
				InitializeFactory(classFactory, xmlExtensionPoint);

				// set factory (configured)
				if (singleton)
				{
					((IExtensionManagerNodeEx)managerNode).SetClassFactory(classFactory.GetSingletonFactory());
				}
				else
				{
					((IExtensionManagerNodeEx)managerNode).SetClassFactory(classFactory);
				}
			}

			return managerNode;
		}

		private IExtensionPointTypeManager m_extensionPointTypeManager;
	}
}
