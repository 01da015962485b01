/*
 * Turns an XML extension-point element into an extension manager node. The element's local name
 * picks the class factory type, and the element's attributes configure that factory through
 * reflection. Fields that also carry ExtensionPointMacroPathAttribute have their value passed
 * through the owning plugin loader's ResolveMacros, which is why the builder keeps a reference to
 * that loader.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Solrolin.Framework.Core.Extensions
{
	public class XmlExtensionManagerNodeBuilderV22
	{
		public XmlExtensionManagerNodeBuilderV22(IExtensionPointTypeManager extensionPointTypeManager, XmlPluginLoaderV22 loader)
		{
			m_extensionPointTypeManager = extensionPointTypeManager;
			m_loader = loader;
		}

		/// <summary>
		/// This is an instance method because macro-path fields need m_loader. A path field's
		/// converted value is cast to string, so such a field has to be declared as string. For
		/// example, '$(ApplicationRootDirectory)\data' is stored as that directory joined with
		/// 'data'.
		/// </summary>
		private void InitializeField(object classFactory, FieldInfo fieldInfo, ExtensionPointParameterAttribute attribute, XmlElement xmlExtensionPoint)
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

				var isPath = fieldInfo.GetCustomAttributes(typeof(ExtensionPointMacroPathAttribute), true).Length > 0;
				fieldInfo.SetValue(classFactory, isPath ? m_loader.ResolveMacros((string)targetObject) : targetObject);
			}
		}

		private void InitializeFactory(object classFactory, XmlElement xmlExtensionPoint)
		{
			for (var type = classFactory.GetType(); type != typeof(object); type = type.BaseType)
			{
				var fieldInfos = type.GetFields(
					BindingFlags.DeclaredOnly |
					BindingFlags.Instance |
					BindingFlags.Static |
					BindingFlags.Public |
					BindingFlags.NonPublic);

				// Scans the field's attributes and stops at the first
				// ExtensionPointParameterAttribute, so each field is initialized at most once.
				for (var i = 0; i < fieldInfos.GetLength(0); ++i)
				{
					var xtensionPointParameterAttributes = fieldInfos[i].GetCustomAttributes(typeof(ExtensionPointParameterAttribute), true);
					for (var j = 0; j < xtensionPointParameterAttributes.GetLength(0); ++j)
					{
						var attribute = xtensionPointParameterAttributes[j] as ExtensionPointParameterAttribute;
						if (attribute != null)
						{
							InitializeField(classFactory, fieldInfos[i], attribute, xmlExtensionPoint);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Unnamed elements get a brace-wrapped GUID as their name, and a singleton value other
		/// than true or false makes bool.Parse throw.
		/// </summary>
		public IExtensionManagerNodeEx CreateNode(XmlElement xmlExtensionPoint, IExtensionManagerNodeEx parentNode, IPlugin plugin)
		{
			// determine extension name
			var extensionName = xmlExtensionPoint.HasAttribute("extension") ? xmlExtensionPoint.GetAttribute("extension") : Guid.NewGuid().ToString("B");

			// determine singleton
			var singleton = xmlExtensionPoint.HasAttribute("singleton") ? bool.Parse(xmlExtensionPoint.GetAttribute("singleton")) : false;

			// create node
			var managerNode = new ExtensionManagerNode(parentNode, extensionName);
			managerNode.Plugin = plugin;

			// determine source
			var classFactory = m_extensionPointTypeManager.CreateInstance(xmlExtensionPoint.LocalName) as IClassFactory;
			// A null or non-IClassFactory instance leaves the node without a factory. Otherwise
			// 'singleton' chooses between GetSingletonFactory's result and the configured factory
			// itself.
			if (classFactory != null)
			{
				// set properties
				InitializeFactory(classFactory, xmlExtensionPoint);

				// set factory (configured)
				((IExtensionManagerNodeEx)managerNode).SetClassFactory(singleton ? classFactory.GetSingletonFactory() : classFactory);
			}

			return managerNode;
		}

		private IExtensionPointTypeManager m_extensionPointTypeManager;
		private XmlPluginLoaderV22 m_loader;
	}
}
