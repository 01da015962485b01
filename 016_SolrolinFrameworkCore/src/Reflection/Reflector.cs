using System;
using System.IO;
using System.Reflection;

namespace Solrolin.Framework.Core.Reflection
{
	/// <summary>
	/// Creates objects of a type named by assembly file and full type name, so a factory need
	/// not reference the assembly that holds the type.
	/// </summary>
	public class Reflector
	{
		private string m_assemblyPath;
		private string m_typeName;
		private Type m_type;

		public Reflector(string assemblyPath, string typeName)
		{
			m_assemblyPath = assemblyPath;
			m_typeName = typeName;
		}

		/// <summary>
		/// Creates an instance through the public constructor that matches the arguments.
		/// </summary>
		public object CreateInstance(params object[] args)
		{
			if (m_type == null)
			{
				m_type = LoadType(m_assemblyPath, m_typeName);
			}
			return Activator.CreateInstance(m_type, args);
		}

		public static object CreateInstance(string assemblyPath, string typeName)
		{
			return Activator.CreateInstance(LoadType(assemblyPath, typeName));
		}

		public static object CreateInstance(string assemblyPath, string typeName, object[] args)
		{
			return Activator.CreateInstance(LoadType(assemblyPath, typeName), args);
		}

		/// <summary>
		/// A relative assembly path is taken from the application root directory.
		/// </summary>
		private static Type LoadType(string assemblyPath, string typeName)
		{
			if (!Path.IsPathRooted(assemblyPath))
			{
				assemblyPath = Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory), assemblyPath);
			}
			Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(assemblyPath));
			Type type = assembly.GetType(typeName, false);
			if (type == null)
			{
				throw new ExceptionHandling.FrameworkException("Failed to create object.", string.Format("The type '{0}' was not found in the assembly '{1}'.", typeName, assemblyPath), "*) Revise your plugin configurations\r\n*) Reinstall missing files");
			}
			return type;
		}
	}
}
