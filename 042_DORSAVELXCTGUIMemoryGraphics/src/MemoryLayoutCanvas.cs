using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
	/// <summary>
	/// Rendering height of the ranges of one size.
	/// </summary>
	internal class DrawingHeight : IDrawingHeight
	{
		public DrawingHeight(int iPixelCount)
		{
			PixelCount = iPixelCount;
		}

		public int PixelCount { get; }
	}

	/// <summary>
	/// Draws the memory segments of a configuration one below the other, ordered by address. The
	/// height of a segment is proportional to its size (the largest gets c_iMaxSegmentHeight rows,
	/// none gets fewer than two address strings need); unused memory between segments gets the fixed
	/// height of the address to pixel map. Overlapping segments are drawn in further columns.
	/// </summary>
	internal class MemoryLayoutCanvas : Control
	{
		private const int c_iMaxSegmentHeight = 400;
		private const int c_iMargin = 8;
		private const int c_iColumnWidth = 220;

		private IConfiguration m_pConfiguration;
		private List<IAddressRange> m_pDisplayRanges = new List<IAddressRange>();
		private List<IProjectMemorySegment> m_pSegments = new List<IProjectMemorySegment>();
		private AddressToPixelMap m_pPixelMap;
		private IAddressStringMetrics m_pMetrics;

		public MemoryLayoutCanvas()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public IConfiguration Configuration
		{
			get => m_pConfiguration;
			set
			{
				if (m_pConfiguration != null)
				{
					m_pConfiguration.AfterMemoryLayoutRecalculatedEventHandler -= OnMemoryLayoutRecalculated;
					m_pConfiguration.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked -= OnSegmentsChecked;
				}

				m_pConfiguration = value;

				if (m_pConfiguration != null)
				{
					m_pConfiguration.AfterMemoryLayoutRecalculatedEventHandler += OnMemoryLayoutRecalculated;
					// Added, edited and removed segments and a loaded default layout end in their plausibility check.
					m_pConfiguration.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked += OnSegmentsChecked;
				}

				UpdateLayout();
			}
		}

		private void OnSegmentsChecked()
		{
			OnMemoryLayoutRecalculated(m_pConfiguration, EventArgs.Empty);
		}

		private void OnMemoryLayoutRecalculated(IConfiguration sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateLayout));
			}
			else
			{
				UpdateLayout();
			}
		}

		/// <summary>
		/// Collects the segments, the display ranges (segments and the unused memory between them) and
		/// their heights, and sizes the canvas to the drawing.
		/// </summary>
		private void UpdateLayout()
		{
			m_pSegments = new List<IProjectMemorySegment>();
			var configSegments = m_pConfiguration?.ConfigData?.ConfigMemorySegments?.MemorySegment;
			if (configSegments != null)
			{
				m_pSegments = configSegments.Select(s => s.ProjectMemorySegment)
					.Where(s => s != null && s.Size > 0)
					.OrderBy(s => s.VirtualAddress).ToList();
			}

			// Elementary ranges between all segment borders: each is either covered by segments or unused.
			var borders = new SortedSet<ulong>();
			foreach (var segment in m_pSegments)
			{
				borders.Add(segment.VirtualAddress);
				borders.Add(segment.VirtualAddress + segment.Size);
			}

			m_pDisplayRanges = new List<IAddressRange>();
			var listBorders = borders.ToList();
			for (int i = 0; i + 1 < listBorders.Count; i++)
			{
				m_pDisplayRanges.Add(new AddressRange(listBorders[i], listBorders[i + 1] - 1));
			}

			using (Graphics g = CreateGraphics())
			{
				ulong ulMaxAddress = m_pDisplayRanges.Count > 0 ? m_pDisplayRanges.Last().EndAddress : 0;
				int iNumDigits = Math.Max(8, ulMaxAddress.ToString("X").Length);
				SizeF size = g.MeasureString("0x" + new string('F', iNumDigits), Font);
				m_pMetrics = new AddressStringMetrics(size, iNumDigits);
			}

			m_pPixelMap = new AddressToPixelMap(m_pDisplayRanges, CreateHeightMap());

			int iHeight = m_pDisplayRanges.Count > 0 ? m_pPixelMap.GetEndPixel(m_pDisplayRanges.Last().EndAddress) + 1 : 0;
			Size = new Size(Math.Max(Width, 2 * c_iMargin + m_pMetrics.Width + c_iColumnWidth * Math.Max(1, GetColumns().Values.DefaultIfEmpty(0).Max() + 1)),
				iHeight + 2 * c_iMargin + m_pMetrics.Height);
			Invalidate();
		}

		/// <summary>
		/// Heights by range size: the ranges covered by segments are drawn to scale, unused ranges get
		/// the map's fixed height.
		/// </summary>
		private SortedList<ulong, IDrawingHeight> CreateHeightMap()
		{
			var heightMap = new SortedList<ulong, IDrawingHeight>();
			var usedRanges = m_pDisplayRanges.Where(IsCovered).ToList();
			if (usedRanges.Count == 0)
			{
				return heightMap;
			}

			ulong ulMaxSize = usedRanges.Max(r => r.Size);
			int iMinHeight = m_pMetrics.Height * 2;
			foreach (var range in usedRanges)
			{
				if (!heightMap.ContainsKey(range.Size))
				{
					int iPixels = (int)Math.Round(c_iMaxSegmentHeight * (double)range.Size / ulMaxSize);
					heightMap.Add(range.Size, new DrawingHeight(Math.Max(iMinHeight, iPixels)));
				}
			}

			return heightMap;
		}

		private bool IsCovered(IAddressRange range)
		{
			return m_pSegments.Any(s => s.VirtualAddress <= range.StartAddress && s.VirtualAddress + s.Size - 1 >= range.EndAddress);
		}

		/// <summary>
		/// Column of each segment: a segment that overlaps one in a column goes to the next free one.
		/// </summary>
		private Dictionary<IProjectMemorySegment, int> GetColumns()
		{
			var columns = new Dictionary<IProjectMemorySegment, int>();
			var columnEnds = new List<ulong>();
			foreach (var segment in m_pSegments)
			{
				int iColumn = columnEnds.FindIndex(end => end < segment.VirtualAddress);
				if (iColumn < 0)
				{
					columnEnds.Add(0);
					iColumn = columnEnds.Count - 1;
				}

				columnEnds[iColumn] = segment.VirtualAddress + segment.Size - 1;
				columns[segment] = iColumn;
			}

			return columns;
		}

		/// <summary>
		/// Pixel rows (top, bottom) of a segment on the canvas.
		/// </summary>
		internal Rectangle GetSegmentBounds(IProjectMemorySegment segment)
		{
			int iColumn = GetColumns()[segment];
			int iTop = c_iMargin + m_pMetrics.HalfHeight + m_pPixelMap.GetStartPixel(segment.VirtualAddress);
			int iBottom = c_iMargin + m_pMetrics.HalfHeight + m_pPixelMap.GetEndPixel(segment.VirtualAddress + segment.Size - 1);
			int iLeft = 2 * c_iMargin + m_pMetrics.Width + iColumn * c_iColumnWidth;
			return new Rectangle(iLeft, iTop, c_iColumnWidth - c_iMargin, iBottom - iTop + 1);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			if (m_pDisplayRanges.Count == 0)
			{
				return;
			}

			string format = "0x{0:X" + m_pMetrics.NumDigits + "}";
			int iOffset = c_iMargin + m_pMetrics.HalfHeight;
			int iRight = Width - c_iMargin;

			// Unused memory and the address of every range border
			foreach (var range in m_pDisplayRanges)
			{
				int iTop = iOffset + m_pPixelMap.GetStartPixel(range.StartAddress);
				int iBottom = iOffset + m_pPixelMap.GetEndPixel(range.EndAddress);
				if (!IsCovered(range))
				{
					using (var brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, Color.LightGray, BackColor))
					{
						g.FillRectangle(brush, 2 * c_iMargin + m_pMetrics.Width, iTop, iRight - 2 * c_iMargin - m_pMetrics.Width, iBottom - iTop + 1);
					}
				}

				g.DrawString(string.Format(format, range.StartAddress), Font, SystemBrushes.WindowText, c_iMargin, iTop - m_pMetrics.HalfHeight);
			}

			ulong ulEnd = m_pDisplayRanges.Last().EndAddress;
			g.DrawString(string.Format(format, ulEnd), Font, SystemBrushes.WindowText, c_iMargin, iOffset + m_pPixelMap.GetEndPixel(ulEnd) - m_pMetrics.HalfHeight);

			// The segments
			foreach (var segment in m_pSegments)
			{
				Rectangle bounds = GetSegmentBounds(segment);
				Color color = segment.Status == MemorySegmentStatus.OK ? Color.PaleGreen : Color.LightSalmon;
				using (var brush = new SolidBrush(color))
				{
					g.FillRectangle(brush, bounds);
				}

				g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				{
					g.DrawString(segment.Name, Font, Brushes.Black, bounds, sf);
				}
			}
		}
	}
}
