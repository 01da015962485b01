/*
 * Trace types; CircBuff and Circular both equal Trace2Ram, value 1.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	public enum TraceType
	{
		None,
		Trace2Ram,
		Trace2Pin,
		CircBuff = Trace2Ram,
		Circular = Trace2Ram,
	}
}
