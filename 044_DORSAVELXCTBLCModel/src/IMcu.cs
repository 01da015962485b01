/*
 * A microcontroller entry: its type, emulation type, memory config identifier and memory
 * configuration, loaded from XML. It also answers whether new calibration handling is supported,
 * the emulation handle limit, address masking and default config feature values.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model {
	public delegate void McuEventHandler(IMcu mcu);

    public interface IMcu {
        string DefaultConfigFeature(string key, string deviceType);
        IMcuType Type                           { get; set; }
        EmulationType EmulationType             { get; set; }
        String MemoryConfigIdentifier           { get; set; }
        IMcuMemoryConfig McuMemoryConfig        { get; }
        void Load(XmlElement pMcuElement);
        Boolean SupportsNewCalibrationHandling();
		Boolean SupportsNewCalibrationHandlingV2();
		UInt32 MaxNumberOfEmuHandles();
		UInt64 GetMaskedAddress(UInt64 address);
    }
}
