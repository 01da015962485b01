/*
 * ComboBoxEx is a list-only combo box that paints each entry itself as an image followed by text.
 * DropDownItem supplies that pair, building its image as a swatch coloured by the colour named in
 * its Value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DORSAVEL.StandardDialogs.HelperClasses
{
    /// <summary>
    /// Displays an image next to each entry in a combo box dropdown menu
    /// </summary>
    [ComVisible(false)]
    class ComboBoxEx : ComboBox
    {

        public ComboBoxEx()
        {
            // OwnerDrawFixed routes every entry's painting through OnDrawItem at one fixed height,
            // and DropDownList blocks typed text.
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e != null)
            {
                e.DrawBackground();
                e.DrawFocusRectangle();

                // Index is -1 when there is no item to paint, so the bounds check keeps Items from
                // being indexed out of range.
                if ((e.Index >= 0) && (e.Index < Items.Count))
                {
                    // Items must hold DropDownItem objects, because any other type makes this cast
                    // throw.
                    DropDownItem item = (DropDownItem)Items[e.Index];

                    e.Graphics.DrawImage(item.Image, e.Bounds.Left, e.Bounds.Top);

                    using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    {
                        // The text starts 10 pixels right of the image and 2 pixels down. For
                        // example, a 16-pixel-wide image puts the text at Left + 26.
                        e.Graphics.DrawString(item.Value, e.Font, brush, e.Bounds.Left + item.Image.Width + 10, e.Bounds.Top + 2);
                    }
                }

                base.OnDrawItem(e);
            }
        }
    }

    [ComVisible(false)]
    internal sealed class DropDownItem
    {

        public string Value { get; private set; }

        public Image Image { get; private set; }

        public string Language { get; private set; }

        /// <summary>
        /// Creates a new object of type DropDownItem
        /// </summary>
        public DropDownItem() : this(null, "", null, "")
        {
        }

        /// <summary>
        /// Cretes a new object of type DropDownItem
        /// </summary>
        /// <param name="val">Value for the DropDown </param>
        /// <param name="image">Image for the DropDown</param>
        public DropDownItem(FormEx ctrl, string val, Image image, string language)
        {
            Value = val;
            // ScaleBitmap replaces this copy with a rescaled one. With the factor 3, the size
            // becomes DPI/288 of the original, so at 96 DPI a 48-pixel image shrinks to 16.
            Bitmap img =new Bitmap(image);

            if (ctrl != null)
                ctrl.ScaleBitmap(ref img, 3f);

            Image = new Bitmap(img);
            img.Dispose();

            Language = language;

            using (Graphics g = Graphics.FromImage(Image))
            {
                using (Brush b = new SolidBrush(Color.FromName(Value)))
                {
                    // The fill leaves the first row and column of the image unpainted.
                    g.FillRectangle(b, 1, 1, Image.Width - 1, Image.Height - 1);
                }
            }
        }


        public override string ToString()
        {
            return Value;
        }
    }
}
