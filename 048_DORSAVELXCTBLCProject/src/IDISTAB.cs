/*
 * Declares where a DISTAB table lives. It has input and output address/length pairs, each with its
 * own validity flag, and the ICorePerformance tied to it.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IDISTAB : IAcquisitionControlData
    {
        /// <summary>
        /// Addresses are 64-bit while lengths are 32-bit, so an address and a length are not
        /// interchangeable types.
        /// </summary>
        UInt64          Address { get; set; }
		uint            Length { get; set; }		
        UInt64          OutputAddress { get; set; }
        uint            OutputLength { get; set; }
        bool            IsTableLocationValid { get; set; }
        bool            IsOutputTableLocationValid { get; set; }
        ICorePerformance        Performance { get; set; }
    }
}
