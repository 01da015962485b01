// Stand-in for the Syncfusion grid types GridBorder (one border line of a cell) and GridBordersInfo (the four
// borders of a style, Syncfusion.Windows.Forms.Grid).
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>One border line: its style. Immutable, so styles may share it.</summary>
    public sealed class GridBorder
    {
        public GridBorder(GridBorderStyle style)
        {
            Style = style;
        }

        public GridBorderStyle Style { get; }

        /// <summary>Solid lines are drawn darker than the standard grid lines.</summary>
        internal Pen CreatePen(Color standardColor)
        {
            return new Pen(Style == GridBorderStyle.Standard ? standardColor : SystemColors.ControlDark, 1);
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
    }
}
