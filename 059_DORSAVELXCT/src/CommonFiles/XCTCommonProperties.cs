/*
 * Shared helpers for Syncfusion key/value grids. XCTGridConstants fixes the error, key and value
 * column positions and lazily loads three status images through a resource service. GridFunctions
 * formats rows as headers, editable lines, separators or error markers, and sizes columns and
 * controls to their contents. GridSortingHandler turns left clicks on column headers into sort
 * requests. GridFunctions.ResourceService must be set before SetHeaderRow can add the
 * disabled-section text. Most row helpers write column 1 as the status image, column 2 as the key
 * and column 3 as the value, matching the constants.
 */
using System.ComponentModel;

namespace DORSAVEL.XCT.CommonFiles
{
	/// <summary>
	/// Receives the clicked column and the direction; returning true makes GridSortingHandler
	/// switch that header to the sort header cell type.
	/// </summary>
	public delegate bool GridSortingDelegate(int columnIndex, bool ascending);

	public class XCTGridConstants
	{
		public const int ERROR_COL_INDEX = 1;

		public const int KEY_COL_INDEX = 2;

		public const int VALUE_COL_INDEX = 3;

		/// <summary>
		/// Pixel width of the status column; ResizeKeyValueGrid uses the same 21 as a literal.
		/// </summary>
		public const int ERROR_COL_WIDTH = 21;

		/// <summary>
		/// Each of the three images is loaded on first request and then shared by all callers, so
		/// the service passed to later calls is not used once a value is cached.
		/// </summary>
		private static System.Drawing.Image differentValueImage;

		private static System.Drawing.Image invalidFeatureImage;

		private static System.Drawing.Image downloadForbiddenImage;

		public static System.Drawing.Image GetDifferentValueImage(Solrolin.Framework.Services.ResourceService.IResourceService service)
		{
			if (differentValueImage == null)
			{
				// The icon is rendered at 16x16 and converted to a bitmap so it can serve as a
				// cell background image.
				differentValueImage = new System.Drawing.Icon(service.LoadIcon("Icon.ConfigFeature.FeatureError"), 16, 16).ToBitmap();
			}
			return differentValueImage;
		}

		public static System.Drawing.Image GetInvalidFeatureImage(Solrolin.Framework.Services.ResourceService.IResourceService service)
		{
			if (invalidFeatureImage == null)
			{
				invalidFeatureImage = service.LoadBitmap("Image.ConfigFeature.Error");
			}
			return invalidFeatureImage;
		}

		public static System.Drawing.Image GetDownloadForbiddenImage(Solrolin.Framework.Services.ResourceService.IResourceService service)
		{
			if (downloadForbiddenImage == null)
			{
				downloadForbiddenImage = service.LoadBitmap("Icon.Distab.DownloadForbidden");
			}
			return downloadForbiddenImage;
		}
	}

	public static class GridFunctions
	{
		public static readonly System.Drawing.Color COLOR_ERROR = System.Drawing.Color.LightPink;

		public static readonly System.Drawing.Color COLOR_OK = System.Drawing.Color.White;

		public static readonly System.Drawing.Color COLOR_WARNING = System.Drawing.Color.Yellow;

		/// <summary>
		/// Write-only; SetHeaderRow is the only reader, and it stays null until a caller sets it.
		/// </summary>
		private static Solrolin.Framework.Services.ResourceService.IResourceService resourceService;

		public static Solrolin.Framework.Services.ResourceService.IResourceService ResourceService
		{
			set
			{
				resourceService = value;
			}
		}

		/// <summary>
		/// Ok maps to white, Warning to yellow, and every other status to light pink.
		/// </summary>
		public static System.Drawing.Color GetCellBackgroundColor(DORSAVEL.XCT.BLC.Project.MemorySegmentStatus status)
		{
			if (status == DORSAVEL.XCT.BLC.Project.MemorySegmentStatus.Ok)
			{
				return COLOR_OK;
			}
			if (status == DORSAVEL.XCT.BLC.Project.MemorySegmentStatus.Warning)
			{
				return COLOR_WARNING;
			}
			return COLOR_ERROR;
		}

		public static void AdaptWidthToContents(Syncfusion.Windows.Forms.Grid.GridControl gridControl, int colIndex)
		{
			if (gridControl == null || colIndex < 0)
			{
				return;
			}
			using (System.Drawing.Graphics graphics = gridControl.CreateGraphics())
			{
				int num = 0;
				// Row 0 (headers) is measured too. Text width gets 10 pixels of padding, and combo
				// box cells get 20 more for the drop-down button.
				for (int i = 0; i <= gridControl.RowCount; i++)
				{
					int num2 = (int)graphics.MeasureString(gridControl[i, colIndex].Text, gridControl.Font).Width + 10;
					if (gridControl[i, colIndex].CellType == "ComboBox")
					{
						num2 += 20;
					}
					if (num < num2)
					{
						num = num2;
					}
				}
				// Data columns are set to the widest content even if that shrinks them, while
				// column 0 is only ever widened; e.g. column 0 at 40 pixels with widest text 30
				// stays at 40.
				if (colIndex > 0 || gridControl.ColWidths[colIndex] < num)
				{
					gridControl.ColWidths[colIndex] = num;
				}
			}
		}

		public static void AdaptWidthToContents(Syncfusion.Windows.Forms.Grid.GridControl gridControl)
		{
			// An exception in one column stops the loop and is swallowed, so columns after it keep
			// their old widths.
			try
			{
				for (int i = 0; i <= gridControl.ColCount; i++)
				{
					AdaptWidthToContents(gridControl, i);
				}
			}
			catch (System.Exception)
			{
			}
		}

		public static void SetupGrid(Syncfusion.Windows.Forms.Grid.GridControl grid)
		{
			// Merging is calculated on demand and only across columns within a row, which
			// SetHeaderRow depends on when it marks a row as ColumnsInRow.
			grid.Model.Options.MergeCellsMode = Syncfusion.Windows.Forms.Grid.GridMergeCellsMode.OnDemandCalculation | Syncfusion.Windows.Forms.Grid.GridMergeCellsMode.MergeColumnsInRow;
			// Resets every row, including row 0, to a blank, unmerged, default-height line,
			// undoing header, separator, error and combo settings from an earlier fill.
			for (int i = 0; i <= grid.RowCount; i++)
			{
				grid[i, 1].Enabled = false;
				grid[i, 1].CellType = "None";
				grid[i, 1].CellTipText = null;
				grid[i, 2].CellType = "None";
				grid[i, 2].CellTipText = null;
				grid[i, 3].CellType = "None";
				grid[i, 3].CellTipText = null;
				grid[i, 1].BackgroundImage = null;
				grid[i, 3].TextColor = System.Drawing.Color.Black;
				grid[i, 1].Text = null;
				grid[i, 2].Text = null;
				grid[i, 3].Text = null;
				grid.RowStyles[i].MergeCell = Syncfusion.Windows.Forms.Grid.GridMergeCellDirection.None;
				grid.RowHeights[i] = grid.DefaultRowHeight;
				// A new border in the grid's default style restores the lines that SetHeaderRow
				// and SetSeparationRow remove.
				Syncfusion.Windows.Forms.Grid.GridBorder gridBorder = new Syncfusion.Windows.Forms.Grid.GridBorder(grid.DefaultGridBorderStyle);
				grid[i, 1].Borders.Left = gridBorder;
				grid[i, 1].Borders.Right = gridBorder;
				grid[i, 2].Borders.Right = gridBorder;
				grid[i, 3].Borders.Right = gridBorder;
			}
		}

		public static void SetHeaderRow(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex, string text)
		{
			SetHeaderRow(grid, rowIndex, text, enabled: true);
		}

		public static void SetHeaderRow(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex, string text, bool enabled)
		{
			// Rows beyond RowCount are ignored; negative indexes are not checked.
			if (rowIndex > grid.RowCount)
			{
				return;
			}
			Syncfusion.Windows.Forms.Grid.GridBorder border = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			grid[rowIndex, 1].Borders.Right = border;
			// Borders and text colour are set from column 2 up to but not including the last
			// column, so neighbouring header cells read as one band.
			for (int i = 2; i < grid.ColCount; i++)
			{
				grid[rowIndex, i].TextColor = (enabled ? System.Drawing.Color.Black : System.Drawing.Color.Gray);
				grid[rowIndex, i].Borders.Left = border;
				grid[rowIndex, i].Borders.Right = border;
			}
			if (!enabled && resourceService != null)
			{
				// The loaded format string receives the header text as its {0} argument.
				text = string.Format(resourceService.LoadString("Text.TriggerEditor.SectionDisabled"), text);
			}
			grid[rowIndex, 1].Text = "";
			// Every cell from column 2 to the last gets the same text, so with ColumnsInRow
			// merging the equal neighbours join and the title spans them.
			for (int j = 2; j <= grid.ColCount; j++)
			{
				grid[rowIndex, j].Font.Bold = true;
				grid[rowIndex, j].Enabled = false;
				grid[rowIndex, j].CellType = "None";
				grid[rowIndex, j].Text = text;
			}
			grid.RowStyles[rowIndex].MergeCell = Syncfusion.Windows.Forms.Grid.GridMergeCellDirection.ColumnsInRow;
		}

		public static void SetHeaderCell(Syncfusion.Windows.Forms.Grid.GridControl grid, int row, int col, string text)
		{
			// A row or column beyond the grid's counts is ignored without error.
			if (row <= grid.RowCount && col <= grid.ColCount)
			{
				grid[row, col].Text = text;
				grid[row, col].CellType = "None";
				grid[row, col].Font.Bold = true;
			}
		}

		/// <summary>
		/// Column 2 gets the key in normal weight, and column 3 becomes an empty text box through
		/// SetCellStyle.
		/// </summary>
		public static void PrepareGridLine(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex, string text)
		{
			grid[rowIndex, 1].Enabled = false;
			grid[rowIndex, 2].Text = text;
			grid[rowIndex, 2].Font.Bold = false;
			SetCellStyle(grid, rowIndex, 3, "", null);
		}

		/// <summary>
		/// Same as the overload above, but a non-null values array makes column 3 an exclusive
		/// combo box offering those choices.
		/// </summary>
		public static void PrepareGridLine(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex, string text, string[] values)
		{
			grid[rowIndex, 1].Enabled = false;
			grid[rowIndex, 2].Text = text;
			grid[rowIndex, 2].Font.Bold = false;
			SetCellStyle(grid, rowIndex, 3, "", values);
		}

		public static void SetCellStyle(Syncfusion.Windows.Forms.Grid.GridControl grid, int row, int col, string text, string[] values)
		{
			// A new ChoiceList replaces any earlier choices, and Exclusive limits input to the
			// list. An empty array still yields a combo box with no choices.
			if (values != null)
			{
				grid[row, col].CellType = "ComboBox";
				grid[row, col].DropDownStyle = Syncfusion.Windows.Forms.Grid.GridDropDownStyle.Exclusive;
				grid[row, col].ChoiceList = new System.Collections.Specialized.StringCollection();
				foreach (string item in values)
				{
					grid[row, col].ChoiceList.Add(item);
				}
			}
			else
			{
				grid[row, col].CellType = "TextBox";
			}
			grid[row, col].Font.Bold = false;
			grid[row, col].Text = text;
		}

		public static void SetDisplayCell(Syncfusion.Windows.Forms.Grid.GridControl grid, int row, int col, string text)
		{
			grid[row, col].CellType = "None";
			grid[row, col].Font.Bold = false;
			grid[row, col].Text = text;
		}

		/// <summary>
		/// Clears the key and value cells to empty text with no editor.
		/// </summary>
		public static void PrepareGridLine(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex)
		{
			grid[rowIndex, 1].Enabled = false;
			grid[rowIndex, 2].Text = "";
			grid[rowIndex, 2].CellType = "None";
			grid[rowIndex, 3].Text = "";
			grid[rowIndex, 3].CellType = "None";
		}

		public static void SetSeparationRow(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex)
		{
			// The last row (rowIndex equal to RowCount) and any later row are left unchanged.
			if (rowIndex < grid.RowCount)
			{
				Syncfusion.Windows.Forms.Grid.GridBorder border = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
				int num = grid.RowHeights[rowIndex];
				// Integer division rounds down before doubling; e.g. a 20-pixel row gives 20/3 =
				// 6, then 6*2 = 12.
				grid.RowHeights[rowIndex] = num / 3 * 2;
				for (int i = 1; i <= grid.ColCount; i++)
				{
					grid[rowIndex, i].Enabled = false;
					grid[rowIndex, i].Borders.Right = border;
					grid[rowIndex, i].Borders.Left = border;
				}
			}
		}

		public static void SetDifferencesValue(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex, string value, Solrolin.Framework.Services.ResourceService.IResourceService service)
		{
			// The marker image goes on the row above, the line whose value differs, while this row
			// shows the other value in red in column 3 with an empty key; rowIndex must be at
			// least 1.
			grid[rowIndex - 1, 1].BackgroundImage = XCTGridConstants.GetDifferentValueImage(service);
			grid[rowIndex, 1].Enabled = false;
			grid[rowIndex, 2].CellType = "none";
			grid[rowIndex, 2].Text = null;
			grid[rowIndex, 3].CellType = "none";
			grid[rowIndex, 3].Text = value;
			grid[rowIndex, 3].TextColor = System.Drawing.Color.Red;
			grid[rowIndex, 3].Font.Bold = false;
		}

		public static void SetErrorValue(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex, string value, Solrolin.Framework.Services.ResourceService.IResourceService service)
		{
			// Column 1 shows the error image with the message as its tooltip; ResetErrorValue
			// clears both.
			grid[rowIndex, 1].BackgroundImage = XCTGridConstants.GetInvalidFeatureImage(service);
			grid[rowIndex, 1].CellTipText = value;
		}

		public static void ResetErrorValue(Syncfusion.Windows.Forms.Grid.GridControl grid, int rowIndex)
		{
			grid[rowIndex, 1].BackgroundImage = null;
			grid[rowIndex, 1].CellTipText = null;
		}

		public static void ResizeKeyValueGrid(Syncfusion.Windows.Forms.Grid.GridControl grid)
		{
			// Column 1 is fixed at 21 pixels and the remaining client width is split evenly among
			// columns 2 to ColCount, with the last column taking the rounding remainder; e.g.
			// width 421 and ColCount 4 leave 400, giving 133, 133 and 400-266=134.
			grid.ColWidths[1] = 21;
			int num = grid.ClientSize.Width - 21;
			int num2 = grid.ColCount - 1;
			int num3 = 0;
			for (int i = 2; i < grid.ColCount; i++)
			{
				grid.ColWidths[i] = num / num2;
				num3 += grid.ColWidths[i];
			}
			grid.ColWidths[grid.ColCount] = num - num3;
		}

		public static void SetAlternatingRowColors(Syncfusion.Windows.Forms.Grid.GridControl grid)
		{
			// Odd rows get light gray and even rows white; row 0 is not coloured.
			System.Drawing.Color[] array = new System.Drawing.Color[2]
			{
				System.Drawing.Color.White,
				System.Drawing.Color.FromArgb(244, 244, 244)
			};
			for (int i = 1; i <= grid.RowCount; i++)
			{
				SetRowColor(grid, i, array[i % 2]);
			}
		}

		public static void SetInvalidRow(Syncfusion.Windows.Forms.Grid.GridControl grid, int row)
		{
			SetRowColor(grid, row, COLOR_ERROR);
		}

		public static void SetRowColor(Syncfusion.Windows.Forms.Grid.GridControl grid, int row)
		{
			// Uses the same parity rule as SetAlternatingRowColors, so one row can be restored
			// after SetInvalidRow.
			System.Drawing.Color[] array = new System.Drawing.Color[2]
			{
				System.Drawing.Color.White,
				System.Drawing.Color.FromArgb(244, 244, 244)
			};
			SetRowColor(grid, row, array[row % 2]);
		}

		private static void SetRowColor(Syncfusion.Windows.Forms.Grid.GridControl grid, int row, System.Drawing.Color color)
		{
			// Column 0, the row header, keeps its colour.
			for (int i = 1; i <= grid.ColCount; i++)
			{
				grid[row, i].BackColor = color;
			}
		}

		public static int[] GetSelectedRows(Syncfusion.Windows.Forms.Grid.GridControl grid)
		{
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			// The Contains check drops rows that appear in overlapping ranges; rows come out in
			// range order, not sorted.
			foreach (Syncfusion.Windows.Forms.Grid.GridRangeInfo range in grid.Selections.Ranges)
			{
				for (int i = range.Top; i <= range.Bottom; i++)
				{
					if (!list.Contains(i))
					{
						list.Add(i);
					}
				}
			}
			return list.ToArray();
		}

		public static void EnableCell(Syncfusion.Windows.Forms.Grid.GridControl grid, int iRow, int iCol, bool enabled, bool grayOutCel = true)
		{
			grid[iRow, iCol].Enabled = enabled;
			// When graying, a disabled cell gets light gray text on a light gray background,
			// hiding its content; re-enabling sets black on white, replacing any alternating row
			// colour.
			if (grayOutCel)
			{
				grid[iRow, iCol].BackColor = (enabled ? System.Drawing.Color.White : System.Drawing.Color.LightGray);
				grid[iRow, iCol].TextColor = (enabled ? System.Drawing.Color.Black : System.Drawing.Color.LightGray);
			}
		}

		public static void UpdateGridControlDimensionsToContents(Syncfusion.Windows.Forms.Grid.GridControl control, System.Windows.Forms.Control parent)
		{
			// Height sums rows 0 to RowCount. The control takes that height when there is no
			// parent or the content is at least as tall as the parent's client area, and otherwise
			// fills the parent's height.
			int num = 0;
			for (int i = 0; i <= control.RowCount; i++)
			{
				num += control.GetRowHeight(i);
			}
			if (parent == null || parent.ClientSize.Height <= num)
			{
				control.Height = num;
			}
			else
			{
				control.Height = parent.ClientSize.Height;
			}
			int num2 = 0;
			for (int j = 0; j <= control.ColCount; j++)
			{
				num2 += control.GetColWidth(j);
			}
			if (parent == null || parent.ClientSize.Width <= num2)
			{
				control.Width = num2;
			}
			else
			{
				// When the content is narrower than the parent, the width is the parent's width
				// minus 20 pixels rather than the content width.
				control.Width = parent.ClientSize.Width - 20;
			}
		}

		public static TItem[] GetSelectedItems<TItem>(Syncfusion.Windows.Forms.Grid.GridControl control, int tagColumnIndex, bool clearSelection) where TItem : class
		{
			System.Collections.Generic.List<TItem> list = new System.Collections.Generic.List<TItem>();
			TItem[] array;
			// Items are collected only when the current cell is in the row header column below row
			// 0 and something is selected; otherwise an empty array is returned and the selection
			// stays.
			if (control.CurrentCell.ColIndex == 0 && control.CurrentCell.RowIndex > 0 && control.Selections.Ranges.Count > 0)
			{
				foreach (Syncfusion.Windows.Forms.Grid.GridRangeInfo range in control.Selections.Ranges)
				{
					int top = range.Top;
					int bottom = range.Bottom;
					for (int i = top; i <= bottom; i++)
					{
						// Tags that are not a TItem become null entries, and rows covered by
						// several ranges appear once per range.
						TItem val = control[i, tagColumnIndex].Tag as TItem;
						list.Add(val);
					}
				}
				array = list.ToArray();
			}
			else
			{
				array = list.ToArray();
			}
			// The selection is cleared only when at least one row was collected.
			if (array.Length != 0 && clearSelection)
			{
				control.Selections.Clear();
			}
			return array;
		}
	}

	public class GridSortingHandler
	{
		private static readonly string ColumnHeaderCell = "ColumnHeaderCell";

		private static readonly string HeaderCell = "Header";

		private readonly Syncfusion.Windows.Forms.Grid.GridControl _gridControl;

		/// <summary>
		/// -1 means no column has been sorted yet, so the first click on any column sorts
		/// ascending.
		/// </summary>
		private int _activeIndex = -1;

		private bool _ascending = true;

		public event GridSortingDelegate GridSorting;

		/// <summary>
		/// One handler per grid: column selection is turned off so header clicks sort instead of
		/// selecting, the sort header cell model is registered, and CellClick is hooked.
		/// </summary>
		public GridSortingHandler(Syncfusion.Windows.Forms.Grid.GridControl gridControl)
		{
			_gridControl = gridControl;
			_gridControl.AllowSelection &= ~Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Column;
			_gridControl.CellModels.Add(ColumnHeaderCell, new Syncfusion.Windows.Forms.Grid.GridSortColumnHeaderCellModel(_gridControl.Model));
			_gridControl.CellClick += OnCellClick;
		}

		private void OnCellClick(object sender, Syncfusion.Windows.Forms.Grid.GridCellClickEventArgs e)
		{
			// Only left clicks on row 0 outside the row header column trigger sorting.
			if (e.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left && e.RowIndex == 0 && e.ColIndex > 0)
			{
				Sort(e.ColIndex);
			}
		}

		private void Sort(int index)
		{
			// Ending the edit first commits the pending value before rows are reordered.
			if (_gridControl.CurrentCell.IsEditing)
			{
				_gridControl.CurrentCell.EndEdit();
			}
			// Only the first other column found with the sort header type is set back to a plain
			// header; the loop then stops.
			for (int i = 1; i <= _gridControl.ColCount; i++)
			{
				if (i != index && _gridControl[0, i].CellType == ColumnHeaderCell)
				{
					_gridControl[0, i].CellType = HeaderCell;
					break;
				}
			}
			// Clicking the same column toggles direction, and a new column starts ascending; e.g.
			// clicks on 2, 2, 3 give ascending, descending, ascending.
			if (index == _activeIndex)
			{
				_ascending = !_ascending;
			}
			else
			{
				_ascending = true;
			}
			_activeIndex = index;
			_gridControl[0, index].Tag = ((!_ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending);
			// With no subscriber the result is null and the header keeps its type. Only a true
			// result switches this column to the sort header cell, with its Tag holding the
			// direction.
			bool? flag = this.GridSorting?.Invoke(_activeIndex, _ascending);
			if (flag.HasValue && flag.Value)
			{
				_gridControl[0, index].CellType = ColumnHeaderCell;
				_gridControl[0, index].Tag = ((!_ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending);
			}
		}
	}
}
