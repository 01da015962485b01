/*
 * Default memory layout, held as read-only arrays of calibration handles and MEMORY_SEGMENT
 * entries.
 */
namespace DORSAVEL.XCT.BLC.Model {
	public interface IDefaultMemoryLayout {
		IDefaultCalibrationHandle[] CalibrationHandles {
			get;
		}
		MEMORY_SEGMENT[] MemorySegments {
			get;
		}
	}
}
