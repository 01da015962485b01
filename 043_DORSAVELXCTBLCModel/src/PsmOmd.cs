/*
 * Reads an availability flag plus the CIDs and versions it is restricted to, with each list sorted
 * ascending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class PsmOmd : IPsmOmd
    {
		private bool isAvailable;
		private UInt32[] supportedVersions;
		private UInt32[] supportedCIDs;

		public bool IsAvailable
        {
			get
            {
                return isAvailable;
            }
        }

		public UInt32[] SupportedCIDs
        {
			get
            {
				return supportedCIDs;
            }
        }

		public UInt32[] SupportedVersions
        {
            get
            {
                return supportedVersions;
            }
        }

		/// <summary>
		/// A restriction entry that does not parse as a UInt32 is skipped rather than failing the
		/// load; this covers "-1", and "4294967296" through overflow. Duplicates stay in the list.
		/// A null array means the restriction element was absent, and an empty array means it was
		/// present with no usable entry. IsAvailable must be true or false when present, since
		/// Boolean.Parse throws otherwise. Unknown children are ignored, and a repeated restriction
		/// replaces the earlier list.
		/// </summary>
		public void Load(XmlElement root)
		{
			foreach (XmlNode node in root.ChildNodes)
			{
				switch (node.Name)
				{
					case "IsAvailable":
						isAvailable = (Boolean.Parse(node.InnerText));
						break;
					case "CIDRestriction":
						List<UInt32> tempSupportedCIDs = new List<UInt32>();

						foreach (XmlNode restrictionNode in node.ChildNodes)
						{
							if (restrictionNode.Name == "SupportedCID")
							{
								UInt32 temp;
								if (UInt32.TryParse(restrictionNode.InnerText, out temp))
									tempSupportedCIDs.Add(temp);
							}
						}

						tempSupportedCIDs.Sort();

						supportedCIDs = tempSupportedCIDs.ToArray();
						break;
					case "VersionRestriction":
						List<UInt32> tempSupportedVersions = new List<UInt32>();

						foreach (XmlNode restrictionNode in node.ChildNodes)
						{
							if (restrictionNode.Name == "SupportedVersion")
							{
								UInt32 temp;
								if (UInt32.TryParse(restrictionNode.InnerText, out temp))
									tempSupportedVersions.Add(temp);
							}
						}

						tempSupportedVersions.Sort();

						supportedVersions = tempSupportedVersions.ToArray();
						break;
				}
			}
		}
	}
}
