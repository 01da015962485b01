namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
	/// <summary>
	/// Rendering height of a memory range in the memory layout canvas.
	/// </summary>
	public interface IDrawingHeight
	{
		/// <summary>
		/// Number of pixel rows the range takes.
		/// </summary>
		int PixelCount { get; }
	}
}
