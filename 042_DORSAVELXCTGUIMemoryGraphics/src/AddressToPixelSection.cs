using System;

namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
    /// <summary>
    /// Represent a continous section of memory that governed by the same pixel per address ratio.
    /// </summary>
    internal class AddressToPixelSection
    {
        private ulong m_ulStartAddress;
        private ulong m_ulEndAddress;
        private int m_iStartPixel;
        private int m_iEndPixel;
        /// <summary>
        /// Pixels per address, usually a fraction. For addresses 0x100..0x1FF (256) drawn on rows
        /// 0..19 (20), it is 20/256 = 0.078125.
        /// </summary>
        private double m_dPixelsPerAddress;

        /// <summary>
        /// Create a new section given the following parameter.
        /// </summary>
        /// <param name="ulStartAddress">Contiguous section start addrress</param>
        /// <param name="ulEndAddress">Contiguous section end address</param>
        /// <param name="iPixelStart">Pixel allocated for the First Address in this section</param>
        /// <param name="iPixelEnd">Pixel allocated for the last Address in this section</param>
        public AddressToPixelSection(ulong ulStartAddress, ulong ulEndAddress, int iPixelStart, int iPixelEnd)
        {
            m_ulStartAddress = ulStartAddress;
            m_ulEndAddress = ulEndAddress;
            m_iStartPixel = iPixelStart;
            m_iEndPixel = iPixelEnd;
            // Both ranges are inclusive, hence the +1 on each. If the range spans the whole ulong
            // space, the +1 wraps the address count to 0.
            m_dPixelsPerAddress = (iPixelEnd - iPixelStart + 1) / (double)(ulEndAddress - ulStartAddress + 1);
        }

        /// <summary>
        /// Check if the given address belong to this section.
        /// </summary>
        /// <param name="ulAddress">Memory address.</param>
        /// <returns>True if the memory address belong to the section.</returns>
        public bool CoversAddress(ulong ulAddress)
        {
            // Both bounds are inclusive.
            return ((m_ulStartAddress <= ulAddress) && (m_ulEndAddress >= ulAddress));
        }

        /// <summary>
        /// Given a memory address this function will provides the first pixel corresponding to this.
        /// </summary>
        /// <param name="ulAddress">Memory Address.</param>
        /// <returns>First pixel corresponding to the Memory Address.</returns>
        public int GetStartPixel(ulong ulAddress)
        {
            int iPixel = 0;
            // The start address returns the stored start pixel directly, so it matches the section
            // start exactly.
            if (ulAddress == m_ulStartAddress)
            {
                iPixel = m_iStartPixel;
            }
            else
            {
                // The offset is scaled and then truncated toward zero. With the example ratio,
                // 0x180 gives offset 128 × 0.078125 = 10, so row 10.
                iPixel = m_iStartPixel + (int)((ulAddress - m_ulStartAddress) * m_dPixelsPerAddress);
            }

            return iPixel;
        }

        /// <summary>
        /// Given a memory address this function will provides the last pixel corresponding to this.
        /// </summary>
        /// <param name="ulAddress">Memory Address.</param>
        /// <returns>Last pixel corresponding to the Memory Address.</returns>
        public int GetEndPixel(ulong ulAddress)
        {
            int iPixel = 0;
            // The end address returns the stored inclusive end pixel, so the section's last
            // address reaches its last row.
            if (ulAddress == m_ulEndAddress)
            {
                iPixel = m_iEndPixel;
            }
            else
            {
                // Any other address uses the same scaled offset from the start pixel as
                // GetStartPixel.
                iPixel = m_iStartPixel + (int)((ulAddress - m_ulStartAddress) * m_dPixelsPerAddress);
            }

            return iPixel;
        }
    }
}
