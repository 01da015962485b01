using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// The Memory Calculator Library class.
    /// </summary>
    public class MemoryLayoutCalculatorLib
    {
        /// <summary>
        /// Determines whether [is memory segment type matching] [the specified descriptor types].
        /// </summary>
        /// <param name="descriptorTypes">The descriptor types.</param>
        /// <param name="segmentType">Type of the segment.</param>
        /// <returns>
        ///   <c>true</c> if [is memory segment type matching] [the specified descriptor types]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMemorySegmentTypeMatching(List<MemoryDescriptorType> descriptorTypes, MemorySegmentType segmentType)
        {
            // quick check is the exact type in the descriptor list
            foreach (MemoryDescriptorType type in descriptorTypes)
            {
                // Enum values are matched by their names, so a descriptor type and a segment type
                // count as equal when they share the same member name.
                if (type.ToString() == segmentType.ToString())
                {
                    return true;
                }
            }

            // there are some exceptions
            bool isCodeSegment = (segmentType == MemorySegmentType.CALIBRATION_ROM_EXTERNAL) ||
                                 (segmentType == MemorySegmentType.LOADER_BOOT_ROM);
            // calibration mentioned explicitly in the descriptorTypes
            if (descriptorTypes.Contains(MemoryDescriptorType.CALIBRATION) && isCodeSegment)
            {
                // Both external calibration ROM and loader boot ROM segments are accepted whenever
                // calibration is requested, even though their names differ.
                return true;
            }

            // HC_DATA covers both data segment types and internal calibration ROM; any other type
            // falls through to false.
            if (descriptorTypes.Contains(MemoryDescriptorType.HC_DATA))
            {
                if (((segmentType == MemorySegmentType.MEMORY_SEGMENT_2) ||
                     (segmentType == MemorySegmentType.MEMORY_SEGMENT_3) ||
                     (segmentType == MemorySegmentType.CALIBRATION_ROM)))
                {
                    return true;
                }
            }

            // An empty descriptor list always ends up here, because none of the checks above can
            // succeed.
            return false;
        }
    }
}
