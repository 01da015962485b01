/*
 * Declares data-acquisition settings: priority ranges with add and remove, a priority list, a
 * maximum priority, error and download messages, a plausibility check, and Populate/ExtractData
 * against ETK_XETK_DATA after Initialize receives the project.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IDataAcquisition : IModifiable
    {
        /// <summary>
        /// Ranges come back as a fixed array, while priorities come back as a mutable
        /// List&lt;ulong&gt;.
        /// </summary>
        IPriorityRange[]                        PriorityRanges { get; }
        List<ulong>                             PriorityList { get; }
        uint                                    MaxPriority { get; set; }
        string                                  ErrorMessage{ get; }
        string                                  DownloadMessage { get; set; }
        /// <summary>
        /// Read-only, while DownloadMessage above may be set by callers.
        /// </summary>
        bool                                    DownloadValid{ get; }

        void                                    CheckPlausibility();
        
        IPriorityRange                          AddNewPriorityRange();
        bool                                    RemovePriorityRange(IPriorityRange range);

        /// <summary>
        /// Populate takes the device id as ulong while ExtractData takes it as int, so a caller
        /// holding one type converts for the other direction.
        /// </summary>
        void                                    Populate(ETK_XETK_DATA ohiData, ulong deviceId);
        void                                    ExtractData(ETK_XETK_DATA ohiData, int deviceId);
        void                                    Initialize(IProject project);
    }
}
