/*
 * Holds a mutable address range given by start address and length, as used for reserved ranges and
 * computed overlaps.
 */
using System;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// WP segments that are used by ETK system variables.
    /// They are not available for calibration data
    /// </summary>
    internal class ReservedRange
    {
        private UInt64 startAddress;
        private UInt64 length;

        public UInt64 StartAddress
        {
            get { return startAddress; }
            set { startAddress = value; }
        }

        public UInt64 Length
        {
            get { return length; }
            set { length = value; }
        }

        public ReservedRange()
        {
            startAddress = 0;
            length = 0;
        }

        public ReservedRange(UInt64 startAddress, UInt64 length)
        {
            this.startAddress = startAddress;
            this.length = length;
        }

        /// <summary>
        /// Compares exclusive ends, start + length. For example, 0x1000 length 0x100 contains
        /// 0x1080 length 0x80, since 0x1100 &gt;= 0x1100, but it does not contain 0x1080 length
        /// 0x81.
        /// </summary>
        public bool Contains(ReservedRange other)
        {
            if ((this.startAddress <= other.startAddress) 
             && ((this.startAddress + this.length) >= (other.startAddress + other.length)))
                return true;
            return false;
        }
    }
}
