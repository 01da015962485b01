/*
 * A default calibration handle with its number, original address and size.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
	public interface IDefaultCalibrationHandle {
		UInt32 Handle {
			get;
		}
		UInt64 OriginalAddress {
			get;
		}
		UInt64 Size {
			get;
		}
	}
}
