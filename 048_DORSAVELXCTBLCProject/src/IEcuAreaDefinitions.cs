/*
 * Declares ECU memory areas. Each area has a config area and an output area, each with a start
 * address and size, a validity flag for each value, a table alignment and a DISTAB memory id.
 * Helpers convert between signal counts and config memory. A second interface holds all areas as a
 * list with one global area and the core-local areas, and adds and removes areas.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IEcuAreaDefinitions : IModifiable
    {
        /// <summary>
        /// TableAlignment is the settable enum; GetAlignmentInByte is a read-only ulong despite its
        /// method-like name, and Align_Bytes takes a size and returns a ulong.
        /// </summary>
        ETableAlignment                     TableAlignment { get; set; }
        /// <summary>
        /// Config area start and size are both settable ulong values, each paired with its own
        /// validity flag further down.
        /// </summary>
        ulong                               ConfigAreaStartAddress { get; set; }
        ulong                               ConfigAreaSize { get; set; }
        ulong                               GetAlignmentInByte { get; }
        ulong                               Align_Bytes(ulong size);
        /// <summary>
        /// The output area has the same start/size shape as the config area.
        /// </summary>
        ulong                               OutputAreaStartAddress { get; set; }
        ulong                               OutputAreaSize { get; set; }
        EDistabMemId                        DistabMemId { get; set; }
        string                              ErrorMessage { get; set; }
        string                              DownloadMessage { get; set; }
        bool                                DownloadValid { get; }
        /// <summary>
        /// These four flags are settable, while Valid and DownloadValid are read-only.
        /// </summary>
        bool                                ConfigAreaAddressValid { get; set; }
        bool                                ConfigAreaSizeValid { get; set; }
        bool                                OutputAreaAddressValid { get; set; }
        bool                                OutputAreaSizeValid { get; set; }
        bool                                Valid { get; }

        void                                CheckPlausibility();
        /// <summary>
        /// Populate takes an areaIndex, but ExtractData does not, so only the read direction
        /// chooses an area by index here.
        /// </summary>
        void                                Populate(ETK_XETK_DATA ohiData, int areaIndex);
        void                                ExtractData(ETK_XETK_DATA ohiData);
        /// <summary>
        /// One converts a ulong signal count to config memory; the other takes a long memory length
        /// and returns a long signal count, so the two use different signedness.
        /// </summary>
        ulong                               GetConfigAreaMemory(ulong signalCount);
        long                                GetCorrespondingSignalCount(long memoryLength);
    }

    /// <summary>
    /// Holds the full area list beside a single GlobalEcuArea and a list of CoreLocalAreas, all
    /// typed IEcuAreaDefinitions.
    /// </summary>
    public interface IEcuAreasDefinitions : IModifiable
    {
        IList<IEcuAreaDefinitions>          EcuAreas { get; }
        IEcuAreaDefinitions                 GlobalEcuArea { get; }
        IList<IEcuAreaDefinitions>          CoreLocalAreas { get; }
        string                              ErrorMessage { get; }

        void                                CheckPlausibility();
        /// <summary>
        /// AddEcuArea takes no argument and returns nothing, while RemoveEcuArea takes the area to
        /// remove.
        /// </summary>
        void                                AddEcuArea();
        void                                RemoveEcuArea(IEcuAreaDefinitions area);
        void                                Populate(ETK_XETK_DATA ohiData);
        void                                ExtractData(ETK_XETK_DATA ohiData);
    }
}
