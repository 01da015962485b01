/*
 * Describes a trace buffer by start address and size, read from its StartAddress and Size
 * children, and tests whether another address range overlaps it.
 */
using System;
using FunctionLibrary;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class TraceBuffer: ITraceBuffer
    {
        UInt64 _address;
        UInt64 _size;

        #region IDaqDataSource<IDAQ_ELEMENT> Member

        public UInt64 Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        public UInt64 Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        /// <summary>
        /// Returns true when the two inclusive ranges share at least one address. Take a buffer at
        /// 0x1000 of size 0x100, whose last address is 0x10FF. A range at 0x10F0 of size 0x20 ends
        /// at 0x110F and overlaps, while a range at 0x1100 lies wholly past the end and returns
        /// false. An empty query range never overlaps.
        /// </summary>
        public bool RangePartlyCovered(UInt64 startAddress, UInt64 size)
        {
        	if (size == 0)
                return false;

            UInt64 otherEndAddress = startAddress + size - 1;
            UInt64 thisEndAddress = _address + _size - 1;

            // |--startAddress----otherEndAddress--|       |--startAddress----otherEndAddress--|
            //                  |--thisStartAddress---- - -----------------------thisEndAddress--|
            //                                        vs |--thisStartAddress---- - -----------------------thisEndAddress--|

            if ((startAddress < _address && otherEndAddress < _address) || (startAddress > thisEndAddress && otherEndAddress > thisEndAddress))
                return false;

            return true;
        }

        #endregion
        #region ILoadSave Member

		internal void Load(XmlNode node)
		{
			Converters.TryGetULongValue( node.SelectSingleNode("StartAddress").InnerText, out _address);
			Converters.TryGetULongValue( node.SelectSingleNode("Size").InnerText, out _size);
		}

		#endregion
	}
}
