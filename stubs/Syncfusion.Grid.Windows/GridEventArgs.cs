// Stand-in for the Syncfusion grid event argument types and their handler delegates (Syncfusion.Windows.Forms.Grid):
// GridQueryCellInfoEventArgs, GridSaveCellInfoEventArgs, GridRowColCountEventArgs, GridPrepareViewStyleInfoEventArgs,
// GridCellClickEventArgs, GridCurrentCellActivatingEventArgs, GridCurrentCellMovedEventArgs,
// GridCurrentCellValidateStringEventArgs, GridCurrentCellShowingDropDownEventArgs, GridSelectionChangedEventArgs and
// GridResizingColumnsEventArgs.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>Asks for the content and style of a cell; the handler fills <see cref="Style"/>.</summary>
    public class GridQueryCellInfoEventArgs : EventArgs
    {
        public GridQueryCellInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Style = style;
        }

        public int RowIndex { get; }

        public int ColIndex { get; }

        public GridStyleInfo Style { get; }

        public bool Handled { get; set; }
    }

    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

    /// <summary>Offers a changed cell for saving; a handler that stores it itself sets <see cref="Handled"/>.</summary>
    public class GridSaveCellInfoEventArgs : EventArgs
    {
        public GridSaveCellInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Style = style;
        }

        public int RowIndex { get; }

        public int ColIndex { get; }

        public GridStyleInfo Style { get; }

        public bool Handled { get; set; }
    }

    public delegate void GridSaveCellInfoEventHandler(object sender, GridSaveCellInfoEventArgs e);

    /// <summary>Asks for the row or column count; a handler that gives it sets Count and Handled.</summary>
    public class GridRowColCountEventArgs : EventArgs
    {
        public GridRowColCountEventArgs(int count)
        {
            Count = count;
        }

        public int Count { get; set; }

        public bool Handled { get; set; }
    }

    public delegate void GridRowColCountEventHandler(object sender, GridRowColCountEventArgs e);

    /// <summary>Lets a handler change how a cell looks just before it is drawn (the cell's data stays as it is).</summary>
    public class GridPrepareViewStyleInfoEventArgs : EventArgs
    {
        public GridPrepareViewStyleInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Style = style;
        }

        public int RowIndex { get; }

        public int ColIndex { get; }

        public GridStyleInfo Style { get; }
    }

    public delegate void GridPrepareViewStyleInfoEventHandler(object sender, GridPrepareViewStyleInfoEventArgs e);

    /// <summary>A cell was clicked (raised on mouse up over the cell the mouse went down on).</summary>
    public class GridCellClickEventArgs : CancelEventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs mouseEventArgs)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            MouseEventArgs = mouseEventArgs;
        }

        public int RowIndex { get; }

        public int ColIndex { get; }

        public MouseEventArgs MouseEventArgs { get; }
    }

    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    /// <summary>The current cell is about to move to (RowIndex, ColIndex); Cancel keeps it where it is.</summary>
    public class GridCurrentCellActivatingEventArgs : CancelEventArgs
    {
        public GridCurrentCellActivatingEventArgs(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
        }

        public int RowIndex { get; set; }

        public int ColIndex { get; set; }
    }

    public delegate void GridCurrentCellActivatingEventHandler(object sender, GridCurrentCellActivatingEventArgs e);

    /// <summary>The current cell has moved.</summary>
    public class GridCurrentCellMovedEventArgs : EventArgs
    {
        public GridCurrentCellMovedEventArgs(int fromRowIndex, int fromColIndex)
        {
            FromRowIndex = fromRowIndex;
            FromColIndex = fromColIndex;
        }

        public int FromRowIndex { get; }

        public int FromColIndex { get; }
    }

    public delegate void GridCurrentCellMovedEventHandler(object sender, GridCurrentCellMovedEventArgs e);

    /// <summary>The text in the current cell's editor changed to <see cref="Text"/>; Cancel refuses it.</summary>
    public class GridCurrentCellValidateStringEventArgs : CancelEventArgs
    {
        public GridCurrentCellValidateStringEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public delegate void GridCurrentCellValidateStringEventHandler(object sender, GridCurrentCellValidateStringEventArgs e);

    /// <summary>The drop-down list of the current cell is about to open; Cancel keeps it closed.</summary>
    public class GridCurrentCellShowingDropDownEventArgs : CancelEventArgs
    {
        public GridCurrentCellShowingDropDownEventArgs(Size size)
        {
            Size = size;
        }

        public Size Size { get; set; }
    }

    public delegate void GridCurrentCellShowingDropDownEventHandler(object sender, GridCurrentCellShowingDropDownEventArgs e);

    /// <summary>The selection changed by <see cref="Range"/>.</summary>
    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(GridRangeInfo range, GridSelectionReason reason)
        {
            Range = range;
            Reason = reason;
        }

        public GridRangeInfo Range { get; }

        public GridSelectionReason Reason { get; }
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    /// <summary>The user resizes columns with the mouse; Cancel stops the grid from changing the width.</summary>
    public class GridResizingColumnsEventArgs : CancelEventArgs
    {
        public GridResizingColumnsEventArgs(GridResizeCellsReason reason, GridRangeInfo columns, Point point, int width)
        {
            Reason = reason;
            Columns = columns;
            Point = point;
            Width = width;
        }

        public GridResizeCellsReason Reason { get; }

        public GridRangeInfo Columns { get; }

        /// <summary>The mouse position in client coordinates; it lies inside the column being resized.</summary>
        public Point Point { get; }

        /// <summary>The width the column gets.</summary>
        public int Width { get; set; }
    }

    public delegate void GridResizingColumnsEventHandler(object sender, GridResizingColumnsEventArgs e);
}
