/*
 * Declares the EBC part of the page switch method. It has settable version and CalFlashBsw values
 * and an ECUReset switch. Page counter access, single event status, device information and reset
 * status are read-only.
 */
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IPsmEbc
    {
        EbcVersion Version { get; set; }
        CalFlashBsw CalFlashBsw { get; set; }

        bool                    PageCounterAccessStatus { get; }
        bool                    SingleEventStatus { get; }
        string                  SingleEventDeviceInformation { get; }
        /// <summary>
        /// Same ECUReset/ECUResetStatus pair as IDevice declares.
        /// </summary>
        bool                    ECUReset { get; set; }
        EcuResetStatus          ECUResetStatus { get; }
    }
}
