/*
 * Reads an availability flag plus the lists of supported CIDs and supported versions from child
 * elements.
 */
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace DORSAVEL.XCT.BLC.Model
{
	public class PsmEbc : IPsmEbc
	{
		private bool _isAvailable;
		private uint[] _supportedVersions;
		private uint[] _supportedCIDs;

        public bool IsAvailable
		{
			get
			{
				return _isAvailable;
			}
        }

		public uint[] SupportedCIDs
		{
			get { return _supportedCIDs; }
		}

		public uint[] SupportedVersions
		{
			get { return _supportedVersions; }
		}

		/// <summary>
		/// Restriction entries that uint.TryParse rejects, such as negative or non-numeric text,
		/// are dropped silently. The rest are sorted ascending with duplicates kept, so "7", "x",
		/// "3" give [3, 7]. An absent restriction element leaves its array null, while a present
		/// one with no valid entries gives an empty array.
		/// </summary>
		public void Load(XmlElement root)
		{
			foreach (XmlNode node in root.ChildNodes)
			{
				switch (node.Name)
				{
					case "IsAvailable":
						_isAvailable = (bool.Parse(node.InnerText));
						break;
					case "CIDRestriction":
						var tempSupportedCIDs = new List<uint>();

						foreach (XmlNode restrictionNode in node.ChildNodes)
						{
							if (restrictionNode.Name == "SupportedCID")
							{
								var temp = 0U;
								if (uint.TryParse(restrictionNode.InnerText, out temp))
									tempSupportedCIDs.Add(temp);
							}
						}

						tempSupportedCIDs.Sort();

						_supportedCIDs = tempSupportedCIDs.ToArray();
						break;
					case "VersionRestriction":
						var tempSupportedVersions = new List<uint>();

						foreach (XmlNode restrictionNode in node.ChildNodes)
						{
							if (restrictionNode.Name == "SupportedVersion")
							{
								var temp = 0U;
								if (uint.TryParse(restrictionNode.InnerText, out temp))
									tempSupportedVersions.Add(temp);
							}
						}

						tempSupportedVersions.Sort();

						_supportedVersions = tempSupportedVersions.ToArray();
						break;
				}
			}
		}
	}
}
