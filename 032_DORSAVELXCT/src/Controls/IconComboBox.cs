/*
 * Owner-drawn drop-down list whose entries pair an icon with text and carry a string ID. Items
 * added through AddIconItem are painted icon first, then text, and FindIndex maps an ID back to a
 * list position.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DORSAVEL.XCT.Controls
{
	/// <summary>
	/// Immutable entry; ToString returns Text, so the base combo box uses Text wherever it shows
	/// the item as plain text.
	/// </summary>
	public class IconComboBoxItem
	{
		public IconComboBoxItem(string text, Icon icon, string id)
		{
			Text = text;
			Icon = icon;
			ID = id;
		}
		public string Text { get; }
		public Icon Icon { get; }
		public string ID { get; }

		public override string ToString() => Text;
	}

	public class IconComboBox : ComboBox
	{
		/// <summary>
		/// Pixels the text is shifted right of the item's left edge, leaving room for the icon
		/// drawn at that edge.
		/// </summary>
		private const int AdditionalSpace = 20;

		public IconComboBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
			DrawItem += OnDrawItem;
		}

		public int AddIconItem(string text, Icon icon, string id)
		{
			// Add IconComboBoxItem to items of comboBox
			return Items.Add(new IconComboBoxItem(text, icon, id));
		}

		static void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			// WinForms requests drawing with index -1 when no item applies, so nothing is painted
			// then.
			if (e.Index < 0)
				return;

			e.DrawBackground();

			// Get IconComboBoxItem
			var item = (IconComboBoxItem)((ComboBox)sender).Items[e.Index];

			// Draw the icon
			e.Graphics.DrawIcon(
				item.Icon,
				e.Bounds.Left,
				e.Bounds.Top);

			// Draw the text
			using (var brush = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(
					item.Text,
					e.Font,
					brush,
					e.Bounds.Left + AdditionalSpace,
					e.Bounds.Top);
			}

			e.DrawFocusRectangle();
		}

	
		public int FindIndex(string id)
		{
			// Pairs each item with its position, then takes the first position whose ID equals id.
			int index = (from x in Items.Cast<IconComboBoxItem>().Select((value, idx) => new { value, idx })
					   where x.value.ID == id
					   select x.idx).FirstOrDefault();
			return index;
		}
		}
}
