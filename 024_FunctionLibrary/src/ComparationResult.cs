/*
 * Enum values name a comparison's result: OK or one invalid area.
 */
namespace FunctionLibrary
{
    public enum ComparationResult { OK, DeviceConfigInvalid, MemorySegmentsInvalid, TPBlobInvalid, RastersInvalid, BypassInvalid }
}
