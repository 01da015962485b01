/*
 * Overlay layout availability, support for a fixed layout, and support for a calibration method
 * given by name.
 */
namespace DORSAVEL.XCT.BLC.Model {
	public interface IOverlayLayout {
        bool SupportsCalibrationMethod(string calibrationMethodName);
        bool IsAvailable {
			get;
		}
		bool IsFixedLayoutSupported {
			get;
		}
	}
}
