// Stand-in for the Syncfusion grid types GridRangeInfo (a range of cells, rows, columns or the table) and
// GridRangeInfoList (a list of ranges with an active one, Syncfusion.Windows.Forms.Grid).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
    public enum GridRangeInfoType
    {
        Empty,
        Cells,
        Rows,
        Cols,
        Table
    }

    /// <summary>A rectangular range. Rows, columns and the table stretch over the whole grid.</summary>
    public sealed class GridRangeInfo
    {
        public static readonly GridRangeInfo Empty = new GridRangeInfo(GridRangeInfoType.Empty, 0, 0, 0, 0);

        private GridRangeInfo(GridRangeInfoType type, int top, int left, int bottom, int right)
        {
            RangeType = type;
            Top = Math.Min(top, bottom);
            Bottom = Math.Max(top, bottom);
            Left = Math.Min(left, right);
            Right = Math.Max(left, right);
        }

        public GridRangeInfoType RangeType { get; }

        public int Top { get; }

        public int Left { get; }

        public int Bottom { get; }

        public int Right { get; }

        public int Height => Bottom - Top + 1;

        public int Width => Right - Left + 1;

        public bool IsEmpty => RangeType == GridRangeInfoType.Empty;

        public bool IsRows => RangeType == GridRangeInfoType.Rows;

        public bool IsTable => RangeType == GridRangeInfoType.Table;

        public static GridRangeInfo Cell(int row, int col) => new GridRangeInfo(GridRangeInfoType.Cells, row, col, row, col);

        public static GridRangeInfo Cells(int top, int left, int bottom, int right) =>
            new GridRangeInfo(GridRangeInfoType.Cells, top, left, bottom, right);

        public static GridRangeInfo Row(int row) => new GridRangeInfo(GridRangeInfoType.Rows, row, 0, row, 0);

        public static GridRangeInfo Rows(int top, int bottom) => new GridRangeInfo(GridRangeInfoType.Rows, top, 0, bottom, 0);

        public static GridRangeInfo Col(int col) => new GridRangeInfo(GridRangeInfoType.Cols, 0, col, 0, col);

        public static GridRangeInfo Cols(int left, int right) => new GridRangeInfo(GridRangeInfoType.Cols, 0, left, 0, right);

        public static GridRangeInfo Table() => new GridRangeInfo(GridRangeInfoType.Table, 0, 0, 0, 0);

        /// <summary>The range as a cell range over a grid of the given size.</summary>
        internal GridRangeInfo ExpandRange(int minRow, int minCol, int maxRow, int maxCol)
        {
            switch (RangeType)
            {
                case GridRangeInfoType.Rows: return Cells(Top, minCol, Bottom, maxCol);
                case GridRangeInfoType.Cols: return Cells(minRow, Left, maxRow, Right);
                case GridRangeInfoType.Table: return Cells(minRow, minCol, maxRow, maxCol);
                default: return this;
            }
        }

        public bool Contains(int row, int col)
        {
            switch (RangeType)
            {
                case GridRangeInfoType.Cells: return row >= Top && row <= Bottom && col >= Left && col <= Right;
                case GridRangeInfoType.Rows: return row >= Top && row <= Bottom;
                case GridRangeInfoType.Cols: return col >= Left && col <= Right;
                case GridRangeInfoType.Table: return true;
                default: return false;
            }
        }

        public override bool Equals(object obj)
        {
            GridRangeInfo other = obj as GridRangeInfo;
            return other != null && other.RangeType == RangeType && other.Top == Top && other.Left == Left
                && other.Bottom == Bottom && other.Right == Right;
        }

        public override int GetHashCode() => ((int)RangeType * 397) ^ (Top * 31) ^ (Left * 17) ^ (Bottom * 7) ^ Right;

        public override string ToString()
        {
            switch (RangeType)
            {
                case GridRangeInfoType.Cells: return "R" + Top + "C" + Left + ":R" + Bottom + "C" + Right;
                case GridRangeInfoType.Rows: return "R" + Top + ":R" + Bottom;
                case GridRangeInfoType.Cols: return "C" + Left + ":C" + Right;
                case GridRangeInfoType.Table: return "Table";
                default: return "Empty";
            }
        }
    }

    /// <summary>A list of ranges; the last one added is the active range.</summary>
    public class GridRangeInfoList : IEnumerable<GridRangeInfo>
    {
        private readonly List<GridRangeInfo> ranges = new List<GridRangeInfo>();

        public int Count => ranges.Count;

        public GridRangeInfo this[int index] => ranges[index];

        /// <summary>The range added last, or Empty.</summary>
        public GridRangeInfo ActiveRange => ranges.Count == 0 ? GridRangeInfo.Empty : ranges[ranges.Count - 1];

        internal void Add(GridRangeInfo range)
        {
            if (range != null && !range.IsEmpty)
            {
                ranges.Add(range);
            }
        }

        internal bool Remove(GridRangeInfo range) => ranges.Remove(range);

        internal void Clear() => ranges.Clear();

        internal bool AnyRangeContains(int row, int col) => ranges.Exists(r => r.Contains(row, col));

        public IEnumerator<GridRangeInfo> GetEnumerator() => ranges.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
