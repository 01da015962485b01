/*
 * Device families with fixed values 0 to 3, two parallel and two serial.
 */
namespace DORSAVEL.XCT.BLC.Model {
    public enum Family {
        PARALLEL_GENERIC = 0,
        PARALLEL_MCU     = 1,
        SERIAL_FIXED     = 2,
        SERIAL_LERT      = 3
    }
}
