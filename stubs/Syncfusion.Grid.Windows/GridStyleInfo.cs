// Stand-in for the Syncfusion grid type GridStyleInfo (Syncfusion.Windows.Forms.Grid): the look and content of a
// cell, a row or a base style.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// A set of cell properties. A property that is not set on the style itself is taken from its base style
    /// (<see cref="BaseStyle"/>), then, for a cell, from its row style, the header base styles and the "Standard"
    /// base style of the grid. A cell style handed out by the grid
    /// (<c>grid[row, col]</c>) writes every change back to the grid through its SaveCellInfo step.
    /// </summary>
    public class GridStyleInfo
    {
        internal const string KeyCellValue = "CellValue";
        internal const string KeyCellType = "CellType";
        internal const string KeyEnabled = "Enabled";
        internal const string KeyReadOnly = "ReadOnly";
        internal const string KeyCellTipText = "CellTipText";
        internal const string KeyTag = "Tag";
        internal const string KeyBackgroundImage = "BackgroundImage";
        internal const string KeyImageList = "ImageList";
        internal const string KeyImageIndex = "ImageIndex";
        internal const string KeyChoiceList = "ChoiceList";
        internal const string KeyDropDownStyle = "DropDownStyle";
        internal const string KeyHorizontalAlignment = "HorizontalAlignment";
        internal const string KeyVerticalAlignment = "VerticalAlignment";
        internal const string KeyWrapText = "WrapText";
        internal const string KeyTrimming = "Trimming";
        internal const string KeyTextColor = "TextColor";
        internal const string KeyInterior = "Interior";
        internal const string KeyFontFacename = "Font.Facename";
        internal const string KeyFontSize = "Font.Size";
        internal const string KeyFontBold = "Font.Bold";
        internal const string KeyBorderLeft = "Borders.Left";
        internal const string KeyBorderRight = "Borders.Right";
        internal const string KeyBorderTop = "Borders.Top";
        internal const string KeyBorderBottom = "Borders.Bottom";
        internal const string KeyMergeCell = "MergeCell";
        internal const string KeyBaseStyle = "BaseStyle";

        private static readonly GridBorder standardBorder = new GridBorder(GridBorderStyle.Standard);

        /// <summary>The value a property has when no style in the chain sets it.</summary>
        private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>
        {
            { KeyCellValue, null },
            { KeyCellType, GridCellTypeName.TextBox },
            { KeyEnabled, true },
            { KeyReadOnly, false },
            { KeyCellTipText, string.Empty },
            { KeyTag, null },
            { KeyBackgroundImage, null },
            { KeyImageList, null },
            { KeyImageIndex, -1 },
            { KeyChoiceList, null },
            { KeyDropDownStyle, GridDropDownStyle.Editable },
            { KeyHorizontalAlignment, GridHorizontalAlignment.Left },
            { KeyVerticalAlignment, GridVerticalAlignment.Top },
            { KeyWrapText, true },
            { KeyTrimming, StringTrimming.None },
            { KeyTextColor, SystemColors.WindowText },
            { KeyInterior, new BrushInfo(SystemColors.Window) },
            { KeyFontFacename, Control.DefaultFont.Name },
            { KeyFontSize, Control.DefaultFont.SizeInPoints },
            { KeyFontBold, false },
            { KeyBorderLeft, standardBorder },
            { KeyBorderRight, standardBorder },
            { KeyBorderTop, standardBorder },
            { KeyBorderBottom, standardBorder },
            { KeyMergeCell, GridMergeCellDirection.None },
            { KeyBaseStyle, null },
        };

        private readonly Dictionary<string, object> values;

        /// <summary>The model whose styles this one inherits from (null for a free style).</summary>
        internal GridModel Model;

        /// <summary>The cell this style describes; -1 for a row or base style.</summary>
        internal int RowIndex = -1;
        internal int ColIndex = -1;

        /// <summary>What kind of style this is; decides where its unset properties come from.</summary>
        internal GridStyleKind Kind = GridStyleKind.Free;

        /// <summary>True for a cell style handed out by the grid: changes go back to the grid.</summary>
        internal bool SaveChanges;

        /// <summary>The base style map a base style's StyleInfo looks its own BaseStyle up in.</summary>
        internal GridBaseStylesMap OwnerMap;

        public GridStyleInfo()
        {
            values = new Dictionary<string, object>();
        }

        internal GridStyleInfo(Dictionary<string, object> ownValues)
        {
            values = ownValues == null ? new Dictionary<string, object>() : new Dictionary<string, object>(ownValues);
        }

        internal Dictionary<string, object> OwnValues => values;

        #region properties

        /// <summary>The value of the cell. <see cref="Text"/> is its text form.</summary>
        public object CellValue
        {
            get => GetValue(KeyCellValue);
            set => SetValue(KeyCellValue, value);
        }

        /// <summary>The cell's text; setting it sets <see cref="CellValue"/>. An unset value reads as "".</summary>
        public string Text
        {
            get => FormatValue(CellValue);
            set => SetValue(KeyCellValue, value);
        }

        /// <summary>The name of the cell model: "TextBox", "ComboBox", "Header", "Image", "CheckBox", "Static"...
        /// A name the grid does not know ("None") shows the text and cannot be edited.</summary>
        public string CellType
        {
            get => (string)GetValue(KeyCellType);
            set => SetValue(KeyCellType, value);
        }

        public bool Enabled
        {
            get => (bool)GetValue(KeyEnabled);
            set => SetValue(KeyEnabled, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(KeyReadOnly);
            set => SetValue(KeyReadOnly, value);
        }

        public string CellTipText
        {
            get => (string)GetValue(KeyCellTipText);
            set => SetValue(KeyCellTipText, value);
        }

        public object Tag
        {
            get => GetValue(KeyTag);
            set => SetValue(KeyTag, value);
        }

        public Image BackgroundImage
        {
            get => (Image)GetValue(KeyBackgroundImage);
            set => SetValue(KeyBackgroundImage, value);
        }

        public ImageList ImageList
        {
            get => (ImageList)GetValue(KeyImageList);
            set => SetValue(KeyImageList, value);
        }

        public int ImageIndex
        {
            get => (int)GetValue(KeyImageIndex);
            set => SetValue(KeyImageIndex, value);
        }

        /// <summary>The choices of a combo box cell.</summary>
        public StringCollection ChoiceList
        {
            get => (StringCollection)GetValue(KeyChoiceList);
            set => SetValue(KeyChoiceList, value);
        }

        public GridDropDownStyle DropDownStyle
        {
            get => (GridDropDownStyle)GetValue(KeyDropDownStyle);
            set => SetValue(KeyDropDownStyle, value);
        }

        public GridHorizontalAlignment HorizontalAlignment
        {
            get => (GridHorizontalAlignment)GetValue(KeyHorizontalAlignment);
            set => SetValue(KeyHorizontalAlignment, value);
        }

        public GridVerticalAlignment VerticalAlignment
        {
            get => (GridVerticalAlignment)GetValue(KeyVerticalAlignment);
            set => SetValue(KeyVerticalAlignment, value);
        }

        public bool WrapText
        {
            get => (bool)GetValue(KeyWrapText);
            set => SetValue(KeyWrapText, value);
        }

        public StringTrimming Trimming
        {
            get => (StringTrimming)GetValue(KeyTrimming);
            set => SetValue(KeyTrimming, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(KeyTextColor);
            set => SetValue(KeyTextColor, value);
        }

        /// <summary>The background of the cell.</summary>
        public BrushInfo Interior
        {
            get => (BrushInfo)GetValue(KeyInterior);
            set => SetValue(KeyInterior, value);
        }

        /// <summary>The solid background colour; a short form of <see cref="Interior"/>.</summary>
        public Color BackColor
        {
            get => Interior == null ? SystemColors.Window : Interior.BackColor;
            set => Interior = new BrushInfo(value);
        }

        public GridFontInfo Font => new GridFontInfo(this);

        public GridBordersInfo Borders => new GridBordersInfo(this);

        /// <summary>Whether the cell merges with neighbours of the same text (see GridModelOptions.MergeCellsMode).</summary>
        public GridMergeCellDirection MergeCell
        {
            get => (GridMergeCellDirection)GetValue(KeyMergeCell);
            set => SetValue(KeyMergeCell, value);
        }

        /// <summary>The name of the base style (in the grid's BaseStylesMap) this style inherits from.</summary>
        public string BaseStyle
        {
            get => (string)GetValue(KeyBaseStyle);
            set => SetValue(KeyBaseStyle, value);
        }

        internal bool HasText => values.ContainsKey(KeyCellValue);

        /// <summary>The cell model of this style's cell type.</summary>
        internal GridCellModelBase CellModel => Model == null ? null : Model.CellModels[CellType];

        #endregion

        internal static string FormatValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        internal bool TryGetLocal(string key, out object value, int depth)
        {
            if (values.TryGetValue(key, out value))
            {
                return true;
            }
            // Own base style chain (a base style may itself name a base style); the depth stops loops.
            if (depth < 16 && key != KeyBaseStyle)
            {
                object baseName;
                if (values.TryGetValue(KeyBaseStyle, out baseName) && baseName is string)
                {
                    GridBaseStylesMap map = Model != null ? Model.BaseStylesMap : OwnerMap;
                    GridBaseStyle baseStyle = map == null ? null : map[(string)baseName];
                    if (baseStyle != null && baseStyle.StyleInfo != this
                        && baseStyle.StyleInfo.TryGetLocal(key, out value, depth + 1))
                    {
                        return true;
                    }
                }
            }
            value = null;
            return false;
        }

        internal object GetValue(string key)
        {
            object value;
            if (TryGetLocal(key, out value, 0))
            {
                return value;
            }
            if (Model != null && Model.TryGetInherited(this, key, out value))
            {
                return value;
            }
            defaults.TryGetValue(key, out value);
            return value;
        }

        internal void SetValue(string key, object value)
        {
            values[key] = value;
            Changed(key, value);
        }

        private void Changed(string key, object value)
        {
            if (Model == null)
            {
                return;
            }
            if (SaveChanges && Kind == GridStyleKind.Cell)
            {
                Model.SaveCellProperty(RowIndex, ColIndex, key, value);
            }
            else if (Kind != GridStyleKind.Free && Kind != GridStyleKind.Cell)
            {
                Model.StylesChanged();
            }
        }

        public override string ToString() => "GridStyleInfo { Text = \"" + Text + "\", CellType = " + CellType + " }";
    }

    internal enum GridStyleKind
    {
        Free,
        Cell,
        Row,
        Base
    }
}
