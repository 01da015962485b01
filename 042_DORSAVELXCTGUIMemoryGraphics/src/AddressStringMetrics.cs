using System;
using System.Drawing;

namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
    /// <summary>
    /// This class provide the infos about the dimension and the number of digits for the string address.
    /// </summary>
    public class AddressStringMetrics : IAddressStringMetrics
    {
        /// <summary>
        /// Size as measured for the address string with the current font; the public properties
        /// round it to whole pixels.
        /// </summary>
        private SizeF m_pAddressStringSize;
        private int m_iNumDigits;

        public AddressStringMetrics(SizeF pAddressStringSize, int iNumDigits)
        {
            m_pAddressStringSize = pAddressStringSize;
            m_iNumDigits = iNumDigits;
        }

        /// <summary>
        /// Width of the string drawd with the current font.
        /// </summary>
        public int Width
        {
            // Math.Round uses banker's rounding, so a width of 12.5 gives 12 and 13.5 gives 14.
            get { return (int)Math.Round(m_pAddressStringSize.Width); }
        }

        /// <summary>
        /// Height of the string drawd with the current font.
        /// </summary>
        public int Height
        {
            get { return (int)Math.Round(m_pAddressStringSize.Height); }
        }

        /// <summary>
        /// Half height of the string drawd with the current font.
        /// </summary>
        public int HalfHeight
        {
            get
            {
                // Halves before rounding, so a height of 13 gives 6 (6.5 rounds to even), not 7.
                return (int)Math.Round(m_pAddressStringSize.Height / 2.0f);
            }
        }

        /// <summary>
        /// Number of the digits of the address string.
        /// </summary>
        public int NumDigits
        {
            get { return m_iNumDigits; }
        }
    }

}
