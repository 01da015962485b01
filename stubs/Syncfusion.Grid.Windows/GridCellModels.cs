// Stand-in for the Syncfusion grid cell models and renderers (Syncfusion.Windows.Forms.Grid): GridCellModelBase,
// GridCellModelCollection (GridControl.CellModels), the text box, combo box, static, header, image and sort
// column header (GridSortColumnHeaderCellModel) cell models, and the renderers GridCellRendererBase,
// GridTextBoxCellRenderer and GridComboBoxCellRenderer with its list part.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// What a cell type can do: whether the user may edit it, whether it has a drop-down list, and how it is
    /// drawn. The style's CellType names the model in the grid's CellModels.
    /// </summary>
    public class GridCellModelBase
    {
        public GridCellModelBase(GridModel grid)
        {
            Model = grid;
        }

        public GridModel Model { get; }

        /// <summary>True when the user may type into the cell.</summary>
        internal virtual bool IsEditable => false;

        /// <summary>True when the cell offers a drop-down list.</summary>
        internal virtual bool HasDropDown => false;

        /// <summary>True for the header look (raised, control colour).</summary>
        internal virtual bool IsHeader => false;

        /// <summary>Draws the cell's content (background and borders are drawn by the grid).</summary>
        internal virtual void DrawContent(Graphics g, Rectangle bounds, GridStyleInfo style, bool isCurrent)
        {
            GridCellLayout.DrawText(g, bounds, style);
        }
    }

    /// <summary>A cell the user types a text into.</summary>
    public class GridTextBoxCellModel : GridCellModelBase
    {
        public GridTextBoxCellModel(GridModel grid)
            : base(grid)
        {
        }

        internal override bool IsEditable => true;
    }

    /// <summary>A cell with a drop-down list of its ChoiceList; Exclusive allows only the listed texts.</summary>
    public class GridComboBoxCellModel : GridTextBoxCellModel
    {
        public GridComboBoxCellModel(GridModel grid)
            : base(grid)
        {
        }

        internal override bool HasDropDown => true;

        internal override void DrawContent(Graphics g, Rectangle bounds, GridStyleInfo style, bool isCurrent)
        {
            Rectangle button = GridCellLayout.DropDownButtonBounds(bounds);
            Rectangle text = new Rectangle(bounds.X, bounds.Y, Math.Max(0, bounds.Width - button.Width), bounds.Height);
            GridCellLayout.DrawText(g, text, style);
            if (isCurrent && style.Enabled && !style.ReadOnly)
            {
                ControlPaint.DrawComboButton(g, button, ButtonState.Normal);
            }
        }
    }

    /// <summary>A cell that shows its text and cannot be edited.</summary>
    public class GridStaticCellModel : GridCellModelBase
    {
        public GridStaticCellModel(GridModel grid)
            : base(grid)
        {
        }
    }

    /// <summary>A row or column header cell.</summary>
    public class GridHeaderCellModel : GridStaticCellModel
    {
        public GridHeaderCellModel(GridModel grid)
            : base(grid)
        {
        }

        internal override bool IsHeader => true;
    }

    /// <summary>
    /// A column header that shows the sort direction kept in the cell's Tag (a ListSortDirection) as a triangle.
    /// </summary>
    public class GridSortColumnHeaderCellModel : GridHeaderCellModel
    {
        public GridSortColumnHeaderCellModel(GridModel grid)
            : base(grid)
        {
        }

        internal override void DrawContent(Graphics g, Rectangle bounds, GridStyleInfo style, bool isCurrent)
        {
            const int glyph = 12;
            Rectangle text = new Rectangle(bounds.X, bounds.Y, Math.Max(0, bounds.Width - glyph - 2), bounds.Height);
            GridCellLayout.DrawText(g, text, style);
            if (!(style.Tag is ListSortDirection) || bounds.Width < glyph + 4)
            {
                return;
            }
            int cx = bounds.Right - glyph / 2 - 3;
            int cy = bounds.Top + bounds.Height / 2;
            Point[] triangle = (ListSortDirection)style.Tag == ListSortDirection.Ascending
                ? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
                : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
            using (Brush brush = new SolidBrush(SystemColors.ControlDarkDark))
            {
                g.FillPolygon(brush, triangle);
            }
        }
    }

    /// <summary>A cell that shows the image ImageList[ImageIndex].</summary>
    public class GridImageCellModel : GridStaticCellModel
    {
        public GridImageCellModel(GridModel grid)
            : base(grid)
        {
        }

        internal override void DrawContent(Graphics g, Rectangle bounds, GridStyleInfo style, bool isCurrent)
        {
            ImageList list = style.ImageList;
            int index = style.ImageIndex;
            if (list != null && index >= 0 && index < list.Images.Count)
            {
                Image image = list.Images[index];
                int x = bounds.X + Math.Max(0, (bounds.Width - image.Width) / 2);
                int y = bounds.Y + Math.Max(0, (bounds.Height - image.Height) / 2);
                g.DrawImage(image, new Rectangle(x, y, Math.Min(image.Width, bounds.Width), Math.Min(image.Height, bounds.Height)));
            }
            else
            {
                GridCellLayout.DrawText(g, bounds, style);
            }
        }
    }

    /// <summary>The cell models of a grid by name. A name that is not registered gives a static cell.</summary>
    public class GridCellModelCollection
    {
        private readonly Dictionary<string, GridCellModelBase> models =
            new Dictionary<string, GridCellModelBase>(StringComparer.OrdinalIgnoreCase);
        private readonly GridStaticCellModel fallback;

        internal GridCellModelCollection(GridModel model)
        {
            fallback = new GridStaticCellModel(model);
            models[GridCellTypeName.TextBox] = new GridTextBoxCellModel(model);
            models[GridCellTypeName.ComboBox] = new GridComboBoxCellModel(model);
            models[GridCellTypeName.Static] = fallback;
            models[GridCellTypeName.Header] = new GridHeaderCellModel(model);
            models[GridCellTypeName.Image] = new GridImageCellModel(model);
        }

        public GridCellModelBase this[string name]
        {
            get
            {
                GridCellModelBase model;
                return name != null && models.TryGetValue(name, out model) ? model : fallback;
            }
        }

        public void Add(string name, GridCellModelBase model)
        {
            models[name] = model;
        }
    }

    /// <summary>
    /// The renderer of the current cell: it holds the value the user is entering (<see cref="ControlValue"/>).
    /// While the cell is being edited that is the editor's text; afterwards it stays the last value entered or
    /// shown until the current cell moves.
    /// </summary>
    public class GridCellRendererBase
    {
        private object controlValue;

        internal GridCellRendererBase(GridControlBase grid)
        {
            Grid = grid;
        }

        internal GridControlBase Grid { get; }

        /// <summary>The style of the current cell.</summary>
        public GridStyleInfo StyleInfo => Grid.CurrentCell.HasCurrentCell
            ? Grid.Model.GetCellInfo(Grid.CurrentCell.RowIndex, Grid.CurrentCell.ColIndex)
            : new GridStyleInfo();

        /// <summary>The value in the cell's editor.</summary>
        public object ControlValue
        {
            get => Grid.CurrentCell.IsEditing && Grid.CurrentCell.Renderer == this ? Grid.EditorText : controlValue;
            set
            {
                controlValue = value;
                if (Grid.CurrentCell.IsEditing && Grid.CurrentCell.Renderer == this)
                {
                    Grid.EditorText = GridStyleInfo.FormatValue(value);
                }
            }
        }

        public string ControlText => GridStyleInfo.FormatValue(ControlValue);

        internal void SetControlValueQuietly(object value)
        {
            controlValue = value;
        }
    }

    /// <summary>The renderer of text box cells.</summary>
    public class GridTextBoxCellRenderer : GridCellRendererBase
    {
        internal GridTextBoxCellRenderer(GridControlBase grid)
            : base(grid)
        {
        }
    }

    /// <summary>The renderer of combo box cells, with the list that drops down.</summary>
    public class GridComboBoxCellRenderer : GridTextBoxCellRenderer
    {
        internal GridComboBoxCellRenderer(GridControlBase grid)
            : base(grid)
        {
            ListBoxPart = new GridComboBoxListBoxPart();
        }

        /// <summary>The drop-down list.</summary>
        public GridComboBoxListBoxPart ListBoxPart { get; }
    }

    /// <summary>The list of a combo box cell's drop-down; DropDownRows is how many items show without scrolling.</summary>
    public class GridComboBoxListBoxPart : ListBox
    {
        public GridComboBoxListBoxPart()
        {
            IntegralHeight = false;
            BorderStyle = BorderStyle.None;
        }

        public int DropDownRows { get; set; } = 6;
    }

    /// <summary>Measuring and drawing of cell text, shared by the cell models and ResizeToFit.</summary>
    internal static class GridCellLayout
    {
        internal const int ButtonWidth = 16;

        internal static Rectangle DropDownButtonBounds(Rectangle cell)
        {
            int width = Math.Min(ButtonWidth, Math.Max(0, cell.Width - 2));
            return new Rectangle(cell.Right - width - 1, cell.Top + 1, width, Math.Max(0, cell.Height - 2));
        }

        internal static StringFormat CreateFormat(GridStyleInfo style)
        {
            StringFormat format = new StringFormat();
            switch (style.HorizontalAlignment)
            {
                case GridHorizontalAlignment.Center: format.Alignment = StringAlignment.Center; break;
                case GridHorizontalAlignment.Right: format.Alignment = StringAlignment.Far; break;
                default: format.Alignment = StringAlignment.Near; break;
            }
            switch (style.VerticalAlignment)
            {
                case GridVerticalAlignment.Middle: format.LineAlignment = StringAlignment.Center; break;
                case GridVerticalAlignment.Bottom: format.LineAlignment = StringAlignment.Far; break;
                default: format.LineAlignment = StringAlignment.Near; break;
            }
            format.Trimming = style.Trimming;
            if (!style.WrapText)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            return format;
        }

        internal static void DrawText(Graphics g, Rectangle bounds, GridStyleInfo style)
        {
            string text = style.Text;
            if (text.Length == 0 || bounds.Width <= 4 || bounds.Height <= 2)
            {
                return;
            }
            Rectangle inner = Rectangle.Inflate(bounds, -2, -1);
            using (StringFormat format = CreateFormat(style))
            using (Brush brush = new SolidBrush(style.TextColor))
            {
                g.DrawString(text, style.Font.GdipFont, brush, inner, format);
            }
        }

        /// <summary>The width a cell needs to show its text on one line (plus the button of a combo box).</summary>
        internal static int PreferredWidth(Graphics g, GridStyleInfo style)
        {
            string text = style.Text;
            int width = text.Length == 0 ? 0 : (int)Math.Ceiling(g.MeasureString(text, style.Font.GdipFont).Width) + 6;
            GridCellModelBase model = style.CellModel;
            if (model != null && model.HasDropDown)
            {
                width += ButtonWidth;
            }
            if (model is GridSortColumnHeaderCellModel)
            {
                width += 14;
            }
            return width;
        }
    }
}
