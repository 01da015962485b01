// Stand-in for the Syncfusion grid types GridBorder (one border line of a cell) and GridBordersInfo (the four
// borders of a style, Syncfusion.Windows.Forms.Grid).
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>One border line: its style, colour and width. Immutable, so styles may share it.</summary>
    public sealed class GridBorder
    {
        public GridBorder()
            : this(GridBorderStyle.Standard)
        {
        }

        public GridBorder(GridBorderStyle style)
            : this(style, Color.FromArgb(208, 215, 229))
        {
        }

        public GridBorder(GridBorderStyle style, Color color)
            : this(style, color, 1)
        {
        }

        public GridBorder(GridBorderStyle style, Color color, int weight)
        {
            Style = style;
            Color = color;
            Width = weight;
        }

        public GridBorderStyle Style { get; }

        public Color Color { get; }

        public int Width { get; }

        public bool IsEmpty => Style == GridBorderStyle.None;

        internal Pen CreatePen(Color standardColor)
        {
            Pen pen = new Pen(Style == GridBorderStyle.Standard ? standardColor : Color, Width);
            switch (Style)
            {
                case GridBorderStyle.Dotted: pen.DashStyle = DashStyle.Dot; break;
                case GridBorderStyle.Dashed: pen.DashStyle = DashStyle.Dash; break;
                case GridBorderStyle.DashDot: pen.DashStyle = DashStyle.DashDot; break;
                case GridBorderStyle.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
            }
            return pen;
        }

        public override string ToString() => Style.ToString();
    }

    /// <summary>
    /// The borders of one style. It reads and writes through the style it belongs to, so setting
    /// <c>grid[r, c].Borders.Right</c> changes the cell.
    /// </summary>
    public sealed class GridBordersInfo
    {
        private readonly GridStyleInfo owner;

        internal GridBordersInfo(GridStyleInfo owner)
        {
            this.owner = owner;
        }

        public GridBorder Left
        {
            get => (GridBorder)owner.GetValue(GridStyleInfo.KeyBorderLeft);
            set => owner.SetValue(GridStyleInfo.KeyBorderLeft, value);
        }

        public GridBorder Right
        {
            get => (GridBorder)owner.GetValue(GridStyleInfo.KeyBorderRight);
            set => owner.SetValue(GridStyleInfo.KeyBorderRight, value);
        }

        public GridBorder Top
        {
            get => (GridBorder)owner.GetValue(GridStyleInfo.KeyBorderTop);
            set => owner.SetValue(GridStyleInfo.KeyBorderTop, value);
        }

        public GridBorder Bottom
        {
            get => (GridBorder)owner.GetValue(GridStyleInfo.KeyBorderBottom);
            set => owner.SetValue(GridStyleInfo.KeyBorderBottom, value);
        }

        /// <summary>Sets all four borders at once; reads the left one.</summary>
        public GridBorder All
        {
            get => Left;
            set
            {
                Left = value;
                Right = value;
                Top = value;
                Bottom = value;
            }
        }
    }
}
