using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    using FunctionLibrary;

    /// <summary>
    /// This interface contains project rasters object.
    /// </summary>
    /// This interface keeps all IProjectRaster objects. 
    public interface IProjectRasters
    {
        /// <summary>
        /// gets IProjectRaster.
        /// </summary>
        IList<IProjectRaster> ProjectRaster { get; }

        IProjectRaster GetProjectRaster(string name);

        void Populate(ETK_XETK_DATA ohiData);

        void ExtractData(ETK_XETK_DATA ohiData);

        void ExtractXcpA2LExportData(XcpA2lExportData exportData);

        void PopulateXcpA2lExportData(XcpA2lExportData exportData);
        
        IProjectRaster CreateProjectRaster();
        
        /// <summary>
        /// Adds or removes a whole batch of rasters in one call rather than one at a time.
        /// </summary>
        void AddProjectRaster(IList<IProjectRaster> projectRasters);
        
        void RemoveProjectRasters(IList<IProjectRaster> projectRasters);
        
        void PlausibilityCheck();

        bool Valid { get; }

        /// <summary>
        /// Resolves rasters with equal priorities against the rasters of a configuration.
        /// </summary>
        void SolvePriorityConflict(IConfigRasters configRasters);

        /// <summary>
        /// Gets the <see cref="ProjectData"/> object owing the project rasters.
        /// </summary>
        IProjectData ProjectData { get; }
    }
}
