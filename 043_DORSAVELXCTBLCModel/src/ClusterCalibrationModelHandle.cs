/*
 * Fills a cluster calibration handle from an XML element. The start index and count go to the
 * inherited handle properties, while group size, page size and spacing go to this class. Each
 * range element under EmulationRanges or TargetFlashRanges becomes a MemoryRange, parsed by the
 * inherited ParseMemoryRange. Only element nodes are read at both levels, and unknown element
 * names are ignored.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    using System.Xml;

    internal class ClusterCalibrationModelHandle : FlashRangeSpecificModelHandle, IClusterCalibrationModelHandle
    {
        private ulong m_Spacing;
        private ulong m_GroupSize;
        private ulong m_PageSize;

        public ClusterCalibrationModelHandle() { }

        /// <summary>
        /// Assigns only when the value changes, which leaves the same stored value a plain
        /// assignment would.
        /// </summary>
        public ulong Spacing { get => this.m_Spacing; set { if (this.m_Spacing != value) this.m_Spacing = value; } }

        public ulong GroupSize { get => this.m_GroupSize; set { if (this.m_GroupSize != value) this.m_GroupSize = value; } }

        public ulong PageSize { get => this.m_PageSize; set { if (this.m_PageSize != value) this.m_PageSize = value; } }

        public void Load(XmlElement pClusterOverlayElement)
        {
            foreach (XmlNode node in pClusterOverlayElement.ChildNodes)
            {
                // only parse elements
                if (node.NodeType != XmlNodeType.Element) continue;

                string strKey = ((XmlElement)node).Name;
                if (strKey == "HandleStartIndex")
                {
                    this.StartIndex = uint.Parse(node.InnerText);
                }
                else if (strKey == "HandleCount")
                {
                    this.Count = uint.Parse(node.InnerText);
                }
                else if (strKey == "HandleGroupSize")
                {
                    this.GroupSize = ulong.Parse(node.InnerText);
                }
                else if (strKey == "HandlePageSize")
                {
                    // Parsed with uint.Parse although the property is ulong, so the text must fit
                    // in 32 bits or an OverflowException is thrown; HandleSpacing below works the
                    // same way.
                    this.PageSize = uint.Parse(node.InnerText);
                }
                else if (strKey == "HandleSpacing")
                {
                    this.Spacing = uint.Parse(node.InnerText);
                }
                else if (strKey == "EmulationRanges")
                {
                    foreach (XmlNode rangeNode in node.ChildNodes)
                    {
                        if (rangeNode.NodeType != XmlNodeType.Element) continue;
                        MemoryRange Range = new MemoryRange();
                        this.ParseMemoryRange(Range, rangeNode as XmlElement);
                        // Ranges are appended to the existing lists, so calling Load twice on one
                        // handle accumulates ranges rather than replacing them.
                        this.EmuRanges.Add(Range);
                    }
                }
                else if (strKey == "TargetFlashRanges")
                {
                    foreach (XmlNode rangeNode in node.ChildNodes)
                    {
                        if (rangeNode.NodeType != XmlNodeType.Element) continue;
                        MemoryRange Range = new MemoryRange();
                        this.ParseMemoryRange(Range, rangeNode as XmlElement);
                        this.TargetRanges.Add(Range);
                    }
                }
            }
        }
    }
}
