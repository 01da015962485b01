/*
 * Memory handling: the XETK and MCU entries, the MCU names, and whether new calibration handling
 * is supported, loaded from one XmlElement.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IMemoryHandling {
        IMemoryHandlingXetk[]   Xetks                       { get; set; }
        IMcu[]                  Mcus                        { get; set; }
        String[]                McuNames                    { get; }
        Boolean                 SupportsNewCalibrationHandling { get; }
        void                    Load(XmlElement element);
    }
}
