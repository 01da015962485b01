using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// The collection maintains all memory segments including memory defintions, nvram blocks and code flash segments.
  /// </summary>
  public interface IMemorySegments : IMemoryLayoutTableDependent, IModifiable
  {
    /// <summary>
    /// Represents the memory segment collection
    /// </summary>
    List<IMemorySegment> MemorySegment { get; }

    /// <summary>
    /// Link with the configuration data object to replace @{...} macros
    /// </summary>
    IConfigData ConfigData { get; set; }

    /// <summary>
    /// Link to the virtual project object
    /// </summary>
    IProjectData ProjectData { get; }

    /// <summary>
    /// Validation flag for ASAM MCD-3 Download
    /// </summary>
    bool Valid { get; }

    /// <summary>
    /// Link to the object that calculates the memory layout
    /// </summary>
    IMemoryLayoutCalculator MemoryLayoutCalculator { get; set; }

    /// <summary>
    /// Forwards modification events of the contained segments.
    /// </summary>
    event MemorySegmentPropertyDelegate MemorySegmentModified;

    /// <summary>
    /// Raised once a plausibility check over the whole collection has finished.
    /// </summary>
    event VoidEventHandler AfterPlausibilityChecked; 

    /// <summary>
    /// Populate memory segments with data read from an etk eh
    /// </summary>
    void ExtractSpecificData(ETK_XETK_DATA pOhi, int index, int deviceId);

    /// <summary>
    /// Populate memory segments with data read from an etk eh
    /// </summary>
    void ExtractCommonData(ETK_XETK_DATA pOhi, bool useForDownload);

    /// <summary>
    /// Populate memory segments with data and extract the BLC info and the ECUTRACE information from an etk eh
    /// </summary>
    void Populate(IProjectData projectData, ETK_XETK_DATA pOhi, UInt64 deviceId, bool overwriteProjectData);

    /// <summary>
    /// adds a new segment at the end of the segments collection
    /// </summary>
    void Add(IMemorySegment seg);
    
    /// <summary>
    /// Inserts a memory seg from an common knowledge base project at the right position of the application specific project.
    /// </summary>
    IMemorySegment AddCommonMemorySegment(IMemorySegment commonSegment);

    /// <summary>
    /// Inserts a new segment at a specific position
    /// </summary>
    void Insert(int pos, IMemorySegment seg);

    /// <summary>
    /// edits a specific segment
    /// </summary>
    void Edit(int pos, IMemorySegment seg);

    /// <summary>
    /// Searches in the memory segments collection for the one that contains a given address and range (on virtual memory space).
    /// In case you want to know a memory segments at a specific physical address, use usePhysicalAddress parameter as true.
    /// </summary>
    /// <param name="address">Heap address</param>
    /// <param name="size">size of heap</param>
    /// <param name="usePhysicalAddress">Whether or not to search in physical address space</param>
    /// <returns>The discovered memory segment</returns>
    IMemorySegment FindContainingSegment(UInt64 address, UInt64 size, bool usePhysicalAddress);

    /// <summary>
    /// Searches in the memory segments collection for the one with a given name.
    /// </summary>
    /// <param name="name">memory segment name</param>
    /// <returns>The discovered memory segment</returns>
    IMemorySegment FindSegmentByName(String name);

    /// <summary>
    /// Searches in the memory segments collection for the one that contains a given address and range (on virtual memory space).
    /// </summary>
    /// <param name="address">Heap address</param>
    /// <param name="size">size of heap</param>
    /// <returns>The discovered memory segment</returns>
    IMemorySegment FindContainingSegment(UInt64 address, UInt64 size);

    /// <summary>
    /// Searches in the memory segments collection for the one that has conflicts with a given address and address range (on virtual memory space).
    /// </summary>
    /// <param name="address">Lower address of considered range to analyse</param>
    /// <param name="size">Size of address portion until hitting the higest address limit</param>
    /// <returns>The discovered memory segment</returns>
    IMemorySegment FindOverlappingSegment(UInt64 address, UInt64 size);

    /// <summary>
    /// Checks where the delivered address and size fits and returns true only if a segment has been found allowing the delivered use.
    /// </summary>
    bool CheckValidMemoryUsage(UInt64 address, UInt64 size, MemorySegmentType type);

    /// <summary>
    /// Returns the matching memory segment for a delivered XCT relocation handle (A2L)
    /// where the result can be null in case nothing found
    /// </summary>
    IMemorySegment GetMatchingSegment(ICalibrationHandle handle);

    /// <summary>
    /// Returns the corresponding memory segment in the application specific project or null. 
    /// </summary>
    IMemorySegment GetCorrespondingMemorySegment(IMemorySegment commonSegment);

    /// <summary>
    /// Removes the memory segment of the application specific project in case it was removed in the XCT Common knowledge base project.
    /// </summary>
    void RemoveCorrespondingMemorySegment(IMemorySegment commonSegment);

    /// <summary>
    /// Performs validity checks for the delivered memory segment.
    /// </summary>
    bool PlausibilityCheck(IMemorySegment segment);

    /// <summary>
    /// Performs validity checks for all memory segments including check on file availability.
    /// </summary>
    bool PlausibilityCheck();

    /// <summary>
    /// Updates all the status values due to the delivered segment
    /// </summary>
    void ResetSegmentStates(IMemorySegment inconsistentSegment);

    /// <summary>
    /// Calulates a free address for L4 after the comparison with already allocated User Data with memory mapping enabled
    /// </summary>
    UInt64 CreateMappedAddress(UInt64 startAddress);

    /// <summary>
    /// Searches in the complete memory layout table for at lease one segment of a specific type of interest.
    /// The normal memory segments are covered by the CODE_FLASH, EMULATION_ONLY, EMULATION_ERASE type,
    /// but a CODE_FLASH_RESERVED is not part of it.
    /// The application specific NVRAM areas are covered by the NVRAM type,
    /// but a RESERVED_NVRAM type is not part of it.
    /// The memory segments with a SWC are covered by MEM_SEG_TYPE_CODE_FLASH_WITH_RESTRICTED_SWC, MEM_SEG_TYPE_EMULATION_ONLY_WITH_RESTRICTED_SWC
    /// and MEM_SEG_TYPE_OTHER_FLASH_DEVICE_WITH_RESTRICTED_SWC.
    /// </summary>
    bool HasTypedMemorySegment(MemorySegmentType type);

    /// <summary>
    /// Sorts the segments in a way that start and end address increasing.
    /// </summary>
    void Sort();

    /// <summary>
    /// Loads the default memory layout table shipped with the packages
    /// </summary>
    void LoadDefaultMemoryLayout();

    /// <summary>
    /// Sets the read-, write- and checkable- information for the specific radio buttons
    /// </summary>
    void ApplyMemorySegmentAccess(IMemorySegment projectSegment, MemorySegmentAccess access);
  }
}
