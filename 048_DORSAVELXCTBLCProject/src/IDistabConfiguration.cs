/*
 * Declares the DISTAB configuration. It groups the ECU event list, ECU area definitions, overall
 * and per-core performance, version and fixed-usage switches, and single versus multiple DISTAB
 * mode. It takes the project through Initialize, exchanges data with ETK_XETK_DATA through
 * Populate/ExtractData, and raises events after a version change, a fixed-usage change, a forced
 * fixed-usage change and a plausibility check.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IDistabConfiguration : IModifiable
    {
        /// <summary>
        /// All four events use DistabConfigEventHandler rather than the ConfigEventHandler of
        /// IConfiguration.
        /// </summary>
        event DistabConfigEventHandler                AfterDistabVersionChanged;
        event DistabConfigEventHandler                AfterFixedUsageChanged;
        event DistabConfigEventHandler                ForceFixedDistabChanged;
        event DistabConfigEventHandler                AfterPlausibilityChecked;

        /// <summary>
        /// These four properties are settable, while the sub-objects and status values below are
        /// read-only.
        /// </summary>
        bool                                    IsETKUsed { get; set; }
        uint                                    Version { get; set; }
        bool                                    FixedUsage { get; set; }
        bool                                    ForceFixedUsage { get; set; }
        /// <summary>
        /// Each sub-object is exposed read-only, so callers edit it in place rather than replace
        /// it.
        /// </summary>
        IEcuEventList                           EcuEventList { get; }
        IEcuAreasDefinitions                    EcuAreasDefinitions { get; }
        IOverallEcuPerformance                  OverallEcuPerformance { get; }
        ICorePerformances                       CorePerformances { get; }
        /// <summary>
        /// Valid, DownloadMessage and RasterLimitEnabled have no setter.
        /// </summary>
        bool                                    Valid { get; }
        string                                  DownloadMessage { get; }
        bool                                    RasterLimitEnabled { get; }

        /// <summary>
        /// Mode and support are separate read-only flags; neither can be set through this
        /// interface.
        /// </summary>
        bool                                    MultipleDistabMode { get; }

        bool                                    MultipleDistabSupported { get; }

        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        void                                    CalculateDistab17AreaAddresses();

        void                                    CheckPlausibility();
        /// <summary>
        /// Same Initialize(IProject) signature as IDataAcquisition.
        /// </summary>
        void                                    Initialize(IProject project);
        void                                    ExtractData(ETK_XETK_DATA ohiData);
        void                                    Populate(ETK_XETK_DATA ohiData);
    }
}
