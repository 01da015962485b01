using System.Collections.Generic;
using System.Runtime.InteropServices;
using DORSAVEL.StandardDialogs.Resources;

namespace DORSAVEL.StandardDialogs.HelperClasses
{
	/// <summary>
	/// The table of the dialog languages: language code (resource suffix of "Lang_" and
	/// "Disclaimer_"), country code (suffix of "Flag_") and Windows language ID, and the lookup of
	/// the texts that exist for the NLS languages (English, German, French, Japanese, Chinese).
	/// </summary>
	[ComVisible(false)]
	internal sealed class LanguageInformation
	{
		private static readonly LanguageInformation s_instance = new LanguageInformation();

		private readonly List<LanguageEntry> m_entries = new List<LanguageEntry>()
		{
			new LanguageEntry(ELanguageType.English, "ENUS", "US", 0x0409),
			new LanguageEntry(ELanguageType.German, "DE", "DE", 0x0407),
			new LanguageEntry(ELanguageType.French, "FR", "FR", 0x040C),
			new LanguageEntry(ELanguageType.Japanese, "JA", "JP", 0x0411),
			new LanguageEntry(ELanguageType.Chinese, "ZHCN", "CH", 0x0804),
			new LanguageEntry(ELanguageType.ChineseTraditional, "ZHTW", "TW", 0x0404),
			new LanguageEntry(ELanguageType.Arabic, "AR", "SA", 0x0401),
			new LanguageEntry(ELanguageType.Belarusian, "BE", "BY", 0x0423),
			new LanguageEntry(ELanguageType.Bulgarian, "BG", "BG", 0x0402),
			new LanguageEntry(ELanguageType.Czech, "CS", "CZ", 0x0405),
			new LanguageEntry(ELanguageType.Danish, "DA", "DK", 0x0406),
			new LanguageEntry(ELanguageType.Greek, "EL", "GR", 0x0408),
			new LanguageEntry(ELanguageType.Spanish, "ES", "ES", 0x0C0A),
			new LanguageEntry(ELanguageType.Estonian, "ET", "EE", 0x0425),
			new LanguageEntry(ELanguageType.Finnish, "FI", "FI", 0x040B),
			new LanguageEntry(ELanguageType.Hebrew, "HE", "IL", 0x040D),
			new LanguageEntry(ELanguageType.Hindi, "HI", "IN", 0x0439),
			new LanguageEntry(ELanguageType.Croatian, "HR", "HR", 0x041A),
			new LanguageEntry(ELanguageType.Hungarian, "HU", "HU", 0x040E),
			new LanguageEntry(ELanguageType.Indonesian, "ID", "ID", 0x0421),
			new LanguageEntry(ELanguageType.Italian, "IT", "IT", 0x0410),
			new LanguageEntry(ELanguageType.Korean, "KO", "KO", 0x0412),
			new LanguageEntry(ELanguageType.Lithuanian, "LT", "LT", 0x0427),
			new LanguageEntry(ELanguageType.Latvian, "LV", "LV", 0x0426),
			new LanguageEntry(ELanguageType.Dutch, "NL", "NL", 0x0413),
			new LanguageEntry(ELanguageType.Norwegian, "NO", "NO", 0x0414),
			new LanguageEntry(ELanguageType.Polish, "PL", "PL", 0x0415),
			new LanguageEntry(ELanguageType.PortugueseBrazil, "PTBR", "BR", 0x0416),
			new LanguageEntry(ELanguageType.Portuguese, "PTPT", "PT", 0x0816),
			new LanguageEntry(ELanguageType.Romanian, "RO", "RO", 0x0418),
			new LanguageEntry(ELanguageType.Russian, "RU", "RU", 0x0419),
			new LanguageEntry(ELanguageType.Slovak, "SK", "SK", 0x041B),
			new LanguageEntry(ELanguageType.Slovenian, "SL", "SI", 0x0424),
			new LanguageEntry(ELanguageType.Serbian, "SR", "SR", 0x081A),
			new LanguageEntry(ELanguageType.Swedish, "SV", "SE", 0x041D),
			new LanguageEntry(ELanguageType.Thai, "TH", "TH", 0x041E),
			new LanguageEntry(ELanguageType.Turkish, "TR", "TR", 0x041F),
			new LanguageEntry(ELanguageType.Ukrainian, "UK", "UA", 0x0422),
			new LanguageEntry(ELanguageType.Vietnamese, "VI", "VN", 0x042A)
		};

		private LanguageInformation()
		{
		}

		public static LanguageInformation Instance
		{
			get { return s_instance; }
		}

		public IEnumerable<LanguageEntry> Values
		{
			get { return m_entries; }
		}

		/// <summary>
		/// An unknown type gives the English entry.
		/// </summary>
		private LanguageEntry GetEntry(ELanguageType type)
		{
			foreach (LanguageEntry entry in m_entries)
			{
				if (entry.LanguageType == type)
				{
					return entry;
				}
			}
			return m_entries[0];
		}

		public string GetLanguageCode(ELanguageType type)
		{
			return GetEntry(type).LanguageCode;
		}

		public string GetCountryCode(ELanguageType type)
		{
			return GetEntry(type).CountryCode;
		}

		/// <summary>
		/// The language of a Windows language ID: the exact ID first, then the primary language
		/// (lower 10 bits), else English.
		/// </summary>
		public ELanguageType GetLanguageType(int languageId)
		{
			foreach (LanguageEntry entry in m_entries)
			{
				if (entry.LanguageID == languageId)
				{
					return entry.LanguageType;
				}
			}
			foreach (LanguageEntry entry in m_entries)
			{
				if ((entry.LanguageID & 0x3FF) == (languageId & 0x3FF))
				{
					return entry.LanguageType;
				}
			}
			return ELanguageType.English;
		}

		/// <summary>
		/// The text "key_&lt;language&gt;" of StringResource; languages without texts of their own
		/// show the English text.
		/// </summary>
		public string GetNLSResource(string key, ELanguageType type)
		{
			// The names are written out: the short names share the values, so ToString could give
			// "DE" instead of "German".
			string nlsLanguage;
			switch (type)
			{
				case ELanguageType.German:
					nlsLanguage = "German";
					break;
				case ELanguageType.French:
					nlsLanguage = "French";
					break;
				case ELanguageType.Japanese:
					nlsLanguage = "Japanese";
					break;
				case ELanguageType.Chinese:
				case ELanguageType.ChineseTraditional:
					nlsLanguage = "Chinese";
					break;
				default:
					nlsLanguage = "English";
					break;
			}
			return StringResource.ResourceManager.GetString(key + "_" + nlsLanguage, StringResource.Culture);
		}

		/// <summary>
		/// As above, for a language code ("DE", "ENUS", ...).
		/// </summary>
		public string GetNLSResource(string key, string languageCode)
		{
			foreach (LanguageEntry entry in m_entries)
			{
				if (entry.LanguageCode == languageCode)
				{
					return GetNLSResource(key, entry.LanguageType);
				}
			}
			return GetNLSResource(key, ELanguageType.English);
		}
	}
}
