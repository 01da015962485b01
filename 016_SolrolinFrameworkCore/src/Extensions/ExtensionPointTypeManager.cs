using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.Extensions
{
	class ExtensionPointTypeManager : IExtensionPointTypeManager
	{
		public ExtensionPointTypeManager()
		{
		}

		private void FindFactoryTypes(Assembly assembly)
		{
			if (assembly == null)
			{
				return;
			}

			// Iterate types and register all classes which implement the IClassFactory interface
			Type[] types = assembly.GetTypes();
			// Every type implementing IClassFactory is inspected; only those with a named
			// ExtensionPointAttribute are registered.
			for (int i = 0 ; i < types.GetLength(0) ; ++i)
			{
				System.Type type = types[i];
				// Matched by full interface name, so the interface is found even when resolved in
				// a different load context.
				if (type.GetInterface("Solrolin.Framework.Core.Extensions.IClassFactory") != null)
				{
					RegisterFactory(type);
				}
			}
		}
	
		private void RegisterFactory(Type type)
		{
			if (type == null)
			{
				return;
			}

			// Inherited attributes are ignored, so a derived factory must carry its own
			// ExtensionPointAttribute.
			ExtensionPointAttribute attribute = Attribute.GetCustomAttribute(type, typeof(ExtensionPointAttribute), false) as ExtensionPointAttribute;
			if (attribute != null && string.IsNullOrEmpty(attribute.Name) == false)
			{
				if (m_extensionPointTypeDictionary.ContainsKey(attribute.Name))
				{
					// Duplicate names across all loaded libraries are an error; the first
					// registration is kept.
					throw new ExtensionPointTypeAlreadyRegisteredException(attribute.Name, type, m_extensionPointTypeDictionary[attribute.Name]);
				}
				DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture,"  Register type factory '{0}'.", attribute.Name), MessageType.Debug);
				m_extensionPointTypeDictionary.Add(attribute.Name, type);
			}
		}

		public void RegisterTypeLibrary(string fileName)
		{
			try 
			{
				DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Register type library '{0}' ...", fileName), MessageType.Debug);
				// Use the provided filename as it is if the filename is a valid fully qualified path otherwise assume it's a relative path and
				// concatenate it with the applications root directory
				if (Path.IsPathRooted(fileName) == false)
				{
					// Relative names are resolved against the application root directory, not the
					// current working directory.
					fileName = Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory), fileName);
				}

				// The error if the assemblies can't be found must be handles somewhere else
				if (File.Exists(fileName) == false)
				{
					throw new InvalidArgumentException("fileName", string.Format(CultureInfo.InvariantCulture, "The file '{0}' does not exist.", fileName), "Check that the assembly resides in the given path which must be either absolute or relative to the application data directory.");
				}

				// Catch all exceptions thrown by .NET 
				try 
				{
					// Any load or type scan failure, including ReflectionTypeLoadException from
					// GetTypes, is wrapped with the file name. Types registered before the failure
					// stay registered.
					FindFactoryTypes(Assembly.LoadFrom(Path.GetFullPath(fileName)));
				}
				catch (Exception ex)
				{
					throw new FrameworkException(fileName, ".NET framework could not load the assembly.", "Check that the file is a valid assembly.", ex);
				}
			}
			finally
			{
				// Logged in finally so the end marker appears also when registration throws.
				DefaultApplicationLog.AddEntry("Register type library done.", MessageType.Debug);
			}
		}

		public object CreateInstance(string extensionPointName)
		{
			if (m_extensionPointTypeDictionary.ContainsKey(extensionPointName) == false)
			{
				throw new ExtensionPointTypeNotFoundException(extensionPointName);
			}
			
			// Creates through the public parameterless constructor; returns null if the type
			// cannot be found by name.
			return m_extensionPointTypeDictionary[extensionPointName].Assembly.CreateInstance(m_extensionPointTypeDictionary[extensionPointName].FullName);
		}
		
		// Contains the registered extension point types as name/type pairs
		private Dictionary<string, Type> m_extensionPointTypeDictionary = new Dictionary<string, Type>();
	}
}
