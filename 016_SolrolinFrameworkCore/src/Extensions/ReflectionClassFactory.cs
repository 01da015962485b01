using System;
using System.Reflection;
using System.IO;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;
using System.Globalization;

namespace Solrolin.Framework.Core.Extensions
{

	[ExtensionPointAttribute("Reflect")]

	public class ReflectionClassFactory : IClassFactory
	{
		/// <summary>
		/// Full type name passed to Assembly.CreateInstance; resolution is case-sensitive.
		/// </summary>
		[ExtensionPointParameter("type", IsRequired=true)]
		private string m_typeName;
		
		[ExtensionPointParameter("assembly", IsRequired=true)]
		[ExtensionPointMacroPathAttribute]
		private string m_assemblyName;

		private Assembly m_assembly;
		
		public ReflectionClassFactory()
		{
		}

		public virtual object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try 
			{
				// The assembly is loaded only once per factory and cached; later calls reuse it.
				if (m_assembly == null)
				{
					// Use the provided filename as it is if the filename is a valid fully qualified path otherwise assume it's a relative path and
					// concatenate it with the applications root directory
					if (Path.IsPathRooted(m_assemblyName) == false)
					{
						// m_assemblyName is overwritten with the resolved path, so later error
						// messages show the full path.
						m_assemblyName = Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory), m_assemblyName);

						// We need to remove any relative path and file information from the directory string
						// since Path.GetFullPath will not work correctly otherwise
						m_assemblyName = PlatformAPI.PathCanonicalize(m_assemblyName);
					}

					m_assembly = Assembly.LoadFrom(Path.GetFullPath(m_assemblyName));
				}

				// Uses the public parameterless constructor; null means the type name was not
				// found in the assembly.
				object instance = m_assembly.CreateInstance(m_typeName);
				if (instance == null)
				{
					throw new FrameworkException("Failed to create object.", string.Format(CultureInfo.InvariantCulture, "Failed to create an object instance of\r\nType: {0}\r\nAssembly: {1}", m_typeName, m_assemblyName), "*) Revise your plugin configurations\r\n*) Reinstall missing files");
				}
				return instance;
			}
			catch(Exception ex)
			{
				// The configuration error thrown for a null instance is caught here too and
				// wrapped again or logged.
				if (errorPolicy == ErrorPolicy.OnErrorThrow)
				{
					throw new FrameworkException("Failed to create object.", string.Format(CultureInfo.InvariantCulture, "Exception caught in 'ReflectionClassFactory.CreateInstance' on creating an object of\r\nType: {0}\r\nAssembly: {1}", m_typeName, m_assemblyName), "*) Revise your plugin configurations\r\n*) Reinstall missing files", ex);
				}
				else 
				{
					DefaultApplicationLog.AddEntry(ex);
				}
			}

			// Reached only under a non-throwing policy after a failure.
			return null;
		}

		public virtual object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy)
		{
			try 
			{
				if (m_assembly == null)
				{
					// Use the provided filename as it is if the filename is a valid fully qualified path otherwise assume it's a relative path and
					// concatenate it with the applications root directory
					if (Path.IsPathRooted(m_assemblyName) == false)
					{
						m_assemblyName = Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory), m_assemblyName);
		
						// We need to remove any relative path and file information from the directory string
						// since Path.GetFullPath will not work correctly otherwise
						m_assemblyName = PlatformAPI.PathCanonicalize(m_assemblyName);
					}

					m_assembly = Assembly.LoadFrom(Path.GetFullPath(m_assemblyName));
				}

				// Selects a public instance constructor matching args; an empty activation
				// attribute array is passed.
				object instance = m_assembly.CreateInstance(m_typeName, false, BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, args, null, new object[] {});
				if (instance == null)
				{
					throw new FrameworkException("Failed to create object.", string.Format(CultureInfo.InvariantCulture, "Failed to create an object instance of\r\nType: {0}\r\nAssembly: {1}", m_typeName, m_assemblyName), "*) Revise your plugin configurations\r\n*) Reinstall missing files");
				}
				return instance;
			}
			catch(Exception ex)
			{
				if (errorPolicy == ErrorPolicy.OnErrorThrow)
				{
					throw new FrameworkException("Failed to create object.", string.Format(CultureInfo.InvariantCulture, "Exception caught in 'ReflectionClassFactory.CreateInstance' on creating an object of\r\nType: {0}\r\nAssembly: {1}", m_typeName, m_assemblyName), "*) Revise your plugin configurations\r\n*) Reinstall missing files", ex);
				}
				else 
				{
					DefaultApplicationLog.AddEntry(ex);
				}
			}

			return null;
		}
		
		/// <summary>
		/// Each call returns a new decorator, so callers wanting one shared object must keep and
		/// reuse the returned factory.
		/// </summary>
		public virtual IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator(this);
		}
	}
}
