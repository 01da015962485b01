/*
 * A named list type holding calibration handles, adding no behaviour of its own.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    internal class CalibrationHandlesList : List<ICalibrationHandle> { }
}
