/*
 * Byte order for monitoring variable bytes; Forward is another name for LittleEndian, value 0.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public enum EXetkMonVarByteOrder
    {
        LittleEndian,
        BigEndian,
        Forward = LittleEndian
    }
}
