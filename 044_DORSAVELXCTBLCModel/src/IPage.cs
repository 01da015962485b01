/*
 * Read-only flags for the availability of the reference, working, measurement and code pages.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IPage {
        Boolean IsReferenceAvailable   { get; }
        Boolean IsWorkingAvailable     { get; }
        Boolean IsMeasurementAvailable { get; }
        Boolean IsCodeAvailable        { get; }
    }
}
