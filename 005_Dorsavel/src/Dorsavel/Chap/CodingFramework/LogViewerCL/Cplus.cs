using System;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
	public struct Highlight
    {
        public bool   Used;
        public string Text;
        public int    Color;
        public string Attribute;
    };

	/// <summary>
	/// Flag values are powers of two, so several can be combined.
	/// </summary>
	[Flags]
	public enum UpdateType
	{
		None				= 0,
		Removal				= 1,
		Addition			= 2,
		Modification		= 4,
		// Lines were removed (a file was replaced or emptied): the panels then rebuild the list
		// from the start; MainPanel tests this as Select, MainPanelNew as LogFlushed.
		Select				= Removal,
		LogFlushed			= Removal,
	};

	public struct WinInfo
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;
        public int WindowState;
    };
}
