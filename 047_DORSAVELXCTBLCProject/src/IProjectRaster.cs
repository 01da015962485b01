using System;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// IProjectRaster
   /// </summary>
   public interface IProjectRaster
   {
      /// <summary>
      /// ProjectRasters
      /// </summary>
      IProjectRasters ProjectRasters { get; }

      /// <summary>
      /// ID
      /// </summary>
      uint ID { get; set; }

      /// <summary>
      /// Name
      /// </summary>
      string Name { get; set; }

      /// <summary>
      /// Priority
      /// </summary>
      uint Priority { get; set; }

      /// <summary>
      /// Sets the Priority, skipping any plausibility check.
      /// Therefore it shouldn't be used outside of the BLC project!
      /// </summary>
      uint PriorityNoPlausiCheck { set; }

      /// <summary>
      /// RasterMinTime
      /// </summary>
      ulong RasterMinTime { get; set; }

      /// <summary>
      /// Error message, if an external error occurs.
      /// This should later not be part of the raster, but
      /// managed by a generic error system.
      /// </summary>
      string ErrorMessage { get; set; }

      /// <summary>
      /// Warning message, if an external warning occurs.
      /// This should later not be part of the raster, but
      /// managed by a generic error system.
      /// </summary>
      string WarningMessage { get; set; }

      /// <summary>
      /// Controls if the raster should use daq packed mode.
      /// Only availabe/used for daq packed mode enabled measurement systems.
      /// </summary>
      bool DaqPackedModeEnabled { get; set; }

      /// <summary>
      /// Stores the sample count for the xcp daq packed mode.
      /// Only available/used for daq packed mode enabled measurement systems.
      /// </summary>
      uint DaqPackedModeSampleCount { get; set; }

      /// Extracts raster data into the root object (ETK_XETK_DATA) it is part of.
      void ExtractData(RASTERSRASTER ohiRaster);

      /// <summary>
      /// Extracts a xcp packed mode configuration for unsegmented daq lists if the raster is configured
      /// for packed mode support.
      /// </summary>
      /// <param name="exportData">the export data to enhance with packed mode data if needed</param>
      void ExtractXcpA2LExportData(XcpA2lExportData exportData);

      /// <summary>
      /// Populates the raster's packe mode configuration with values from the given export data.
      /// </summary>
      /// <param name="exportData">the export data to extract the packed mode config from</param>
      void PopulateXcpA2lExportData(XcpA2lExportData exportData);

      /// <summary>
      /// Applies the ohi values to the raster.
      /// </summary>
      void ApplyValues(RASTERSRASTER ohiRaster);
   }

   /// <summary>
   /// IProjectRasters
   /// </summary>
   public interface IProjectRasters : IModifiable, INotifiable
   {
      /// <summary>
      /// ProjectData
      /// </summary>
      IProjectData ProjectData { get; }

      /// <summary>
      /// ProjectRaster
      /// </summary>
      IList<IProjectRaster> ProjectRaster { get; }

      /// <summary>
      /// GetProjectRaster
      /// </summary>
      /// <param name="name">name</param>
      /// <returns>IProjectRaster</returns>
      IProjectRaster GetProjectRaster(string name);

      /// <summary>
      /// Populates the raster data from an a2l object.
      /// </summary>
      /// <param name="ohiProject">ohiProject</param>
      void Populate(ETK_XETK_DATA ohiProject);

      /// <summary>
      /// Extracts raster data into the root object (ETK_XETK_DATA) it is part
      /// of.
      /// </summary>
      /// <remarks>
      /// If there are no raster defined in the ProjectRasters, no raster data
      /// is extracted into the root object. This is to keep the ohi file clean
      /// from any unnessesairy entries.
      /// </remarks>
      void ExtractData(ETK_XETK_DATA ohiData);

      /// <summary>
      /// Delegates extraction of xcp packed mode configuration for the ECU file
      /// of each single raster.
      /// </summary>
      /// <param name="exportData">the export data to fill with packed mode configs</param>
      void ExtractXcpA2LExportData(XcpA2lExportData exportData);

      /// <summary>
      /// Delegates population of xcp packed mode configuration of each single raster.
      /// </summary>
      /// <param name="exportData">the export data to extract packed mode configs from</param>
      void PopulateXcpA2lExportData(XcpA2lExportData exportData);

      /// <summary>
      /// CreateRaster
      /// </summary>
      /// <returns>IProjectRaster</returns>
      IProjectRaster CreateProjectRaster();

      /// <summary>
      /// AddRaster
      /// </summary>
      /// <param name="projectRasters">projectRasters</param>
      void AddProjectRaster(IList<IProjectRaster> projectRasters);

      /// <summary>
      /// RemoveProjectRasters
      /// </summary>
      /// <param name="projectRasters">projectRasters</param>
      void RemoveProjectRasters(IList<IProjectRaster> projectRasters);

      /// <summary>
      /// Calls PlausibilityCheck() for ConfigData.
      /// </summary>
      void PlausibilityCheck();

      /// <summary>
      /// Returns true when the configuration is deemed valid.
      /// </summary>
      /// <remarks>
      /// For example, to be valid, there must be at least one
      /// project raster defined. Additionally #configured priorities
      /// must match with the project rasters.
      /// If the configuration is invalid, the description should
      /// indicate why it is so.
      /// </remarks>
      Boolean Valid
      {
         // A configuration counts as valid only when the raster set of every configuration in the
         // project reports itself valid; an empty configuration list therefore yields true.
         get;
      }

      /// <summary>
      /// Solves the priority conflict with the trace rasters present.
      /// For now, this just messes up the priorities of ConfigRasterList.
      /// This is a temporary solution, as soon as the project and config
      /// splitting it is done, this function should be modified.
      /// As soon as data model is changed, this function should be splitted back to
      /// ProjectRasters and ConfigRasters.
      /// </summary>
      void SolvePriorityConflict(IConfigRasters configRasters);
   }
}
