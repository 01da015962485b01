using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IMcuMemoryConfig
    {
        LertVersions DefaultCalibrationMethod { get; }
        IDefaultRasters DefaultRasters { get; }
        bool ReconfigurableSizeCalibrationSuported { get; }
        bool FixedSizeCalibrationSupported { get; }
        /// <summary>
        /// Get or sets a list of available fixed size non moveable segments.
        /// </summary>
        IFixedOverlaySegment[] OverlaySegments { get; set; }

        /// <summary>
        /// Gets a list of available Fixed Size non moveable segment blocks.
        /// </summary>
        IFixedOverlaySegment[] OverlaySegmentBlocks { get; }

        /// <summary>
        /// Gets or sets a list of default fixed size non moveable segment blocks.
        /// </summary>
        IFixedOverlaySegment[] DefaultFixedSizeNonMoveableOverlay { get; set; }

        /// <summary>
        /// Gets or sets a list of default flash range specific segments. 
        /// </summary>
        IFlashRangeSpecificModelHandle[] DefaultFlashRangeSpecificHandles { get; set; }

        /// <summary>
        /// Gets Handle Group
        /// </summary>
        IHandleGroup HandleGroup { get; }

        /// <summary>
        /// Gets Handle Group V2
        /// </summary>
        IHandleGroupV2 HandleGroupV2 { get; }

        /// <summary>
        /// returns region of the memory which is used to allocate the overlay segments.
        /// </summary>
        IDataEmulationRegion[] DataEmulationRegions { get; }

        /// <summary>
        /// Gets the Default Memory Layout Properties
        /// </summary>
        IDefaultMemoryLayout DefaultMemoryLayout { get; }

        /// <summary>
        /// List of memory regions which incorporates extended memory layout handling.
        /// </summary>
        IMemoryDescriptor[] MemoryDescriptors { get; }

        /// <summary>
        /// Stores the trace buffers available in the given memory configuration.
        /// </summary>
        ITraceBufferContainer TraceBuffers { get; }

		/// <summary>
		/// Overlay methods this MCU supports.
		/// </summary>
		IMcuOverlaySettings OverlaySettings { get; }

		/// <summary>
		/// Finds a descriptor for the range whose type matches the mask. The mask may combine
		/// flags, for example Code|Data = 0x0003.
		/// </summary>
		IMemoryDescriptor FindMemoryDescriptor(UInt32 address, UInt32 size, MemoryDescriptorType typeMask);
    }
}
