/*
 * Holds a plugin's descriptive data (name, version, vendor, description and location) along with
 * its resources and its usage. It can format the text fields into a multi-line summary.
 */
using System;
using System.Collections.Generic;

namespace Solrolin.Framework.Core.Extensions
{
	public class Plugin: IPlugin, IPluginEx
	{
		public Plugin()
		{
		}

		public string Name
		{
			get { return m_name; }
			set	{ m_name = value; }
		}

		public string Version
		{
			get { return m_version; }
			set	{ m_version = value; }
		}

		public string Vendor
		{
			get { return m_vendor; }
			set	{ m_vendor = value; }
		}
		
		public string Description
		{
			get { return m_description; }
			set	{ m_description = value; }
		}
		
		public string Location
		{
			get { return m_location; }
			set	{ m_location = value; }
		}

		public IList<IResource> Resources
		{
			get { return m_resources; }
		}

		/// <summary>
		/// Each field goes on its own CRLF-terminated line, and the labels are padded so the values
		/// line up. The invariant culture keeps the output the same on every locale.
		/// </summary>
		public string Summary()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Name:        {0}\r\nVersion:     {1}\r\nVendor:      {2}\r\nLocation:    {3}\r\nDescription: {4}", Name, Version, Vendor, Location, Description);
		}
		
		/// <summary>
		/// Only reachable through IPluginEx. The list is created on the first add, so Resources
		/// returns null until a resource has been added.
		/// </summary>
		void IPluginEx.AddResource(IResource resource)
		{
			if (m_resources == null)
			{
				m_resources = new List<IResource>();
			}
			m_resources.Add(resource);
		}

		#region IPlugin Members

		public PluginUse Usage
		{
			get
			{
				return m_usage;
			}
			set
			{
				m_usage = value;
			}
		}

		#endregion

		/// <summary>
		/// The text fields start as empty strings, and the resource list starts as null.
		/// </summary>
		private string					m_name = "";
		private string					m_version = "";
		private string					m_vendor = "";
		private string					m_description = "";
		private string					m_location = "";
		private IList<IResource>		m_resources = null;
		private PluginUse m_usage;
	}
}
