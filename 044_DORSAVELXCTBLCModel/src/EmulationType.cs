/*
 * Emulation type of a microcontroller, read through IMcu.EmulationType, with explicit values 0 to
 * 2.
 */
namespace DORSAVEL.XCT.BLC.Model {
	public enum EmulationType {
		PARALLEL_SHARED_MC     = 0,
		PARALLEL_SHARED_MC_MMU = 1,
		SERIAL_MC              = 2
	}
}
