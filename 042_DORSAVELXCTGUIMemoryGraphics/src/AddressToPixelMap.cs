using System;
using System.Collections.Generic;
using System.Linq;
using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
    /// <summary>
    /// This map provide an easy way to determin the first and the last pixel associated with a specific address.
    /// It can be constructed from a SortedList pf Address ranges with different height and the corresponding Pixel Map.
    /// </summary>
    internal class AddressToPixelMap
    {
        /// <summary>
        /// Pixel rows given to any range whose size has no entry in the height map.
        /// </summary>
        private const int c_iHeightUnsedMemory = 20;
        private List<AddressToPixelSection> m_pSections = new List<AddressToPixelSection>();

        /// <summary>
        /// Constructor that compute the map from the list of Memory Display Ranges and their Redering Height.
        /// </summary>
        /// <param name="pMemoryDisplayRanges">List of the display ranges for which a rect is going to be drwan</param>
        /// <param name="pHeightMap">Rendering height associated with the memory ranges.</param>
        public AddressToPixelMap(List<IAddressRange> pMemoryDisplayRanges, SortedList<ulong, IDrawingHeight> pHeightMap)
        {
            // With a null or empty range list no sections are created and m_pSections stays empty.
            if (pMemoryDisplayRanges != null && pMemoryDisplayRanges.Count > 0)
            {
                // Sections are stacked in list order with no gap, so each one starts on the row
                // after the previous one ends.
                int iCurrentPixel = 0;
                m_pSections = new List<AddressToPixelSection>();

                for (int i = 0; i < pMemoryDisplayRanges.Count; i++)
                {
                    IAddressRange pRange = pMemoryDisplayRanges[i];
                    AddressToPixelSection section = null;

                    // The height is looked up by range size, so all ranges of the same size get
                    // the same pixel count.
                    if (pHeightMap.ContainsKey(pRange.Size))
                    {
                        // The end pixel is inclusive; a start of 40 with a height of 20 ends on
                        // row 59, and the next section starts on row 60.
                        section = new AddressToPixelSection(pRange.StartAddress, pRange.EndAddress, iCurrentPixel, iCurrentPixel + pHeightMap[pRange.Size].PixelCount - 1);
                        iCurrentPixel += pHeightMap[pRange.Size].PixelCount;
                    }
                    else
                    {
                        // A range whose size is not in the map gets the fixed unused-memory height
                        // of 20 rows.
                        section = new AddressToPixelSection(pRange.StartAddress, pRange.EndAddress, iCurrentPixel, iCurrentPixel + c_iHeightUnsedMemory - 1);
                        iCurrentPixel += c_iHeightUnsedMemory;
                    }

                    m_pSections.Add(section);
                }
            }
        }

        /// <summary>
        /// Creates a map without sections.
        /// </summary>
        /// <param name="pDisplayRanges">List of the display ranges for which rect are going to be draw.</param>
        /// <param name="map">Rect width</param>
        public AddressToPixelMap(List<IAddressRange> pDisplayRanges, AddressToPixelMap map)
        {
        }

        /// <summary>
        /// Return the first pixel associated with the specific address.
        /// </summary>
        /// <param name="ulAddress">Address</param>
        /// <returns>First pixel associated with the specific address.</returns>
        public int GetStartPixel(ulong ulAddress)
        {
            int iPixel = -1;
            // Every section is checked and the last one that covers the address wins, so for
            // overlapping ranges the later range decides. An uncovered address returns -1.
            foreach (AddressToPixelSection section in m_pSections)
            {
                if (section.CoversAddress(ulAddress))
                {
                    iPixel = section.GetStartPixel(ulAddress);
                }
            }

            return iPixel;
        }

        /// <summary>
        /// Return the last pixel associated with the specific address.
        /// </summary>
        /// <param name="ulAddress">Address</param>
        /// <returns>Last pixel associated with the specific address.</returns>
        public int GetEndPixel(ulong ulAddress)
        {
            int iPixel = -1;
            // This uses the same last-match rule as GetStartPixel, and returns -1 when no section
            // covers the address.
            foreach (AddressToPixelSection section in m_pSections)
            {
                if (section.CoversAddress(ulAddress))
                {
                    iPixel = section.GetEndPixel(ulAddress);
                }
            }

            return iPixel;
        }
    }
}
