/*
 * Declares three attributes for extension point metadata: a name on a factory class, a named
 * parameter on a field that can be flagged as required, and a field marker that carries no data.
 * Each target can take at most one of each attribute. The type registry reads the class name
 * attribute and skips empty names.
 */
using System;

namespace Solrolin.Framework.Core.Extensions
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ExtensionPointAttribute : Attribute
	{
		public ExtensionPointAttribute(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get
			{
				return m_name;
			} 
		}

		private string m_name;
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class ExtensionPointParameterAttribute : Attribute
	{
		public ExtensionPointParameterAttribute(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Stays false unless set through the named argument, as in IsRequired=true.
		/// </summary>
		public bool IsRequired
		{
			get { return m_required; }
			set { m_required = value; }
		}

		private string m_name;
		private bool m_required;
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class ExtensionPointMacroPathAttribute : Attribute
	{
		public ExtensionPointMacroPathAttribute()
		{
		}
	}
}
