using System;
using System.Collections.Generic;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    /// Thrown for every failure while reading an A2L file or building its data model.
    /// </summary>
    public class A2LException : ApplicationException
    {
        public A2LException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// What A2LParser reads from one MEASUREMENT block.
    /// </summary>
    public class A2LMeasurementInfo
    {
        public string Name { get; set; }

        /// <summary>0 unsigned, 1 signed, 2 float (see A2LParser.ConvertDataType).</summary>
        public int DataType { get; set; }

        /// <summary>Size in bytes.</summary>
        public int Size { get; set; }

        public ulong EcuAddress { get; set; }
        public bool EcuAddressSpecified { get; set; }

        public long EcuAddressExtension { get; set; }
        public bool EcuAddressExtensionSpecified { get; set; }

        /// <summary>ECU_ADDRESS_EXTENSION of the IF_DATA ETK_XETK signal configuration.</summary>
        public long EtkEcuAddressExtension { get; set; }
        public bool EtkEcuAddressExtensionSpecified { get; set; }

        public uint[] DefaultRasters { get; set; }
        public uint[] AvailableRasters { get; set; }

        /// <summary>Name of the characteristic that holds the bypass buffer offset (ASAP1B_Bypass KP_BLOB).</summary>
        public string BypassOffsetAddress { get; set; }

        /// <summary>Name of the characteristic that holds the bypass source id.</summary>
        public string SourceIdAddress { get; set; }
    }

    /// <summary>
    /// A VALUE characteristic that a bypass measurement refers to.
    /// </summary>
    public class A2LCharacteristicInfo
    {
        public string Name { get; set; }
        public ulong Address { get; set; }
        public string Deposit { get; set; }
    }

    public class MeasurementList : List<A2LMeasurementInfo>
    {
    }

    /// <summary>
    /// Characteristics in the order they were read; looked up by name.
    /// </summary>
    public class SortedCharacteristicList : List<A2LCharacteristicInfo>
    {
        /// <summary>Throws KeyNotFoundException when no characteristic has the name.</summary>
        public A2LCharacteristicInfo this[string name]
        {
            get
            {
                foreach (A2LCharacteristicInfo info in this)
                {
                    if (info != null && info.Name == name)
                    {
                        return info;
                    }
                }
                throw new KeyNotFoundException(name);
            }
        }
    }
}
