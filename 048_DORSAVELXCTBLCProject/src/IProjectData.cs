/*
 * Gathers a project's data behind one IModifiable interface: memory segments, calibration handles,
 * trigger segment, rasters, bypass methods, identification and the owning IProject, among others.
 * It moves this data to and from an ETK_XETK_DATA model and XcpA2lExportData. It also offers a
 * plausibility check, an address alignment test, an explicit modified flag setter and Clear.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using FunctionLibrary;

    using Dorsavel.ETKA2LHandler;

    using DORSAVEL.XCT.BLC.Model;

    public interface IProjectData : IModifiable
    {
        AMLVersion AMLVersion { get; set; }

        IProjectMemorySegments ProjectMemorySegments { get; }

        ICalibrationHandles CalibrationHandles { get; }

        ITriggerSegment TriggerSegment { get; set; }

        IPageSwitchMethod PageSwitchMethod { get; set; }

        IColdstartHandshake ColdstartHandshake { get; set; }

        ICalibrationWakeup CalibrationWakeup { get; }

        IAdvancedCodeCheck AdvancedCodeCheck { get; }

        IDistabConfiguration DistabConfiguration { get; set; }

        IProjectIdentification ProjectIdentification { get; }

        IGeneralProjectData GeneralProjectData { get; }

        IProject Project { get; }

        IProjectRasters ProjectRasters { get; }

        IBypassMethods BypassMethods { get; }

        IMlEcuData MlEcuData { get; }

        void Populate(ETK_XETK_DATA ohiData);

        void PopulateFromXcpA2l(ETK_XETK_DATA ohiData);

        /// <summary>
        /// The EtkCounts value and the useForDownload flag are passed along with the data model
        /// being prepared.
        /// </summary>
        void PrepareOhiDataModel(ETK_XETK_DATA ohiData, EtkCounts etkCounts, bool useForDownload);

        void ExtractXcpA2LExportData(XcpA2lExportData exportData);

        void PopulateXcpA2lExportData(XcpA2lExportData exportData);

        /// <summary>
        /// Takes the flag explicitly, so callers can reset the modified state to false as well as
        /// set it.
        /// </summary>
        void SetModified(bool modified);

        /// <summary>
        /// C# requires the out alignment to be assigned on every return, so callers get a value
        /// whether the result is true or false.
        /// </summary>
        bool IsBaseAddressWellAligned(ulong baseAddress, out uint alignment);

        void PlausibilityCheck();

        /// <summary>
        /// Clears the ProjectData.
        /// </summary>
        void Clear();
    }
}
