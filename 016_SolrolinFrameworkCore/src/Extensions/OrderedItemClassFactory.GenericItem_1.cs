/*
 * Holds an immutable pair of base name and key, which Resource.AddHint stores as a hint.
 */
namespace Solrolin.Framework.Core.Extensions
{
	public struct Hint
	{
		public Hint(string baseName, string key)
		{
			m_baseName = baseName;
			m_key = key;
		}
		
		public string BaseName
		{
			get
			{
				return m_baseName;
			}
		}

		public string Key
		{
			get
			{
				return m_key;
			}
		}

		private string m_baseName;
		private string m_key;
	}
}
