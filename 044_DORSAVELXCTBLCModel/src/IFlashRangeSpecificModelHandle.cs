using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Defines the interface IFlashRangeSpecificModelHandle.
    /// </summary>
    public interface IFlashRangeSpecificModelHandle
    {
        /// <summary>
        /// Gets or sets the StartIndex.
        /// Type: UINT32
        /// </summary>
        uint StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the NumSegments.
        /// </summary>
        uint Count { get; set; }

        /// <summary>
        /// Gets the TargetRanges list.
        /// </summary>
        IList<IMemoryRange> TargetRanges { get; }

        /// <summary>
        /// Gets the EmuRanges List.
        /// </summary>
        IList<IMemoryRange> EmuRanges { get; }
    }
}
