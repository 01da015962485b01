using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Describes a memory region of the selected microcontroller.
    /// </summary>
    public interface IMemoryDescriptor
    {
        /// <summary>
        /// list of types the regions belongs to.
        /// Code: Memory regions can contain code. MemoryDescriptorType.Code
        /// Data: Memory regions can contain data MemoryDescriptorType.Data
        /// Var: Memory regions contains variables. MemoryDescriptorType.Var
        /// </summary>
        List<MemoryDescriptorType> Type { get; set; }

        /// <summary>
        /// Get the mask of all types defined in MemoryDescriptorType.
        /// </summary>
        MemoryDescriptorType TypeMask { get; }

        /// <summary>
        /// Get or sets the default type.
        /// </summary>
        MemoryDescriptorType DefaultType { get; set; }

        /// <summary>
        /// Gets the original address of the regions.
        /// </summary>
        ulong Address { get; set; }

        /// <summary>
        /// Gets the size of the region.
        /// </summary>
        uint Size { get; set; }

        /// <summary>
        /// Gets the access types of the region.
        /// </summary>
        MemoryDescriptorAccess Access { get; set; }

        /// <summary>
        /// Gets the name of the region.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// True if the region is part of the default memory layout, false otherwise.
        /// </summary>
        bool IsDefaultMemoryLayout { get; set; }

        /// <summary>
        /// Gets the description of the memory region.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets the number of the cluster.
        /// </summary>
        ulong ClusterNumber { get; set; }

        /// <summary>
        /// Recomputes TypeMask from the Type list. Call it after the list changes, because TypeMask
        /// is read-only. For example, Code and Var give 0x0005.
        /// </summary>
        void UpdateTypeMask();
    }
}
