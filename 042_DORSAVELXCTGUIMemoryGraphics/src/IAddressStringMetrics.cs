namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
	/// <summary>
	/// Dimension and number of digits of the address strings drawn beside the memory ranges.
	/// </summary>
	public interface IAddressStringMetrics
	{
		int Width { get; }

		int Height { get; }

		int HalfHeight { get; }

		int NumDigits { get; }
	}
}
