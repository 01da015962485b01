using System;
using System.Collections.Generic;

using FL = FunctionLibrary;

using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// The memory segments of a configuration, kept in step with the project segments and the memory
   /// layout table.
   /// </summary>
   public interface IConfigMemorySegments : IMemorySegmentsBase<IConfigMemorySegment, IConfigData>,
      IModifiable, IMemoryLayoutTableDependent
   {
      /// <summary>
      /// Gets/sets the calculator responsible for calculation of MCU, PEMU and trace segments.
      /// </summary>
      IMemoryLayoutCalculator MemoryLayoutCalculator { get; set; }

      /// <summary>
      /// Raised after the plausibility check finishes.
      /// </summary>
      event FL.VoidEventHandler AfterPlausibilityChecked;

      /// <summary>
      /// ExtractData writes into the data model; Populate reads from it for the given device.
      /// </summary>
      void ExtractData(ETK_XETK_DATA pOhi, Int32 index, Int32 deviceId);
      void Populate(IProjectData projectData, ETK_XETK_DATA pOhi, UInt64 deviceId, bool overwriteProjectData);

      /// <summary>
      /// Decorates the given <paramref name="projectSegment"/> with a <see cref="ConfigMemorySegment"/> instance 
      /// that is specific for this configuration.
      /// </summary>
      /// <param name="projectSegment">The <see cref="ProjectMemorySegment"/> object to be decorated.</param>
      /// <returns>The newly created configuration specific memory segment object.</returns>
      IConfigMemorySegment AddProjectMemorySegment (IProjectMemorySegment projectSegment);
      /// <summary>
      /// usePhysicalAddress chooses between the physical address and the project segment's address,
      /// as in CoversRange.
      /// </summary>
      IConfigMemorySegment FindContainingSegment(UInt64 address, UInt64 size, bool usePhysicalAddress);
      /// <summary>
      /// Return the configuration-specific memory segment that contains the given address and size.<br/>
      /// If such a configuration does not exist, <c>null</c> will be returned.
      /// </summary>
      /// <param name="address">The start address of the memory range to be checked</param>
      /// <param name="size">The size of the memory range to be checked</param>
      /// <returns></returns>
      IConfigMemorySegment FindContainingSegment(UInt64 address, UInt64 size);
      /// <summary>
      /// Unlike FindContainingSegment, a partial overlap is enough here.
      /// </summary>
      IConfigMemorySegment FindOverlappingSegment(UInt64 address, UInt64 size);
      /// <summary>
      /// Finds the configuration segment that wraps the given project segment.
      /// </summary>
      IConfigMemorySegment GetCorrespondingMemorySegment (IProjectMemorySegment projectSegment);
      void RemoveCorrespondingMemorySegment(IProjectMemorySegment projectSegment);
      /// <summary>
      /// Checks one segment. The overload without arguments checks all of them.
      /// </summary>
      bool PlausibilityCheck(IConfigMemorySegment segment);
      bool PlausibilityCheck();
      /// <summary>
      /// Checks if a mapped section covering the given address exists, and returns the calculated mapped address if so.
      /// Otherwise, the given address is returned.
      /// </summary>
      /// <param name="startAddress">The address pointing into memory</param>
      /// <returns>The calculated mapped address if a mapped section was found, otherwise the given address.</returns>
      UInt64 CreateMappedAddress(UInt64 startAddress);
      /// <summary>
      /// Replaces the segments with the model's default layout.
      /// </summary>
      void LoadDefaultMemoryLayout();
      /// <summary>
      /// Sets the access of the segment that belongs to the given project segment.
      /// </summary>
      void ApplyMemorySegmentAccess(IProjectMemorySegment projectSegment, MemorySegmentAccess access);
      /// <summary>
      /// Builds a segment for the given model without adding it.
      /// </summary>
      IConfigMemorySegment CreateSpecificMemorySegment (IProjectMemorySegment projectSegment, IModelData modelData);

      /// <summary>
      /// Removes the segment that wraps the given project segment.
      /// </summary>
      void RemoveLinkedMemorySegment(IProjectMemorySegment projectSegment);
      /// <summary>
      /// Sort uses the default order; the overload takes a comparer.
      /// </summary>
      void Sort();
      void Sort(IComparer<IConfigMemorySegment> comparer);
   }
}
