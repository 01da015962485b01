using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Interface representing the McuOverlaySettings node.
    /// </summary>
    public interface IMcuOverlaySettings
    {
        ISinglePageCalibration SinglePageCalibration { get; }
        bool EcuBufferedCalibrationSupported { get; }
        bool SinglePageSupported { get; }
        /// <summary>
        /// Returns if Fixed Size Non Moveable simulation is supported with this mcu.
        /// </summary>
        bool FixedSizeNonMoveableSupported { get; }

        /// <summary>
        /// Returns if Flash Range Specific simulation is supported with this mcu
        /// </summary>
        bool FlashRangeSpecificSupported { get; }

        /// <summary>
        /// Returns FlashRangeSpecificSettings node.
        /// </summary>
        IFlashRangeSpecificSettings FlashRangeSettings { get; }

        /// <summary>
        /// Reads the overlay support flags and the flash range settings.
        /// </summary>
        void Load(XmlElement pMcuOverlaySettings);
    }
}
