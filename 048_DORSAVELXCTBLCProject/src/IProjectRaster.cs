namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    using FunctionLibrary;

    /// <summary>
    /// This interface contains all relevant things about a raster.
    /// </summary>
    public interface IProjectRaster
    {
        /// <summary>
        /// gets and sets the name of the raster.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// gets and sets the unique id of the raster.
        /// </summary>
        uint ID { get; set; }

        /// <summary>
        /// Setting Priority runs a plausibility check; PriorityNoPlausiCheck is write-only and sets
        /// the value without it.
        /// </summary>
        uint Priority { get; set; }
        uint PriorityNoPlausiCheck { set; }

        /// <summary>
        /// The shortest cycle time the raster allows.
        /// </summary>
        ulong RasterMinTime { get; set; }

        /// <summary>
        /// gets and sets the Error message of raster.
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// gets and sets the Warning message of raster.
        /// </summary>
        string WarningMessage { get; set; }

        /// <summary>
        /// gets and sets the DaqPackedMode status of raster.
        /// </summary>
        bool DaqPackedModeEnabled { get; set; }

        /// <summary>
        /// gets and sets the DaqPackedMode sample count of raster.
        /// </summary>
        uint DaqPackedModeSampleCount { get; set; }

        /// <summary>
        /// ExtractData writes this raster into the device model, and ApplyValues reads from it.
        /// </summary>
        void ExtractData(RASTERSRASTER ohiRaster);

        void ExtractXcpA2LExportData(XcpA2lExportData exportData);
        void PopulateXcpA2lExportData(XcpA2lExportData exportData);

        /// <summary>
        /// Gets  the <see cref="ProjectRasters"/> object owing the project raster.
        /// </summary>
        IProjectRasters ProjectRasters { get; }

        void ApplyValues(RASTERSRASTER ohiRaster);

    }
}
