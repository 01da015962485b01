/*
 * Byte order values for model data; LittleEndian is another name for BYTE_ORDER_MSB_LAST, value 1.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	public enum ByteOrder 
	{
		BYTE_ORDER_MSB_FIRST,
		BYTE_ORDER_MSB_LAST,
		LittleEndian = BYTE_ORDER_MSB_LAST,
	}
}
