using System;
using System.Collections.Generic;

using DORSAVEL.XCT.BLC.Model;

using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// All rasters of a configuration, with DISTAB capacity, trigger counting and conflict checks.
   /// </summary>
   public interface IConfigRasters
   {
      /// <summary>
      /// Raised after active triggers were assigned to the rasters.
      /// </summary>
      event ConfigRastersEventHandler AfterActiveTriggersAssigned;
      event FL.VoidEventHandler AfterPlausibilityChecked;

      IConfigData ConfigData { get; }
      /// <summary>
      /// Uses the modelData to set the distab capacity in common properties if present. 
      /// </summary>
      void SetModelData(IModelData modelData);

      IList<IConfigRaster> ConfigRaster { get; }
      /// <summary>
      /// Kind of error found by the last check.
      /// </summary>
      RasterErrorType ErrorType { get; }
      /// <summary>
      /// Evaluates the size of the remaining distab address table.
      /// </summary>
      Int64 RemainingDistabAddressCount { get; }
      /// <summary>
      /// Evaluates the length of the remaining distab output table.
      /// </summary>
      Int64 RemainingDistabOutputLength { get; }
      /// <summary>
      /// Subscribes to MCU changes from the given calculator.
      /// </summary>
      void RegisterForMcuChanges(IMemoryLayoutCalculator calculator);

      string ErrorMessage { get; set; }
      /// <summary>
      /// DISTAB address/output table sizes are set in the given ConfigData's Distab Locations. Those may be null.
      /// </summary>
      void Populate(IProjectData projectData, ETK_XETK_DATA ohiData, UInt64 deviceID);

      /// <summary>
      /// Creates a new ConfigRaster and configures it properly.
      /// </summary>
      /// <returns></returns>
      IConfigRaster CreateConfigRaster();

      /// <summary>
      /// Write direction, into the data model.
      /// </summary>
      void ExtractData(ETK_XETK_DATA pOhi, Int32 index, Int32 deviceId);
      /// <summary>
      /// Creates placeholder rasters.
      /// </summary>
      void CreateDummyConfigRasters();
      /// <summary>
      /// Removes the given config rasters.
      /// </summary>
      /// <param name="configRasters">One or more config rasters to be removed.</param>
      /// 
      void RemoveConfigRaster(IList<IConfigRaster> configRasters);

      /// <summary>
      /// Raises AfterPlausibilityChecked when it finishes.
      /// </summary>
      void PlausibilityCheck();

      /// <summary>
      /// Checks whether rasters have conflicting priorities.
      /// </summary>
      bool HasPriorityConflicts();
      /// <summary>
      /// Checks whether raster minimum times conflict.
      /// </summary>
      bool HasRasterMinTimeConflicts();
      bool Valid { get; set; }

      /// <summary>
      /// A property, not a method. Its text describes what would block a download.
      /// </summary>
      string CheckConfigDownloadValidity { get; }

      /// <summary>
      /// Changes the trace address of the given <paramref name="sourceRaster"/> so that it will be different
      /// from the ones of all the other switched-on rasters.
      /// </summary>
      /// <param name="sourceRaster"></param>
      void ReassignTraceAddress(IConfigRaster sourceRaster);

      /// <summary>
      /// Tries to resolve the time conflicts that HasRasterMinTimeConflicts reports.
      /// </summary>
      void SolveTimeConflict();
      /// <summary>
      /// The base is 0, i.e. if there are 4 timer triggers, there numbers will be 0, 1, 2, 3.
      /// </summary>
      /// <returns></returns>
      UInt16 GetTimerTriggerCount();   // Timér0 is excluded
      /// <summary>
      /// As with timer triggers, trace0 is not counted.
      /// </summary>
      UInt16 GetTraceTriggerCount();   // trace0 is excluded

      /// <summary>
      /// Removes the raster that wraps the given project raster.
      /// </summary>
      void RemoveCorrespondingConfigRaster(IProjectRaster projectRaster);

      /// <summary>
      /// Returns the rasters assigned dynamically.
      /// </summary>
      IConfigRaster[] GetDynamicAssignedRaster();
      ITrigger GetDefaultTrigger();

      /// <summary>
      /// Executed after the model data arrived from OHI to reassign the rasters according to the dynamic distab layout
      /// To also has to execute the plausibilty chech afterwards
      /// </summary>
      void ReassignRastersToDynamicDistabLayout();

      /// <summary>
      /// Fixed-layout counterpart of ReassignRastersToDynamicDistabLayout.
      /// </summary>
      void ReassignRastersToFixedDistabLayout();

      /// <summary>
      /// Create automatically rasters for fixed distab layout
      /// </summary>
      void CreateAutomaticFixedDistabRasterConfiguration();

      /// <summary>
      /// Creates the default set of rasters.
      /// </summary>
      void CreateDefaultRasters();
      void Sort(IComparer<IConfigRaster> comparer);
      /// <summary>
      /// Updates the remaining DISTAB counts that the properties above report.
      /// </summary>
      void CalculateRemainingDistabMemory();
      /// <summary>
      /// Solves the time conflicts among the rasters of the given raster's type.
      /// </summary>
      void SolveTimeConflict(IConfigRaster configRaster);
   }
}
