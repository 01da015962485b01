/*
 * Access kind of a memory descriptor; plain values 0 to 7, not flags.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public enum MemoryDescriptorAccess
    {
		ALL					= 0,
        EMULATION_ONLY		= 1,
		SERIAL_ONLY			= 2,
		NONE				= 3,
		READ_ONLY			= 4,
		WRITE_ONLY			= 5,
		ROM					= 6,
		RAM					= 7
    }
}
