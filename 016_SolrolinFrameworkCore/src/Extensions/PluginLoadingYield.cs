/*
 * Records the result of loading a plugin: its usage, a list of unresolved requirement names, and
 * flags derived from both.
 */
using System.Collections.Specialized;

namespace Solrolin.Framework.Core.Extensions
{
	public class PluginLoadingYield
	{
		private StringCollection m_unresolvedRequirements = new StringCollection();
		private PluginUse m_usage;

		public PluginUse Usage
		{
			get { return m_usage; }
			set { m_usage = value; }
		}

		/// <summary>
		/// IsOptional and IsRequired each compare against a single enum value, so a usage that is
		/// neither makes both false.
		/// </summary>
		public bool IsOptional
		{
			get { return m_usage == PluginUse.Optional; }
		}

		public bool IsRequired
		{
			get { return m_usage == PluginUse.Required; }
		}

		public StringCollection UnresolvedRequirements
		{
			get { return m_unresolvedRequirements; }
		}

		public bool HasUnresolvedRequirements
		{
			get
			{
				return m_unresolvedRequirements.Count != 0;
			}
		}
	}
}
