/*
 * Describes a resource by its location and an optional list of hints.
 */
using System.Collections.Generic;

namespace Solrolin.Framework.Core.Extensions
{
	public class Resource : IResource
	{
		public Resource(string location)
		{
			m_location = location;
		}
		
		/// <summary>
		/// The hint list is created on the first call, so Hints stays null for a resource that
		/// never received a hint.
		/// </summary>
		public void AddHint(string baseName, string key)
		{
			if (m_hints == null)
			{
				m_hints = new List<Hint>();
			}
			m_hints.Add(new Hint(baseName, key));
		}
		
		#region IResource Members
		
		public string Location
		{
			get { return m_location; }
		}

		public IList<Hint> Hints
		{
			get { return m_hints; }
		}
		
		#endregion
		
		private string			m_location;
		private IList<Hint>		m_hints;
	}
}
