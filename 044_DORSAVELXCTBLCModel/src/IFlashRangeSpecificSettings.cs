using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Limits for flash range specific overlay controllers.
    /// </summary>
    public interface IFlashRangeSpecificSettings
    {
        /// <summary>
        /// Shows how many Cluster Calibration Overlay Controllers are available.
        /// You can use between one and this number of controllers.
        /// </summary>
        uint NumClusterControllersSupported { get; }

        /// <summary>
        /// Shows how many Global Calibration Overlay Controllers are available.
        /// You can use between one and this number of controllers.
        /// </summary>
        uint NumGlobalControllersSupported { get; }

        /// <summary>
        /// Reads the two counts from the element. Per the comments above, a count of N allows using
        /// 1 to N controllers, for example 1 to 4 when N is 4.
        /// </summary>
        void Load(XmlElement flashSettingsElement);
    }
}
