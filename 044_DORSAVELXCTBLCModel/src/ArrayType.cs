/*
 * Lists array element types; UINT32, value 0, is the only one.
 */
namespace DORSAVEL.XCT.BLC.Model {
	public enum ArrayType {
		UINT32 = 0
	}
}
