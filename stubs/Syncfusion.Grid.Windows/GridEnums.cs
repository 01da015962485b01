// Stand-in for the Syncfusion grid enumerations of the same names (Syncfusion.Windows.Forms.Grid):
// GridBorderStyle, GridHorizontalAlignment, GridVerticalAlignment, GridSerializeCellsBehavior, GridSelectionFlags,
// GridScrollbarMode, GridMergeCellsMode, GridMergeCellDirection, GridDropDownStyle, GridResizeToFitOptions,
// GridSetCurrentCellOptions, GridResizeCellsReason, GridHitTestContext, GridWrapCellBehavior and the cell type
// names of GridCellTypeName.
using System;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>How a cell border line is drawn. None draws no line.</summary>
    public enum GridBorderStyle
    {
        Standard,
        None,
        Solid
    }

    public enum GridHorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum GridVerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>Designer setting only: how the designer wrote the cells. The stand-in keeps it.</summary>
    public enum GridSerializeCellsBehavior
    {
        SerializeAll,
        SerializeAsRangeStylesIntoCode,
        SerializeIntoCode,
        SerializeIntoResource,
        SerializeAsString
    }

    /// <summary>What the user may select with mouse and keyboard.</summary>
    [Flags]
    public enum GridSelectionFlags
    {
        None = 0,
        Row = 1,
        Column = 2,
        Table = 4,
        Cell = 8,
        Multiple = 16,
        Shift = 32,
        Keyboard = 64,
        AlphaBlend = 128,
        Any = Row | Column | Table | Cell
    }

    public enum GridScrollbarMode
    {
        Disabled,
        Enabled,
        Automatic,
        DetectIfShared
    }

    /// <summary>Whether and how neighbouring cells with the same text are merged.</summary>
    [Flags]
    public enum GridMergeCellsMode
    {
        None = 0,
        OnDemandCalculation = 1,
        MergeColumnsInRow = 2
    }

    /// <summary>The direction a cell may merge with its neighbours.</summary>
    [Flags]
    public enum GridMergeCellDirection
    {
        None = 0,
        ColumnsInRow = 1
    }

    /// <summary>
    /// Editable lets the user type any text, Exclusive allows only a choice of the list; Resizable is an editable
    /// cell whose list the user may make larger.
    /// </summary>
    public enum GridDropDownStyle
    {
        Editable,
        Exclusive,
        Resizable
    }

    [Flags]
    public enum GridResizeToFitOptions
    {
        None = 0,
        NoShrinking = 1,
        IncludeHeaders = 2
    }

    [Flags]
    public enum GridSetCurrentCellOptions
    {
        None = 0,
        ScrollInView = 1,
        SetFocus = 2
    }

    /// <summary>Why rows or columns are being resized.</summary>
    public enum GridResizeCellsReason
    {
        MouseDown,
        ResizingMouse,
        MouseUp,
        DoubleClick
    }

    /// <summary>The part of the grid a point hits (<see cref="GridControlBase.HitTest"/> returns these as int).</summary>
    public static class GridHitTestContext
    {
        public const int None = 0;
        public const int RowHeader = 1;
        public const int ColumnHeader = 2;
        public const int Cell = 4;
        public const int ResizeColumn = 8;
        public const int VerticalScrollbar = 16;
        public const int HorizontalScrollbar = 32;
    }

    /// <summary>Where the current cell goes when the arrow keys leave the last or first column: WrapGrid goes on
    /// in the next or previous row.</summary>
    public enum GridWrapCellBehavior
    {
        Disable,
        WrapGrid
    }

    /// <summary>The names of the cell types the grid knows; a style's CellType is one of them.</summary>
    public static class GridCellTypeName
    {
        public const string TextBox = "TextBox";
        public const string ComboBox = "ComboBox";
        public const string Static = "Static";
        public const string Header = "Header";
        public const string Image = "Image";
    }
}
